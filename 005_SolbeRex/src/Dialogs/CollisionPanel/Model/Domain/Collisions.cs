/*
 * Maps collision XML: a Collisions root holding one _collItems element, which carries a Count
 * attribute and repeated Item elements.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.CollisionPanel.Model.Domain
{
    [XmlRoot(IsNullable = false)]
    public class Collisions
    {
        [XmlElement("_collItems")]
        public CollisionItemArray CollisionArray { get; set; }
    }

    public class CollisionItemArray
    {
        [XmlAttribute]
        public int Count { get; set; }
        [XmlElement("Item")]
        public CollisionItem[] Items;
    }
}
