/*
 * Result that ShowroomBrowserService writes after each download: the saved file's path, the
 * download's original URL, and the multipleDownload flag passed with that download.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class showroomResult {

        [XmlElement("multipleDownload")]
        public bool _multipleDownload;
        [XmlElement("downloaded")]
        public string _downloadedFilePath = "";
        [XmlElement("url")]
        public string _url = "";
    }
}
