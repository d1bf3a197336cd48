/*
 * Node list wrapper: each array entry is written as a repeated ConstructionAnimationNode element,
 * and Count is a separate attribute that is not derived from the array length.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public class ConstructionAnimationNodeArray
    {

        [XmlElement("ConstructionAnimationNode")]
        public ConstructionAnimationNode[] Nodes;

        [XmlAttribute()]
        public int Count { get; set; }
    }
}
