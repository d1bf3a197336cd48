/*
 * One dated period of an activity: start and end in seconds since 1970-01-01, its JaldaRa colour
 * (index and RGB), phase and the filter of items it animates.
 */
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public class ConstructionAnimationPeriod
    {
        [XmlAttribute("_guid")]
        public string Guid { get; set; }

        [XmlAttribute("_name")]
        public string Name { get; set; }

        [XmlAttribute("_description")]
        public string Description { get; set; }

        [XmlAttribute("_filter")]
        public string Filter { get; set; }

        [XmlAttribute("_startDate")]
        public ulong StartDate { get; set; }

        [XmlAttribute("_endDate")]
        public ulong EndDate { get; set; }

        [XmlAttribute("_color")]
        public int Color { get; set; }

        [XmlAttribute("_colorRgb")]
        public int ColorRgb { get; set; }

        [XmlAttribute("_phase")]
        public int Phase { get; set; }
    }
}
