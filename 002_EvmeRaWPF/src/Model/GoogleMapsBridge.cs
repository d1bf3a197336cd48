/*
 * Holds the state the map page reports back and turns the page's progress calls into events. An
 * instance is registered with the page as the bridge object. Page scripts call its lower-case
 * methods to store the marker position, the bound corners, the viewport center, zoom and map type,
 * and elevation samples. translate lets the page look up text in Translation. setMaximumProgress,
 * increaseProgress and requestFinished raise the started, updated and finished events that drive
 * the progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EvmeRa.WPF.Model
{
    public class GoogleMapsBridge
    {
        private int progress;
        private int maximum;
        private LatLng latlng;
        private LatLngBounds bounds;
        private LatLngZoom viewport;
        private List<string> elevation;
        private Dictionary<string, string> translation;

        public event EventHandler<GoogleMapsEvalArgs> ElevationProgressStartedHandler;
        public event EventHandler<GoogleMapsEvalArgs> ElevationProgressUpdatedHandler;
        public event EventHandler<GoogleMapsEvalArgs> ElevationProgressFinishedHandler;

        public LatLng Latlng
        {
            get => this.latlng;
            set => this.latlng = value;
        }

        public LatLngBounds Bounds
        {
            get => this.bounds;
            set => this.bounds = value;
        }

        public LatLngZoom Viewport
        {
            get => this.viewport;
            set => this.viewport = value;
        }

        public Dictionary<string, string> Translation
        {
            get => this.translation;
            set => this.translation = value;
        }

        public int Maximum
        {
            get => this.maximum;
            set => this.maximum = value;
        }

        public int Progress
        {
            get => this.progress;
            set => this.progress = value;
        }

        public List<string> Elevation
        {
            get => this.elevation;
            set => this.elevation = value;
        }

        public GoogleMapsBridge()
          : this(0.0, 0.0)
        {
        }

        /// <summary>
        /// Every part is allocated here, so the setters can write into it without null checks;
        /// Translation starts empty, so translate returns "none" until it is filled.
        /// </summary>
        public GoogleMapsBridge(double latitude, double longitude)
        {
            Progress = 0;
            this.latlng = new LatLng(latitude, longitude);
            this.bounds = new LatLngBounds();
            this.viewport = new LatLngZoom();
            this.translation = new Dictionary<string, string>();
            Elevation = new List<string>();
            this.latlng.Latitude = latitude;
            this.latlng.Longitude = longitude;
        }

        public void setMarkerPosition(double latitude, double longitude)
        {
            this.latlng.Latitude = latitude;
            this.latlng.Longitude = longitude;
        }

        public void setBoundsBottomLeft(double latitude, double longitude)
        {
            // Writes into the existing corner objects rather than replacing them, so holders of
            // Bounds see the change.
            this.Bounds.Bl.Longitude = longitude;
            this.Bounds.Bl.Latitude = latitude;
        }

        public void setBoundsTopRight(double latitude, double longitude)
        {
            this.Bounds.Tr.Longitude = longitude;
            this.Bounds.Tr.Latitude = latitude;
        }

        public void setViewportCenter(double latitude, double longitude)
        {
            this.Viewport.Center.Longitude = longitude;
            this.Viewport.Center.Latitude = latitude;
        }

        public void setViewportZoom(int zoom) => this.Viewport.Zoom = zoom;

        public void setViewportType(string type) => this.Viewport.Maptype = type;

        /// <summary>
        /// Negative indexes are dropped; otherwise the index is not used, and samples are appended
        /// in call order. Invariant culture keeps '.' as the decimal mark, so (47.5, 8.25, 412.0)
        /// becomes "47.5 8.25 412" under any locale.
        /// </summary>
        public void setSamplesElevation(
          int index,
          double latitude,
          double longitude,
          double elevation)
        {
            if (index < 0)
                return;
            string str = latitude.ToString((IFormatProvider)CultureInfo.InvariantCulture) + " " + longitude.ToString((IFormatProvider)CultureInfo.InvariantCulture) + " " + elevation.ToString((IFormatProvider)CultureInfo.InvariantCulture);
            this.Elevation.Add(str);
        }

        public string translate(string str) => this.translation.ContainsKey(str) ? this.translation[str] : "none";

        public void requestFinished() => ElevationProgressFinishedHandler?.Invoke(this, new GoogleMapsEvalArgs());

        public void setMaximumProgress(int maxProgress)
        {
            this.Maximum = maxProgress;
            // The started event carries progress 0 and the new maximum, and listeners take the
            // maximum from it.
            ElevationProgressStartedHandler?.Invoke(this, new GoogleMapsEvalArgs(0, Maximum));
        }

        public void increaseProgress()
        {
            // The updated event carries the running count with maximum 0, so listeners read only
            // Progress; setMaximumProgress does not reset the count.
            this.Progress = this.Progress + 1;
            ElevationProgressUpdatedHandler?.Invoke(this, new GoogleMapsEvalArgs(Progress, 0));
        }

        public void cancel() { }
    }
}
