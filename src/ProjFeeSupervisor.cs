/*
 * Declares a supervisor approval form with user name and password edit boxes, a comments area and
 * an escrow account grid, in group boxes under a navigation bar. OnInit calls InitializeComponent
 * before the base, which sets the header title and attaches the empty Page_Load. Unlike the refund
 * supervisor form, it sets no control ID.
 */
#region Generated Code
namespace Welririx.CDR.Project
{
#line 1 "ProjFeeSupervisor.cs"
using System;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.Core.Business;
using Welririx.Core;
using Welririx.UI.Web.Controls;

	public class ProjFeeSupervisor : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbFeeSupervisor;
		protected Welririx.UI.Web.Controls.EditBox ebUserName;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLSupervisorComments;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		protected Welririx.UI.Web.Controls.EditBox ebPassword;
		protected Welririx.UI.Web.Controls.Grid gEscrowAccount;
		protected Welririx.UI.Web.Controls.GroupBox gbFeeSupervisor;
		#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region Overrides
		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion
		#region Web Form Designer generated code
		private void InitializeComponent()
		{    
			this.HeaderTitle = "Supervisor Approval";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
#line default
}
#endregion
