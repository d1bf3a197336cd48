/*
 * Holds the browser's start settings as public fields mapped to XML elements for XmlSerializer.
 * The services read resultFile as the result path, hwnd as the host window checked with IsWindow,
 * and sessionID to name the pipe.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    /// <summary>
    /// Represents the XML input data of a browser.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class browserData
    {
        [XmlElement("title")]
        public string title;

        [XmlElement("type")]
        public byte type;

        [XmlElement("hwnd")]
        public uint hwnd;

        [XmlElement("cacheFolder")]
        public string cacheFolder;

        [XmlElement("workingFolder")]
        public string workingFolder;

        [XmlElement("url")]
        public string url;

        [XmlElement("dark")]
        public bool dark;

        [XmlElement("sessionID")]
        public string sessionID;

        [XmlElement("navToolBar")]
        public bool navToolBar;

        [XmlElement("windowWidth")]
        public int windowWidth;

        [XmlElement("windowHeight")]
        public int windowHeight;

        [XmlElement("showApplicationFrame")]
        public bool showApplicationFrame;

        [XmlElement("appUserModelID")]
        public string appUserModelID;

        /// <summary>
        /// The element name keeps a leading underscore that the field name lacks.
        /// </summary>
        [XmlElement("_hwndRegPath")]
        public string hwndRegPath;
        /// <summary>
        /// Without an attribute, XmlSerializer maps this field to an element named resultFile.
        /// BrowserServiceBase copies it into the path that every result is written to.
        /// </summary>
        public string resultFile;
    }
}
