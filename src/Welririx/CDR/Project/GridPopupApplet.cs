using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Base of the popups that list rows in one grid: OK closes handing the grid's state to the
	/// caller's callback, Cancel closes handing nothing.
	/// </summary>
	public abstract class GridPopupApplet : ChildVisualApplet
	{
		protected abstract string GridId { get; }

		/// <summary>The rows that the grid lists.</summary>
		protected abstract Result GetRows(out DataSetPager pager);

		protected override Result InitialLoad()
		{
			Result r = base.InitialLoad();
			Grid grid = FindControl<Grid>(GridId);

			if (r.IsSuccess && grid != null)
			{
				DataSetPager pager;
				r = GetRows(out pager);
				if (r.IsSuccess && pager.Tables.Count > 0)
				{
					grid.AddData(pager.Tables[0]);
				}
			}
			return r;
		}

		public Result OnPopupOK()
		{
			return CloseView(true, GetControlValue(GridId));
		}

		public Result OnPopupCancel()
		{
			return CloseView(true);
		}
	}
}
