/*
 * Declares the supervisor approval form for a fee refund, with user name and password edit boxes
 * and a comments area in group boxes under a navigation bar. OnInit calls InitializeComponent
 * before the base, which sets the header title and control ID and attaches the empty Page_Load.
 */
#region Generated Code
namespace Welririx.CDR.Project
{
#line 1 "ProjFeeRefundSupervisor.cs"
using System;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.Core.Business;
using Welririx.Core;
using Welririx.UI.Web.Controls;

	public class ProjFeeRefundSupervisor : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbFeeRefundSupervisor;
		protected Welririx.UI.Web.Controls.EditBox ebUserName;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLSupervisorComments;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		protected Welririx.UI.Web.Controls.EditBox ebPassword;
		protected Welririx.UI.Web.Controls.GroupBox gbFeeRefundSupervisor;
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
			this.ID = "ProjFeeRefundSupervisor";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
#line default
}
#endregion
