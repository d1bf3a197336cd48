/*
 * One activity of the construction animation as JaldaRa exchanges it: its periods and its
 * sub-activities. The XML names follow the attribute style of ConstructionAnimation.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public class ConstructionAnimationNode
    {
        [XmlAttribute("_guid")]
        public string Guid { get; set; }

        [XmlAttribute("_name")]
        public string Name { get; set; }

        [XmlAttribute("_description")]
        public string Description { get; set; }

        [XmlElement("_periods")]
        public ConstructionAnimationPeriodArray Periods { get; set; }

        [XmlElement("_nodes")]
        public ConstructionAnimationNodeArray Nodes { get; set; }
    }
}
