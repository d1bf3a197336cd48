/*
 * An HtmlBasedViewModel with no added state; each Instance read constructs a new one.
 */
namespace EmbeddedSampleApplication.ViewModel.DesignModel
{
    public class HtmlBasedDesignModel : HtmlBasedViewModel
    {
        public HtmlBasedDesignModel()
        {
        }

        public static HtmlBasedDesignModel Instance => new HtmlBasedDesignModel();
    }
}
