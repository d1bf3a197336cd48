using System.Collections.Generic;

namespace EmbeddedSampleApplication.ViewModel
{
    // A property set of the selected items, as JaldaRa.XP sends it.
    public class PropertySetViewModel
    {
        public string Name { get; set; }

        public List<PropertyViewModel> Properties { get; set; }
    }

    public class PropertyViewModel
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }
    }
}
