/*
 * Backs the map progress dialog. It creates a GoogleMapsBrowserService from the input data and
 * relays the service's script-call requests to the dialog. The service's elevation progress events
 * become the bindable ProgressValue, ProgressMax and ProgressPrecentage values. When the service
 * reports that elevation processing has finished, FinishedProcessingHandler is raised, and the
 * dialog closes itself in response.
 */
using System;
using EvmeRa.WPF.Model;

namespace EvmeRa.WPF.ViewModel
{
    public class GoogleMapsViewModel : BaseViewModel
    {
        private GoogleMapsBrowserService service;

        public GoogleMapsBrowserService Service
        {
            get => this.service;
            set => this.service = value;
        }

        private int progressValue;

        private int progressMax = 1;

        private string progressPrecentage = "";

        public GoogleMapsViewModel(browserData bData)
        {
            Service = new GoogleMapsBrowserService(bData, bData.url, (BrowserType)bData.type);
            Service.ExecuteFunctionHandler += new System.EventHandler<GoogleMapsEventArgs>(ExecuteFunctionGoogleMaps);
            Service.ElevationProgressStartedHandler += new EventHandler<GoogleMapsEvalArgs>(OnElevationProgressStarted);
            Service.ElevationProgressFinishedHandler += new EventHandler<GoogleMapsEvalArgs>(OnElevationProgressFinished);
            Service.ElevationProgressUpdatedHandler += new EventHandler<GoogleMapsEvalArgs>(OnElevationProgressUpdated);

            // Both start at zero, so the dialog's closing check sees them as equal until a maximum
            // arrives.
            ProgressValue = 0;
            ProgressMax = 0;
        }

        public event EventHandler<GoogleMapsEventArgs> ExecuteFunctionGoogleMapsHandler;

        public void ExecuteFunctionGoogleMaps(object o, GoogleMapsEventArgs args)
        {
            if (this.ExecuteFunctionGoogleMapsHandler != null)
                ExecuteFunctionGoogleMapsHandler(o, args);
        }

        public event EventHandler FinishedProcessingHandler;

        public int ProgressValue
        {
            get => this.progressValue;
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        public int ProgressMax
        {
            get => this.progressMax;
            set
            {
                progressMax = value;
                OnPropertyChanged("ProgressMax");
            }
        }

        /// <summary>
        /// The setter ignores the assigned value and rebuilds the text from the stored fields: with
        /// value 3 and maximum 40 the text becomes "3 / 40".
        /// </summary>
        public string ProgressPrecentage
        {
            get => this.progressPrecentage;
            set
            {
                progressPrecentage = $"{progressValue} / {progressMax}";
                OnPropertyChanged("ProgressPrecentage");
            }
        }

        public void OnElevationProgressUpdated(object o, GoogleMapsEvalArgs args)
        {
            ProgressValue = args.Progress;
            // Assigning an empty string only triggers that rebuild, after the new value has been
            // stored.
            ProgressPrecentage = "";
        }

        public void OnElevationProgressStarted(object o, GoogleMapsEvalArgs args)
        {
            ProgressMax = args.Maximum;
            ProgressPrecentage = "";
        }

        /// <summary>
        /// Forwards completion as FinishedProcessingHandler and drops the bridge's args.
        /// </summary>
        public void OnElevationProgressFinished(object o, GoogleMapsEvalArgs args)
        {
            FinishedProcessingHandler(o, EventArgs.Empty);
        }
    }
}
