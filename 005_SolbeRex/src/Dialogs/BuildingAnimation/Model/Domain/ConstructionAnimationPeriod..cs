/*
 * Period list wrapper: each entry is written as a repeated ConstructionAnimationPeriod element,
 * and Count is an independent attribute that is not computed from the array.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public class ConstructionAnimationPeriodArray {

        [XmlElement("ConstructionAnimationPeriod")]
        public ConstructionAnimationPeriod[] Periods;

        [XmlAttribute()]
        public int Count { get; set; }
    }
}
