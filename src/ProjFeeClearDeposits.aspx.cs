using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Server;
using Welririx.Core.Security;
using Welririx.Core.ApplicationResource.Service;
using Welririx.Core.ApplicationResource.Service.Caching;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjFeeClearDeposits view
    /// </summary>
    [Serializable()]
    public class ProjFeeClearDeposits : Welririx.UI.Web.Controls.Page
    {

        //WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#
        protected Welririx.UI.Web.Controls.NavigationBar NBProjFeeClearDeposits;

        //#'#
        private void Page_Load(object sender, EventArgs e)
        //#$#
        {
            //WELRIRIX CUSTOM CODE FOR PAGE_LOAD; DO NOT REMOVE
            //#'#
            HeaderTitle = "Clear Deposit";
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
        /// The title is set here during init and set again in Page_Load, so it is in place both
        /// before and after the load event.
        /// </summary>
        private void InitializeComponent()
        {
            //#'#
            HeaderTitle = "Clear Deposit";
            //#$#
            this.Load += new EventHandler(Page_Load);
        }
        //WELRIRIX CUSTOM CODE FOR GENERAL; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#
    }
}
