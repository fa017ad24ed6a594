using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.CDR
{
	/// <summary>
	/// ProjFeeRefundConfirmMessage is a popup modal page that confirms a reduced fee refund.
	/// </summary>
	public class ProjFeeRefundConfirmMessage : Welririx.UI.Web.Controls.Page
	{
		// Forms controls
		
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		/// <summary>
		/// Its text is set by the applet's InitialLoad with the available refund amount.
		/// </summary>
		protected Welririx.UI.Web.Controls.TextButton tbFeeRefundConfirm;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "Confirm Refund";
		}	

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before any
		/// load events fire.
		/// </summary>
		protected override void OnInit(EventArgs e) 
		{
			InitializeComponent();
			base.OnInit(e);
			
		}
		
		/// <summary>
		/// The title is set here and again in Page_Load, so it holds at both stages.
		/// </summary>
		private void InitializeComponent()
		{   
			//Set page title      
			this.HeaderTitle = "Confirm Refund";

			this.Load += new System.EventHandler(this.Page_Load);
		}
		
	}
}
