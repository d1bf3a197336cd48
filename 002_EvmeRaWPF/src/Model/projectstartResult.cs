/*
 * Result of ProjectStartBrowserService: action holds the three-letter code taken from the address,
 * and guid holds the text after GID, which is otherwise empty.
 */
using System;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    [Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class projectstartResult {

        [XmlElement("action")]
        public string _action = "";
        [XmlElement("guid")]
        public string _guid = "";
    }
}
