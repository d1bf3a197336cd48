namespace EmbeddedSampleApplication.ViewModel
{
    // The view model of the HTML-based frame content; it holds nothing of its own.
    public class HtmlBasedViewModel : BaseViewModel
    {
    }
}
