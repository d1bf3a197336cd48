/*
 * Connects a text command input, a command history and a property grid to a MainModel. The
 * constructor subscribes to the model's selection, command-result and error events and wraps user
 * actions in DelegateCommands. Sending goes through SendEnteredCommandToJaldaRa, which appends a
 * Pending entry to Commands before handing the text to the model. The model's later result events
 * update the newest entry with the same text. Selection events rebuild PropertyGridItem, whose
 * setter also refreshes the three dependent visibility flags, and BlockUI and UnblockUI are raised
 * around each model call that sends a command or a color.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using EmbeddedSampleApplication.Model;
using EmbeddedSampleApplication.ViewModel.EventArguments;

namespace EmbeddedSampleApplication.ViewModel
{
    public class XamlBasedViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only by the public constructor; the protected constructor leaves it null.
        /// </summary>
        private readonly MainModel _model;
        private string _enteredCommand;
        private string _selectedItemCountText;
        private PropertyGridItemViewModel _propertyGridItem;

        #region Properties

        public string EnteredCommand
        {
            get => _enteredCommand;
            set => SetEnteredCommand(value);
        }

        public string SelectedItemCountText
        {
            get => _selectedItemCountText;
            set => SetSelectedItemCount(value);
        }

        public PropertyGridItemViewModel PropertyGridItem
        {
            get => _propertyGridItem;
            set
            {
                // Compared with ==, so assigning the same item again raises no notifications.
                if (_propertyGridItem == value)
                {
                    return;
                }

                _propertyGridItem = value;
                OnPropertyChanged();
                // The three Is... properties are computed from PropertyGridItem, so they are
                // announced here too; without this, bound visibility would not update.
                OnPropertyChanged(nameof(IsPropertyGridVisible));
                OnPropertyChanged(nameof(IsBimParameterButtonVisible));
                OnPropertyChanged(nameof(IsNotePadButtonVisible));
            }
        }

        public bool IsPropertyGridVisible => PropertyGridItem != null;

        /// <summary>
        /// Needs a non-empty ItemId that is not PropertyGridItemViewModel.VariesStr;
        /// IsNotePadButtonVisible below drops the VariesStr check.
        /// </summary>
        public bool IsBimParameterButtonVisible =>
            PropertyGridItem       != null &&
            !string.IsNullOrEmpty(PropertyGridItem.ItemId) &&
            PropertyGridItem.ItemId != PropertyGridItemViewModel.VariesStr;

        public bool IsNotePadButtonVisible =>
            PropertyGridItem != null &&
            !string.IsNullOrEmpty(PropertyGridItem.ItemId);

        public ObservableCollection<CommandStatusViewModel> Commands { get; set; }

        public CommandStatusViewModel LastCommand
        {
            get
            {
                // An empty or missing history yields a fresh blank entry instead of null or the
                // exception Last() would throw on an empty collection.
                if ((Commands == null) || (Commands.Count < 1))
                {
                    return new CommandStatusViewModel();
                }

                return Commands.Last();
            }
        }

        public DelegateCommand SendToJaldaRaCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand EditBimParametersCommand { get; set; }

        public DelegateCommand OpenNotePadCommand { get; set; }

        #endregion

        #region Events

        public event EventHandler CloseApplication;

        public event EventHandler BlockUI;

        public event EventHandler UnblockUI;

        #endregion

        public XamlBasedViewModel(MainModel model)
        {
            _model = model;
            // Every send appends to this collection, and the result handlers search it by command
            // text.
            Commands = new ObservableCollection<CommandStatusViewModel>();


            // Each lambda discards the sender and forwards only the event data; the data of
            // ChangeColorCommandFailed is ignored.
            _model.SelectionChanged +=
                (_, eventArgs) =>
                    OnSelectionChanged(eventArgs);

            _model.SendCommandFailed +=
                (_, eventArgs) =>
                    OnSendCommandFailed(eventArgs);

            _model.ChangeColorCommandFailed +=
                (_, eventArgs) =>
                    OnChangeColorCommandFailed();

            _model.XmlParsingFailed +=
                (_, eventArgs) =>
                    OnXmlParsingFailed(eventArgs);

            _model.CommandSentSuccessfully +=
                (_, eventArgs) =>
                    OnSendCommandSucceeded(eventArgs);

            CloseCommand =
                new DelegateCommand(delegate
                {
                    // The model's app window is removed before listeners of CloseApplication are
                    // told.
                    _model.RemoveAppWindow();
                    CloseApplication?.Invoke(this, EventArgs.Empty);
                });

            // Goes through the setter; the field starts as null, so a change is raised for the
            // empty string.
            EnteredCommand = "";

            SendToJaldaRaCommand =
                new DelegateCommand(delegate(object textArg)
                {
                    // A parameter that is not a string becomes null, and
                    // SendEnteredCommandToJaldaRa then falls back to EnteredCommand.
                    var enteredCommand = textArg as string;
                    SendEnteredCommandToJaldaRa(enteredCommand);
                });

            EditBimParametersCommand =
                new DelegateCommand(delegate
                {
                    // This fixed text has no {itemID} placeholder, so it takes the single-command
                    // path.
                    SendEnteredCommandToJaldaRa("systemdialog parameter dialog");
                });

            OpenNotePadCommand =
                new DelegateCommand(delegate
                {
                    _model.OpenNotePad();
                });

            // The field is already null, so the setter raises nothing; the grid and both item
            // buttons stay hidden until a selection arrives.
            PropertyGridItem = null;
            SelectedItemCountText = "Please select an item";
        }

        /// <summary>
        /// Leaves the model and Commands unset and subscribes to nothing; XamlBasedDesignModel uses
        /// it and assigns its own sample values.
        /// </summary>
        protected XamlBasedViewModel()
        {
        }

        internal void SendEnteredCommandToJaldaRa(string text)
        {
            // An explicit text argument wins; null or empty falls back to EnteredCommand, and if
            // both are empty nothing is sent.
            var command = string.IsNullOrEmpty(text) ? EnteredCommand : text;

            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            var selectedItems = _model.GetIdsOfSelectedItems();

            // A placeholder fans out into one command per selected item, e.g. "delete {itemID}"
            // with ids 5 and 7 sends "delete #selindex 5", then "delete #selindex 7".
            if (command.Contains("{itemID}"))
            {
                if ((selectedItems == null) || (selectedItems.Count < 1))
                {
                    MessageBox.Show("Please select one item in JaldaRa.XP!");
                    return;
                }

                BlockUI?.Invoke(this, EventArgs.Empty);

                foreach (var itemID in selectedItems)
                {
                    var itemIDCommand = command.Replace("{itemID}", $"#selindex {itemID}");
                    // Index is Count + 1 taken before the add, which numbers entries 1, 2, 3 in
                    // send order; the Pending entry exists before the send, so a result handler
                    // can find it.
                    Commands.Add(
                        new CommandStatusViewModel
                        {
                            Index = Commands.Count + 1,
                            Status = CommandStatus.Pending,
                            SentCommand = itemIDCommand,
                            Message = ""
                        });
                    _model.SendCommandToJaldaRa(itemIDCommand);
                }

                // LastCommand is announced once, after all per-item commands have been queued and
                // sent.
                OnPropertyChanged(nameof(LastCommand));

                UnblockUI?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                BlockUI?.Invoke(this, EventArgs.Empty);
                Commands.Add(
                    new CommandStatusViewModel
                    {
                        Index = Commands.Count + 1, Status = CommandStatus.Pending, SentCommand = command, Message = ""
                    });
                // Here LastCommand is announced before sending, so the Pending entry is visible
                // before the result handlers update it.
                OnPropertyChanged(nameof(LastCommand));
                _model.SendCommandToJaldaRa(command);

                UnblockUI?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sends only the red, green and blue bytes of the grid item's color, e.g. (220, 100, 68);
        /// alpha is not passed, and nothing happens without a grid item.
        /// </summary>
        internal void OnColorChanged()
        {
            if (PropertyGridItem == null)
            {
                return;
            }

            BlockUI?.Invoke(this, EventArgs.Empty);
            _model.ChangeColor(
                PropertyGridItem.Color.R,
                PropertyGridItem.Color.G,
                PropertyGridItem.Color.B);
            UnblockUI?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises a change only when the text actually differs.
        /// </summary>
        private void SetSelectedItemCount(string selectedItemCountText)
        {
            if (_selectedItemCountText == selectedItemCountText)
            {
                return;
            }

            _selectedItemCountText = selectedItemCountText;
            OnPropertyChanged(nameof(SelectedItemCountText));
        }

        /// <summary>
        /// Same guard as SetSelectedItemCount, applied to the input text.
        /// </summary>
        private void SetEnteredCommand(string command)
        {
            if (_enteredCommand == command)
            {
                return;
            }

            _enteredCommand = command;
            OnPropertyChanged(nameof(EnteredCommand));
        }

        private void OnSelectionChanged(SelectionChangedEventArgs eventArgs)
        {
            // A missing display item resets the prompt text and hides the grid, whatever
            // SelectedItemCount says.
            if (eventArgs.ItemToDisplay == null)
            {
                SelectedItemCountText = "Please select an item";
                PropertyGridItem          = null;
            }
            else
            {
                // Counts below 2 take the singular form, so 0 and 1 read "item is"; 3 gives "3
                // items are selected".
                SelectedItemCountText = eventArgs.SelectedItemCount < 2
                    ? $"{eventArgs.SelectedItemCount} item is selected"
                    : $"{eventArgs.SelectedItemCount} items are selected";

                // A new object is built from the event's item, so it differs from the current one
                // and the setter raises its notifications.
                PropertyGridItem = new PropertyGridItemViewModel
                {
                    ItemId    = eventArgs.ItemToDisplay.ItemId,
                    ItemGuid  = eventArgs.ItemToDisplay.ItemGuid,
                    ItemType  = eventArgs.ItemToDisplay.ItemType,
                    LayerName = eventArgs.ItemToDisplay.LayerName,
                    Color     = eventArgs.ItemToDisplay.Color,
                    LineType  = eventArgs.ItemToDisplay.LineType,
                    LineWidth = eventArgs.ItemToDisplay.LineWidth,
                    Priority  = eventArgs.ItemToDisplay.Priority
                };
            }
        }

        private void OnSendCommandFailed(CommandResultEventArgs args)
        {
            // Results are matched by command text; the newest entry with that text gets the
            // outcome, so of several identical commands the latest is updated.
            var foundViewModel =
                Commands.Last(x => x.SentCommand == args.SentCommand);

            if (foundViewModel == null)
            {
                return;
            }

            foundViewModel.Message = args.Message;
            foundViewModel.Status = CommandStatus.Failed;

            // Commands and LastCommand are announced again so bindings reread the changed entry.
            OnPropertyChanged(nameof(Commands));
            OnPropertyChanged(nameof(LastCommand));
        }

        private void OnSendCommandSucceeded(CommandResultEventArgs args)
        {
            // Clear input text box
            EnteredCommand = "";

            // The input is cleared on every result from this event, including ones whose Success
            // is false.
            var foundViewModel =
                Commands.Last(x => x.SentCommand == args.SentCommand);

            if (foundViewModel == null)
            {
                return;
            }

            foundViewModel.Message = args.Message;
            // This handler also records a failure when Success is false, so both outcomes can
            // arrive through it.
            foundViewModel.Status =
                args.Success ? CommandStatus.Succeeded : CommandStatus.Failed;

            OnPropertyChanged(nameof(Commands));
            OnPropertyChanged(nameof(LastCommand));
        }

        private void OnChangeColorCommandFailed()
        {
            // Only reports the failure; PropertyGridItem keeps the color it was given.
            const string str = "The color could not be changed in the running JaldaRa.XP instance!";
            MessageBox.Show(
                str,
                "Command failed",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
        }

        private void OnXmlParsingFailed(string errorMessage)
        {
            // The model's error text follows a fixed heading, set apart by line breaks.
            var str =
                $"The properties of the item could not be loaded!\nError message:\n{errorMessage}";
            MessageBox.Show(
                str,
                "Xml parsing error",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }
}
