using System;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Popup that lists the fee types matching the filter that the fee create applet passes, and
	/// closes with the grid's state.
	/// </summary>
	public class ProjFeeDescPopupApplet : ChildVisualApplet
	{
		private const string m_FeeType = "FeeType";
		private const string m_GridId = "gFeeTypes";

		protected override Result SetDefaultValues()
		{
			Result r = base.SetDefaultValues();
			CompList.Clear();
			return r;
		}

		public override Result InitView(object objKey)
		{
			IFeeType filter = objKey as IFeeType;
			if (filter == null)
			{
				return Result.Failure(FeeResult.InvalidFeeCode, "No fee type filter was given");
			}

			CompList.Add(filter, m_FeeType);
			return OpenModalWindow(PagePath + "/ProjFeeDescPopup.aspx", 600, 400, "Fee Types");
		}

		protected override Result InitialLoad()
		{
			Result r = base.InitialLoad();
			IFeeType filter = CompList.GetById<IFeeType>(m_FeeType);
			Grid grid = FindControl<Grid>(m_GridId);

			if (r.IsSuccess && filter != null && grid != null)
			{
				DataSetPager pager;
				r = filter.GetFeeTypes(out pager);
				if (r.IsSuccess && pager.Tables.Count > 0)
				{
					grid.AddData(pager.Tables[0]);
				}
			}
			return r;
		}

		public Result OnFeeDescOK()
		{
			return CloseView(true, GetControlValue(m_GridId));
		}

		public Result OnFeeDescCancel()
		{
			return CloseView(true);
		}
	}
}
