// The product's RTF writer, used by the .NET helpers (011) for a report and for the cover of a print queue.
// It fills RTF templates with the values of an XML data file and writes the result into the save folder.
// - Data: each element under the root is a value for the placeholder %NAME% (NAME = the element's name). Its
//   text is written as text; with image="small" or image="large" the text names a picture (relative to the data
//   file), embedded no larger than the small or large size (in centimetres); an element with child elements is
//   a list: each child is filled into the template named like the child, one after the other.
// - Templates: templatePaths names the template files; "Report" is the report. "NAME_<language>" is taken before
//   "NAME" for the language UpdaterClass._actLang.
// - CreateRtf(null, null, currency) writes <data file name>.rtf, with %Currency% the currency.
//   CreateRtf(pdf, coverTemplate, null) writes <pdf name>_cover.rtf from the cover template, with %PdfFile% the
//   name of the PDF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ALS.Updater;

namespace ALS.IO
{
    public class RTF
    {
        private const double TwipsPerCentimetre = 1440 / 2.54;

        private readonly string _saveDir;
        private readonly string _xmlPath;
        private readonly Dictionary<string, string> _templatePaths;
        private readonly double _maxSmallImageSize;
        private readonly double _maxLargeImageSize;
        private readonly Dictionary<string, string> _common = new Dictionary<string, string>();

        public RTF(string initialsavedir, string xmlPath, Dictionary<string, string> templatePaths, double maxSmallImageSize, double maxLargeImageSize)
        {
            _saveDir = initialsavedir;
            _xmlPath = xmlPath;
            _templatePaths = templatePaths;
            _maxSmallImageSize = maxSmallImageSize;
            _maxLargeImageSize = maxLargeImageSize;
        }

        public void CreateRtf(string pdfFilePath, string coverTempPath, string currency)
        {
            string template, output;
            if (pdfFilePath != null)
            {
                template = File.ReadAllText(coverTempPath);
                output = Path.GetFileNameWithoutExtension(pdfFilePath) + "_cover.rtf";
                _common["PdfFile"] = Escape(Path.GetFileName(pdfFilePath));
            }
            else
            {
                template = Template("Report");
                output = Path.GetFileNameWithoutExtension(_xmlPath) + ".rtf";
                _common["Currency"] = Escape(currency ?? "");
            }
            string rtf = Fill(template, Values(XDocument.Load(_xmlPath).Root));
            Directory.CreateDirectory(_saveDir);
            File.WriteAllText(Path.Combine(_saveDir, output), rtf);
        }

        private string Template(string name)
        {
            if (!_templatePaths.TryGetValue(name + "_" + UpdaterClass._actLang, out string path))
                path = _templatePaths[name];
            return File.ReadAllText(path);
        }

        private string Fill(string template, Dictionary<string, string> values)
            => Regex.Replace(template, @"%(\w+)%", m =>
                values.TryGetValue(m.Groups[1].Value, out string v) || _common.TryGetValue(m.Groups[1].Value, out v) ? v : m.Value);

        private Dictionary<string, string> Values(XElement parent)
        {
            var values = new Dictionary<string, string>();
            foreach (XElement e in parent.Elements())
            {
                string image = (string)e.Attribute("image");
                if (e.HasElements)
                    values[e.Name.LocalName] = string.Concat(e.Elements().Select(row => Fill(Template(row.Name.LocalName), Values(row))));
                else if (image != null)
                    values[e.Name.LocalName] = Picture(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_xmlPath)), e.Value.Trim()),
                        image == "large" ? _maxLargeImageSize : _maxSmallImageSize);
                else
                    values[e.Name.LocalName] = Escape(e.Value);
            }
            return values;
        }

        /// <summary>The picture as PNG, scaled down so that its longer side is at most maxSize centimetres.</summary>
        private static string Picture(string path, double maxSize)
        {
            using (Image image = Image.FromFile(path))
            using (var png = new MemoryStream())
            {
                image.Save(png, ImageFormat.Png);
                double width = image.Width * 1440.0 / image.HorizontalResolution;
                double height = image.Height * 1440.0 / image.VerticalResolution;
                double scale = Math.Min(1, maxSize * TwipsPerCentimetre / Math.Max(width, height));
                return "{\\pict\\pngblip\\picw" + image.Width + "\\pich" + image.Height + "\\picwgoal" + (int)(width * scale) +
                       "\\pichgoal" + (int)(height * scale) + " " + BitConverter.ToString(png.ToArray()).Replace("-", "") + "}";
            }
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    sb.Append('\\').Append(c);
                else if (c == '\n')
                    sb.Append("\\line ");
                else if (c > 127)
                    sb.Append("\\u").Append((int)(short)c).Append('?');
                else if (c != '\r')
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
