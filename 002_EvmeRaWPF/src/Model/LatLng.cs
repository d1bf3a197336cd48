using System.Globalization;

namespace EvmeRa.WPF.Model
{
    /// <summary>
    /// Represents a latitude and longitude pair.
    /// </summary>
    public class LatLng
    {

        private double latitude;

        private double longitude;

        /// <summary>
        /// Latitude value
        /// </summary>
        public double Latitude { get => latitude; set => latitude = value; }

        /// <summary>
        /// Longitude value
        /// </summary>
        public double Longitude { get => longitude; set => longitude = value; }
        /// <summary>
        /// (0,0) LatLng pair
        /// </summary>
        public LatLng()
        {
            latitude = 0;
            longitude = 0;
        }

        /// <summary>
        /// (latitude, longitude) LatLng pair
        /// </summary>
        /// <param name="latitude">Latitude value</param>
        /// <param name="longitude">Longitude value</param>
        public LatLng(double latitude, double longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        /// <summary>
        /// Invariant culture representation of the LatLng.
        /// </summary>
        public override string ToString()
        {
            return latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
        }
    }
}
