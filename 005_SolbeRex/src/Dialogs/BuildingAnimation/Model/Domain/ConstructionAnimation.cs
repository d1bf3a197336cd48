/*
 * Root object for XmlSerializer: nodes and user types become the child elements "_nodes" and
 * "_UserTypes", while the session ID and duration are stored as attributes on the root element.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain {

    [XmlRoot(IsNullable = false)]
    public class ConstructionAnimation
    {

        [XmlElement("_nodes")]
        public ConstructionAnimationNodeArray Nodes { get; set; }

        [XmlElement("_UserTypes")]
        public ConstructionAnimationTypes UserTypes { get; set; }

        [XmlAttribute("_sessionID")]
        public string SessionId { get; set; }

        [XmlAttribute("_duration")]
        public double Duration { get; set; }
    }
}
