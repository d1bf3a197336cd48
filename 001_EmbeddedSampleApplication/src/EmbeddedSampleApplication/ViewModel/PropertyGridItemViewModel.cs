/*
 * Holds the raw values of one merged selection for the property grid. Each string getter passes
 * its field through Varies, while each setter stores the value unchanged and raises
 * PropertyChanged. Color skips that mapping and is returned exactly as stored. The ReadOnly and
 * DisplayName attributes from System.ComponentModel decide what the grid lets the user edit and
 * the label it shows.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace EmbeddedSampleApplication.ViewModel
{
    // The merged properties of the items selected in JaldaRa.XP, shown in the property grid. A value that
    // differs between the items (null or "-1") shows as VariesStr. Only Color can be edited.
    [DisplayName("Item Properties")]
    public class PropertyGridItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Varies reads this at every get, so assigning another text changes what all later reads
        /// of the string properties return.
        /// </summary>
        public static string VariesStr = "*VARIES*";

        private string _itemId;
        private string _itemGuid;
        private string _itemType;
        private string _layerName;
        private string _lineType;
        private string _lineWidth;
        private string _priority;
        /// <summary>
        /// The only field not routed through Varies, so a merged colour has no "varies" form.
        /// </summary>
        private Color _color;

        [ReadOnly(true)]
        [DisplayName("ID")]
        public string ItemId
        {
            // For example, setting ItemId to "-1" makes this getter return "*VARIES*", while
            // _itemId still holds "-1".
            get => Varies(_itemId);
            set { _itemId = value; OnPropertyChanged(); }
        }

        [ReadOnly(true)]
        [DisplayName("GUID")]
        public string ItemGuid
        {
            get => Varies(_itemGuid);
            set { _itemGuid = value; OnPropertyChanged(); }
        }

        [ReadOnly(true)]
        [DisplayName("Type")]
        public string ItemType
        {
            get => Varies(_itemType);
            set { _itemType = value; OnPropertyChanged(); }
        }

        [ReadOnly(true)]
        [DisplayName("Layer")]
        public string LayerName
        {
            get => Varies(_layerName);
            set { _layerName = value; OnPropertyChanged(); }
        }

        public Color Color
        {
            get => _color;
            set { _color = value; OnPropertyChanged(); }
        }

        [ReadOnly(true)]
        [DisplayName("Line type")]
        public string LineType
        {
            get => Varies(_lineType);
            set { _lineType = value; OnPropertyChanged(); }
        }

        [ReadOnly(true)]
        [DisplayName("Line width")]
        public string LineWidth
        {
            get => Varies(_lineWidth);
            set { _lineWidth = value; OnPropertyChanged(); }
        }

        [ReadOnly(true)]
        public string Priority
        {
            get => Varies(_priority);
            set { _priority = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Only exact null or the exact text "-1" is mapped; "-1.0" or " -1" come back unchanged.
        /// </summary>
        private static string Varies(string value) => value == null || value == "-1" ? VariesStr : value;
    }
}
