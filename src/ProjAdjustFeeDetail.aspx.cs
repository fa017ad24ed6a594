using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Server;
using Welririx.Core.Security;
using Welririx.Core.ApplicationResource.Service;
using Welririx.Core.ApplicationResource.Service.Caching;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Code-behind for the fee adjustment detail page; the controls below are bound to markup by
	/// the declared field names, so renaming a field breaks that binding.
	/// </summary>
	[Serializable()]

	public class ProjAdjustFeeDetail : Welririx.UI.Web.Controls.Page
	{
		
		//WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
        //#'#
		//WELRIRIX CUSTOM CODE END
		//#$#
        protected Welririx.UI.Web.Controls.GroupBox gbFeeRefund;
        protected Welririx.UI.Web.Controls.EditBox ebFeeDescription;
        protected Welririx.UI.Web.Controls.NavigationBar nbAdjustFee;
        protected Welririx.UI.Web.Controls.EditBox ebQtyDecVal;
        protected Welririx.UI.Web.Controls.EditBox ebValueDecVal;
        protected Welririx.UI.Web.Controls.EditBox ebFeeAmount;
        protected Welririx.UI.Web.Controls.EditBox ebDestBudgetNo;
        protected Welririx.UI.Web.Controls.HTMLComments ebComments;
        //#'#
		private void Page_Load(object sender, EventArgs e)
		//#$#
		{
			
			//WELRIRIX CUSTOM CODE FOR PAGE_LOAD; DO NOT REMOVE
			//#'#
			//WELRIRIX CUSTOM CODE END
			//#$#
		}
		
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
			
			//WELRIRIX CUSTOM CODE FOR PAGE_INIT; DO NOT REMOVE
			//#'#
			//WELRIRIX CUSTOM CODE END
			//#$#
		}
		
		
		/// <summary>
		/// The header title comes from the string resource "EditFeeTitle" rather than a literal, so
		/// the text can change without recompiling the page.
		/// </summary>
		private void InitializeComponent()
		{
            //#'#
			string sTitle = "";

			Strings.LoadStringFromResourceFile(ref sTitle, "EditFeeTitle", "Welririx.CDR");
			this.HeaderTitle = sTitle;
			//#$#
			this.Load += new EventHandler(Page_Load);
		}
		
		//WELRIRIX CUSTOM CODE FOR GENERAL; DO NOT REMOVE
		//#'#
		//WELRIRIX CUSTOM CODE END
		//#$#
	}
}
