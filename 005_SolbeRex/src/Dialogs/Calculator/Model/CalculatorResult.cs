/*
 * Holds the calculator dialog's outcome (whether it was confirmed, the entered value, and a width
 * and height) and turns it into an XML string. The root element is CalculatorInputDlgResult, and
 * the four properties become attributes.
 */
using System.IO;
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.Calculator.Model
{
    [XmlRoot(ElementName = "CalculatorInputDlgResult")]
    public class CalculatorResult
    {
        [XmlAttribute(AttributeName = "_isOk")]
        public bool IsOk { get; set; }
        [XmlAttribute(AttributeName = "_value")]
        public double EnteredValue { get; set; }
        [XmlAttribute(AttributeName = "_width")]
        public int Width { get; set; }
        [XmlAttribute(AttributeName = "_height")]
        public int Height { get; set; }

        /// <summary>
        /// The XmlSerializer writes into a StringWriter, whose encoding is UTF-16, so the returned
        /// text declares utf-16.
        /// </summary>
        public string ToXML()
        {
            using (var stringwriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof(CalculatorResult));
                serializer.Serialize(stringwriter, this);
                return stringwriter.ToString();
            }
        }
    }
}
