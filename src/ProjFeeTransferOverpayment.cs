/*
 * Declares the overpayment transfer page, under a navigation bar. Its edit boxes hold the target
 * application, the overpayment and transfer amounts, an adjustment reason, an authorization and
 * comments, plus the source application number, type and type description. ebTransferAmt is the
 * control the transfer applet marks when the amount is out of range. OnInit attaches the empty
 * Page_Load before the base initialization.
 */
#region Generated Code
namespace Welririx.CDR.Project
{
#line 1 "ProjFeeTransferOverpayment.cs"
using System;
using Welririx.Core;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

	public class ProjFeeTransferOverpayment : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbProjFeeTransfer;
		protected Welririx.UI.Web.Controls.EditBox ebTransferTo;
		protected Welririx.UI.Web.Controls.EditBox ebOverpaymentAmt;
		protected Welririx.UI.Web.Controls.EditBox ebTransferAmt;
		protected Welririx.UI.Web.Controls.EditBox ebAdjReason;
		protected Welririx.UI.Web.Controls.EditBox ebAuth;
		protected Welririx.UI.Web.Controls.EditBox ebComments;
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
		protected Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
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
