/*
 * Holds the downloaded file path and the last browser address that ALWarehouseBrowserService
 * serializes. Both start as empty strings rather than null.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class jaldaraWarehouseResult {

        [XmlElement("downloaded")]
        public string _downloadedFilePath = "";
        [XmlElement("recentUrl")]
        public string _recentUrl = "";
    }
}
