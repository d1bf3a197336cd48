/*
 * Drives a map page through named JavaScript calls and gathers what the page reports through a
 * GoogleMapsBridge. ExecuteFunction reads a temp input file and, based on the BrowserType given at
 * construction, raises ExecuteFunctionHandler with a GoogleMapsEventArgs describing one call. The
 * terrain-image mode is the exception and downloads a static map itself. The bridge's elevation
 * events are re-raised outward, and when elevations finish the results are saved. OnClosing turns
 * the bridge state into a googleFormsResult XML at the result path.
 */
using CefSharp;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml.Serialization;



namespace EvmeRa.WPF.Model
{
    public class GoogleMapsBrowserService : BrowserServiceBase
    {
        /// <summary>
        /// These are exposed through Latitude, Longitude and Zoom, but only defaultZoom is read
        /// here, as the zoom of the location and viewport calls.
        /// </summary>
        private double defaultLatitude = 47.52621;
        private double defaultLongitude = 19.0477;
        private int defaultZoom = 10;

        /// <summary>
        /// Selects both the call ExecuteFunction makes and the fields OnClosing replaces in the
        /// result.
        /// </summary>
        private BrowserType type;
        private bool isSelected = false;

        GoogleMapsBridge bridge;

        public double Latitude { get => defaultLatitude; set => defaultLatitude = value; }
        public double Longitude { get => defaultLongitude; set => defaultLongitude = value; }
        public int Zoom { get => defaultZoom; set => defaultZoom = value; }
        public GoogleMapsBridge Bridge { get => bridge; set => bridge = value; }
        public bool IsSelected { get => isSelected; set => isSelected = value; }
        public BrowserType Type { get => type; set => type = value; }

        public event EventHandler<GoogleMapsEventArgs> ExecuteFunctionHandler;
        public event EventHandler StartElevationProcessHandler;
        public event EventHandler<String> HintTextLoadedHandler;

        /// <summary>
        /// Fixed names in the temp folder. ExecuteFunction reads inputPath, while imagePath and
        /// elevationPath name files written here and reported in the result's path field.
        /// </summary>
        string inputPath = Path.Combine(System.IO.Path.GetTempPath(), "inputGoogleMaps.txt");
        string imagePath = Path.Combine(System.IO.Path.GetTempPath(), "altnimg.png");
        string elevationPath = Path.Combine(System.IO.Path.GetTempPath(), "elevations.txt");

        public GoogleMapsBrowserService(browserData inputData, string url, BrowserType type) : base(inputData, url)
        {
            this.type = type;
            bridge = new GoogleMapsBridge();

            bridge.ElevationProgressUpdatedHandler += OnElevationProgressUpdated;
            bridge.ElevationProgressStartedHandler += OnElevationProgressStarted;
            bridge.ElevationProgressFinishedHandler += OnElevationProgressFinished;
        }

        /// <summary>
        /// Executes a Javascript function that is set in inputGoogleMaps.txt.
        /// </summary>
        public void ExecuteFunction()
        {
            // Default values
            LatLng latlng = new LatLng(0, 0);
            int zoom = 0;
            int elevSampleSize = 0;
            string maptype = "terrain";
            int lineCount = 0;


            // The first line holds the numeric values and the second holds the map type. Every
            // other line becomes a translation only if it splits on ';' into exactly two parts,
            // such as HintText;Some hint. The first line is included in this check, since it also
            // reaches the else branch. An empty file leaves the zero defaults above.
            foreach (string line in File.ReadLines(inputPath, System.Text.Encoding.UTF8))
            {
                
                // Value setting
                if (lineCount == 0)
                {
                    // Expects latitude, longitude, zoom and sample size separated by single
                    // spaces. Doubles use '.' as the separator in any culture, while integers are
                    // parsed in the current culture. For example, 10.5 20.25 12 64 gives 10.5,
                    // 20.25, zoom 12 and sample size 64.
                    string[] values = line.Split(' ');

                    NumberFormatInfo provider = new NumberFormatInfo();
                    provider.NumberDecimalSeparator = ".";

                    latlng = new LatLng { Latitude = double.Parse(values[0], provider), Longitude = double.Parse(values[1], provider) };
                    zoom = int.Parse(values[2]);
                    elevSampleSize = int.Parse(values[3]);
                }
                if (lineCount == 1)
                {
                    
                    maptype = line;
                }
                else
                {
                    // Translations
                    // Expected format: someWord;JPGInput
                    String[] splittedLine = line.Split(';');

                    if (splittedLine != null && splittedLine.Length == 2)
                    {
                        bridge.Translation.Add(splittedLine[0], splittedLine[1]);
                    }
                }

                lineCount++;
            }

            // The location and viewport modes use defaultZoom instead of the file's zoom and map
            // type, while the other three modes wrap both in a LatLngZoom. A type not listed here
            // runs no call.
            switch (type)
            {
                case BrowserType.GoogleMaps_AskForProjectLocationVersion:
                    OnAskForProjectLocation(latlng);
                    break;

                case BrowserType.GoogleMaps_AskForViewportVersion:
                    OnAskForViewport(latlng);
                    break;

                case BrowserType.GoogleMaps_GetTerrainImageVersion:
                    LatLngZoom varLatLngZoom = new LatLngZoom(latlng, zoom, maptype);
                    OnGetTerrainImage(varLatLngZoom);
                    break;

                case BrowserType.GoogleMaps_GetTerrainElevationsVersion:
                    varLatLngZoom = new LatLngZoom(latlng, zoom, maptype);
                    OnGetTerrainElevations(varLatLngZoom, elevSampleSize);
                    break;

                case BrowserType.GoogleMaps_ConvertZoomToBoundsVersion:
                    varLatLngZoom = new LatLngZoom(latlng, zoom, maptype);
                    ConvertZoomToBounds(varLatLngZoom);
                    break;

            }
            // Runs after every mode, including terrain image, and reads the HintText entry from
            // the translations loaded above.
            HintTextLoadedHandler?.Invoke(this, Bridge.Translation["HintText"]);
        }

