/*
 * Presents collision pairs as rows and reports lifecycle and selection to another window through
 * CollisionPanelModel. The constructor sends the creation message before filling the rows.
 * Selecting a row sends that pair's two ids, and ClosePanelCommand sends the closure message. Rows
 * are copies of the XML domain items and are rebuilt in full whenever new collision data arrives.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SolbeRex.Dialogs.CollisionPanel.Model;
using SolbeRex.Dialogs.CollisionPanel.Model.Domain;

namespace SolbeRex.Dialogs.CollisionPanel.ViewModel
{
    /// <summary>
    /// Plain row data without change notification; the values are set once when the row is built.
    /// </summary>
    public class CollisionItemViewModel : BaseViewModel
    {
        public string Type1 { get; set; }
        public int Id1 { get; set; }
        public string Style1 { get; set; }
        public string Type2 { get; set; }
        public int Id2 { get; set; }
        public string Style2 { get; set; }
    }

    public class CollisionPanelViewModel : BaseViewModel
    {
        #region Private members

            private readonly ICollisionPanelModel _model;
            private double _columnSize;
            private CollisionItemViewModel _selectedCollisionItem;

        #endregion

        #region Public Properties

            public double ColumnSize
            {
                get { return _columnSize; }
                set
                {
                    // Only an exactly equal width passes this check, so repeated size events with
                    // the same width do not notify the view again.
                    if (Math.Abs(_columnSize - value) < Double.Epsilon)
                    {
                        return;
                    }
                    _columnSize = value;
                    OnPropertyChanged("ColumnSize");
                }
            }

            public DelegateCommand ClosePanelCommand { get; set; }
            public ObservableCollection<CollisionItemViewModel> CollisionItems { get; set; }
            public CollisionItemViewModel SelectedCollisionItem
            {
                get { return _selectedCollisionItem; }
                set
                {
                    if (_selectedCollisionItem == value)
                    {
                        return;
                    }
                    _selectedCollisionItem = value;
                    // notify arch line about what is selected
                    if (value != null)
                    {
                        _model.SendMessageAboutSelectionChanged(value.Id1, value.Id2);
                    }
                    OnPropertyChanged("SelectedCollisionItem");
                }
            }
        #endregion

        /// <summary>
        /// Lets a subclass build an instance without window handles or collision data; _model stays
        /// null there.
        /// </summary>
        protected CollisionPanelViewModel() {}

        public CollisionPanelViewModel(System.IntPtr jaldaRaHwnd, long windowHwnd, Collisions collisions)
        {
            _model = new CollisionPanelModel(jaldaRaHwnd, windowHwnd);
            _model.SendMessageAboutDialogCreation();

            // fill out collision item and other viewmodel properties.
            UpdateCollisionData(collisions);

            ClosePanelCommand = new DelegateCommand(_ =>
            {
                // This command only sends the closure message and does not close the window
                // itself.
                _model.SendMessageAboutDialogClosure();
            });
        }



        public void UpdateCollisionData(Collisions collisions)
        {
            // Every row is a new object, so a previous SelectedCollisionItem is no longer part of
            // the rebuilt list.
            CollisionItems = new ObservableCollection<CollisionItemViewModel>(
                collisions.CollisionArray.Items.Select(x => new CollisionItemViewModel()
                {
                    Id1 = x.Id1, Id2 = x.Id2,
                    Style1 = x.Style1, Style2 = x.Style2,
                    Type1 = x.Type1, Type2 = x.Type2,
                }).ToList());

            // this notifies the view about the change.
            OnPropertyChanged("CollisionItems");
        }
    }
}
