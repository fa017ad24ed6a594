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
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.ApplicationResource.Service;
using Welririx.Core.ApplicationResource.Service.Caching;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Cash detail control; the applet finds ebConfirmAmt by this ID, so the ID must stay
    /// unchanged.
    /// </summary>
    [Serializable()]
    public abstract class ProjFeeConfirmDetailCash : System.Web.UI.UserControl
    {
        //WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#
        protected Welririx.UI.Web.Controls.EditBox ebCashAmt;
        protected Welririx.UI.Web.Controls.EditBox ebAmtConfirmed;
        protected Welririx.UI.Web.Controls.EditBox ebConfirmAmt;
        protected Welririx.UI.Web.Controls.EditBox ebComments;

		//#'#
        private void Page_Load(object sender, System.EventArgs e)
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

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
        //WELRIRIX CUSTOM CODE FOR GENERAL; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#
    }
}
