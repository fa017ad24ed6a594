using System;
using Welririx.CDR;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Code-behind for the fee waive grid page; its field names are the control IDs that the applet
	/// looks up.
	/// </summary>
	public class ProjFeeWaiveGrid : UI.Web.Controls.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Renaming any of these breaks the applet, which finds them by these exact ID strings.
		/// </summary>
		protected NavigationBar nbProjFeeWaive;
		protected GroupBox GroupBox1;
		protected EditBox ebTotalSelectedFees;
		protected Grid gFeeWaiveGrid;
	}
}
