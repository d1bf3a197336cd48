/*
 * Message codes as uint values, each set explicitly from 1 to 24, so reordering the members leaves
 * their numbers unchanged.
 */
namespace SolbeRex.Dialogs
{
    /// <summary>
    /// No member has the value 0, so a default-initialised variable of this type matches none of
    /// them.
    /// </summary>
    public enum JaldaRaMessageTypes : uint
    {
        OnDialogCreation = 1,
        OnDialogDestruction = 2,
        OnFilterClicked = 3,
        OnPeriodSelected = 4,
        OnSelectItemClicked = 5,
        OnUnSelectItemClicked = 6,
        OnXlsExport = 7,
        OnPlay = 8,
        OnPause = 9,
        OnBegin = 10,
        OnEnd = 11,
        OnMove = 12,
        OnPlayInProgress = 13,
        OnPeriodDeleted = 14,
        OnStop = 15,
        OnChange = 16,
        OnProgressFinished = 17,
        OnSaveToAvi = 18,
        OnScheduleItemModified = 19,
        OnResetPeriod = 20,
        OnRenderd = 21,
        OnScheduleItemBeginEdit = 22,
        OnSaveTemplate = 23,
        OnLoadTemplate = 24
    }
}
