/*
 * Fills a XamlBasedViewModel with fixed sample values: a selection count text, one property grid
 * item and two command history entries. It has no model attached, so no events are subscribed and
 * no commands are created.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using EmbeddedSampleApplication.Model.Domain;

namespace EmbeddedSampleApplication.ViewModel.DesignModel
{
    public class XamlBasedDesignModel : XamlBasedViewModel
    {
        public XamlBasedDesignModel()
        {
            SelectedItemCountText = "1 item is selected";

            PropertyGridItem = new PropertyGridItemViewModel
            {
                ItemId    = "2",
                ItemGuid  = @"1DB85B0C-C5AF-4D84-A85D-031D7D8B264C",
                ItemType  = "2",
                LayerName = "Layer 2",
                Color     = Color.FromRgb(220, 100, 68),
                LineType  = "0",
                LineWidth = "1",
                Priority  = PriorityValues.Priority0.ToString()
            };

            // One Succeeded and one Failed entry let the history show both statuses; LastCommand
            // returns the second.
            Commands = new ObservableCollection<CommandStatusViewModel>
            {
                new CommandStatusViewModel
                {
                    Index       = 1,
                    SentCommand = "#wall",
                    Message     = "Success",
                    Status      = CommandStatus.Succeeded
                },
                new CommandStatusViewModel
                {
                    Index       = 2,
                    SentCommand = "#line",
                    Message     = "Failed",
                    Status      = CommandStatus.Failed
                }
            };
        }

        /// <summary>
        /// Each read of Instance builds a new object carrying the same sample data.
        /// </summary>
        public static XamlBasedDesignModel Instance => new XamlBasedDesignModel();
    }
}
