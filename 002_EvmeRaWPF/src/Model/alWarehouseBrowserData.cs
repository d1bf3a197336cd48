/*
 * Extends browserData with a multipleDownloadString read from XML.
 */
using System.Xml;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
	public class alWarehouseBrowserData : browserData
	{
		[System.Xml.Serialization.XmlElementAttribute("multipleDownloadString")]
		public string multipleDownloadString;
	}
}
