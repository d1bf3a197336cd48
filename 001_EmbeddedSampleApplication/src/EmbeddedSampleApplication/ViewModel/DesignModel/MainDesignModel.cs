/*
 * A MainViewModel preset with BlockUI set and a sample HTML frame; only Instance can construct it.
 */
namespace EmbeddedSampleApplication.ViewModel.DesignModel
{
    public class MainDesignModel : MainViewModel
    {
        private MainDesignModel()
        {
            BlockUI = true;
            ActualFrameContent = new HtmlBasedDesignModel();
        }

        public static MainDesignModel Instance => new MainDesignModel();
    }
}
