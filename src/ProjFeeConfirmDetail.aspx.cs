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
    /// Detail page of the payment confirmation; uccFeePaymentSwap receives the user control for the
    /// payment method.
    /// </summary>
    [Serializable()]
    public class ProjFeeConfirmDetail : Welririx.UI.Web.Controls.Page
    {

        //WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#
        protected Welririx.UI.Web.Controls.NavigationBar nbFeePaymentConfirm;
        protected Welririx.UI.Web.Controls.GroupBox gbPayment;
        protected Welririx.UI.Web.Controls.EditBox ebPaymentMethod;
        protected Welririx.UI.Web.Controls.EditBox ebPaymentRecdDate;
        protected Welririx.UI.Web.Controls.UserControlContainer uccFeePaymentSwap;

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

        private void InitializeComponent()
        {
            HeaderTitle = "Payment Confirm";

            this.Load += new EventHandler(Page_Load);
        }
        //WELRIRIX CUSTOM CODE FOR GENERAL; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#
    }
}
