/*
 * Holds delegate slots through which UI actions are requested: events with payloads, image and
 * progress updates, property changes and window control.
 */
using System;

using Common.RenderEvents;

namespace Common
{
	public class Callbacks
	{
		/// <summary>
		/// Every slot starts null, so invoking one that was never assigned throws.
		/// </summary>
		public Action<eRenderEvent, object> sendEventToUI = null;
		public Action<UpdateRenderImageParams> updateRenderImage = null;
		public Action<UpdateProgessBarParams> updateProgressBar = null;
		public Action<SetPropertyParams> setProperty = null;
		public Action updateBGPreviewImage = null;
		public Action updateRenderList = null;


		public Action<bool> showMainWindow = null;
		public Action<bool> closeApp = null;

		public Action<bool> renderStartStopEvent = null;

		public Action<string> setWindowTitle = null;
	}
}
