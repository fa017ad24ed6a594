using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.CDR;
using Welririx.CDR.Project;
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
    /// Summary description for ProjFeeRefundDetailNext.
    /// </summary>
    public class ProjFeeRefundDetailNext : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Page behind the fee refund detail step; the controls are bound by the declared field
        /// names.
        /// </summary>
        protected NavigationBar nbFeeRefund;
        protected EditBox ebFeeDescription;
        protected EditBox ebFeeAmount;
        protected EditBox ebRefundAmount;
        protected EditBox ebAdjReason;
        protected EditBox ebAuth;
        protected EditBox ebComments;
        protected GroupBox gbFeeRefund;

        /// <summary>
        /// Empty on purpose; the page logic lives in the applet that drives this page.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the title, ID and Load handler are set
        /// before base initialisation.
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
            this.HeaderTitle = "Fee Refund";
            this.ID = "ProjFeeRefundDetailNext";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
