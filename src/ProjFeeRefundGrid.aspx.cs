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
	/// Summary description for ProjFeeRefundGrid.
	/// </summary>
	public class ProjFeeRefundGrid : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Grid page for fee refunds; the fields must match the control IDs in the markup to be
		/// bound.
		/// </summary>
		protected NavigationBar nbBldgFeeRefund;
		protected EditBox ebApNumber;
		protected EditBox ebApplicationType;
		protected EditBox ebApplTypeDesc;
		protected GroupBox GroupBox1;
		protected NavigationBar nbProjFeeRefund;
		protected Grid gFeeRefundGrid;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handlers are wired in InitializeComponent ahead of base.OnInit, so this order should
		/// stay.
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
			this.ID = "ProjFeeRefundGrid";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
