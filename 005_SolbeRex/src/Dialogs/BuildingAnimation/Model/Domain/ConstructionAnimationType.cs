/*
 * A user type reduced to a single name, stored in the "name" XML attribute.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public class ConstructionAnimationType
    {

        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
