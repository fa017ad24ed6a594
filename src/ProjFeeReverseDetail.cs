/*
 * Declares the detail page of a fee payment reversal, with edit boxes for comments, an adjustment
 * reason and an authorization in a group box under a navigation bar. OnInit calls
 * InitializeComponent before the base so the empty Page_Load is attached to Load.
 */
#region Generated Code
namespace Welririx.CDR.Project
{
#line 1 "ProjFeeReverseDetail.cs"
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.CDR;

	public class ProjFeeReverseDetail : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.EditBox ebComments;
		protected Welririx.UI.Web.Controls.EditBox ebAdjReason;
		protected Welririx.UI.Web.Controls.EditBox ebAuth;
		protected Welririx.UI.Web.Controls.NavigationBar nbFeePaymentReverse;
		protected Welririx.UI.Web.Controls.GroupBox gbPayment;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
#line default
}
#endregion
