/*
 * Supplies a design-time view model built from default input data; each read of Instance
 * constructs a new one.
 */
using EvmeRa.WPF.Model;

namespace EvmeRa.WPF.ViewModel.DesignModel
{
    public class BrowserDesignModel : BrowserViewModel
    {
        public BrowserDesignModel()
          : base(new browserData())
        {
        }

        public static BrowserDesignModel Instance => new BrowserDesignModel();
    }
}
