/*
 * Builds the state behind the main browser window and routes browser events to a service chosen by
 * the input's BrowserType. The constructor picks and wires the service, forwards its close and
 * download events as its own, and sets the start address. It also creates the download handler;
 * each completion goes to the service, then window activation is requested. The view hands
 * CefSharp load-error, loading-state, address and closing events to the methods below, which pass
 * them on. ALRequestHandler asks BrowserService about each navigation. SetBrowserControl must run
 * before an address with a query string arrives.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using EvmeRa.WPF.Model;
using CefSharp;
using CefSharp.Wpf;

namespace EvmeRa.WPF.ViewModel
{
   public class BrowserViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once from the input and read by the three brush getters; nothing notifies bindings
        /// of it, so the theme stays fixed for the view model's life.
        /// </summary>
        private readonly bool _useDarkMode;

        private IBrowserService _browserService;

        /// <summary>
        /// Taken from the input's navToolBar flag at construction and has no change notification.
        /// </summary>
        public bool DisplayNavigationBar { get; set; }

        /// <summary>
        /// Created in the constructor for the input's working folder, and its completions are
        /// routed to the service.
        /// </summary>
        public CustomDownloadHandler CustomDownloadHandler { get; private set; }

        private string _browserAddress;

        private string _resultFileName;

        private bool isHomeIconVisible;

        private bool isNavigationVisible;

        /// <summary>
        /// Passed to the service with every completed download, read at completion time rather than
        /// when the download started.
        /// </summary>
        private bool multipleDownload;

        private bool hasMultipleDownload;

        private string multipleDownloadString;

        private bool showBottomBar;

        private string hintText;

        public event EventHandler CloseApplication;

        public event EventHandler<DownloadCompletedEventArgs> DownloadCompletedEvent;

        /// <summary>
        /// Each read returns a new brush: light gray in the light theme and near-black in the dark
        /// one; TextForeground swaps the pair so text contrasts with the title bar.
        /// </summary>
        public SolidColorBrush TitleBarBackground
        {
            get
            {
                if (!_useDarkMode)
                    return new SolidColorBrush(Color.FromRgb(232, 234, 237));
                return new SolidColorBrush(Color.FromRgb(30, 30, 30));
            }
        }

        public SolidColorBrush ControlBackground
        {
            get
            {
                if (!_useDarkMode)
                    return new SolidColorBrush(Color.FromRgb(225, 225, 225));
                return new SolidColorBrush(Color.FromRgb(70, 70, 70));
            }
        }

        public SolidColorBrush TextForeground
        {
            get
            {
                if (!_useDarkMode)
                    return new SolidColorBrush(Color.FromRgb(30, 30, 30));
                return new SolidColorBrush(Color.FromRgb(232, 234, 237));
            }
        }

        public string BrowserAddress
        {
            get => this._browserAddress;
            set
            {
                // Unchanged values return early, so assigning the current address raises no
                // PropertyChanged.
                if (!(this._browserAddress != value))
                    return;
                this._browserAddress = value;
                this.OnPropertyChanged(nameof(BrowserAddress));
            }
        }

        public IBrowserService BrowserService
        {
            set => this._browserService = value;
            get => this._browserService;
        }

        public bool IsHomeIconVisible
        {
            get => this.isHomeIconVisible;
            set
            {
                if (this.isHomeIconVisible == value)
                    return;
                this.isHomeIconVisible = value;
                this.OnPropertyChanged(nameof(IsHomeIconVisible));
            }
        }

        public bool IsNavigationVisible
        {
            get => this.isNavigationVisible;
            set
            {
                if (this.isNavigationVisible == value)
                    return;
                this.isNavigationVisible = value;
                this.OnPropertyChanged(nameof(IsNavigationVisible));
            }
        }

        public bool MultipleDownload
        {
            get => this.multipleDownload;
            set
            {
                if (this.multipleDownload == value)
                    return;
                this.multipleDownload = value;
                this.OnPropertyChanged(nameof(MultipleDownload));
            }
        }

        public bool HasMultipleDownload
        {
            get => this.hasMultipleDownload;
            set
            {
                if (this.hasMultipleDownload == value)
                    return;
                this.hasMultipleDownload = value;
                this.OnPropertyChanged(nameof(HasMultipleDownload));
            }
        }

        public string MultipleDownloadString
        {
            get => this.multipleDownloadString;
            set
            {
                if (this.multipleDownloadString == value)
                    return;
                this.multipleDownloadString = value;
                this.OnPropertyChanged(nameof(MultipleDownloadString));
            }
        }

        public bool ShowBottomBar
        {
            get => this.showBottomBar;
            set
            {
                if (showBottomBar != value)
                {
                    showBottomBar = value;
                    OnPropertyChanged(nameof(ShowBottomBar));
                }
            }
        }

        public string HintText
        {
            get => this.hintText;
            set
            {
                if (this.hintText != value)
                {
                    this.hintText = value;
                    this.OnPropertyChanged(nameof(HintText));
                }
            }
        }

        /// <summary>
        /// Backing fields are set directly here, because no listener can be attached to a view
        /// model that is still being constructed.
        /// </summary>
        public BrowserViewModel(browserData data)
        {
            this._useDarkMode = data.dark;
            this.hasMultipleDownload = false;
            this.isNavigationVisible = true;
            this._resultFileName = data.resultFile;
            switch ((BrowserType)data.type)
            {
                case BrowserType.ALWarehouse:
                    this._browserService = (IBrowserService)new ALWarehouseBrowserService(data, data.url);
                    this.isHomeIconVisible = false;
                    break;
                case BrowserType.Trimble3DWarehouse:
                    this._browserService = (IBrowserService)new Trimble3DWarehouseBrowserService(data, data.url);
                    this.isHomeIconVisible = true;
                    // For this type the input must be an alWarehouseBrowserData, as
                    // createInputDataObject produces; any other object makes this cast throw.
                    this.multipleDownloadString = ((alWarehouseBrowserData)data).multipleDownloadString;
                    this.hasMultipleDownload = !string.IsNullOrEmpty(this.multipleDownloadString);
                    break;
                case BrowserType.Webform:
                    this._browserService = (IBrowserService)new WebFormBrowserService(data, data.url);
                    this.isHomeIconVisible = false;
                    break;
                case BrowserType.Showroom:
                    this._browserService = (IBrowserService)new ShowroomBrowserService(data, data.url);
                    this.isHomeIconVisible = false;
                    break;
                case BrowserType.ProjectStart:
                    this._browserService = (IBrowserService)new ProjectStartBrowserService(data, data.url, data.sessionID);
                    this.isHomeIconVisible = false;
                    // Project start pages hide the navigation controls, and this is the only
                    // service that receives the session ID.
                    this.isNavigationVisible = false;
                    break;
                case BrowserType.General:
                    this._browserService = (IBrowserService)new GenerevmeRaService(data, data.url);
                    this.isHomeIconVisible = false;
                    break;
                case BrowserType.GoogleMaps_AskForProjectLocationVersion:
                case BrowserType.GoogleMaps_GetTerrainImageVersion:
                case BrowserType.GoogleMaps_GetTerrainElevationsVersion:
                case BrowserType.GoogleMaps_AskForViewportVersion:
                case BrowserType.GoogleMaps_ConvertZoomToBoundsVersion:
                    this.isHomeIconVisible = false;
                    // All five map variants share one service class that receives the type; its
                    // script-call, elevation-start and hint events are relayed through this view
                    // model.
                    GoogleMapsBrowserService s = new GoogleMapsBrowserService(data, data.url, (BrowserType)data.type);
                    s.ExecuteFunctionHandler += new EventHandler<GoogleMapsEventArgs>(ExecuteFunctionGoogleMaps);
                    s.StartElevationProcessHandler += new EventHandler(OnStartElevationProcess);
                    s.HintTextLoadedHandler += new EventHandler<string>(HintTextLoadedHandler);
                    this._browserService = (IBrowserService)s;
                    break;
                case BrowserType.AIRender:
                    this._browserService = (IBrowserService)new AIRenderBrowserService(data, data.url);
                    this.isHomeIconVisible = false;
                    break;
                default:
                    // Any unlisted type value stops construction with an exception, so no window
                    // is built around an unknown service.
                    throw new Exception(string.Format("The {0} {1} is not handled yet", (object)"BrowserType", (object)data.type));
            }
            // Re-raised with this view model as the sender, so the view subscribes here and need
            // not know the concrete service; the local copy keeps the null check and the call on
            // the same delegate.
            this._browserService.CloseApplication += (EventHandler)((sender, args) =>
            {
                EventHandler closeApplication = this.CloseApplication;
                if (closeApplication == null)
                    return;
                closeApplication((object)this, EventArgs.Empty);
            });
            this._browserService.DownloadCompletedEvent += (EventHandler<DownloadCompletedEventArgs>)((sender, args) =>
            {
                EventHandler<DownloadCompletedEventArgs> completedEvent = this.DownloadCompletedEvent;
                if (completedEvent == null)
                    return;
                completedEvent((object)this, args);
            });
            // Uses the service's default address as the starting page.
            this.BrowserAddress = this._browserService.GetDefaultAddress();
            this.DisplayNavigationBar = data.navToolBar;
            this.CustomDownloadHandler = new CustomDownloadHandler(data.workingFolder);
            // The synchronous handler runs first, then the asynchronous one is awaited, and only
            // then is window activation requested.
            this.CustomDownloadHandler.DownloadCompleted += (CustomDownloadHandler.DownloadCompletedEventHandler)(async (_, e) =>
            {
                this._browserService.OnDownloadCompleted(e, this.multipleDownload);
                await this._browserService.OnDownloadCompletedAsync(e, this.multipleDownload);
                this.RequestActivateWindow();
            });
        }

        private void HintTextLoadedHandler(object sender, string e)
        {
            this.HintText = e;
        }

        /// <summary>
        /// inputData is a file path, because StreamReader opens it as a file. Trimble3DWarehouse
        /// yields alWarehouseBrowserData, which the constructor's cast needs. ProjectStart yields
        /// projectstartBrowserData, and every other type yields plain browserData. The empty
        /// instances created first are always replaced by the deserialized result.
        /// </summary>
        public static browserData createInputDataObject(BrowserType type, string inputData)
        {
            if (type != BrowserType.Trimble3DWarehouse)
            {
                if (type == BrowserType.ProjectStart)
                {
                    browserData browserData5 = new projectstartBrowserData();
                    System.Xml.Serialization.XmlSerializer serializer3 = new System.Xml.Serialization.XmlSerializer(typeof(projectstartBrowserData));
                    using (StreamReader stringReader3 = new StreamReader(inputData))
                    {
                        using (System.Xml.XmlReader reader3 = System.Xml.XmlReader.Create(stringReader3))
                        {
                            browserData5 = (browserData)serializer3.Deserialize(reader3);
                        }
                    }
                    return browserData5;
                }
            }
            else
            {
                browserData browserData3 = new alWarehouseBrowserData();
                System.Xml.Serialization.XmlSerializer serializer1 = new System.Xml.Serialization.XmlSerializer(typeof(alWarehouseBrowserData));
                using (StreamReader stringReader1 = new StreamReader(inputData))
                {
                    using (System.Xml.XmlReader reader1 = System.Xml.XmlReader.Create(stringReader1))
                    {
                        browserData3 = (browserData)serializer1.Deserialize(reader1);
                    }
                }
                return browserData3;
            }
            browserData browserData1 = new browserData();
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(browserData));
            using (StreamReader stringReader2 = new StreamReader(inputData))
            {
                using (System.Xml.XmlReader reader2 = System.Xml.XmlReader.Create(stringReader2))
                {
                    browserData1 = (browserData)serializer.Deserialize(reader2);
                }
            }
            return browserData1;
        }

        public void OnLoadError(object sender, LoadErrorEventArgs e)
        {
            // Aborted loads, such as navigations cancelled before they start, are ignored; every
            // other failure shows the local error page from the application folder.
            if (e.ErrorCode == CefErrorCode.Aborted)
                return;
            try
            {
                this.BrowserAddress = AppDomain.CurrentDomain.BaseDirectory + "\\error.html";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Set by SetBrowserControl and used only to redirect the address in OnAddressChanged.
        /// </summary>
        public CefSharp.Wpf.ChromiumWebBrowser browserControl;
        public void SetBrowserControl(CefSharp.Wpf.ChromiumWebBrowser cwb)
        {
            this.browserControl = cwb;
        }

        internal void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // Exceptions from the service are swallowed, so a failing handler does not escape into
            // CefSharp's event.
            try
            {
                this.BrowserService.OnLoadingStateChanged(this, e);
            }
            catch (Exception)
            {
            }
        }

        internal async void OnAddressChanged(object sender, string newUrl)
        {
            if (!newUrl.Contains("navigated"))
            {
                await this.BrowserService.OnAddressChangedAsync(newUrl);
                if (newUrl.Contains("?"))
                {
                    string newUrlWithNavigationInfo = newUrl;
                    newUrlWithNavigationInfo += "&navigated=0";

                    if (_browserService is GoogleMapsBrowserService)
                    {
                        this.browserControl.Address = "https://localhost";
                    }
                    else
                    {
                        this.browserControl.Address = newUrlWithNavigationInfo;
                    }
                }
                }
            this.BrowserService.OnAddressChanged(newUrl);
        }

        internal void OnBrowserClosing()
        {
            // Gives the service its closing hook when the window shuts.
            this.BrowserService.OnClosing();
        }

        public event EventHandler ActivateWindowRequested;

        /// <summary>
        /// Raised after each handled download completion; the view decides what activation means.
        /// </summary>
        public void RequestActivateWindow()
        {
            ActivateWindowRequested?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<GoogleMapsEventArgs> ExecuteFunctionGoogleMapsHandler;

        /// <summary>
        /// Relays a map service's request to run a named script function, keeping the original
        /// sender.
        /// </summary>
        public void ExecuteFunctionGoogleMaps(object o, GoogleMapsEventArgs args)
        {
            ExecuteFunctionGoogleMapsHandler?.Invoke(o, args);
        }

        public event EventHandler StartElevationProcessHandler;

        /// <summary>
        /// Relays the map service's signal to start elevation processing, keeping the original
        /// sender.
        /// </summary>
        public void OnStartElevationProcess(object o, EventArgs args)
        {
            StartElevationProcessHandler?.Invoke(o, args);
        }
    }
}
