using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.ApplicationResource.Service;
using Welririx.Core.ApplicationResource.Service.Caching;
using Welririx.Core.Server;
using Welririx.Core.Security;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.CDR;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Code-behind for the adjust fee grid page; the field names must match the control IDs in the
	/// markup.
	/// </summary>
	[Serializable()]

	public class ProjAdjustFeeGrid : Welririx.UI.Web.Controls.Page
	{
		
		//WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
		//#'#
		//WELRIRIX CUSTOM CODE END
		//#$#
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
        protected Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
        protected Welririx.UI.Web.Controls.Grid gAdjustFeeGrid;
        protected Welririx.UI.Web.Controls.NavigationBar nbProjAdjustFee;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

       

        //#'#
		private void Page_Load(object sender, EventArgs args)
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
		/// Only hooks Page_Load; this page sets no header title of its own.
		/// </summary>
		private void InitializeComponent()
		{
			//#'#
			this.Load += new EventHandler(Page_Load);
		}
		
		//WELRIRIX CUSTOM CODE FOR GENERAL; DO NOT REMOVE
		//#'#
		//WELRIRIX CUSTOM CODE END
		//#$#
	}
}
