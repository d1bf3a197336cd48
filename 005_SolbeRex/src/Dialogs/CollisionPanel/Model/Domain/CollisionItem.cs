/*
 * Describes one colliding pair as XML attributes, giving the type, id and style of each of the two
 * elements. The collision panel view model copies these fields into its rows.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.CollisionPanel.Model.Domain
{
    public class CollisionItem
    {
        [XmlAttribute("_type1")]
        public string Type1 { get; set; }
        [XmlAttribute("_id1")]
        public int Id1 { get; set; }
        [XmlAttribute("_style1")]
        public string Style1 { get; set; }
        [XmlAttribute("_type2")]
        public string Type2 { get; set; }
        [XmlAttribute("_id2")]
        public int Id2 { get; set; }
        [XmlAttribute("_style2")]
        public string Style2 { get; set; }
    }
}
