/*
 * Lists project applications in a popup grid: SetDefaultValues puts a ProjectApplication component
 * in the applet's component list under m_Proj, InitView opens the popup page, and the base class's
 * InitialLoad calls GetRows, which asks that component for the application rows.
 */
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Popup that lists the project applications; its grid's selected key is the chosen
	/// application number.
	/// </summary>
	public class ProjApplicationsPopupApplet : GridPopupApplet
	{
		private const string m_Proj = "ProjectApplication";

		protected override string GridId
		{
			get { return "gProjApplications"; }
		}

		protected override Result SetDefaultValues()
		{
			Result r = base.SetDefaultValues();
			// Clearing first leaves this component as the list's only entry, which GetRows looks
			// up by m_Proj.
			CompList.Clear();
			CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", CurrentUser), m_Proj);
			return r;
		}

		public override Result InitView(object objKey)
		{
			return OpenModalWindow(PagePath + "/ProjApplicationsPopup.aspx", 600, 400, "Project Applications");
		}

		protected override Result GetRows(out DataSetPager pager)
		{
			return CompList.GetById<IProjectApplication>(m_Proj).GetProjectApplications(out pager);
		}
	}
}
