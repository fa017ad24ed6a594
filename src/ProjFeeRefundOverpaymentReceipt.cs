/*
 * Declares a web page whose fields are labels showing a fee refund receipt. The labels cover the
 * application number and type, the customer and address, the overpayment and refund amounts, and
 * the transaction number with its date and time. They sit in a group box with two navigation bars.
 * The page has no logic of its own: Page_Load is empty and is only attached during initialization.
 */
#region Generated Code
namespace Welririx.CDR.Project
{
#line 1 "ProjFeeRefundOverpaymentReceipt.cs"
using System;
using Welririx.Core;
using Welririx.UI;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

	public class ProjFeeRefundOverpaymentReceipt : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbProjFeeConfirmReceipt;
		protected Welririx.UI.Web.Controls.Label lbAPTitle;
		protected Welririx.UI.Web.Controls.Label lbAPNo;
		protected Welririx.UI.Web.Controls.Label lbAPTypeTitle;
		protected Welririx.UI.Web.Controls.Label lbAPType;
		protected Welririx.UI.Web.Controls.Label lbAPTypeDesc;
		protected Welririx.UI.Web.Controls.Label lbCustomerTitle;
		protected Welririx.UI.Web.Controls.Label lbCustomer;
		protected Welririx.UI.Web.Controls.Label lbAddrTitle;
		protected Welririx.UI.Web.Controls.Label lbAddr;
		protected Welririx.UI.Web.Controls.Label lbOverpayTitle;
		protected Welririx.UI.Web.Controls.Label lbOverpayAmt;
		protected Welririx.UI.Web.Controls.Label lbRefundAmtTitle;
		protected Welririx.UI.Web.Controls.Label lbRefundAmt;
		protected Welririx.UI.Web.Controls.Label lbTransNoTitle;
		protected Welririx.UI.Web.Controls.Label lbTransNo;
		protected Welririx.UI.Web.Controls.Label lbTransDateTimeTitle;
		protected Welririx.UI.Web.Controls.Label lbTransDateTime;
		protected Welririx.UI.Web.Controls.NavigationBar nbBldgFeeConfirmReceipt;
		protected Welririx.UI.Web.Controls.GroupBox gbInfo;
		#region Event Handlers
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region Overrides
		/// <summary>
		/// InitializeComponent runs before the base initialization so Page_Load is already
		/// subscribed when the page raises Load later in its life cycle.
		/// </summary>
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
