/*
 * Holds the bound state of a render window and relays it both ways between the WPF bindings and a
 * CLIRender instance. Going out, every PropertyChanged raised here reaches HandlePropertyChange.
 * That method reads the named property by reflection and passes the name and value to
 * render.HandlePropertyChange, but only while bEnablePropChangeEvent is true. Coming in, the
 * constructor wires the Callbacks object it gives to render, so frames, progress, title text,
 * background previews and name-based property writes arrive through the Handle* methods. Those
 * methods switch forwarding off around their own writes. Commands and several setters also send
 * RenderEvents through render.CustomEvent, and the quality and background index setters keep their
 * dependent flags, dirty state and preview brush in step.
 */
using JaldaRaRender.Lib;
using Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace JaldaRaRender.ViewModel
{
    /// <summary>
    /// OnPropertyChanged and the PropertyChanged event come from BaseViewModel; the constructor
    /// subscribes this instance to its own PropertyChanged so that each notification can be
    /// forwarded to render.
    /// </summary>
    public class RenderingViewModel : BaseViewModel
    {
        /// <summary>
        /// The core renderer. The constructor installs this view model's Callbacks on it, and
        /// commands, title requests and forwarded property changes all go through it.
        /// </summary>
        public CLIRender render;

        private bool bIsRenderInProgress = false;
        /// <summary>
        /// Gate for HandlePropertyChange. It starts false, so everything the constructor sets stays
        /// local. It is switched on only at the end of HandleUpdateRenderImage,
        /// HandleUpdateProgressBar, HandleSetProperty or HandleZoomEvent, each of which also turns
        /// it off during its own writes. Changes raised while it is false are dropped, not queued.
        /// </summary>
        private bool bEnablePropChangeEvent = false;

        private string projectName = null;
        private List<String> renderQualityCombo = null;
        private List<String> sunTypeCombo = null;
        private List<String> backgroundTypeCombo = null;
        private List<String> viewCombo = null;
        private List<String> resolutionCombo = null;
        private List<String> backgroundImageCombo = null;
        private List<String> backgroundPanoramaCombo = null;
        private List<RenderListPageItemUI> renderListItems = null;

        private int actRenderListItemIdx = 0;
        private int renderQualityIndex = 0;
        /// <summary>
        /// Quality index in force before the latest change of RenderQualityIndex;
        /// ExecuteRenderQualityChanged reads it to clear the dirty flag when the user leaves
        /// real-time mode (index 0).
        /// </summary>
        private int previousRenderQualityIndex = 0;
        private int sunTypeIndex = 0;
        private int backgroundTypeIndex = 0;
        private int viewIndex = 0;
        /// <summary>
        /// -1 means no stock entry chosen: ElementAtOrDefault then yields null and
        /// HandleUpdateBGPreviewImage takes its custom-image branch.
        /// </summary>
        private int backgroundImageIndex = -1;
        /// <summary>
        /// Same convention as backgroundImageIndex, applied against PanoramaFiles.
        /// </summary>
        private int backgroundPanoramaIndex = -1;

        private string resolutionValue = null;

        private bool isCustomSettings = false;
        private bool isCustomImage = false;
        private bool isUniform = false;
        private bool isGradient = false;
        private bool isImage = false;
        private bool isPanorama = false;
        private bool isEmptyBackgroung = false;
        private bool isRenderSettingChanged = false;
        private bool isSelectAllChecked = false;

        private string title = null;
        /// <summary>
        /// Last ImageSource taken from an ImageBrush assigned to FillBrush; that setter is its only
        /// writer.
        /// </summary>
        private ImageSource backgroundCommon = null;
        private ImageSource backgroundPanorama;
        private ImageSource backgroundImage;

        /// <summary>
        /// Both initialisers read static properties (SaveStr and ChangeLabel), because a field
        /// initializer cannot use instance members.
        /// </summary>
        private string saveButtonText = SaveStr;
        private string warningLabelText = ChangeLabel;

        private Color uniformColor;
        private Color gradientColor1;
        private Color gradientColor2;
        private Color gradientColor3;
        private Color gradientColor4;
        private Color papermodelColor;

        private Brush fillBrush = null;

        private string pathText = null;
        private int pathTextLength = 0;
        private string customImagePath = null;
        private string customPanoramaPath = null;

        private ImageSource renderImage = null;
        private int progressBarValue = 0;
        private string progressBarText = null;

        private string panoramaDirectionText = null;
        private bool bIsLeftPanelExpanded = true;

        // INFO TXTs - localized
        private string sunDateTimeStr = null;
        private string actualSizeStr = null;
        /// <summary>
        /// Sample and pass values restored when quality index 3 is chosen in
        /// ExecuteRenderQualityChanged; both start at 0.
        /// </summary>
        private int customPixelSample = 0;
        private int customRenderPass = 0;

        //DoF
        private Boolean dof_bEnabled = false;
        private List<String> dof_TemplateCombo = null;
        private int dof_TemplateComboIdx = 0;
        private int dof_intensity = 0;
        private int dof_focalDist = 0;
        private int dof_focalRange = 0;

        // vm for property wrapper class.
        // this will drive the slider UI(see set-GET for all public properties below) 
        private int sunType = 0;
        private int quality = 0;
        private int sunScale = 0;
        private int nRQ_PixelSample = 0;
        private int nRQ_RenderPassCount = 0;
        private int nRS_nLightscale = 0;
        private int backGroundIntensityScaling = 0;
        private bool useBumpMap = false;
        private bool useLight = false;
        private bool nRQ_UseSharpness = false;
        private bool paperModelMaterialUse = false;

        private int backgroundType = 0;
        private int brightness = 0;
        private int burn = 0;
        private int whiteReference = 0;
        private int expose = 0;
        private int saturation = 0;
        private int brightTones = 0;
        private int midTones = 0;
        private int darkTones = 0;

        /// <summary>
        /// Raised after each new frame with the bitmap's size in device-independent units, which
        /// equal pixels here because frames are created at 96 dpi.
        /// </summary>
        public System.Action<double, double> HandleRenderImageChangedEvent;

        /// <summary>
        /// Order matters here. Callbacks is built and its handlers attached before it is handed to
        /// render, and the self-subscription to PropertyChanged exists before any setter runs.
        /// SetSliderValues and FillComboBoxes run while forwarding is still off, so their initial
        /// values are not passed through HandlePropertyChange.
        /// </summary>
        public RenderingViewModel(CLIRender render)
        {
            this.render = render;
            this.Callbacks = new Callbacks();

            // Frame and progress callbacks run their handlers directly on whatever thread raises
            // them; only setProperty and updateBGPreviewImage are marshalled to the UI thread
            // below.
            Callbacks.updateRenderImage += (e) => { HandleUpdateRenderImage(e); };
            Callbacks.updateProgressBar += (e) => { HandleUpdateProgressBar(e); };
            Callbacks.setProperty += (e) =>
            {
                // Dispatcher.Invoke is synchronous: the raising thread waits until the property
                // has been written on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    HandleSetProperty(e);
                });
            };

            Callbacks.updateBGPreviewImage += () =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    HandleUpdateBGPreviewImage();
                });
            };

            // Attached as a method group, so HandleSetWindowTitle runs on the thread that raises
            // setWindowTitle.
            Callbacks.setWindowTitle += HandleSetWindowTitle;


            // From this point the core can call back into this view model.
            this.render.callbacks = this.Callbacks;
            this.PropertyChanged += this.HandlePropertyChange;

            this.ResetBrightness = new DelegateCommand(this.ExecuteResetBrightness);
            this.ResetContrast = new DelegateCommand(this.ExecuteResetContrast);
            this.ResetSaturation = new DelegateCommand(this.ExecuteResetSaturation);
            this.ResetShadow = new DelegateCommand(this.ExecuteResetShadow);
            this.ResetMid = new DelegateCommand(this.ExecuteResetMid);
            this.ResetHighlight = new DelegateCommand(this.ExecuteResetHighlight);
            this.ResetWhiteBalance = new DelegateCommand(this.ExecuteResetWhiteBalance);
            this.ResetExposure = new DelegateCommand(this.ExecuteResetExposure);
            this.ResetLightScale = new DelegateCommand(this.ExecuteResetLightScale);
            this.ResetSunScale = new DelegateCommand(this.ExecuteResetSunScale);
            this.ResetBackgroundInsensity = new DelegateCommand(this.ExecuteResetBackgroundInsensity);
            // These resets zero the value through the property, not the field, so the change still
            // raises PropertyChanged and can be forwarded.
            this.ResetDoF_Intensity = new DelegateCommand((e) => { this.DoF_Intensity = 0; });
            this.ResetDoF_FocalDist = new DelegateCommand((e) => { this.DoF_FocalDist = 0; });
            this.ResetDoF_FocalRange = new DelegateCommand((e) => { this.DoF_FocalRange = 0; });

            this.ResetAll = new DelegateCommand(this.ExecuteResetAll);
            this.SelectAllCheckBox = new DelegateCommand(this.ExecuteSelectAllCheckBox);
            this.SwitchWithLowerButton = new DelegateCommand(this.ExecuteSwitchWithLowerButton);
            this.SwitchWithUpperButton = new DelegateCommand(this.ExecuteSwitchWithUpperButton);

            // Runs ExecuteResetAll, putting the tone sliders at their reset values (zero, with
            // 6500 for white reference and 330 for exposure), before the combo boxes are filled.
            this.SetSliderValues();

            this.RenderQualityChanged = new DelegateCommand(this.ExecuteRenderQualityChanged);
            this.BrowseCustomImage = new DelegateCommand(this.ExecuteBrowseCustomImage);
            this.SaveRenderedImage = new DelegateCommand(this.ExecuteSaveRenderedImage);
            this.ExpandOrCollapse = new DelegateCommand(this.ExecuteExpandOrCollapse);

            // Builds the combo lists, applies the initial quality, sun and background selections,
            // and requests a title from render.
            this.FillComboBoxes();
        }

        /// <summary>
        /// Title request for callers to make once setup outside the constructor is done. It only
        /// sends kRenderEvent_UIUpdateTitle; the text itself is written by HandleSetWindowTitle
        /// when the setWindowTitle callback fires.
        /// </summary>
        public void FinishInit()
        {
            this.UpdateTitle();
        }

        /// <summary>
        /// Clears the dirty flag and tells render to start. In real-time mode the clear has no
        /// effect, because IsRenderSettingChanged ignores writes while renderQualityIndex is 0.
        /// </summary>
        public void StartRender(bool startedFromView)
        {
            IsRenderSettingChanged = false;
            this.render.CustomEvent(RenderEvents.eRenderEvent.kRenderEvent_UIStartRendering);

            // Real-time mode (index 0) skips the title request. A start from the view in any other
            // mode switches to index 2. From 1 or 3 the RenderQualityIndex setter then runs its
            // full logic; from 2 it does nothing. The title is requested in both cases.
            if (this.renderQualityIndex != 0 && !startedFromView)
            {
                this.UpdateTitle();
            }
            else if (this.renderQualityIndex != 0 && startedFromView)
            {
                // switch to high quality mode
                this.RenderQualityIndex = 2;
                this.UpdateTitle();
            }
        }

        /// <summary>
        /// Shows a modal save dialog and returns the chosen full path when bReturnURL is true, or
        /// only its file name otherwise. A cancel or any exception from the dialog gives an empty
        /// string, and an empty title or initPath leaves the dialog's own default.
        /// </summary>
        public string ShowSaveDialog(string title, string initPath, string filter, int selectedFilter, bool bReturnURL)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (title != "")
            {
                saveFileDialog.Title = title;
            }

            if (initPath != "")
            {
                // Fallback folder and name, kept only if the Path calls below throw; otherwise
                // they are replaced by the parts of initPath.
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                try
                {
                    dir = Path.GetDirectoryName(initPath);
                }
                catch (Exception)
                { }

                string fileName = "render.png";
                try
                {
                    fileName = Path.GetFileName(initPath);
                }
                catch (Exception)
                { }

                // Empty parts are not applied. For example, initPath "out.png" has an empty
                // directory part, so the dialog keeps its default folder but preselects out.png.
                if (dir != "") saveFileDialog.InitialDirectory = dir;
                if (fileName != "") saveFileDialog.FileName = fileName;
            }

            // Used only when the caller's filter is rejected; the Filter setter throws on a
            // malformed string, for example one with an odd number of |-separated parts.
            string filterText = "PNG Image (*.png)|*.png|JPEG Image (*.jpg)|*.jpg|Windows BMP Image (*.bmp)|*.bmp|TIFF Image (*.tif)|*.tif";

            try
            {
                saveFileDialog.Filter = filter;
            }
            catch (Exception)
            {
                saveFileDialog.Filter = filterText;
            }

            // FilterIndex counts from 1 in this dialog, so a caller passing 2 preselects the
            // second description and pattern pair.
            saveFileDialog.FilterIndex = selectedFilter;

            try
            {
                bool? dlgResult = saveFileDialog.ShowDialog();
                // Only an explicit false counts as cancel; OK returns true and falls through to
                // the return below.
                if (dlgResult is bool dlgResultBool && !dlgResultBool)
                {
                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }

            // Example: choosing C:\out\a.png returns "a.png" here, or the whole path when
            // bReturnURL is true.
            if (!bReturnURL)
            {
                return System.IO.Path.GetFileName(saveFileDialog.FileName);
            }
            else
            {
                return saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Entry point for events the core sends to the UI; any event other than the three below is
        /// ignored.
        /// </summary>
        public void HandleEventFromCore(RenderEvents.eRenderEvent e, Object parameters)
        {
            switch (e)
            {
                case RenderEvents.eRenderEvent.kRenderEvent_PropertyChanged:
                    // The payload must be a boxed bool, or the cast throws InvalidCastException.
                    // In real-time mode the flag write is ignored.
                    bool b = (bool)parameters;
                    this.IsRenderSettingChanged = b;
                    break;

                case RenderEvents.eRenderEvent.kRenderEvent_WarningMessage:
                    // The message box is modal, so the label and dirty flag change only after the
                    // user closes it.
                    MessageBox.Show(PlsSetPPValuesThenClickNext2Continue);
                    this.WarningLabelText = PlsSetPPValuesThenClickNext2Continue;
                    this.IsRenderSettingChanged = true;
                    break;

                case RenderEvents.eRenderEvent.kRenderEvent_OpenSaveDialog:
                    // The result is not returned. The chosen path, or an empty string on any
                    // exception, is written into the parameter object's returnValue.
                    var p = (UIEvent_OpenSaveDialog_params)parameters;
                    try
                    {
                        string result = ShowSaveDialog(p.title, p.initPath, p.filter, p.selectedFilter, p.bReturnURL);
                        p.returnValue = result;
                    }
                    catch (Exception)
                    {
                        p.returnValue = "";
                    }
                    break;
            }
        }

        /// <summary>
        /// Forwards a bound property change to render by name. The value is read again by
        /// reflection instead of being carried in the event, and null values are skipped.
        /// GetProperty must find the name, so every string passed to OnPropertyChanged here has to
        /// be the exact name of a public property, including derived ones such as IsRenderReady and
        /// DoF_IsCustomEnabled.
        /// </summary>
        private void HandlePropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if (!this.bEnablePropChangeEvent)
                return;

            // A null name means all properties changed; that notification is not forwarded.
            if (e.PropertyName == null)
                return;

            object newValue = this.GetType().GetProperty(e.PropertyName).GetValue(this, null);
            if (newValue == null)
                return;

            this.render.HandlePropertyChange(e.PropertyName, newValue);
        }

        /// <summary>
        /// Wraps the raw BGRA frame from the core in a bitmap and publishes it. Forwarding is off
        /// meanwhile so RenderImage is not sent back to render, and it is switched on at the end
        /// whatever its state was before.
        /// </summary>
        public void HandleUpdateRenderImage(UpdateRenderImageParams e)
        {
            this.bEnablePropChangeEvent = false;

            var format = PixelFormats.Bgra32;
            // Bytes per row, rounded up to whole bytes. Bgra32 has 32 bits per pixel, so width 640
            // gives (640*32+7)/8 = 2560. imgBytes must then hold at least height*stride bytes:
            // 1,228,800 for 480 rows.
            int stride = (e.width * format.BitsPerPixel + 7) / 8;

            var bitmap = BitmapSource.Create(e.width, e.height, 96, 96,
                    format, null, e.imgBytes, stride);

            // Freezing makes the bitmap immutable, so the UI thread can use it even when this
            // handler runs on another thread; this callback is not marshalled through the
            // dispatcher.
            bitmap.Freeze();

            this.RenderImage = bitmap;
            // Listeners get the new size after RenderImage has already been replaced.
            this.HandleRenderImageChangedEvent?.Invoke(bitmap.Width, bitmap.Height);

            this.bEnablePropChangeEvent = true;
        }

        /// <summary>
        /// Copies progress text and percent into the bound properties with forwarding off, then
        /// leaves forwarding on.
        /// </summary>
        private void HandleUpdateProgressBar(UpdateProgessBarParams e)
        {
            this.bEnablePropChangeEvent = false;

            this.ProgressBarText = e.text;
            this.ProgressBarValue = e.percent;

            this.bEnablePropChangeEvent = true;
        }

        /// <summary>
        /// Lets the core write any public property of this view model by name, on the UI thread
        /// through the constructor's dispatcher wrapper. Forwarding is off during the write so the
        /// value is not echoed to render. The setter still runs with all its side effects, so
        /// writing RenderQualityIndex this way still calls CLIRender.OnQuality.
        /// </summary>
        private void HandleSetProperty(SetPropertyParams e)
        {
            this.bEnablePropChangeEvent = false;

            PropertyInfo propInfo = this.GetType().GetProperty(e.propertyName);
            // An unknown name is ignored, and forwarding is restored before returning.
            if (propInfo == null)
            {
                this.bEnablePropChangeEvent = true;
                return;
            }

            // If the value's type does not fit the property, SetValue throws here and forwarding
            // stays off.
            propInfo.SetValue(this, e.value);

            this.bEnablePropChangeEvent = true;
        }

        /// <summary>
        /// Rebuilds FillBrush, the background preview, from BackgroundTypeIndex: 0 is a solid
        /// uniformColor, 1 a four-colour gradient, 2 a stock or custom image, 3 a stock or custom
        /// panorama, and 4 plain white. For 2 and 3, a selection index of -1 or one past the end of
        /// the stock file list counts as the custom entry.
        /// </summary>
        private void HandleUpdateBGPreviewImage()
        {
            // Not chained to the else-if below, but index 4 matches none of those branches, so the
            // white brush stays.
            if (this.BackgroundTypeIndex == 4)  //uniform white for empty background
            {
                this.FillBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }

            if (this.BackgroundTypeIndex == 0)  //uniform
            {
                this.FillBrush = new SolidColorBrush(uniformColor);
            }
            else if (this.BackgroundTypeIndex == 1)  //gradient
            {
                this.FillBrush = MakeGradient(gradientColor1, gradientColor2, gradientColor3, gradientColor4);
            }
            else if (this.BackgroundTypeIndex == 2)  //image
            {
                // ElementAtOrDefault returns null instead of throwing for -1 or any index at or
                // past the list's length, for example index 5 with five stock files.
                string imgName = this.BackgroundFiles.ElementAtOrDefault(this.backgroundImageIndex);
                if (imgName != null)
                {
                    // Stock images are looked up by file name in the BG_Images folder under the
                    // render resources path.
                    string backgroundDir = Path.Combine(CLIRender.GetRenderResourcesPath(), "BG_Images\\");

                    this.IsRenderSettingChanged = true;
                    this.IsCustomImage = false;
                    this.backgroundImage = new BitmapImage(new Uri(Path.Combine(backgroundDir, imgName)));
                }
                else
                {
                    this.IsCustomImage = true;

                    // Reloads the custom file chosen earlier through the browse command. If
                    // constructing the bitmap throws, the method returns and the previous
                    // FillBrush stays.
                    if (this.CustomImagePath != null)
                    {
                        try
                        {
                            this.backgroundImage = new BitmapImage(new Uri(this.CustomImagePath));
                        }
                        catch (Exception)
                        {
                            return;
                        }

                        this.IsRenderSettingChanged = true;
                    }
                    else
                    {
                        // No custom path yet: the image already held is kept, and its location is
                        // shown in the path box.
                        BitmapImage image = this.backgroundImage as BitmapImage;
                        if (image != null)
                        {
                            // AbsolutePath is the URI form of the location, with forward slashes
                            // and escaped characters, not the Windows path the user picked.
                            string path = ((System.Uri)(image.UriSource)).AbsolutePath;
                            this.PathText = path;
                            this.PathTextLength = this.PathText.Length;
                        }
                    }
                }

                // Both the stock and the custom routes end here. The FillBrush setter also
                // refreshes PathText from this brush's source.
                this.FillBrush = new ImageBrush(this.backgroundImage) { Stretch = Stretch.Uniform };
            }
            else if (this.BackgroundTypeIndex == 3)  //panorama
            {
                // Same selection rule as the image branch, applied to PanoramaFiles and the
                // Panoramas folder.
                string panoName = this.PanoramaFiles.ElementAtOrDefault(this.backgroundPanoramaIndex);
                if (panoName != null)
                {
                    String panoramaDir = Path.Combine(CLIRender.GetRenderResourcesPath(), "Panoramas\\");

                    this.IsRenderSettingChanged = true;
                    this.IsCustomImage = false;
                    string imgPath = Path.Combine(panoramaDir, panoName);
                    // Stock panoramas go through the core's conversion to a PNG. A null result is
                    // stored as it is here.
                    this.backgroundPanorama = CreateOrLoadPNGfromBGIorHDR(imgPath);
                }
                else
                {
                    this.IsCustomImage = true;
                    if (this.CustomPanoramaPath != null)
                    {
                        // If the core gives no PNG path, the method returns early, leaving both
                        // the stored panorama and FillBrush as they were.
                        BitmapImage bitmapImage = CreateOrLoadPNGfromBGIorHDR(this.CustomPanoramaPath);
                        if (bitmapImage == null)
                            return;

                        this.backgroundPanorama = bitmapImage;
                        this.IsRenderSettingChanged = true;
                    }
                    else
                    {
                        BitmapImage image = this.backgroundPanorama as BitmapImage;
                        if (image != null)
                        {
                            string path = ((System.Uri)(image.UriSource)).AbsolutePath;
                            this.PathText = path;
                            this.PathTextLength = this.PathText.Length;
                        }
                    }
                }

                this.FillBrush = new ImageBrush(this.backgroundPanorama) { Stretch = Stretch.Uniform };
            }
        }

        /// <summary>
        /// Rebuilds the window title from the translated base text, the current quality entry and a
        /// view name. A non-empty viewOverride replaces the combo's view name, and with no views
        /// and no override only the base text is kept. Example: quality index 2 and viewCombo entry
        /// "Top" give base + " - " + renderQualityCombo[2] + " - Top".
        /// </summary>
        private void HandleSetWindowTitle(string viewOverride)
        {
            Title = TranslatedTitleText;

            // renderQualityCombo has to exist here; FillComboBoxes creates it in the constructor
            // before it requests the first title.
            if (renderQualityCombo.Count > 0)
            {
                if ((viewCombo == null || viewCombo.Count == 0) && viewOverride == "")
                    return;
                
                Title = Title + " - " + renderQualityCombo[renderQualityIndex] + " - " + (viewOverride != "" ? viewOverride : viewCombo[viewIndex]);
            }
        }

        /// <summary>
        /// Asks the core for a title refresh; the text itself is set through the setWindowTitle
        /// callback and HandleSetWindowTitle.
        /// </summary>
        public void UpdateTitle()
        {
            this.render.CustomEvent(RenderEvents.eRenderEvent.kRenderEvent_UIUpdateTitle);
        }

        /// <summary>
        /// Every command property is assigned once in the constructor; the private setters keep
        /// outside code from replacing them.
        /// </summary>
        public DelegateCommand SwitchWithLowerButton { get; private set; }

        public DelegateCommand SwitchWithUpperButton { get; private set; }

        public DelegateCommand SelectAllCheckBox { get; private set; }

        public DelegateCommand ResetAll { get; private set; }

        public DelegateCommand ResetBrightness { get; private set; }

        public DelegateCommand ResetContrast { get; private set; }

        public DelegateCommand ResetSaturation { get; private set; }

        public DelegateCommand ResetShadow { get; private set; }

        public DelegateCommand ResetMid { get; private set; }

        public DelegateCommand ResetHighlight { get; private set; }

        public DelegateCommand ResetWhiteBalance { get; private set; }

        public DelegateCommand ResetExposure { get; private set; }

        public DelegateCommand ResetLightScale { get; private set; }

        public DelegateCommand ResetSunScale { get; private set; }

        public DelegateCommand ResetBackgroundInsensity { get; private set; }

        public DelegateCommand ResetDoF_Intensity { get; private set; }

        public DelegateCommand ResetDoF_FocalDist { get; private set; }

        public DelegateCommand ResetDoF_FocalRange { get; private set; }

        public DelegateCommand RenderQualityChanged { get; private set; }

        public DelegateCommand BrowseCustomImage { get; private set; }

        public DelegateCommand SaveRenderedImage { get; private set; }

        public DelegateCommand ExpandOrCollapse { get; private set; }

        public string ImageTargetDir { get; set; }

        /// <summary>
        /// Stock file names for the image and panorama backgrounds, indexed by BackgroundImageIndex
        /// and BackgroundPanoramaIndex. They need to be assigned before type 2 or 3 is previewed,
        /// since ElementAtOrDefault throws ArgumentNullException on a null list.
        /// </summary>
        public List<string> BackgroundFiles { get; set; }

        public List<string> PanoramaFiles { get; set; }

        public Callbacks Callbacks { get; private set; }

        public bool IsRenderInProgress
        {
            get { return this.bIsRenderInProgress; }
            set
            {
                if (value != this.bIsRenderInProgress)
                {
                    this.bIsRenderInProgress = value;

                    this.OnPropertyChanged("IsRenderInProgress");
                    // IsRenderReady is computed from the same field, so its change is announced
                    // here as well.
                    this.OnPropertyChanged("IsRenderReady");
                }
            }
        }

        public bool IsRenderReady
        {
            get { return !this.bIsRenderInProgress; }
        }

        /// <summary>
        /// The five background flags drive the radio buttons. When BackgroundTypeIndex changes to a
        /// value from 0 to 4, it clears the old type's flag and sets the new one.
        /// </summary>
        public bool IsUniform
        {
            get { return this.isUniform; }
            set
            {
                if (this.isUniform != value)
                {
                    this.isUniform = value;

                    this.OnPropertyChanged("IsUniform");
                }
            }
        }

        public bool IsGradient
        {
            get { return this.isGradient; }
            set
            {
                if (this.isGradient != value)
                {
                    this.isGradient = value;

                    this.OnPropertyChanged("IsGradient");
                }
            }
        }

        public bool IsImage
        {
            get { return this.isImage; }
            set
            {
                if (this.isImage != value)
                {
                    this.isImage = value;

                    this.OnPropertyChanged("IsImage");
                }
            }
        }

        public bool IsPanorama
        {
            get { return this.isPanorama; }
            set
            {
                if (this.isPanorama != value)
                {
                    this.isPanorama = value;

                    this.OnPropertyChanged("IsPanorama");
                }
            }
        }

        public bool IsEmptyBackgroung
        {
            get { return this.isEmptyBackgroung; }
            set
            {
                if (this.isEmptyBackgroung != value)
                {
                    this.isEmptyBackgroung = value;

                    this.OnPropertyChanged("IsEmptyBackgroung");
                }
            }
        }

        public bool IsCustomSettings
        {
            get { return this.isCustomSettings; }
            set
            {
                if (this.isCustomSettings != value)
                {
                    this.isCustomSettings = value;

                    this.OnPropertyChanged("IsCustomSettings");
                }
            }
        }

        public bool IsCustomImage
        {
            get { return this.isCustomImage; }
            set
            {
                if (this.isCustomImage != value)
                {
                    this.isCustomImage = value;

                    this.OnPropertyChanged("IsCustomImage");
                }
            }
        }

        //from here properties for wrapper
        //updating vm below will cause command call to core by HandlePropertyChange
        public string ProjectName
        {
            get { return this.projectName; }
            set
            {
                if (value != this.projectName)
                {
                    this.projectName = value;
                    this.OnPropertyChanged("ProjectName");
                }
            }
        }

        /// <summary>
        /// Compared by reference, so each new bitmap from HandleUpdateRenderImage raises the
        /// change.
        /// </summary>
        public ImageSource RenderImage
        {
            get { return this.renderImage; }
            set
            {
                if (value != this.renderImage)
                {
                    this.renderImage = value;
                    this.OnPropertyChanged("RenderImage");
                }
            }
        }

        public int ProgressBarValue
        {
            get { return this.progressBarValue; }
            set
            {
                if (value != this.progressBarValue)
                {
                    this.progressBarValue = value;
                    this.OnPropertyChanged("ProgressBarValue");
                }
            }
        }

        public string ProgressBarText
        {
            get { return this.progressBarText; }
            set
            {
                if (value != this.progressBarText)
                {
                    this.progressBarText = value;
                    this.OnPropertyChanged("ProgressBarText");
                }
            }
        }

        public string SaveButtonText
        {
            get { return this.saveButtonText; }
            set
            {
                if (this.saveButtonText != value)
                {
                    this.saveButtonText = value;
                    this.OnPropertyChanged("SaveButtonText");
                }
            }
        }

        public string WarningLabelText
        {
            get { return this.warningLabelText; }
            set
            {
                if (this.warningLabelText != value)
                {
                    this.warningLabelText = value;
                    this.OnPropertyChanged("WarningLabelText");
                }
            }
        }

        /// <summary>
        /// Written in this class only by HandleSetWindowTitle.
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        public int Brightness
        {
            get { return this.brightness; }
            set
            {
                if (this.brightness != value)
                {
                    this.brightness = value;
                    this.OnPropertyChanged("Brightness");
                }
            }
        }

        public int Expose
        {
            get { return this.expose; }
            set
            {
                if (this.expose != value)
                {
                    this.expose = value;
                    this.OnPropertyChanged("Expose");
                }
            }
        }

        public int WhiteReference
        {
            get { return this.whiteReference; }
            set
            {
                if (this.whiteReference != value)
                {
                    this.whiteReference = value;
                    this.OnPropertyChanged("WhiteReference");
                }
            }
        }

        public int Saturation
        {
            get { return this.saturation; }
            set
            {
                if (this.saturation != value)
                {
                    this.saturation = value;
                    this.OnPropertyChanged("Saturation");
                }
            }
        }

        public int BrightTones
        {
            get { return this.brightTones; }
            set
            {
                if (this.brightTones != value)
                {
                    this.brightTones = value;
                    this.OnPropertyChanged("BrightTones");
                }
            }
        }

        public int DarkTones
        {
            get { return this.darkTones; }
            set
            {
                if (this.darkTones != value)
                {
                    this.darkTones = value;
                    this.OnPropertyChanged("DarkTones");
                }
            }
        }

        public int MidTones
        {
            get { return this.midTones; }
            set
            {
                if (this.midTones != value)
                {
                    this.midTones = value;
                    this.OnPropertyChanged("MidTones");
                }
            }
        }

        /// <summary>
        /// Stored in the burn field, but notified and forwarded under the name Contrast.
        /// </summary>
        public int Contrast
        {
            get { return this.burn; }
            set
            {
                if (this.burn != value)
                {
                    this.burn = value;
                    this.OnPropertyChanged("Contrast");
                }
            }
        }

        public int PixelSample
        {
            get { return this.nRQ_PixelSample; }
            set
            {
                if (this.nRQ_PixelSample != value)
                {
                    // Like RenderPassCount, UseLight, LightScale, SunScale, UseBumpMap,
                    // UsePaperModel, SunTypeIndex, ResolutionValue, the background colours and
                    // PanoramaDirectionText, this setter marks the settings as changed. The tone
                    // and exposure sliders do not.
                    this.IsRenderSettingChanged = true;
                    this.nRQ_PixelSample = value;
                    this.OnPropertyChanged("PixelSample");
                }
            }
        }

        public int RenderPassCount
        {
            get { return this.nRQ_RenderPassCount; }
            set
            {
                if (this.nRQ_RenderPassCount != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.nRQ_RenderPassCount = value;
                    this.OnPropertyChanged("RenderPassCount");
                }
            }
        }

        /// <summary>
        /// Unlike PixelSample and RenderPassCount, this does not set IsRenderSettingChanged.
        /// </summary>
        public bool UseSharperDetails
        {
            get { return this.nRQ_UseSharpness; }
            set
            {
                if (this.nRQ_UseSharpness != value)
                {
                    this.nRQ_UseSharpness = value;
                    this.OnPropertyChanged("UseSharperDetails");
                }
            }
        }

        public bool UseLight
        {
            get { return this.useLight; }
            set
            {
                if (this.useLight != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.useLight = value;
                    this.OnPropertyChanged("UseLight");
                }
            }
        }

        public bool IsSelectAllChecked
        {
            get { return this.isSelectAllChecked; }
            set
            {
                if (this.isSelectAllChecked != value)
                {
                    this.isSelectAllChecked = value;
                    this.OnPropertyChanged("IsSelectAllChecked");
                }
            }
        }

        public int LightScale
        {
            get { return this.nRS_nLightscale; }
            set
            {
                if (this.nRS_nLightscale != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.nRS_nLightscale = value;
                    this.OnPropertyChanged("LightScale");
                }
            }
        }

        public int SunScale
        {
            get { return this.sunScale; }
            set
            {
                if (this.sunScale != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.sunScale = value;
                    this.OnPropertyChanged("SunScale");
                }
            }
        }

        public bool UseBumpMap
        {
            get { return this.useBumpMap; }
            set
            {
                if (this.useBumpMap != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.useBumpMap = value;
                    this.OnPropertyChanged("UseBumpMap");
                }
            }
        }

        public bool UsePaperModel
        {
            get { return this.paperModelMaterialUse; }
            set
            {
                if (this.paperModelMaterialUse != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.paperModelMaterialUse = value;
                    this.OnPropertyChanged("UsePaperModel");
                }
            }
        }

        /// <summary>
        /// Does not set IsRenderSettingChanged. Its reset command sets 100, but the field starts at
        /// 0.
        /// </summary>
        public int BackGroundIntensityScaling
        {
            get { return this.backGroundIntensityScaling; }
            set
            {
                if (this.backGroundIntensityScaling != value)
                {
                    this.backGroundIntensityScaling = value;
                    this.OnPropertyChanged("BackGroundIntensityScaling");
                }
            }
        }

        public string SunDateTime
        {
            get { return this.sunDateTimeStr; }
            set
            {
                if (this.sunDateTimeStr != value)
                {
                    this.sunDateTimeStr = value;
                    this.OnPropertyChanged("SunDateTime");
                }
            }
        }

        public List<string> RenderQualityCombo
        {
            get
            {
                return this.renderQualityCombo;
            }
            set
            {
                if (this.renderQualityCombo != value)
                {
                    this.renderQualityCombo = value;
                    this.OnPropertyChanged("RenderQualityCombo");
                }
            }
        }

        /// <summary>
        /// Remembers the previous index for ExecuteRenderQualityChanged and shows the custom fields
        /// only for index 3. Index 0 (real-time) starts a render immediately; any other index marks
        /// the settings as changed. CLIRender.OnQuality is told before the notification goes out.
        /// Example: going from 0 to 1 stores 0 as previous and sets the flag; if
        /// ExecuteRenderQualityChanged then runs, it applies 2 samples and clears the flag again.
        /// </summary>
        public int RenderQualityIndex
        {
            get { return this.renderQualityIndex; }
            set
            {
                if (this.renderQualityIndex != value)
                {
                    this.previousRenderQualityIndex = this.renderQualityIndex;
                    this.renderQualityIndex = value;

                    this.IsCustomSettings = value == 3;

                    // renderQualityIndex is already updated here. StartRender therefore sees index
                    // 0 and skips its title branches, while the flag write in the else branch sees
                    // the new non-zero index and is not ignored.
                    if (this.renderQualityIndex == 0)
                    {
                        this.StartRender(false);
                    }
                    else
                    {
                        this.IsRenderSettingChanged = true;
                    }

                    // A static call, not made through the render instance held by this view model.
                    CLIRender.OnQuality(renderQualityIndex);

                    this.OnPropertyChanged("RenderQualityIndex");
                }
            }
        }

        public List<string> SunTypeCombo
        {
            get
            {
                return this.sunTypeCombo;
            }
            set
            {
                if (this.sunTypeCombo != value)
                {
                    this.sunTypeCombo = value;
                    this.OnPropertyChanged("SunTypeCombo");
                }
            }
        }

        public int SunTypeIndex
        {
            get { return this.sunTypeIndex; }
            set
            {
                if (this.sunTypeIndex != value)
                {
                    // Marks the settings as changed before storing the new sun type.
                    this.IsRenderSettingChanged = true;
                    this.sunTypeIndex = value;
                    this.OnPropertyChanged("SunTypeIndex");
                }
            }
        }

        public List<string> BackgroundTypeCombo
        {
            get
            {
                return this.backgroundTypeCombo;
            }
            set
            {
                if (this.backgroundTypeCombo != value)
                {
                    this.backgroundTypeCombo = value;
                    this.OnPropertyChanged("BackgroundTypeCombo");
                }
            }
        }

        /// <summary>
        /// Clears the flag of the old type, sets the flag for the new one and decides whether the
        /// custom image controls apply. Only after storing the value does it rebuild the preview,
        /// because HandleUpdateBGPreviewImage reads BackgroundTypeIndex. Example: going from 1 to 3
        /// with backgroundPanoramaIndex 3 clears IsGradient, sets IsPanorama and IsCustomImage,
        /// then rebuilds the panorama preview.
        /// </summary>
        public int BackgroundTypeIndex
        {
            get { return this.backgroundTypeIndex; }
            set
            {
                if (this.backgroundTypeIndex != value)
                {
                    this.IsRenderSettingChanged = true;

                    //first set old ones to false
                    if (this.backgroundTypeIndex == 0)  //uniform
                        this.IsUniform = false;
                    if (this.backgroundTypeIndex == 1)  //gradient
                        this.IsGradient = false;
                    if (this.backgroundTypeIndex == 2)  //image
                        this.IsImage = false;
                    if (this.backgroundTypeIndex == 3)  //panorama
                        this.IsPanorama = false;
                    if (this.backgroundTypeIndex == 4)  //empty background
                        this.IsEmptyBackgroung = false;

                    if (value == 0)     //uniform
                    {
                        this.IsUniform = true;

                        this.IsCustomImage = false;
                    }
                    else if (value == 1)        //gradient
                    {
                        this.IsGradient = true;

                        this.IsCustomImage = false;
                    }
                    else if (value == 2)    //image
                    {
                        this.IsImage = true;

                        if (this.backgroundImageIndex != 5) //5 if the index of custom background image type
                        {
                            this.IsCustomImage = false;
                        }
                        else
                        {
                            this.IsCustomImage = true;
                        }
                    }
                    else if (value == 3)    //panorama
                    {
                        this.IsPanorama = true;

                        if (this.backgroundPanoramaIndex != 3) //3 is the index of custom panorama image type
                        {
                            this.IsCustomImage = false;
                        }
                        else
                        {
                            this.IsCustomImage = true;
                        }

                    }
                    else if (value == 4)    //empty background
                    {
                        this.IsCustomImage = false;

                        this.IsEmptyBackgroung = true;
                    }

                    // This has to come before the preview call; with the old index still stored,
                    // the preview would be drawn for the previous type.
                    this.backgroundTypeIndex = value;
                    this.HandleUpdateBGPreviewImage();      //updates the preview if any radio button is deselected (including when custom image is deselected)
                    this.OnPropertyChanged("BackgroundTypeIndex");
                }
            }
        }

        public List<string> ViewCombo
        {
            get
            {
                return this.viewCombo;
            }
            set
            {
                if (this.viewCombo != value)
                {
                    this.viewCombo = value;
                    this.OnPropertyChanged("ViewCombo");
                }
            }
        }

        public int ViewIndex
        {
            get { return this.viewIndex; }
            set
            {
                if (this.viewIndex != value)
                {
                    this.viewIndex = value;
                    // A view change asks render for a new title. When forwarding is on, the index
                    // itself reaches render through HandlePropertyChange.
                    this.UpdateTitle();
                    this.OnPropertyChanged("ViewIndex");
                }
            }
        }

        public List<string> ResolutionCombo
        {
            get
            {
                return this.resolutionCombo;
            }
            set
            {
                if (this.resolutionCombo != value)
                {
                    this.resolutionCombo = value;
                    this.OnPropertyChanged("ResolutionCombo");
                }
            }
        }

        /// <summary>
        /// The resolution is held as the selected string, not as an index into ResolutionCombo.
        /// </summary>
        public string ResolutionValue
        {
            get { return this.resolutionValue; }
            set
            {
                if (this.resolutionValue != value)
                {
                    this.resolutionValue = value;
                    this.IsRenderSettingChanged = true;
                    this.OnPropertyChanged("ResolutionValue");
                }
            }
        }

        public List<string> BackgroundImageCombo
        {
            get
            {
                return this.backgroundImageCombo;
            }
            set
            {
                if (this.backgroundImageCombo != value)
                {
                    this.backgroundImageCombo = value;
                    this.OnPropertyChanged("BackgroundImageCombo");
                }
            }
        }

        public int BackgroundImageIndex
        {
            get { return this.backgroundImageIndex; }
            set
            {
                if (this.backgroundImageIndex != value)
                {
                    // The index is stored before the preview rebuild reads it. The preview is
                    // rebuilt even when the background type is not image; the current type is then
                    // simply drawn again.
                    this.backgroundImageIndex = value;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("BackgroundImageIndex");
                }
            }
        }

        public List<string> BackgroundPanoramaCombo
        {
            get
            {
                return this.backgroundPanoramaCombo;
            }
            set
            {
                if (this.backgroundPanoramaCombo != value)
                {
                    this.backgroundPanoramaCombo = value;
                    this.OnPropertyChanged("BackgroundPanoramaCombo");
                }
            }
        }

        public int BackgroundPanoramaIndex
        {
            get { return this.backgroundPanoramaIndex; }
            set
            {
                if (this.backgroundPanoramaIndex != value)
                {
                    // Same order as BackgroundImageIndex: store first, then rebuild the preview.
                    this.backgroundPanoramaIndex = value;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("BackgroundPanoramaIndex");
                }
            }
        }

        /// <summary>
        /// Any ImageBrush assigned here also updates backgroundCommon, and for a BitmapImage source
        /// also PathText and PathTextLength, so every place that sets an image preview refreshes
        /// the path box too. Brushes compare by reference, so a new brush always raises the change.
        /// </summary>
        public Brush FillBrush
        {
            get { return this.fillBrush; }
            set
            {
                if (this.fillBrush != value)
                {
                    if (value is ImageBrush)
                    {
                        backgroundCommon = ((ImageBrush)value).ImageSource;
                        BitmapImage image = backgroundCommon as BitmapImage;
                        if (image != null)
                        {
                            string path = ((System.Uri)(image.UriSource)).AbsolutePath;
                            PathText = path;
                            PathTextLength = PathText.Length;
                        }
                    }

                    this.fillBrush = value;

                    this.OnPropertyChanged("FillBrush");
                }
            }
        }

        /// <summary>
        /// A colour change redraws the preview at once, even when another background type is
        /// active; the redraw then shows that type.
        /// </summary>
        public Color UniformColor
        {
            get { return this.uniformColor; }
            set
            {
                if (this.uniformColor != value)
                {
                    this.uniformColor = value;
                    this.IsRenderSettingChanged = true;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("UniformColor");
                }
            }
        }

        public Color GradientColor1
        {
            get { return this.gradientColor1; }
            set
            {
                if (this.gradientColor1 != value)
                {
                    this.IsRenderSettingChanged = true;
                    // Each gradient colour is stored before the preview rebuild, because
                    // MakeGradient reads the four gradient fields.
                    this.gradientColor1 = value;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("GradientColor1");
                }
            }
        }

        public Color GradientColor2
        {
            get { return this.gradientColor2; }
            set
            {
                if (this.gradientColor2 != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.gradientColor2 = value;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("GradientColor2");
                }
            }
        }

        public Color GradientColor3
        {
            get { return this.gradientColor3; }
            set
            {
                if (this.gradientColor3 != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.gradientColor3 = value;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("GradientColor3");
                }
            }
        }

        public Color GradientColor4
        {
            get { return this.gradientColor4; }
            set
            {
                if (this.gradientColor4 != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.gradientColor4 = value;
                    this.HandleUpdateBGPreviewImage();
                    this.OnPropertyChanged("GradientColor4");
                }
            }
        }

        public Color PapermodelColor
        {
            get { return this.papermodelColor; }
            set
            {
                if (this.papermodelColor != value)
                {
                    // Marks the settings as changed but leaves the preview alone.
                    this.IsRenderSettingChanged = true;
                    this.papermodelColor = value;
                    this.OnPropertyChanged("PapermodelColor");
                }
            }
        }

        public string PanoramaDirectionText
        {
            get { return this.panoramaDirectionText; }
            set
            {
                if (this.panoramaDirectionText != value)
                {
                    this.IsRenderSettingChanged = true;
                    this.panoramaDirectionText = value;
                    this.OnPropertyChanged("PanoramaDirectionText");
                }
            }
        }

        /// <summary>
        /// Written in two forms: the browse command writes the plain file path, while FillBrush and
        /// the preview code write the URI AbsolutePath form. The same file can therefore appear in
        /// two spellings.
        /// </summary>
        public string PathText
        {
            get { return this.pathText; }
            set
            {
                if (this.pathText != value)
                {
                    this.pathText = value;
                    this.OnPropertyChanged("PathText");
                }
            }
        }

        /// <summary>
        /// Kept beside PathText for binding; the preview code and the FillBrush setter update it
        /// right after PathText.
        /// </summary>
        public int PathTextLength
        {
            get { return this.pathTextLength; }
            set
            {
                if (this.pathTextLength != value)
                {
                    this.pathTextLength = value;
                    this.OnPropertyChanged("PathTextLength");
                }
            }
        }

        public bool IsLeftPanelExpanded
        {
            get { return this.bIsLeftPanelExpanded; }
            set
            {
                if (this.bIsLeftPanelExpanded != value)
                {
                    this.bIsLeftPanelExpanded = value;
                    this.OnPropertyChanged("IsLeftPanelExpanded");
                }
            }
        }

        //INFO TXTS - localized
        public string ActualSizeStr
        {
            get { return actualSizeStr; }
            set
            {
                if (this.actualSizeStr != value)
                {
                    this.actualSizeStr = value;
                    this.OnPropertyChanged("ActualSizeStr");
                }
            }
        }

        //END INFO TXTS


        public bool IsRenderSettingChanged
        {
            get { return this.isRenderSettingChanged; }
            set
            {
                // Writes are dropped while renderQualityIndex is 0, so real-time mode never shows
                // the changed state. A flag set in another mode stays true after a switch to 0,
                // because the StartRender clear that follows is ignored too.
                if (this.isRenderSettingChanged != value && this.renderQualityIndex != 0)
                {
                    this.isRenderSettingChanged = value;
                    this.OnPropertyChanged("IsRenderSettingChanged");
                }
            }
        }

        /// <summary>
        /// Remembered so HandleUpdateBGPreviewImage can reload the custom image when the custom
        /// entry is selected again; CustomPanoramaPath plays the same role for panoramas.
        /// </summary>
        public string CustomImagePath
        {
            get { return this.customImagePath; }
            set
            {
                if (this.customImagePath != value)
                {
                    this.customImagePath = value;
                    this.OnPropertyChanged("CustomImagePath");
                }
            }
        }

        public string CustomPanoramaPath
        {
            get { return this.customPanoramaPath; }
            set
            {
                if (this.customPanoramaPath != value)
                {
                    this.customPanoramaPath = value;
                    this.OnPropertyChanged("CustomPanoramaPath");
                }
            }
        }

        public List<RenderListPageItemUI> RenderListItems
        {
            get
            {
                return this.renderListItems;
            }
            set
            {
                if (this.renderListItems != value)
                {
                    this.renderListItems = value;
                    this.OnPropertyChanged("RenderListItems");
                }
            }
        }

        public int ActRenderListItemIdx
        {
            get { return this.actRenderListItemIdx; }
            set
            {
                if (this.actRenderListItemIdx != value)
                {
                    this.actRenderListItemIdx = value;

                    this.OnPropertyChanged("ActRenderListItemIdx");
                }
            }
        }

        public bool DoF_Enabled
        {
            get { return this.dof_bEnabled; }
            set
            {
                if (this.dof_bEnabled != value)
                {
                    this.dof_bEnabled = value;
                    this.OnPropertyChanged("DoF_Enabled");
                    // DoF_IsCustomEnabled has no setter, so its bindings are notified here and in
                    // DoF_TemplateComboIdx whenever one of its inputs changes.
                    this.OnPropertyChanged("DoF_IsCustomEnabled");
                }
            }
        }

        public List<string> DoF_TemplateCombo
        {
            get
            {
                return this.dof_TemplateCombo;
            }
            set
            {
                if (this.dof_TemplateCombo != value)
                {
                    this.dof_TemplateCombo = value;
                    this.OnPropertyChanged("DoF_TemplateCombo");
                }
            }
        }

        public int DoF_TemplateComboIdx
        {
            get { return this.dof_TemplateComboIdx; }
            set
            {
                if (this.dof_TemplateComboIdx != value)
                {
                    this.dof_TemplateComboIdx = value;
                    this.OnPropertyChanged("DoF_TemplateComboIdx");
                    this.OnPropertyChanged("DoF_IsCustomEnabled");
                }
            }
        }

        public int DoF_Intensity
        {
            get { return this.dof_intensity; }
            set
            {
                if (this.dof_intensity != value)
                {
                    this.dof_intensity = value;
                    this.OnPropertyChanged("DoF_Intensity");
                }
            }
        }

        public int DoF_FocalDist
        {
            get { return this.dof_focalDist; }
            set
            {
                if (this.dof_focalDist != value)
                {
                    this.dof_focalDist = value;
                    this.OnPropertyChanged("DoF_FocalDist");
                }
            }
        }

        public int DoF_FocalRange
        {
            get { return this.dof_focalRange; }
            set
            {
                if (this.dof_focalRange != value)
                {
                    this.dof_focalRange = value;
                    this.OnPropertyChanged("DoF_FocalRange");
                }
            }
        }

        public bool DoF_IsCustomEnabled {
            get
            {
                // True only when depth of field is on and the third template (index 2, the
                // DoFCustomStr entry of DoF_TemplateCombo) is chosen.
                return this.DoF_Enabled && this.DoF_TemplateComboIdx == 2 ? true : false;
            }
        }

        //localized strings
        public string ListStr
        {
            // Each localized getter looks its string up again on every read; none of them caches.
            get { return DialogResources.GetDialogString(11759); }
        }
        public string ConfirmQuit
        {
            get { return DialogResources.GetDialogString(11843); }
        }
        public string ContrastTooltip
        {
            get { return DialogResources.GetDialogString(11851); }
        }
        public string WhiteReferenceStr
        {
            get { return DialogResources.GetDialogString(11852); }
        }
        public string EnableArtificialLightsStr
        {
            get { return DialogResources.GetDialogString(11856); }
        }
        public string DetailsStr
        {
            get { return DialogResources.GetDialogString(11859); }
        }
        public string SaturationLabelTooltip
        {
            get { return DialogResources.GetDialogString(11860); }
        }
        public string DoFIntensitySliderToolTipStr
        {
            get { return DialogResources.GetDialogString(11861); }
        }
        public string EffectsTooltip
        {
            get { return DialogResources.GetDialogString(11872); }
        }
        public string PixelSampleTooltip
        {
            get { return DialogResources.GetDialogString(11873); }
        }
        public string ContrastStr
        {
            get { return DialogResources.GetDialogString(11877); }
        }
        public string ImageSaveStr
        {
            get { return DialogResources.GetDialogString(11882); }
        }
        public string EnableRenderThisViewInRenderList
        {
            get { return DialogResources.GetDialogString(11883); }
        }
        public string ExposeLabelTooltip
        {
            get { return DialogResources.GetDialogString(11887); }
        }
        public string WhiteReferenceSliderTooltip
        {
            get { return DialogResources.GetDialogString(11888); }
        }
        public string RenderingInProgress
        {
            get { return DialogResources.GetDialogString(11891); }
        }
        public string ExitStr
        {
            get { return DialogResources.GetDialogString(11892); }
        }
        public string WannaUseDenoiser
        {
            get { return DialogResources.GetDialogString(11896); }
        }
        public string ListTooltip
        {
            get { return DialogResources.GetDialogString(11897); }
        }
        public string DisabledItem
        {
            get { return DialogResources.GetDialogString(11901); }
        }
        public string StartStopTooltip
        {
            get { return DialogResources.GetDialogString(11903); }
        }
        public string BackgroundTypeTooltip
        {
            get { return DialogResources.GetDialogString(11905); }
        }
        public string DarkTonesSliderTooltip
        {
            get { return DialogResources.GetDialogString(11906); }
        }
        public string ResetTooltip
        {
            get { return DialogResources.GetDialogString(11908); }
        }
        public string ExposeSliderTooltip
        {
            get { return DialogResources.GetDialogString(11909); }
        }
        public string BrightnessSliderTooltip
        {
            get { return DialogResources.GetDialogString(11910); }
        }
        public string PanoramaDirectionTooltip
        {
            get { return DialogResources.GetDialogString(11917); }
        }
        public string ZoomOutTooltip
        {
            get { return DialogResources.GetDialogString(11918); }
        }
        /// <summary>
        /// Static because the saveButtonText field initializer reads it.
        /// </summary>
        public static string SaveStr
        {
            get { return DialogResources.GetDialogString(11919); }
        }
        public string EffectsStr
        {
            get { return DialogResources.GetDialogString(11921); }
        }
        public string BrightnessStr
        {
            get { return DialogResources.GetDialogString(11922); }
        }
        public string ResetAllStr
        {
            get { return DialogResources.GetDialogString(11923); }
        }
        public string SaturationStr
        {
            get { return DialogResources.GetDialogString(11924); }
        }
        public string SaturationSliderTooltip
        {
            get { return DialogResources.GetDialogString(11926); }
        }
        public string WhiteReferenceLabelTooltip
        {
            get { return DialogResources.GetDialogString(11927); }
        }
        public string BrightTonesStr
        {
            get { return DialogResources.GetDialogString(11928); }
        }
        public string ExposureStr
        {
            get { return DialogResources.GetDialogString(11929); }
        }
        public string ResetAllTooltip
        {
            get { return DialogResources.GetDialogString(11930); }
        }
        public string DetailsTooltip
        {
            get { return DialogResources.GetDialogString(11932); }
        }
        public string Confirmation
        {
            get { return DialogResources.GetDialogString(11933); }
        }
        public string BumpMapStr
        {
            get { return DialogResources.GetDialogString(11934); }
        }
        public string RealTimePreview
        {
            get { return DialogResources.GetDialogString(11935); }
        }
        public string BrowseStr
        {
            get { return DialogResources.GetDialogString(11936); }
        }
        public string Start
        {
            get { return DialogResources.GetDialogString(11937); }
        }
        public string RenderPassCountStr
        {
            get { return DialogResources.GetDialogString(11938); }
        }
        public string PreviewStr
        {
            get { return DialogResources.GetDialogString(11940); }
        }
        public string SaveDlgFilterStr
        {
            get { return DialogResources.GetDialogString(11942); }
        }
        public string BackgroundTooltip
        {
            get { return DialogResources.GetDialogString(11943); }
        }
        public string MidTonesLabelTooltip
        {
            get { return DialogResources.GetDialogString(11945); }
        }
        public string ZoomInTooltip
        {
            get { return DialogResources.GetDialogString(11948); }
        }
        public string OriginalSizeTooltip
        {
            get { return DialogResources.GetDialogString(11950); }
        }
        public string ViewTooltip
        {
            get { return DialogResources.GetDialogString(11952); }
        }
        public string Panorama
        {
            get { return DialogResources.GetDialogString(11957); }
        }
        public string EmptyBackgroung
        {
            get { return DialogResources.GetDialogString(12315); }
        }
        public string BrightnessLabelTooltip
        {
            get { return DialogResources.GetDialogString(11958); }
        }
        public string ArtificialLightsTooltip
        {
            get { return DialogResources.GetDialogString(11961); }
        }
        public string BumpMapTooltip
        {
            get { return DialogResources.GetDialogString(11962); }
        }
        public string PathTextTooltip
        {
            get { return DialogResources.GetDialogString(11963); }
        }
        public string OriginalSize
        {
            get { return DialogResources.GetDialogString(11965); }
        }
        public string Uniform
        {
            get { return DialogResources.GetDialogString(11969); }
        }
        public string ResolutionTooltip
        {
            get { return DialogResources.GetDialogString(11971); }
        }
        public string ListTipsTooltip
        {
            get { return DialogResources.GetDialogString(11973); }
        }
        public string ActualSize
        {
            get { return DialogResources.GetDialogString(11975); }
        }
        public string BackgroundPanoramaTooltip
        {
            get { return DialogResources.GetDialogString(11976); }
        }
        public string DoFFocalDistLabelToolTipStr
        {
            get { return DialogResources.GetDialogString(11979); }
        }
        public string BackgroundImageTooltip
        {
            get { return DialogResources.GetDialogString(11980); }
        }
        /// <summary>
        /// Static because the warningLabelText field initializer reads it.
        /// </summary>
        public static string ChangeLabel
        {
            get { return DialogResources.GetDialogString(11983); }
        }
        public string OutdoorNight
        {
            get { return DialogResources.GetDialogString(11984); }
        }
        public string SunTypeTooltip
        {
            get { return DialogResources.GetDialogString(11985); }
        }
        public string SharperDetailsStr
        {
            get { return DialogResources.GetDialogString(11990); }
        }
        public string TipsStr
        {
            get { return DialogResources.GetDialogString(11993); }
        }
        public string EffectTipsTooltip
        {
            get { return DialogResources.GetDialogString(11995); }
        }
        public string SelectAllStr
        {
            get { return DialogResources.GetDialogString(11996); }
        }
        public string UpTooltip
        {
            get { return DialogResources.GetDialogString(11997); }
        }
        public string DownTooltip
        {
            get { return DialogResources.GetDialogString(11998); }
        }
        public string PlsSetPPValuesThenClickNext2Continue
        {
            // Also used by HandleEventFromCore as both the message box text and the warning label.
            get { return DialogResources.GetDialogString(12000); }
        }
        public string SharperDetailsTooltip
        {
            get { return DialogResources.GetDialogString(12001); }
        }
        public string NextStr
        {
            get { return DialogResources.GetDialogString(12002); }
        }
        public string UploadStr
        {
            get { return DialogResources.GetDialogString(12003); }
        }
        public string Gradient
        {
            get { return DialogResources.GetDialogString(12004); }
        }
        public string SunScaleTooltip
        {
            get { return DialogResources.GetDialogString(12006); }
        }
        public string PanoramaDirectionStr
        {
            get { return DialogResources.GetDialogString(12008); }
        }
        public string DarkTonesLabelTooltip
        {
            get { return DialogResources.GetDialogString(12009); }
        }
        public string DarkTonesStr
        {
            get { return DialogResources.GetDialogString(12010); }
        }
        public string MidTonesStr
        {
            get { return DialogResources.GetDialogString(12011); }
        }
        public string Image
        {
            get { return DialogResources.GetDialogString(12012); }
        }
        public string BrightTonesTooltip
        {
            get { return DialogResources.GetDialogString(12013); }
        }
        public string MidTonesSliderTooltip
        {
            get { return DialogResources.GetDialogString(12014); }
        }
        public string Sunset
        {
            get { return DialogResources.GetDialogString(12015); }
        }
        public string WithoutShadow
        {
            get { return DialogResources.GetDialogString(2090); }
        }
        public string DoFStr
        {
            get { return DialogResources.GetDialogString(12016); }
        }
        public string EnableDoFTooltipStr
        {
            get { return DialogResources.GetDialogString(12017); }
        }
        public string EnableDoFStr
        {
            get { return DialogResources.GetDialogString(12018); }
        }
        public string DoFIntensityLabelToolTipStr
        {
            get { return DialogResources.GetDialogString(12020); }
        }
        public string DoFIntensityStr
        {
            get { return DialogResources.GetDialogString(12021); }
        }
        public string DoFFocalDistStr
        {
            get { return DialogResources.GetDialogString(12023); }
        }
        public string DoFFocalRangeLabelToolTipStr
        {
            get { return DialogResources.GetDialogString(12024); }
        }
        public string DoFFocalRangeStr
        {
            get { return DialogResources.GetDialogString(12025); }
        }
        public string DoFNearStr
        {
            get { return DialogResources.GetDialogString(12026); }
        }
        public string DoFFarStr
        {
            get { return DialogResources.GetDialogString(12027); }
        }
        public string ClearDaylight
        {
            get { return DialogResources.GetDialogString(12028); }
        }
        public string DoFCustomStr
        {
            get { return DialogResources.GetDialogString(12029); }
        }
        public string DoFFocalDistSliderToolTipStr
        {
            get { return DialogResources.GetDialogString(12030); }
        }
        public string DoFFocalRangeSliderToolTipStr
        {
            get { return DialogResources.GetDialogString(12031); }
        }
        public string CloudyDaylight
        {
            get { return DialogResources.GetDialogString(12032); }
        }
        public string LightScaleTooltip
        {
            get { return DialogResources.GetDialogString(12033); }
        }
        public string EnableDoFGenericTooltipStr
        {
            get { return DialogResources.GetDialogString(12034); }
        }
        public string PaperModelStr
        {
            get { return DialogResources.GetDialogString(12037); }
        }
        public string CustomSettings
        {
            get { return DialogResources.GetDialogString(12047); }
        }
        public string PixelSampleStr
        {
            get { return DialogResources.GetDialogString(12048); }
        }
        public string RenderPassCountTooltip
        {
            get { return DialogResources.GetDialogString(12049); }
        }
        public string BackgroundBrightnessTooltip
        {
            get { return DialogResources.GetDialogString(12052); }
        }
        public string RenderQualityTooltip
        {
            get { return DialogResources.GetDialogString(12053); }
        }
        public string BackgroundBrightnessStr
        {
            get { return DialogResources.GetDialogString(12055); }
        }
        public string DetailsTips
        {
            get { return DialogResources.GetDialogString(12056); }
        }
        public string RenderingComplete
        {
            get { return DialogResources.GetDialogString(12065); }
        }
        public string HighQuality
        {
            get { return DialogResources.GetDialogString(12079); }
        }
        public string QuickPreview
        {
            get { return DialogResources.GetDialogString(12080); }
        }
        public string RenderingWaiting
        {
            get { return DialogResources.GetDialogString(12081); }
        }
        //END localized strings

        public string TranslatedTitleText => DialogResources.GetTranslatInterfaceString("JaldaRa.XP OspRay Render");

       

        /// <summary>
        /// Builds the gradient preview as two stacked halves in relative 0..1 coordinates. The top
        /// half fades from gradientColor1 to gradientColor2, and the bottom half from
        /// gradientColor3 to gradientColor4, each from top to bottom within its own half.
        /// </summary>
        public DrawingBrush MakeGradient(Color c1, Color c2, Color c3, Color c4)
        {
            var result = new DrawingBrush();

            var backgroundGroup = new DrawingGroup();
            // Rect takes x, y, width and height, so (0, 0, 1, 0.5) is the upper half; the lower
            // rectangle starts at y 0.5.
            var upperRect = new GeometryDrawing(new LinearGradientBrush(gradientColor1, gradientColor2, new Point(0, 0), new Point(0, 1)), null, new RectangleGeometry(new Rect(0, 0, 1, 0.5)));
            backgroundGroup.Children.Add(upperRect);

            var lowerRect = new GeometryDrawing(new LinearGradientBrush(gradientColor3, gradientColor4, new Point(0, 0), new Point(0, 1)), null, new RectangleGeometry(new Rect(0, 0.5, 1, 0.5)));
            backgroundGroup.Children.Add(lowerRect);

            result.Drawing = backgroundGroup;
            return result;
        }

        //Commands
        private void ExecuteSelectAllCheckBox(object param)
        {
            // Sends the current checkbox state with the event, so the binding has to update
            // IsSelectAllChecked before the command runs.
            this.render.CustomEvent(RenderEvents.eRenderEvent.kRenderEvent_UISelectionOnAll, this.IsSelectAllChecked);
        }

        private void ExecuteSwitchWithLowerButton(object param)
        {
            this.render.CustomEvent(RenderEvents.eRenderEvent.kRenderEvent_SwitchCurrentItemWithLowerOne);
        }

        private void ExecuteSwitchWithUpperButton(object param)
        {
            this.render.CustomEvent(RenderEvents.eRenderEvent.kRenderEvent_SwitchCurrentItemWithUpperOne);
        }

        /// <summary>
        /// Resets the eight tone and exposure sliders. Light scale, sun scale, background intensity
        /// and the depth-of-field values have their own reset commands and are left unchanged.
        /// </summary>
        private void ExecuteResetAll(object param)
        {
            this.ExecuteResetBrightness(param);
            this.ExecuteResetContrast(param);
            this.ExecuteResetSaturation(param);
            this.ExecuteResetShadow(param);
            this.ExecuteResetMid(param);
            this.ExecuteResetHighlight(param);
            this.ExecuteResetWhiteBalance(param);
            this.ExecuteResetExposure(param);
        }

        private void ExecuteResetBrightness(object param)
        {
            this.Brightness = 0;
        }

        private void ExecuteResetContrast(object param)
        {
            this.Contrast = 0;
        }

        private void ExecuteResetSaturation(object param)
        {
            this.Saturation = 0;
        }

        private void ExecuteResetShadow(object param)
        {
            this.DarkTones = 0;
        }

        private void ExecuteResetMid(object param)
        {
            this.MidTones = 0;
        }

        private void ExecuteResetHighlight(object param)
        {
            this.BrightTones = 0;
        }

        private void ExecuteResetWhiteBalance(object param)
        {
            // WhiteReference returns to 6500 and Expose to 330; because SetSliderValues runs this
            // reset, these are also their starting values.
            this.WhiteReference = 6500;
        }

        private void ExecuteResetExposure(object param)
        {
            this.Expose = 330;
        }

        /// <summary>
        /// Reset targets here are 100, 50 and 100, while the backing fields start at 0 until a
        /// reset runs.
        /// </summary>
        private void ExecuteResetLightScale(object param)
        {
            this.LightScale = 100;
        }

        private void ExecuteResetSunScale(object param)
        {
            this.SunScale = 50;
        }

        private void ExecuteResetBackgroundInsensity(object param)
        {
            this.BackGroundIntensityScaling = 100;
        }

        /// <summary>
        /// Applies the sample and pass presets for the selected quality. Index 0 gives 1 sample, 1
        /// gives 2 and 2 gives 4, each with 30 passes, and 3 restores the custom pair. PixelSample
        /// and RenderPassCount mark the settings as changed, so the flag is cleared again when the
        /// previous mode was real-time.
        /// </summary>
        private void ExecuteRenderQualityChanged(object param)
        {
            switch (this.renderQualityIndex)
            {
                case 0:
                    this.PixelSample = 1;
                    this.RenderPassCount = 30;
                    this.IsCustomSettings = false;

                    break;
                case 1:
                    this.PixelSample = 2;
                    this.RenderPassCount = 30;
                    this.IsCustomSettings = false;

                    break;
                case 2:
                    this.PixelSample = 4;
                    this.RenderPassCount = 30;
                    this.IsCustomSettings = false;

                    break;
                case 3:
                    this.PixelSample = this.customPixelSample;
                    this.RenderPassCount = this.customRenderPass;
                    this.IsCustomSettings = true;

                    break;
            }

            if (this.previousRenderQualityIndex == 0)
            {
                this.IsRenderSettingChanged = false;
            }
        }

        /// <summary>
        /// Lets the user pick a custom background: HDR for panoramas, raster formats otherwise,
        /// starting in the stock BG_Images folder either way. A cancelled dialog changes nothing.
        /// </summary>
        private void ExecuteBrowseCustomImage(object param)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();

            String backgroundDir = Path.Combine(CLIRender.GetRenderResourcesPath(), "BG_Images\\");
            ofd.InitialDirectory = backgroundDir;

            if (this.isPanorama)
            {
                ofd.DefaultExt = ".hdr";
                ofd.Filter = "HDR Image (*.hdr)|*.hdr|All files (*.*)|*.*";
            }
            else
            {
                ofd.DefaultExt = ".img";
                ofd.Filter = "PNG Image (*.png)|*.png|JPEG Image (*.jpg)|*.jpg|Windows BMP Image (*.bmp)|*.bmp|TIFF Image (*.tif)|*.tif";
            }

            ofd.FilterIndex = 0;

            var result = ofd.ShowDialog();
            if (result == true)
            {
                string fileName = ofd.FileName;

                // PathText first shows the plain file name; the FillBrush assignment below
                // replaces it with the URI AbsolutePath form when the source is a BitmapImage.
                this.PathText = fileName;
                this.IsRenderSettingChanged = true;

                // Panoramas go through the core's conversion first, so the preview shows the
                // resulting PNG, which may be rotated; plain images are loaded directly from the
                // chosen file.
                if (this.isPanorama)
                {
                    this.CustomPanoramaPath = fileName;
                    this.backgroundPanorama = CreateOrLoadPNGfromBGIorHDR(fileName);

                    this.FillBrush = new ImageBrush(this.backgroundPanorama) { Stretch = Stretch.Uniform };
                }
                else
                {
                    this.CustomImagePath = fileName;
                    // The path is stored before the brush is built, so a later preview rebuild can
                    // reload the same file.
                    this.backgroundImage = new BitmapImage(new System.Uri(fileName));
                    this.FillBrush = new ImageBrush(this.backgroundImage) { Stretch = Stretch.Uniform };
                }
            }
        }

        /// <summary>
        /// Asks render for a PNG path for imgPath and loads it as a BitmapImage; an empty path from
        /// render gives null.
        /// </summary>
        private BitmapImage CreateOrLoadPNGfromBGIorHDR(string imgPath)
        {
            //A panorama image can be .hdr, .bgi or .png file. The .bgi and .hdr files must be converted to .png and after during rendering, the png files are loaded.
            string sPNGPath = render.CreateOrLoadPNGfromBGIorHDR(imgPath);
            if (sPNGPath == "")
                return null;

            // The extension is lowercased first, so .PNG counts as PNG too; any other extension is
            // decoded turned by 180 degrees.
            bool bIsPNGFile = Path.GetExtension(sPNGPath).ToLower() == ".png";

            // Rotation, like UriSource, can only be set between BeginInit and EndInit; EndInit
            // then starts loading the file.
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new System.Uri(sPNGPath);
            if (!bIsPNGFile)
            {
                bitmapImage.Rotation = Rotation.Rotate180;
            }
            bitmapImage.EndInit();

            return bitmapImage;
        }

        private void ExecuteSaveRenderedImage(object param)
        {
            // Does nothing until a frame exists; otherwise it only sends the save request event to
            // the core.
            if (this.RenderImage == null)
                return;

            this.render.CustomEvent(RenderEvents.eRenderEvent.kRenderEvent_UserRequestSaveDialog);
        }

        private void ExecuteExpandOrCollapse(Object param)
        {
            // Flips the left panel's expanded state; the change is forwarded like any other
            // property when forwarding is on.
            this.IsLeftPanelExpanded = !this.IsLeftPanelExpanded;
        }

        /// <summary>
        /// The initial slider values are the reset values, so changing a reset target changes the
        /// start value as well.
        /// </summary>
        public void SetSliderValues()
        {
            this.ExecuteResetAll(this);
        }

        public void MainWindowLoaded()
        {
            // Hands the window-loaded moment to render; nothing else happens here.
            this.render.MainWindow_Init();
        }

        /// <summary>
        /// Builds the zoom label, for example the ActualSize text, a space and "150%" for factor
        /// 150. Forwarding is off during the write so the label is not sent to render, and it is on
        /// afterwards whatever it was before.
        /// </summary>
        public void HandleZoomEvent(int newZoomFactor)
        {
            string s = String.Format("{0} {1}%", this.ActualSize, newZoomFactor);

            this.bEnablePropChangeEvent = false;
            this.ActualSizeStr = s;
            this.bEnablePropChangeEvent = true;
        }

        /// <summary>
        /// Fills the combo lists in the order their indices assume and maps the stored codes to
        /// selections. The quality, sun and background lists are assigned to fields directly,
        /// without change notifications, while the depth-of-field list goes through its property.
        /// The title is requested last, after the quality list exists, since HandleSetWindowTitle
        /// indexes it.
        /// </summary>
        public void FillComboBoxes()
        {
            //RENDER QUALITY
            this.renderQualityCombo = new List<String>()
            {
                RealTimePreview, QuickPreview, HighQuality, CustomSettings
            };

            // Quality codes map to combo positions: 6 to 0 (real-time), 8 to 1, 9 to 2 and 7 to 3
            // (custom). Any other code leaves the index unchanged, and 6 does nothing while the
            // index is already 0, because the setter ignores an unchanged value.
            switch (this.quality)
            {
                case 6:     //real-time
                    this.RenderQualityIndex = 0;
                    break;
                case 7:     //custom settings
                    this.RenderQualityIndex = 3;
                    break;
                case 8:     //preview quality
                    this.RenderQualityIndex = 1;
                    break;
                case 9:     //high quality
                    this.RenderQualityIndex = 2;
                    break;
            }

            //SUN TYPE
            this.sunTypeCombo = new List<string>()
            {
                ClearDaylight, CloudyDaylight, Sunset, OutdoorNight, WithoutShadow
            };

            // Sun codes 0, 1, 5 and 4 map to entries 0, 1, 2 and 3. No code here selects entry 4,
            // and any other code keeps the current index.
            switch (this.sunType)
            {
                case 0:
                    this.SunTypeIndex = 0;
                    break;
                case 1:
                    this.SunTypeIndex = 1;
                    break;
                case 4:
                    this.SunTypeIndex = 3;
                    break;
                case 5:
                    this.SunTypeIndex = 2;
                    break;
            }

            //BACKGROUND TYPE
            this.backgroundTypeCombo = new List<String>()
            {
                Uniform, Gradient, Image, Panorama, EmptyBackgroung
            };

            // Background codes equal their combo positions. The flags are also set explicitly
            // because the index setter does nothing when the value is unchanged, as with code 0
            // and the starting index 0.
            switch (this.backgroundType)
            {
                case 0:     //uniform
                    this.BackgroundTypeIndex = 0;

                    this.IsUniform = true;
                    this.IsGradient = false;
                    this.IsPanorama = false;
                    this.IsImage = false;
                    this.IsEmptyBackgroung = false;
                    break;
                case 1:     //gradient
                    this.BackgroundTypeIndex = 1;

                    this.IsUniform = false;
                    this.IsGradient = true;
                    this.IsPanorama = false;
                    this.IsImage = false;
                    this.IsEmptyBackgroung = false;
                    break;
                case 2:     //image
                    this.BackgroundTypeIndex = 2;

                    this.IsUniform = false;
                    this.IsGradient = false;
                    this.IsPanorama = false;
                    this.IsImage = true;
                    this.IsEmptyBackgroung = false;
                    break;
                case 3:     //panorama
                    this.BackgroundTypeIndex = 3;

                    this.IsUniform = false;
                    this.IsGradient = false;
                    this.IsPanorama = true;
                    this.IsImage = false;
                    this.IsEmptyBackgroung = false;
                    break;
                case 4:     //empty background
                    this.BackgroundTypeIndex = 4;

                    this.IsUniform = false;
                    this.IsGradient = false;
                    this.IsPanorama = false;
                    this.IsImage = false;
                    this.IsEmptyBackgroung = true;
                    break;
            }

            //DoF
            this.DoF_TemplateCombo = new List<String>()
            {
                DoFNearStr,DoFFarStr,DoFCustomStr
            };

            //TITLE
            this.UpdateTitle();

            // The background setup above may have set IsCustomImage to true; it is always false
            // when this method returns.
            this.IsCustomImage = false;

        }
    }
}
