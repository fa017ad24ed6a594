/*
 * Code-behind for a modal wizard page titled "Refund Deposit". It declares the page's edit boxes,
 * group boxes, grids and navigation bar, and its only behaviour is setting the header title.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.CDR;
using Welririx.Core.ZenralioConfiguration;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// ProjFeeRefundDeposits is a popup modal wizard page to refund a deposit.
	/// </summary>
	public class ProjFeeRefundDeposits : Welririx.UI.Web.Controls.Page
	{
		// Forms controls
		
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
		protected Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox2;
		protected Welririx.UI.Web.Controls.EditBox ebAdjReason;
		protected Welririx.UI.Web.Controls.EditBox ebAuth;
		protected Welririx.UI.Web.Controls.EditBox ebComments;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Grid gApplicants;
		protected Welririx.UI.Web.Controls.Grid gDepositAccts;
		protected Welririx.UI.Web.Controls.NavigationBar NBProjFeeRefundDeposits;
		
		/// <summary>
		/// Assigns the same title again on each load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "Refund Deposit";
		}	

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the title is set and Page_Load is
		/// attached before base initialization continues.
		/// </summary>
		protected override void OnInit(EventArgs e) 
		{
			InitializeComponent();
			base.OnInit(e);
			
		}
		
		private void InitializeComponent()
		{   
			//Set page title      
			this.HeaderTitle = "Refund Deposit";

			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
