/*
 * Carries a selection update: how many items are selected, the item to show and its property sets.
 */
using System;
using System.Collections.Generic;

namespace EmbeddedSampleApplication.ViewModel.EventArguments
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public int SelectedItemCount { get; set; }

        public PropertyGridItemViewModel ItemToDisplay { get; set; }

        public List<PropertySetViewModel> PropertySets { get; set; }
    }
}
