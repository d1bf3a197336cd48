/*
 * Stand-in for the renderer bridge's event list (JaldaRaRender.Lib.RenderEvents, C++/CLI, not here).
 * The first events go from the render window to the renderer (CLIRender.CustomEvent). The last three go the
 * other way, through Common.Callbacks.sendEventToUI, which carries 009's Common.RenderEvents.eRenderEvent: they
 * hold the values of their 009 counterparts, so the window hands 009's event on to HandleEventFromCore by a cast.
 */
namespace JaldaRaRender.Lib
{
    public class RenderEvents
    {
        public enum eRenderEvent : uint
        {
            kRenderEvent_UIStartRendering,
            kRenderEvent_UIUpdateTitle,
            kRenderEvent_UISelectionOnAll,
            kRenderEvent_SwitchCurrentItemWithLowerOne,
            kRenderEvent_SwitchCurrentItemWithUpperOne,
            kRenderEvent_UserRequestSaveDialog,

            kRenderEvent_PropertyChanged = Common.RenderEvents.eRenderEvent.UIEvent_ShowRestartRenderWarning,
            kRenderEvent_WarningMessage = Common.RenderEvents.eRenderEvent.eMStat_VirtualStaging1PassComplete,
            kRenderEvent_OpenSaveDialog = Common.RenderEvents.eRenderEvent.UIEvent_OpenSaveDialog,
        }
    }
}
