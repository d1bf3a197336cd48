/*
 * Describes one render list row: an ID pair that names it, and a record of its state and
 * visibility, checkbox, text and tooltip values.
 */
namespace Common
{
	public class RenderListPageItemUI_ID
	{
		public int m_nID;
		public int m_nSubID;

		public RenderListPageItemUI_ID(int m_nID_, int m_nSubID_)
		{
			m_nID = m_nID_;
			m_nSubID = m_nSubID_;
		}
	}
	public class RenderListPageItemUI
	{
		public RenderListItemState nState;

		public int m_nID;
		public int m_nSubID;

		public bool checkBox_checked;
		public bool checkBox_show;

		public string viewButton_text;
		public bool viewButton_checked;
		public string viewButton_toolTip;

		public bool folderButton_show;
		public string folderButton_toolTip;

		public string status_toolTip;
		public bool toolButton_spacer_show;

		public bool line_show;

		/// <summary>
		/// Both IDs start at -1. Every other field keeps its default, so nState is eDisable, the
		/// flags are false and the strings are null.
		/// </summary>
		public RenderListPageItemUI()
		{
			m_nID= -1;
			m_nSubID= -1;
		}
	}
}
