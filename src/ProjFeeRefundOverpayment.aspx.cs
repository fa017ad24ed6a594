using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Search;
using Welririx.Resources;
using Welririx.UI.Logic;
using Welririx.UI.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.ReportServices;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjFeeRefundOverpayment.
	/// </summary>
	public class ProjFeeRefundOverpayment : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Refund amount page. The applet finds nbProjRefundOverpaymentDetail by ID and removes
		/// either its approval or its refund button.
		/// </summary>
		protected NavigationBar nbProjRefundOverpaymentDetail;
		protected EditBox ebOverpaymentAmt;
		protected EditBox ebAdjReason;
		protected EditBox ebAuth;
		protected EditBox ebComments;
		protected EditBox ebRefundAmt;
		protected NavigationBar nbBldgRefundOverpaymentDetail;
		protected GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent is called before base.OnInit so Page_Load is attached before the
		/// base class initialises.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
	}
}
