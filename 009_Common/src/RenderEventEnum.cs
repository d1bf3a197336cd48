/*
 * Defines the states of a render list item and the numeric codes for render and UI events.
 */
namespace Common
{
	public enum RenderListItemState
	{
		/// <summary>
		/// Each state has an explicit number, so reordering the members does not change their
		/// values.
		/// </summary>
		eDisable = 0,
		eWait = 1,
		eRendering = 2,
		eComplete = 3,
		eCompleteToRestart = 4
	};
}

namespace Common.RenderEvents
{
	public enum eRenderEvent : uint
	{
		/// <summary>
		/// Codes start at 32768 and each later member adds one, so eMStat_StartRender is 32769.
		/// Inserting a member shifts every value after it, and eMStat_BEGIN and eMStat_END mark the
		/// ends of the range.
		/// </summary>
		eMStat_BEGIN = 32768,


		eMStat_StartRender,
		eMStat_ProgressBarUpdate,
		eMStat_StopRender,
		eMStat_StopRenderUser,
		eMStat_StartPostProcess,
		eMStat_StartPostProcess_Soft,
		eMStat_PostProcessTimer_Update,
		eMStat_PostProcessTimer,
		eMStat_SaveToArhLineProject,
		eMStat_InterfaceStartButton,
		eMStat_InterfaceStartStopButton,

		eMStat_RenderSettigsChanged,

		eMStat_RenderingCompletChange,

		eMStat_SaveRenderAndStartVirtualStaging,
		eMStat_VirtualStaging1PassComplete,


		eMStat_RenderNextRenderListItem,
		eMStat_RenderStartRenderList,

		eMStat_FillRenderList,
		eMStat_FillRenderListActItemChanged,

		eMStat_SaveTest,

		eMStat_CloseApplication,

		eMStat_PanoramicRenderEnd,

		eMStat_ClearRestartRenderMessage,

		eMStat_FillLightSource,

		eMStat_RestartToInteractive,

		eMStat_ChangeTitle,
		eMStat_UptadePostProcessInterface,

		eMStat_PanoramiaShowURL,









		/// <summary>
		/// The UIEvent members continue the same count after eMStat_PanoramiaShowURL, and
		/// eMStat_SaveImage falls among them.
		/// </summary>
		UIEvent_ShowRestartRenderWarning,
		UIEvent_RenderList_Start,
		UIEvent_RenderList_Up,
		UIEvent_RenderList_Down,
		UIEvent_RenderList_SelectAllCBoxChanged,
		UIEvent_RenderList_Item_CBoxChanged,
		UIEvent_RenderList_Item_ViewNameButtonPressed,
		UIEvent_RenderList_Item_FolderButtonPressed,

		UIEvent_OpenSaveDialog,

		UIEvent_ModifyButtonSave,

		eMStat_SaveImage,

		UIEvent_ResolutionComboTextChanged,

		eMStat_END,
	};
}
