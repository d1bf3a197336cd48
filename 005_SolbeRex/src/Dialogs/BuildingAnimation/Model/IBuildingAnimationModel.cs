/*
 * Declares one-way notifications for the building animation dialog: each method returns void and
 * covers a single event, from dialog creation and closure through item, period and filter changes,
 * playback control, template save and load, and export.
 */
namespace SolbeRex.Dialogs.BuildingAnimation.Model
{
    public interface IBuildingAnimationModel
    {
        void SendMessageAboutDialogCreation();
        void SendMessageAboutFilterCreation(string guid);
        void SendMessageAboutPeriodSelection(string guid);
        void SendMessageAboutItemSelection(string guid);
        void SendMessageAboutItemDeletion(string guid);
        void SendMessageAboutXlsExport();
        void SendMessageAboutSaveTemplate(string filePath);
        void SendMessageAboutLoadTemplate(string filePath);
        void SendMessageAboutDialogClosure();
        /// <summary>
        /// time is an unsigned 64-bit value, and the contract shown gives it no unit.
        /// </summary>
        void SendMessageAboutPlayAnimation(ulong time);
        void SendMessageAboutStopAnimation();
        void SendMessageAboutPauseAnimation();
        void SendMessageAboutPeriodDeletion(string guid);
        void SendMessageAboutPeriodReset(string guid);
        void SendMessageAboutChange();
        void SendMessageAboutProgressFinished();
        void SendMessageAboutSaveToAvi(string filePath);
    }
}
