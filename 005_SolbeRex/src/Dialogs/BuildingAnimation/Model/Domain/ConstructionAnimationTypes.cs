/*
 * Nests the type array one level deeper, under an "items" element.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain {
    public class ConstructionAnimationTypes
    {

        [XmlElement("items")]
        public ConstructionAnimationTypeArray Items { get; set; }

    }
}
