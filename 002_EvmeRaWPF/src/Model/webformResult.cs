/*
 * Result document of a web form, carrying the final URL and a closedByUser number. XmlSerializer
 * writes it under a root with no namespace.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class webformResult {

        /// <summary>
        /// Starts as an empty string, so the element is still written when no URL was set.
        /// </summary>
        [XmlElement("url")]
        public string _url = "";
        [XmlElement("closedByUser")]
        public int _closedByUser;
    }
}
