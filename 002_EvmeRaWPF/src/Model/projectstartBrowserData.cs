/*
 * Extends the input data with the two links that ProjectStartBrowserService opens for its WSN and
 * QGU codes.
 */
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    public class projectstartBrowserData : browserData
    {
        [XmlElement("guideLink")]
        public string guideLink;
        [XmlElement("newsLink")]
        public string newsLink;
    }
}
