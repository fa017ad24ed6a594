using System;
using Welririx.CDR;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Code-behind for the fee void page; it only declares the controls the markup places, so each
	/// field name must match its control ID in the page.
	/// </summary>
	public class ProjFeeVoidGrid : UI.Web.Controls.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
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

		/// <summary>
		/// These field names must stay equal to the control IDs, since the page binds declared
		/// controls by name.
		/// </summary>
		protected NavigationBar nbFeeVoidPayment;
		protected EditBox ebApNumber;
		protected EditBox ebApplicationType;
		protected EditBox ebApplTypeDesc;
		protected GroupBox GroupBox1;
		protected Grid gFeeVoidGrid;
	}
}
