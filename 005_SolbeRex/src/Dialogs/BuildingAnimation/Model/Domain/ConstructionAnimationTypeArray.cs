/*
 * Type list wrapper: each entry is written as a repeated ConstructionAnimationType element, and
 * the Count attribute is set separately from the array.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain {
    public class ConstructionAnimationTypeArray
    {

        [XmlElement("ConstructionAnimationType")]
        public ConstructionAnimationType[] Types;

        [XmlAttribute()]
        public int Count { get; set; }
    }
}
