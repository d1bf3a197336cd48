/*
 * XML record written after a download. The root element is alWarehouseResult with no namespace,
 * and each field maps to the element named in its attribute.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.IO.Pipes;
using CefSharp;
using CefSharp.Wpf;

namespace EvmeRa.WPF.Model
{
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class alWarehouseResult
	{
		[System.Xml.Serialization.XmlElementAttribute("multipleDownload")]
		public bool _multipleDownload;

		/// <summary>
		/// Strings default to empty rather than null, so XmlSerializer always emits these elements.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("downloaded")] 
		public string _downloadedFilePath = "";

		[System.Xml.Serialization.XmlElementAttribute("source")] 
		public string _source = "";

		[System.Xml.Serialization.XmlElementAttribute("url")] 
		public string _url = "";

		[System.Xml.Serialization.XmlElementAttribute("recentUrl")] 
		public string _recentUrl = "";
	}
}
