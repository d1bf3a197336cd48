/*
 * Notifications for the collision panel: its creation, its closure and a change of the selected id
 * pair.
 */
namespace SolbeRex.Dialogs.CollisionPanel.Model
{
    public interface ICollisionPanelModel
    {
        void SendMessageAboutDialogCreation();
        void SendMessageAboutDialogClosure();
        void SendMessageAboutSelectionChanged(int id1, int id2);
    }
}
