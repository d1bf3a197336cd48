/*
 * Manages the session with an external application over an IPC channel, turns its selection
 * notifications into view-ready property data, and sends edits and queries back. Connect must run
 * first: it registers CommandHandler as a callback, connects the client, performs a start
 * handshake, and then watches the peer process so its exit can be reported. Selection
 * notifications flow from CommandHandler to GetPropertiesFromJaldaRa, which requests full
 * properties as XML, parses them through ParseXml into TJaldaRaXP, and caches the result in
 * _jaldaRaData. ChangeColor and GetIdsOfSelectedItems read that cache later. Results and failures
 * go to the caller only through the public events, so subscribers must be attached before Connect
 * or any command is issued.
 */
using ALIpcClient_2024;
using ALIpcClient_2024.Variables;
using EmbeddedSampleApplication.Model.Domain;
using EmbeddedSampleApplication.ViewModel;
using EmbeddedSampleApplication.ViewModel.EventArguments;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace EmbeddedSampleApplication.Model
{
    /// <summary>
    /// Most operations return silently when _client is still null, so calls made before a
    /// successful Connect do nothing rather than throw; GetWallStylesFromJaldaRa and
    /// GetSlabStylesFromJaldaRa are the exception and use _client directly.
    /// </summary>
    public class MainModel
    {
        /// <summary>
        /// Failures are reported through these events rather than exceptions; for example, Connect
        /// returns false after raising HandlerRegistrationFailed or IpcConnectionFailed.
        /// </summary>
        public event EventHandler HandlerRegistrationFailed;
        public event EventHandler IpcConnectionFailed;
        public event EventHandler<CommandResultEventArgs> SendCommandFailed;
        public event EventHandler ChangeColorCommandFailed;
        public event EventHandler<CommandResultEventArgs> CommandSentSuccessfully;
        public event EventHandler JaldaRaXPWasClosed;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<string> XmlParsingFailed;

        /// <summary>
        /// Null until Connect reaches the point of creating the client; from then on it stays set
        /// even if the connection or handshake fails.
        /// </summary>
        private ALIpcClient _client;
        /// <summary>
        /// Kept in a field so the delegate stays reachable for the garbage collector while the IPC
        /// client holds the raw function pointer made from it; a local-only delegate could be
        /// collected and leave that pointer dangling.
        /// </summary>
        private IndirectClientFunction _jaldaRaCommandHandler;
        /// <summary>
        /// The peer process found from the handshake reply, used only to detect its exit and
        /// released in CloseConnection.
        /// </summary>
        private Process _jaldaraProcess;
        /// <summary>
        /// Latest parsed selection; replaced only when a properties request parses successfully, so
        /// a failed request leaves the previous selection in place.
        /// </summary>
        private TJaldaRaXP _jaldaRaData;
        /// <summary>
        /// Empty until the handshake succeeds; OpenNotePad treats an empty path as nothing to open.
        /// </summary>
        private string _xmlPath;
        private readonly string _ipcChannelId;
        /// <summary>
        /// Sent as its decimal string form in the start command, e.g. a handle value of 132456 goes
        /// out as "132456".
        /// </summary>
        private readonly IntPtr _mainWindowHandle;

        // Constructor
        public MainModel(string ipcChannelId, IntPtr mainWindowHandle)
        {
            _ipcChannelId = ipcChannelId;
            _mainWindowHandle = mainWindowHandle;
        }

        // Connects to JaldaRa.XP once the failure events have their subscribers; false when it failed.
        public bool Connect()
        {
            // JaldaRa.XP calls this function via the IPC to inform the provider about client events.
            _jaldaRaCommandHandler = CommandHandler;
            // In .NET we need to get a low level pointer from the function.
            var ptr = Marshal.GetFunctionPointerForDelegate(_jaldaRaCommandHandler);
            // A zero pointer means no callback could be created, so setup stops before any client
            // exists.
            if (ptr == IntPtr.Zero)
            {
                // To be able to receive calls from JaldaRa.XP we have to register the pointer.
                HandlerRegistrationFailed?.Invoke(this, EventArgs.Empty);
                return false;
            }

            // Here we create an IPC client responsible for communication between the provider and JaldaRa.XP.
            // We register the indirect client function for handling commands from JaldaRa.XP.
            _client = new ALIpcClient();
            // The callback is registered before connecting so that commands arriving as soon as
            // the channel opens already have a handler.
            _client.RegisterIndirectCommandQueue(ptr);

            // Then we connect to JaldaRa.XP via IPC.
            if (!_client.Connect(_ipcChannelId))
            {
                IpcConnectionFailed?.Invoke(this, EventArgs.Empty);
                return false;
            }

            // At the end, we send the first command to get the connected JaldaRa.XP ready for work with provider.
            var indirectParam = "";
            // The handshake succeeds only when the send works, a result can be read and that
            // result is non-empty; the reply text is then the peer's process ID.
            var success = _client.SendCommand(ALServerCommandType.START_JALDARA_XP_CLIENT, _mainWindowHandle.ToString(), true, out var commandResult) && commandResult.GetResult(ref indirectParam) && !string.IsNullOrEmpty(indirectParam);
            if (!success)
            {
                IpcConnectionFailed?.Invoke(this, EventArgs.Empty);
                return false;
            }

            // Fixed file name in the user's temp folder; the same path is later passed to
            // TJaldaRaXP.FromXML and opened by OpenNotePad.
            _xmlPath = Path.Combine(Path.GetTempPath(), "JaldaRaXmlTranfer.xml");

            // JaldaRa.XP returns its process ID in string format. We get the process by this ID.
            var jaldaraProcessId = Convert.ToInt32(indirectParam);
            // Convert.ToInt32 throws on non-numeric text and GetProcessById throws when no process
            // has that ID; neither is caught here, so such replies surface as exceptions from
            // Connect.
            _jaldaraProcess = Process.GetProcessById(jaldaraProcessId);
            // Without EnableRaisingEvents the Process class does not raise Exited, so the closed
            // notification would never fire.
            _jaldaraProcess.EnableRaisingEvents = true;
            _jaldaraProcess.Exited += JaldaraProcess_Exited;
            // True means the handshake completed and the peer process is being watched.
            return true;
        }

        // We call this function indirectly from JaldaRa.XP, so we have command type as 'string' not as 'ALClientCommandType'.
        // When an JaldaRa.XP user does an action this function receives the incoming commands and checks it's type.
        public void CommandHandler(string command, string param, IClientCommandResult clientCommandResut)
        {
            // The command arrives as a plain string, so any name other than the selection
            // notification falls through to the default branch.
            switch (command)
            {
                // The command is marked finished before the selection is processed, so the
                // caller's completion does not wait for the properties round trip made below.
                case "on_selection_changed":
                    // Here we get an output stream with id values of selected items in JaldaRa.XP and parse it back.
                    clientCommandResut.SetFinished(true, string.Empty);
                    // Empty text means nothing is selected; listeners get a zero count and no item
                    // so the display can clear.
                    if (string.IsNullOrEmpty(param))
                    {
                        // Check for empty selection in JaldaRa.XP, or it has no sense for us to process anymore.
                        SelectionChanged?.Invoke(this, new SelectionChangedEventArgs
                        {
                            SelectedItemCount = 0,
                            ItemToDisplay = null
                        });

                        return;
                    }

                    // The parameter is an ID stream that ItemIDArray decodes; if decoding fails
                    // the handler returns without raising SelectionChanged.
                    var itemIDArray = new ItemIDArray();
                    if (!itemIDArray.FromStream(param))
                    {
                        // Check for empty collection of ids, or it has no sense for us to process anymore.
                        return;
                    }

                    // A stream that decodes to no IDs is handled the same way as an empty
                    // parameter.
                    if (itemIDArray._list.Count == 0)
                    {
                        SelectionChanged?.Invoke(this, new SelectionChangedEventArgs
                        {
                            SelectedItemCount = 0,
                            ItemToDisplay = null
                        });

                        return;
                    }

                    // If itemIDArray is not null, we can pass it to a function which sends the IPC to the server.
                    // Server returns an XML string with properties of given objects.
                    if (!GetPropertiesFromJaldaRa(itemIDArray))
                    {
                        // If the properties request or parse fails, listeners are told the
                        // selection is empty rather than being left with stale data.
                        SelectionChanged?.Invoke(this, new SelectionChangedEventArgs
                        {
                            SelectedItemCount = 0,
                            ItemToDisplay = null
                        });

                        return;
                    }
                    break;
                // Unhandled commands are still marked finished so they are completed rather than
                // left open.
                default:
                    // Client command queue handling - for events that we don't want to handle: just complete them.
                    clientCommandResut.SetFinished(true, string.Empty);
                    break;
            }
        }

        // Send a generic command from the textbox
        internal void SendCommandToJaldaRa(string enteredCommand)
        {
            // Nothing is sent before Connect or for blank input, and no event is raised in that
            // case.
            if (_client == null || string.IsNullOrEmpty(enteredCommand)) return;

            // A failed send carries a fixed message because no result object is available to read
            // one from.
            if (!_client.SendCommand(ALServerCommandType.START_COMMAND, enteredCommand, true, out var commandResult))
            {
                SendCommandFailed?.Invoke(this, new CommandResultEventArgs
                {
                    Success = false,
                    Message = "Unknown error",
                    SentCommand = enteredCommand
                });
                return;
            }

            var message = "";
            // Once the send has succeeded, CommandSentSuccessfully is raised even if reading the
            // result fails; the Success flag carries that outcome.
            var success = commandResult.GetResult(ref message);
            CommandSentSuccessfully?.Invoke(this, new CommandResultEventArgs
            {
                Success = success,
                SentCommand = enteredCommand,
                Message = message
            });
        }

        /// <summary>
        /// Asks the peer to end its client session; the result is discarded, so failures are not
        /// reported.
        /// </summary>
        internal void RemoveAppWindow()
        {
            if (_client == null) return;
            _client.SendCommand(ALServerCommandType.FINISH_JALDARA_XP_CLIENT, "", true, out _);
        }

        /// <summary>
        /// Recolors only the cached items listed under Objects, then sends the whole cached
        /// document back as XML.
        /// </summary>
        internal void ChangeColor(byte r, byte g, byte b)
        {
            if (_client == null) return;

            // Nothing happens without a cached selection containing at least one entry under
            // Objects; other item kinds, such as walls, are never recolored here.
            if (_jaldaRaData == null || _jaldaRaData.Objects == null || _jaldaRaData.Objects.Count == 0)
                return;

            // Each object is marked "modified" and given the new color; e.g. ChangeColor(255, 0,
            // 0) sets R=255, G=0, B=0 on every object. The cache itself is changed, so later reads
            // see these values.
            foreach (var obj in _jaldaRaData.Objects.Object)
            {
                // Change the operation to "modified"
                obj.Operation = @"modified";

                // Change the color values
                obj.GeneralParams.Attributes.Color.R = r;
                obj.GeneralParams.Attributes.Color.G = g;
                obj.GeneralParams.Attributes.Color.B = b;
            }

            // ToXML serializes the whole cached document, including any item kinds that were not
            // changed.
            if (!_client.SendCommand(ALServerCommandType.ALTER_PROPERTIES_FROM_XML, _jaldaRaData.ToXML(), true, out _))
                ChangeColorCommandFailed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns null if no selection has been parsed yet; otherwise returns IDs in the fixed
        /// category order used by GetIdValuesFromItems.
        /// </summary>
        internal List<int> GetIdsOfSelectedItems()
        {
            return GetIdValuesFromItems(_jaldaRaData);
        }

        /// <summary>
        /// Does nothing until a connection has set the path and a file actually exists there.
        /// </summary>
        internal void OpenNotePad()
        {
            if (string.IsNullOrEmpty(_xmlPath))
                return;

            if (!File.Exists(_xmlPath))
                return;

            Process.Start(_xmlPath);
        }

        /// <summary>
        /// The Exited handler is removed before disposing so the process no longer reports the peer
        /// closing after the session is ended here.
        /// </summary>
        internal void CloseConnection()
        {
            if (_jaldaraProcess != null)
            {
                _jaldaraProcess.Exited -= JaldaraProcess_Exited;
                _jaldaraProcess.Dispose();
            }
            // The client is disconnected before it is disposed.
            if (_client == null) return;
            _client.Disconnect();
            _client.Dispose();
        }

        /// <summary>
        /// Returns the wall style names, or null when the request, the parse or the style list
        /// comes back empty.
        /// </summary>
        internal List<string> GetWallStylesFromJaldaRa()
        {
            // Send a command to get the wall styles
            var result = "";
            // The second argument selects the style category; this method and
            // GetSlabStylesFromJaldaRa differ only in "wall" versus "slab".
            var success = _client.SendCommand(ALServerCommandType.GET_STYLES_FROM_DB, "wall", true, out var commandResult) && commandResult.GetResult(ref result) && !string.IsNullOrEmpty(result);
            if (!success)
                return null;

            // Deserialize the XML string into objects
            var jaldaRaData = ParseXml(result);

            // A parse error has already raised XmlParsingFailed inside ParseXml, so null here
            // covers both bad XML and an empty list.
            if (jaldaRaData == null || jaldaRaData.Styles == null || jaldaRaData.Styles.Count < 1)
                return null;

            // Use LINQ to extract all Name attributes from the Styles elements
            var wallStyles = jaldaRaData.Styles.Style.Select(x => x.Name).ToList();

            return wallStyles;
        }

        /// <summary>
        /// Same flow as GetWallStylesFromJaldaRa, using the "slab" category.
        /// </summary>
        internal List<string> GetSlabStylesFromJaldaRa()
        {
            // Send a command to get the slab styles
            var result = "";
            var success = _client.SendCommand(ALServerCommandType.GET_STYLES_FROM_DB, "slab", true, out var commandResult) && commandResult.GetResult(ref result) && !string.IsNullOrEmpty(result);
            if (!success)
                return null;

            // Deserialize the XML string into objects
            var jaldaRaData = ParseXml(result);

            if (jaldaRaData == null || jaldaRaData.Styles == null || jaldaRaData.Styles.Count < 1)
                return null;

            // Use LINQ to extract all Name attributes from the Styles elements
            var slabStyles = jaldaRaData.Styles.Style.Select(x => x.Name).ToList();

            return slabStyles;
        }

        // Class methods.
        private bool GetPropertiesFromJaldaRa(ItemIDArray items)
        {
            // Send a command to Input/Output and return with result in string.
            var result = "";
            // Sends the selected IDs back in stream form and expects non-empty XML with every
            // selected item's properties; any step failing returns false.
            var success = _client.SendCommand(ALServerCommandType.GET_ALL_PROPERTIES_FROM_XML, items.ToStream(), true, out var commandResult) && commandResult.GetResult(ref result) && !string.IsNullOrEmpty(result);
            if (!success)
                return false;

            // Deserialize the XML string into objects
            var jaldaRaData = ParseXml(result);

            if (jaldaRaData == null)
                return false;
            // The cache is updated only after a successful parse, before the display data is
            // built.
            _jaldaRaData = jaldaRaData;

            // Both lists are built in the same category order from the same data, so the general
            // values and the IDs have equal counts; idValues.Count below serves as the item count.
            var generalValues = GetGeneralValuesFromItems(jaldaRaData);
            var idValues = GetIdValuesFromItems(jaldaRaData);
            // Each property is reduced to its distinct values. A field shows a value only when all
            // selected items agree: three walls with IDs 5, 6 and 7 give three distinct IDs, so
            // ItemId becomes "-1". Priority is the exception and always shows the first item's
            // value.
            var colors = generalValues.Select(x => Color.FromRgb((byte)x.Attributes.Color.R,
                (byte)x.Attributes.Color.G,
                (byte)x.Attributes.Color.B
            )).Distinct().ToList();
            var propertyIds = idValues.Distinct().ToList();
            var propertyGuids = generalValues.Select(x => x.GUID)
                                      .Distinct()
                                      .ToList();
            var itemTypes = generalValues.Select(x => x.PrimitiveType)
                                        .Distinct()
                                        .ToList();
            var layerNames = generalValues.Select(x => x.Attributes.LayerName)
                                          .Distinct()
                                          .ToList();
            var lineTypes = generalValues.Select(x => x.Attributes.LineType)
                                          .Distinct()
                                          .ToList();
            var lineWidths = generalValues.Select(x => x.Attributes.LineWidth)
                                          .Distinct()
                                          .ToList();
            var priorityValues = generalValues.Select(x => x.Attributes.Priority)
                                          .Distinct()
                                          .ToList();

            // Text fields fall back to "-1" and GUID and layer fall back to null when the
            // selection holds mixed values; Priority falls back to Priority0 only when there are
            // no items.
            var displayedItem = new PropertyGridItemViewModel
            {
                ItemId = propertyIds.Count == 1 ? $"{propertyIds.First()}" : "-1",
                ItemGuid = propertyGuids.Count == 1 ? propertyGuids.First() : null,
                ItemType = itemTypes.Count == 1 ? $"{itemTypes.First()}" : "-1",
                LayerName = layerNames.Count == 1 ? layerNames.First() : null,
                LineType = lineTypes.Count == 1 ? $"{lineTypes.First()}" : "-1",
                LineWidth = lineWidths.Count == 1 ? $"{lineWidths.First()}" : "-1",
                Priority = priorityValues.Count > 0 ? $"{(PriorityValues) priorityValues.First()}" : $"{PriorityValues.Priority0}"
            };

            // The color is set only when every selected item has the same RGB; with two red items
            // and one blue one there are two distinct colors, so Color stays unset.
            if (colors.Count == 1)
            {
                displayedItem.Color = Color.FromRgb(colors[0].R, colors[0].G, colors[0].B);
            }

            // Every item's property sets are collected and then grouped by name. Only names
            // occurring once per selected item are kept, showing the first occurrence's values;
            // e.g. item A with "Fire" and "Cost" and item B with only "Fire" give a group count of
            // 2 for "Fire", which is kept, and 1 for "Cost", which is dropped.
            var propertySets = new List<PropertySetViewModel>();
            foreach (var item in generalValues)
            {
                // Reads item.PropertySets.Property_Set for each item without a null check.
                foreach (var propertySet in item.PropertySets.Property_Set)
                {
                    propertySets.Add(new PropertySetViewModel
                    {
                        Name = propertySet.Name,
                        Properties = propertySet.Properties.Property.Select(x => new PropertyViewModel
                        {
                            Name = x.Name,
                            Description = x.Description,
                            Type = x.Type,
                            Value = x.Value,
                        }).ToList()
                    });
                }
            }

            // Raise selection changed event
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs
            {
                SelectedItemCount = idValues.Count,
                ItemToDisplay = displayedItem,
                PropertySets = propertySets.GroupBy(x => x.Name).Where(g => g.Count() == idValues.Count).Select(g => g.First()).ToList()
            });
            return true;
        }

        /// <summary>
        /// Flattens the IDs of every item kind into one list, in a fixed category order.
        /// GetGeneralValuesFromItems must use the same order so that positions in both lists refer
        /// to the same item.
        /// </summary>
        private List<int> GetIdValuesFromItems(TJaldaRaXP items)
        {
            if (items == null)
                return null;

            // An empty list, not null, is returned for a document with no items; null is returned
            // only for null input.
            var ids = new List<int>();

            // Each category is read only when its container exists and reports a positive Count.
            if (items.Walls != null && items.Walls.Count > 0)
            {
                ids.AddRange(items.Walls.Wall.Select(x=> x.ID));
            }

            if (items.Points != null && items.Points.Count > 0)
            {
                ids.AddRange(items.Points.PointPrim.Select(x => x.ID));
            }

            if (items.Windows != null && items.Windows.Count > 0)
            {
                ids.AddRange(items.Windows.Window.Select(x => x.ID));
            }

            if (items.Doors != null && items.Doors.Count > 0)
            {
                ids.AddRange(items.Doors.Door.Select(x => x.ID));
            }

            if (items.Lines != null && items.Lines.Count > 0)
            {
                ids.AddRange(items.Lines.Line.Select(x => x.ID));
            }

            if (items.Polylines != null && items.Polylines.Count > 0)
            {
                ids.AddRange(items.Polylines.Polyline.Select(x => x.ID));
            }

            if (items.Circles != null && items.Circles.Count > 0)
            {
                ids.AddRange(items.Circles.Circle.Select(x => x.ID));
            }

            if (items.CirArces != null && items.CirArces.Count > 0)
            {
                ids.AddRange(items.CirArces.CircularArc.Select(x => x.ID));
            }

            if (items.Ellipses != null && items.Ellipses.Count > 0)
            {
                ids.AddRange(items.Ellipses.Ellipse.Select(x => x.ID));
            }

            if (items.EllArces != null && items.EllArces.Count > 0)
            {
                ids.AddRange(items.EllArces.EllipticArc.Select(x => x.ID));
            }

            if (items.Splines != null && items.Splines.Count > 0)
            {
                ids.AddRange(items.Splines.Spline.Select(x => x.ID));
            }

            if (items.Texts != null && items.Texts.Count > 0)
            {
                ids.AddRange(items.Texts.Text.Select(x => x.ID));
            }

            if (items.Dimensions != null && items.Dimensions.Count > 0)
            {
                ids.AddRange(items.Dimensions.Dimension.Select(x => x.ID));
            }

            if (items.Hatches != null && items.Hatches.Count > 0)
            {
                ids.AddRange(items.Hatches.Hatch.Select(x => x.ID));
            }

            if (items.Groups != null && items.Groups.Count > 0)
            {
                ids.AddRange(items.Groups.Group.Select(x => x.ID));
            }

            if (items.SurvRooms != null && items.SurvRooms.Count > 0)
            {
                ids.AddRange(items.SurvRooms.SurvRoom.Select(x => x.ID));
            }

            if (items.Objects != null && items.Objects.Count > 0)
            {
                ids.AddRange(items.Objects.Object.Select(x => x.ID));
            }

            // Lights and Railings expose their entries through a member named Object rather than a
            // kind-specific name.
            if (items.Lights != null && items.Lights.Count > 0)
            {
                ids.AddRange(items.Lights.Object.Select(x => x.ID));
            }

            if (items.Columns != null && items.Columns.Count > 0)
            {
                ids.AddRange(items.Columns.Column.Select(x => x.ID));
            }

            if (items.Railings != null && items.Railings.Count > 0)
            {
                ids.AddRange(items.Railings.Object.Select(x => x.ID));
            }

            if (items.Beams != null && items.Beams.Count > 0)
            {
                ids.AddRange(items.Beams.Beam.Select(x => x.ID));
            }

            if (items.Plinths != null && items.Plinths.Count > 0)
            {
                ids.AddRange(items.Plinths.Plinth.Select(x => x.ID));
            }

            if (items.Slabs != null && items.Slabs.Count > 0)
            {
                ids.AddRange(items.Slabs.Slab.Select(x => x.ID));
            }

            if (items.Stairs != null && items.Stairs.Count > 0)
            {
                ids.AddRange(items.Stairs.Stair.Select(x => x.ID));
            }

            if (items.Roofs != null && items.Roofs.Count > 0)
            {
                ids.AddRange(items.Roofs.Roof.Select(x => x.ID));
            }

            if (items.Roombooks != null && items.Roombooks.Count > 0)
            {
                ids.AddRange(items.Roombooks.RoomBook.Select(x => x.ID));
            }

            if (items.Terrains != null && items.Terrains.Count > 0)
            {
                ids.AddRange(items.Terrains.Terrain.Select(x => x.ID));
            }

            if (items.Corpuses != null && items.Corpuses.Count > 0)
            {
                ids.AddRange(items.Corpuses.Corpus.Select(x => x.ID));
            }

            if (items.Worktops != null && items.Worktops.Count > 0)
            {
                ids.AddRange(items.Worktops.Worktop.Select(x => x.ID));
            }

            if (items.Electrics != null && items.Electrics.Count > 0)
            {
                ids.AddRange(items.Electrics.Electrical.Select(x => x.ID));
            }

            if (items.Gutters != null && items.Gutters.Count > 0)
            {
                ids.AddRange(items.Gutters.Gutter.Select(x => x.ID));
            }

            if (items.LedLightings != null && items.LedLightings.Count > 0)
            {
                ids.AddRange(items.LedLightings.LedLighting.Select(x => x.ID));
            }

            if (items.Text3Ds != null && items.Text3Ds.Count > 0)
            {
                ids.AddRange(items.Text3Ds.Text3D.Select(x => x.ID));
            }

            if (items.PipesAndDucts != null && items.PipesAndDucts.Count > 0)
            {
                ids.AddRange(items.PipesAndDucts.MEP_Link.Select(x => x.ID));
            }

            // Duplicates are kept, so the count equals the number of entries read across all
            // categories.
            return ids;
        }

        /// <summary>
        /// Collects each item's TGeneralParams in the same category order as GetIdValuesFromItems;
        /// adding a category to one method without the other would break the count match relied on
        /// in GetPropertiesFromJaldaRa.
        /// </summary>
        private List<TGeneralParams> GetGeneralValuesFromItems(TJaldaRaXP items)
        {
            if (items == null)
                return null;

            // As with the ID list, a document with no items gives an empty list and only null
            // input gives null.
            var generalValues = new List<TGeneralParams>();

            if (items.Walls != null && items.Walls.Count > 0)
            {
                generalValues.AddRange(items.Walls.Wall.Select(x => x.GeneralParams));
            }

            if (items.Points != null && items.Points.Count > 0)
            {
                generalValues.AddRange(items.Points.PointPrim.Select(x => x.GeneralParams));
            }

            if (items.Windows != null && items.Windows.Count > 0)
            {
                generalValues.AddRange(items.Windows.Window.Select(x => x.GeneralParams));
            }

            if (items.Doors != null && items.Doors.Count > 0)
            {
                generalValues.AddRange(items.Doors.Door.Select(x => x.GeneralParams));
            }
            if (items.Lines != null && items.Lines.Count > 0)
            {
                generalValues.AddRange(items.Lines.Line.Select(x => x.GeneralParams));
            }
            if (items.Polylines != null && items.Polylines.Count > 0)
            {
                generalValues.AddRange(items.Polylines.Polyline.Select(x => x.GeneralParams));
            }
            if (items.Circles != null && items.Circles.Count > 0)
            {
                generalValues.AddRange(items.Circles.Circle.Select(x => x.GeneralParams));
            }
            if (items.CirArces != null && items.CirArces.Count > 0)
            {
                generalValues.AddRange(items.CirArces.CircularArc.Select(x => x.GeneralParams));
            }
            if (items.Ellipses != null && items.Ellipses.Count > 0)
            {
                generalValues.AddRange(items.Ellipses.Ellipse.Select(x => x.GeneralParams));
            }
            if (items.EllArces != null && items.EllArces.Count > 0)
            {
                generalValues.AddRange(items.EllArces.EllipticArc.Select(x => x.GeneralParams));
            }

            if (items.Splines != null && items.Splines.Count > 0)
            {
                generalValues.AddRange(items.Splines.Spline.Select(x => x.GeneralParams));
            }
            if (items.Texts != null && items.Texts.Count > 0)
            {
                generalValues.AddRange(items.Texts.Text.Select(x => x.GeneralParams));
            }
            if (items.Dimensions != null && items.Dimensions.Count > 0)
            {
                generalValues.AddRange(items.Dimensions.Dimension.Select(x => x.GeneralParams));
            }
            if (items.Hatches != null && items.Hatches.Count > 0)
            {
                generalValues.AddRange(items.Hatches.Hatch.Select(x => x.GeneralParams));
            }
            if (items.Groups != null && items.Groups.Count > 0)
            {
                generalValues.AddRange(items.Groups.Group.Select(x => x.GeneralParams));
            }
            if (items.SurvRooms != null && items.SurvRooms.Count > 0)
            {
                generalValues.AddRange(items.SurvRooms.SurvRoom.Select(x => x.GeneralParams));
            }


            if (items.Objects != null && items.Objects.Count > 0)
            {
                generalValues.AddRange(items.Objects.Object.Select(x => x.GeneralParams));
            }
            if (items.Lights != null && items.Lights.Count > 0)
            {
                generalValues.AddRange(items.Lights.Object.Select(x => x.GeneralParams));
            }
            if (items.Columns != null && items.Columns.Count > 0)
            {
                generalValues.AddRange(items.Columns.Column.Select(x => x.GeneralParams));
            }
            if (items.Railings != null && items.Railings.Count > 0)
            {
                generalValues.AddRange(items.Railings.Object.Select(x => x.GeneralParams));
            }
            if (items.Beams != null && items.Beams.Count > 0)
            {
                generalValues.AddRange(items.Beams.Beam.Select(x => x.GeneralParams));
            }
            if (items.Plinths != null && items.Plinths.Count > 0)
            {
                generalValues.AddRange(items.Plinths.Plinth.Select(x => x.GeneralParams));
            }
            if (items.Slabs != null && items.Slabs.Count > 0)
            {
                generalValues.AddRange(items.Slabs.Slab.Select(x => x.GeneralParams));
            }
            if (items.Stairs != null && items.Stairs.Count > 0)
            {
                generalValues.AddRange(items.Stairs.Stair.Select(x => x.GeneralParams));
            }
            if (items.Roofs != null && items.Roofs.Count > 0)
            {
                generalValues.AddRange(items.Roofs.Roof.Select(x => x.GeneralParams));
            }
            if (items.Roombooks != null && items.Roombooks.Count > 0)
            {
                generalValues.AddRange(items.Roombooks.RoomBook.Select(x => x.GeneralParams));
            }
            if (items.Terrains != null && items.Terrains.Count > 0)
            {
                generalValues.AddRange(items.Terrains.Terrain.Select(x => x.GeneralParams));
            }
            if (items.Corpuses != null && items.Corpuses.Count > 0)
            {
                generalValues.AddRange(items.Corpuses.Corpus.Select(x => x.GeneralParams));
            }
            if (items.Worktops != null && items.Worktops.Count > 0)
            {
                generalValues.AddRange(items.Worktops.Worktop.Select(x => x.GeneralParams));
            }
            if (items.Electrics != null && items.Electrics.Count > 0)
            {
                generalValues.AddRange(items.Electrics.Electrical.Select(x => x.GeneralParams));
            }
            if (items.Gutters != null && items.Gutters.Count > 0)
            {
                generalValues.AddRange(items.Gutters.Gutter.Select(x => x.GeneralParams));
            }
            if (items.LedLightings != null && items.LedLightings.Count > 0)
            {
                generalValues.AddRange(items.LedLightings.LedLighting.Select(x => x.GeneralParams));
            }
            if (items.Text3Ds != null && items.Text3Ds.Count > 0)
            {
                generalValues.AddRange(items.Text3Ds.Text3D.Select(x => x.GeneralParams));
            }
            if (items.PipesAndDucts != null && items.PipesAndDucts.Count > 0)
            {
                generalValues.AddRange(items.PipesAndDucts.MEP_Link.Select(x => x.GeneralParams));
            }

            // Items contribute their GeneralParams as found, so a null entry would pass through to
            // the LINQ selections in GetPropertiesFromJaldaRa.
            return generalValues;
        }

        /// <summary>
        /// Converts reply XML to TJaldaRaXP, returning null on empty input or any exception so
        /// callers need only one null check.
        /// </summary>
        private TJaldaRaXP ParseXml(string xmlString)
        {
            // Empty input returns null without raising XmlParsingFailed.
            if (string.IsNullOrEmpty(xmlString))
                return null;

            try
            {
                // The temp path is passed along with the XML; it is empty if Connect never got
                // past the handshake.
                return TJaldaRaXP.FromXML(xmlString, _xmlPath);
            }
            catch (Exception ex)
            {
                // The xml string was invalid.
                XmlParsingFailed?.Invoke(this, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Process.Exited is raised on a thread-pool thread when no synchronizing object is set, so
        /// subscribers that touch the UI must marshal to the UI thread.
        /// </summary>
        private void JaldaraProcess_Exited(object sender, EventArgs e)
        {
            // Only raised while the handler is attached, from the end of a successful Connect
            // until CloseConnection detaches it.
            JaldaRaXPWasClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
