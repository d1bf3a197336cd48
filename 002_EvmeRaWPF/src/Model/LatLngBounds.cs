/*
 * Rectangle given by its top-right and bottom-left corners; the constructor creates both, so the
 * bridge's bound setters can assign coordinates directly.
 */
namespace EvmeRa.WPF.Model
{
    public class LatLngBounds
    {
        private LatLng tr;
        private LatLng bl;

        public LatLng Tr
        {
            get => this.tr;
            set => this.tr = value;
        }

        public LatLng Bl
        {
            get => this.bl;
            set => this.bl = value;
        }

        public LatLngBounds()
        {
            this.tr = new LatLng();
            this.bl = new LatLng();
        }
    }
}
