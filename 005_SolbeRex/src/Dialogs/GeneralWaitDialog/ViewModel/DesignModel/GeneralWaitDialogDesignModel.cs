/*
 * Gives the general wait dialog fixed sample text for previews in the designer.
 */
namespace SolbeRex.Dialogs.GeneralWaitDialog.ViewModel.DesignModel
{
    public class GeneralWaitDialogDesignModel : GeneralWaitDialogViewModel
    {
        /// <summary>
        /// Builds a new instance on every read, each with the sample Title and a long Message to
        /// try out text wrapping.
        /// </summary>
        public static GeneralWaitDialogDesignModel Instance
        {
            get
            {
                return new GeneralWaitDialogDesignModel();
            }
        }

        public GeneralWaitDialogDesignModel()
        {
            Title = "Test title";
            Message = "This is a long test message to show in the dialog and even longer to test the text wrapping property";
        }
    }
}
