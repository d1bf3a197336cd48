/*
 * Bundles a map center, an integer zoom and a map type name for the map calls.
 */
using System;

namespace EvmeRa.WPF.Model
{
    public class LatLngZoom
    {
        private LatLng center;
        private int zoom;

        public LatLng Center { get => center; set => center = value; }
        public int Zoom { get => zoom; set => zoom = value; }

        public string Maptype { get => maptype; set => maptype = value; }

        /// <summary>
        /// The parameterless constructor leaves Center null and Zoom 0, while Maptype keeps
        /// terrain.
        /// </summary>
        private string maptype = "terrain";

        public LatLngZoom() { }
        public LatLngZoom(LatLng center, int zoom, String maptype)
        {
            this.center = center;
            this.zoom = zoom;
            this.maptype = maptype;
        }

    }
}
