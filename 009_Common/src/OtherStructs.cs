/*
 * Parameter objects passed between rendering code and the UI; each constructor copies its
 * arguments into public fields.
 */
namespace Common
{
	#region events
	public class UIEvent_ModifyButtonSave_params
	{
		public bool bShow;
		public string text;

		public UIEvent_ModifyButtonSave_params(bool bShow_, string text_)
		{
			bShow = bShow_;
			text = text_;
		}
	}

	/// <summary>
	/// This class has no members, so an instance carries no data beyond its type.
	/// </summary>
	public class RenderingCompleteChange_params
	{

	}





	public class UIEvent_RenderList_Item_CBoxChanged_params
	{
		public RenderListPageItemUI_ID id;
		public bool bNewChecked;

		public UIEvent_RenderList_Item_CBoxChanged_params(RenderListPageItemUI_ID id_, bool bNewChecked_)
		{
			id = id_;
			bNewChecked = bNewChecked_;
		}
	}

	public class UIEvent_OpenSaveDialog_params
	{
		public string title;
		public string initPath;
		public string filter;
		public int selectedFilter;
		public bool bReturnURL;

		/// <summary>
		/// The constructor does not set this field, so it stays null until something assigns it
		/// afterwards.
		/// </summary>
		public string returnValue;

		public UIEvent_OpenSaveDialog_params(string title_, string initPath_, string filter_, int selectedFilter_, bool bReturnURL_)
		{
			title = title_;
			initPath = initPath_;
			filter = filter_;
			selectedFilter = selectedFilter_;
			bReturnURL = bReturnURL_;
		}
	}

	#endregion

	public class UpdateRenderImageParams
	{
		/// <summary>
		/// The constructor stores the array reference without copying it, and width and height are
		/// not checked against its length.
		/// </summary>
		public byte[] imgBytes;
		public int width;
		public int height;

		public UpdateRenderImageParams(byte[] bytes, int w, int h)
		{
			imgBytes = bytes;
			width = w;
			height = h;
		}
	}

	public class UpdateProgessBarParams
	{
		public string text;
		/// <summary>
		/// The value is stored as given, with no clamping to 0–100.
		/// </summary>
		public int percent;

		public UpdateProgessBarParams(string t, int p)
		{
			text = t;
			percent = p;
		}
	}

	public class SetPropertyParams
	{
		public string propertyName;
		/// <summary>
		/// Because the field is typed object, value types are boxed and the receiver must cast to
		/// use them.
		/// </summary>
		public object value;

		public SetPropertyParams(string p, object v)
		{
			propertyName = p;
			value = v;
		}
	}
}
