using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Popup that lists the fee types matching the filter that the fee create applet passes.
	/// </summary>
	public class ProjFeeDescPopupApplet : GridPopupApplet
	{
		private const string m_FeeType = "FeeType";

		protected override string GridId
		{
			get { return "gFeeTypes"; }
		}

		public override Result InitView(object objKey)
		{
			CompList.Add((IFeeType)objKey, m_FeeType);
			return OpenModalWindow(PagePath + "/ProjFeeDescPopup.aspx", 600, 400, "Fee Types");
		}

		protected override Result GetRows(out DataSetPager pager)
		{
			return CompList.GetById<IFeeType>(m_FeeType).GetFeeTypes(out pager);
		}
	}
}
