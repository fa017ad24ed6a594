using System;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Popup that lists the project applications and closes with the grid's state, whose selected
	/// key is the chosen application number.
	/// </summary>
	public class ProjApplicationsPopupApplet : ChildVisualApplet
	{
		private const string m_Proj = "ProjectApplication";
		private const string m_GridId = "gProjApplications";

		protected override Result SetDefaultValues()
		{
			Result r = base.SetDefaultValues();
			CompList.Clear();
			CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", CurrentUser), m_Proj);
			return r;
		}

		public override Result InitView(object objKey)
		{
			return OpenModalWindow(PagePath + "/ProjApplicationsPopup.aspx", 600, 400, "Project Applications");
		}

		protected override Result InitialLoad()
		{
			Result r = base.InitialLoad();
			IProjectApplication proj = CompList.GetById<IProjectApplication>(m_Proj);
			Grid grid = FindControl<Grid>(m_GridId);

			if (r.IsSuccess && proj != null && grid != null)
			{
				DataSetPager pager;
				r = proj.GetProjectApplications(out pager);
				if (r.IsSuccess && pager.Tables.Count > 0)
				{
					grid.AddData(pager.Tables[0]);
				}
			}
			return r;
		}

		public Result OnProjApplicationsOK()
		{
			return CloseView(true, GetControlValue(m_GridId));
		}

		public Result OnProjApplicationsCancel()
		{
			return CloseView(true);
		}
	}
}
