/*
 * Declares the grid page of a fee payment reversal, with edit boxes for the application number,
 * type and type description above a grid. The grid is named gFeeReverseGrid, the ID the reverse
 * applet uses to read the selected payment and add payment rows. OnInit attaches the empty
 * Page_Load before the base initialization.
 */
#region Generated Code
namespace Welririx.CDR.Project
{
#line 1 "ProjFeeReverseGrid.cs"
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

	public class ProjFeeReverseGrid : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
		protected Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar nbProjFeeReverseGrid;
		protected Welririx.UI.Web.Controls.Grid gFeeReverseGrid;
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
