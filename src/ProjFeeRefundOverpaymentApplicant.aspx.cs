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
	/// Summary description for ProjFeeRefundOverpaymentApplicant.
	/// </summary>
	public class ProjFeeRefundOverpaymentApplicant : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Applicant selection page; gApplicants must keep this ID, as the applet looks it up by
		/// name.
		/// </summary>
		protected NavigationBar nbProjRefundOverpayment;
		protected EditBox ebApNumber;
		protected EditBox ebApplicationType;
		protected EditBox ebApplTypeDesc;
		protected GroupBox GroupBox1;
		protected NavigationBar nbBldgRefundOverpayment;
		protected Grid gApplicants;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so keep this order.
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
