/*
 * Result written by GoogleMapsBrowserService: a selection flag, a center, a zoom, a map type, a
 * file path, and the Tr and Bl points of the bridge bounds.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class googleFormsResult {

        [XmlElement("isSelected")]
        public bool isSelected;

        /// <summary>
        /// Zoom and maptype are filled only in viewport mode, and path only in the image and
        /// elevation modes; otherwise they are 0 and empty.
        /// </summary>
        [XmlElement("zoom")]
        public int zoom;
        [XmlElement("maptype")]
        public string maptype;
        [XmlElement("path")]
        public string path;
        [XmlElement("trLatitude")]
        public double trLatitude;

        [XmlElement("trLongitude")]
        public double trLongitude;

        [XmlElement("blLatitude")]
        public double blLatitude;

        [XmlElement("blLongitude")]
        public double blLongitude;
        [XmlElement("longitude")]
        public double longitude = -1;

        [XmlElement("latitude")]
        public double latitude = -1;
    }
}
