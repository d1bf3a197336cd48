/*
 * Presents a column's profile type, width and height as text for a property grid. Width and height
 * are stored as doubles, and a change notification is raised only when the new text differs from
 * the current formatted value.
 */
using System.ComponentModel;

namespace EmbeddedSampleApplication.ViewModel
{
    [DisplayName("Column Properties")]
    public class ColumnGridItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Returned in place of the profile type while its field is null.
        /// </summary>
        public static string VariesStr = "*VARIES*";

        private string _profileType;
        private double _width;
        private double _height;

        [ReadOnly(true)]
        public string ProfileType
        {
            get
            {
                if (_profileType == null)
                {
                    return VariesStr;
                }
                return _profileType;
            }
            set
            {
                if (_profileType == value)
                {
                    return;
                }
                _profileType = value;
                OnPropertyChanged("ProfileType");
            }
        }
        public string Width
        {
            get { return _width.ToString(); }
            set
            {
                // Because formatted text is compared, "2.0" against a stored 2 still parses and
                // raises a change, but "2" is skipped. Non-numeric text makes double.Parse throw
                // before the field changes.
                if (_width.ToString() == value)
                {
                    return;
                }
                _width = double.Parse(value);
                OnPropertyChanged("Width");
            }
        }
        public string Height
        {
            get { return _height.ToString(); }
            set
            {
                if (_height.ToString() == value)
                {
                    return;
                }
                _height = double.Parse(value);
                OnPropertyChanged("Height");
            }
        }
        public ColumnGridItemViewModel()
        {
        }
    }
}