        /// <summary>
        /// Sets / executes the askForLocation javascript function.
        /// </summary>
        /// <param name="pos">Starting position</param>
        public void OnAskForProjectLocation(LatLng pos)
        {
            // ToString on these arguments gives askForLocation(10.5, 20.25, 10); with the doubles
            // in invariant culture.
            GoogleMapsEventArgs e = new GoogleMapsEventArgs();
            e.FunctionName = "askForLocation";
            e.AddParameter(pos.Latitude);
            e.AddParameter(pos.Longitude);
            e.AddParameter(defaultZoom);
            ExecuteFunctionHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Sets / executes the askForViewport javascript function.
        /// </summary>
        /// <param name="pos">Starting position</param>
        public void OnAskForViewport(LatLng pos)
        {
            // Seeding the bridge viewport means the viewport fields read by OnClosing start from
            // the requested center and zoom.
            bridge.Viewport.Center = pos;
            bridge.Viewport.Zoom = defaultZoom;


            GoogleMapsEventArgs e = new GoogleMapsEventArgs();
            e.FunctionName = "askForViewport";
            e.AddParameter(pos.Latitude);
            e.AddParameter(pos.Longitude);
            e.AddParameter(defaultZoom);
            ExecuteFunctionHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Downloads a static map image of the viewport and saves it.
        /// </summary>
        /// <param name="vp">Google Maps viewport referencing latitude / longitude / zoom values</param>
        public void OnGetTerrainImage(LatLngZoom vp)
        {
            // The center comes from LatLng.ToString, so center 10.5,20.25 at zoom 12 with terrain
            // gives center=10.5,20.25&zoom=12&size=640x640&maptype=terrain.
            string url = "http://maps.googleapis.com/maps/api/staticmap?key=YOUR_API_KEY&center=" + vp.Center + "&zoom=" + vp.Zoom + "&size=640x640&maptype=" + vp.Maptype;
            using (System.Net.WebClient webClient = new System.Net.WebClient())
            {

                    // DownloadData blocks until the response has been read. The bytes are decoded
                    // and re-encoded as PNG at the same path as imagePath, and only then is an
                    // argument object with an empty name and no parameters raised.
                    byte[] data = webClient.DownloadData(url);
                    string tempPath = Path.Combine(System.IO.Path.GetTempPath(), "altnimg.png");

                    using (MemoryStream mem = new MemoryStream(data))
                    {
                        using (Image image = Image.FromStream(mem))
                        {
                            image.Save(tempPath, ImageFormat.Png);
                        }
                    }
                    this.ExecuteFunctionHandler?.Invoke(this, new GoogleMapsEventArgs());
                return;
            }
        }
    

    /// <summary>
    /// Sets / executes the askForElevations javascript function.
    /// </summary>
    /// <param name="vp">Google Maps viewport referencing latitude / longitude / zoom values</param>
    /// <param name="sampleSize">Elevation data sample size</param>
    public void OnGetTerrainElevations(LatLngZoom vp, int sampleSize)
        {
            // The sample size is the fourth parameter. SaveElevationsToTxt later writes whatever
            // bridge.Elevation holds when the bridge reports completion.
            GoogleMapsEventArgs e = new GoogleMapsEventArgs();
            e.FunctionName = "askForElevations";
            e.AddParameter(vp.Center.Latitude);
            e.AddParameter(vp.Center.Longitude);
            e.AddParameter(vp.Zoom);
            e.AddParameter(sampleSize);
            ExecuteFunctionHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Sets and executes the convertZoomToBounds javascript function.
        /// </summary>
        /// <param name="llz">Latitude, Longitude, Zoom</param>
        public void ConvertZoomToBounds(LatLngZoom llz)
        {

            // This mode is not among OnClosing's mode checks, so it reports the generic location
            // and bounds, with zoom 0 and an empty map type and path.
            GoogleMapsEventArgs e = new GoogleMapsEventArgs();
            e.FunctionName = "convertZoomToBounds";
            e.AddParameter(llz.Center.Latitude);
            e.AddParameter(llz.Center.Longitude);
            e.AddParameter(llz.Zoom);
            ExecuteFunctionHandler?.Invoke(this, e);
        }

        public override void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
        }

        public override void OnDownloadCompleted(DownloadCompletedEventArgs e, bool multipleDownload)
        {
            // A finished download writes nothing here and only asks the client to close.
            CloseApp();
        }

        public override void OnClosing()
        {
            // Results for generic GoogleMaps
            googleFormsResult result = new googleFormsResult();

            // The location and the Tr and Bl bounds points come from the bridge in every mode.
            // Below, the viewport mode swaps in the viewport center, zoom and map type, and the
            // elevation and image modes set the path.
            result.isSelected = isSelected;
            result.longitude = bridge.Latlng.Longitude;
            result.latitude = bridge.Latlng.Latitude;

            result.zoom = 0;
            result.maptype = string.Empty;
            result.path = string.Empty;

            result.trLatitude = bridge.Bounds.Tr.Latitude;
            result.trLongitude = bridge.Bounds.Tr.Longitude;
            result.blLatitude = bridge.Bounds.Bl.Latitude;
            result.blLongitude = bridge.Bounds.Bl.Longitude;

            // Swaps out generic values for browser-specific data
            if (type == BrowserType.GoogleMaps_AskForViewportVersion)
            {
                result.latitude = bridge.Viewport.Center.Latitude;
                result.longitude = bridge.Viewport.Center.Longitude;
                result.zoom = bridge.Viewport.Zoom;
                result.maptype = bridge.Viewport.Maptype;
            }
            else if (type == BrowserType.GoogleMaps_GetTerrainElevationsVersion)
            {
                result.path = elevationPath;
            }
            else if (type == BrowserType.GoogleMaps_GetTerrainImageVersion)
            {
                result.path = imagePath;
            }

            XmlSerializer ser = new XmlSerializer(typeof(googleFormsResult));

            // File.Create replaces an earlier result, so if OnClosing runs more than once, the
            // last call wins.
            using (var stream = File.Create(_resultFilePath))
            {
                ser.Serialize(stream, result);
            }
        }

        public event EventHandler<GoogleMapsEvalArgs> ElevationProgressUpdatedHandler;
        public event EventHandler<GoogleMapsEvalArgs> ElevationProgressStartedHandler;
        public event EventHandler<GoogleMapsEvalArgs> ElevationProgressFinishedHandler;

        /// <summary>
        /// Passes on the bridge's original sender, not this service.
        /// </summary>
        public void OnElevationProgressUpdated(object o, GoogleMapsEvalArgs args)
        {
            ElevationProgressUpdatedHandler?.Invoke(o, args);
        }

        public void OnElevationProgressStarted(object o, GoogleMapsEvalArgs args)
        {
            ElevationProgressStartedHandler?.Invoke(o, args);
        }

        public void OnElevationProgressFinished(object o, GoogleMapsEvalArgs args)
        {
            // Order matters here. The elevation file and IsSelected are settled before OnClosing
            // serializes, so the result file, and in elevation mode the list, exist before
            // ElevationProgressFinishedHandler subscribers run.
            if (type == BrowserType.GoogleMaps_GetTerrainElevationsVersion)
            {
                SaveElevationsToTxt();
            }

            IsSelected = true;
            OnClosing();

            ElevationProgressFinishedHandler?.Invoke(o, args);
        }

        public void SaveElevationsToTxt()
        {
            // Emptying or creating the file first means the appending writer starts blank. Each
            // call therefore replaces the list with one line per bridge.Elevation entry.
            if (File.Exists(elevationPath))
            {
                File.WriteAllText(elevationPath, String.Empty);
            }
            else
            {
                File.Create(elevationPath).Close();
            }

            StreamWriter sw = new StreamWriter(elevationPath, true);
            foreach (String elevation in bridge.Elevation)
            {
                sw.WriteLine(elevation);
            }
            sw.Close();
        }
    }
}
