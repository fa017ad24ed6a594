using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;

using Welririx.Core;
using Welririx.Core.ApplicationResource.Service;
using Welririx.Core.ApplicationResource.Service.Caching;
using Welririx.Core.Security;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Server;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjFeeClearDeposits view
    /// </summary>
    [Serializable()]
    public class ProjFeeClearDepositsApplet : Welririx.UI.Web.ChildVisualApplet
    {
        //WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
        //#'#
        private const string m_Proj = "ProjectApplication";
        /// <summary>
        /// Lookup key for the fee transaction component in CompList; it must match the key used
        /// when the component is added in SetDefaultValues.
        /// </summary>
        private const string m_Trans = "FeeTransaction";
        //WELRIRIX CUSTOM CODE END
        //#$#


        //WELRIRIX CUSTOM CODE FOR STATE SETTINGS; DO NOT REMOVE
        //#'#
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
        //WELRIRIX CUSTOM CODE END
        //#$#

        //WELRIRIX CUSTOM CODE FOR VIRTUAL METHODS; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#

        //WELRIRIX CUSTOM CODE FOR OPEN METHODS; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#

        //WELRIRIX CUSTOM CODE FOR OPERATION METHODS; DO NOT REMOVE
        //#'#

        protected override Core.Result SetDefaultValues()
        {
            Welririx.Core.Result lRes = Core.Result.Success;

            try
            {
                // Perform application logic
                // Call base first

                lRes = base.SetDefaultValues();

                // Determine if there has been any part of our CompList object already created 
                // since we can only create it once
                if (CompList != null)
                {
                    // Clearing keeps repeated default-value calls from adding a second component
                    // under the same key. If CompList were null, the Add calls below would throw
                    // and the error box would be shown.
                    CompList.Clear();
                }
                // Each component is registered under a fixed key so later handlers can fetch it
                // with GetByID.
                CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_Proj);
                CompList.Add(NewComponent("Welririx.CDR.FeeTransaction", Context.CurrentUser), m_Trans);


            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return lRes;
        }

        protected override Welririx.Core.Result InitialLoad()
        {

            Welririx.Core.Result lRes = Core.Result.Success;

            lRes += base.InitialLoad();

            return lRes;
        }

        //InitView
        public override Core.Result InitView(object objKey)
        {
            Core.Result lRes = Core.Result.Success;
            try
            {
                // The view key must be a boxed int; any other type throws here and is reported
                // through OpenErrorBox.
                int ApplicationKey = (int)objKey;

                IProjectApplication objProjectApplication = (IProjectApplication)CompList.GetByID(m_Proj);
                objProjectApplication.ProjectApplicationKey = ApplicationKey;
                lRes = objProjectApplication.LoadByKey();
                if (lRes.IsSuccess == true)
                {
                    // The clear-deposit window opens only after the project application has loaded
                    // successfully.
                    lRes = OpenWindow(PagePath + "/ProjFeeClearDeposits.aspx", 800, 636);

                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return lRes;
        }

        //EventHandler Method for ClearDeposits button
        public Result OnClearDeposits()
        {
            Welririx.Core.Result lRes = Welririx.Core.Result.Success;

            //lets call the ValidateChildApplets() method and make sure that the
            //results are successful before moving on
            lRes = ValidateChildApplets();
            // Validation that ends with a warning counts as a stop, the same as a failure, so
            // deposits are cleared only on a clean pass.
            if (((lRes.IsSuccess)) && (lRes.Severity != ResultSeverity.Warning))
            {
                IProjectApplication objProjectApplication;
                IFeeTransaction objFeeTransaction;

                objProjectApplication = (IProjectApplication)CompList.GetByID(m_Proj);
                objFeeTransaction = (Welririx.CDR.IFeeTransaction)CompList.GetByID(m_Trans);

                if (((ValidatePageControls())) && (objProjectApplication != null))
                {
                    // Get all selected fees
                    ArrayList SelectedFeesList = new ArrayList();
                    if (SelectedFeesList != null)
                    {
                        lRes = GetSelectedFees(SelectedFeesList);

                        // NoDataFound means nothing was selected; the message has already been
                        // shown, so no clearing is attempted.
                        if (((lRes.IsSuccess)) && (lRes.Code != Result.NoDataFound.Code))
                        {
                            // Clear the deposits
                            lRes = objProjectApplication.Application.ClearDeposits(SelectedFeesList, objFeeTransaction);
                            if (lRes.IsSuccess == true)
                            {
                                // The view closes only when clearing succeeds; on failure it stays
                                // open and the result is returned.
                                lRes = CloseView(true);
                            }
                        }
                    }
                }

            }
            return lRes;
        } //OnClearDeposits

        /// <summary>
        /// Fills the list with the ApplicationFeeKey of every selected row in the deposit grid. It
        /// returns NoDataFound when nothing is selected and Success when the grid state is missing.
        /// </summary>
        private Result GetSelectedFees(ArrayList SelectedFeesList)
        {
            Result lRes = Result.Success;

            //WELRIRIX CUSTOM CODE

            // grab the selected fee keys from the grid.
            string strGridName = "gDepositAccts";

            if (strGridName != null)
            {
                GridState objGridState = GetControlValue(strGridName) as GridState;
                if (objGridState != null)
                {
                    if (objGridState.SelectedRows.Count > 0)
                    {
                        SelectedFeesList.Clear();
                        foreach (GridState.GridRow objGridRow in objGridState.SelectedRows)
                        {
                            foreach (GridState.GridCell objCell in objGridRow.Cells)
                            {
                                if ((objCell.Column.ID != null) && objCell.Column.Bind.CompareTo("ApplicationFeeKey") == 0)
                                {
                                    // The cell value must parse as an Int32, or a FormatException
                                    // is thrown. A row with two cells bound to ApplicationFeeKey
                                    // adds two keys.
                                    SelectedFeesList.Add(Int32.Parse(objCell.Value.ToString()));
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenMessageBox("There are no selected deposits");
                        lRes = Result.NoDataFound;
                    }
                }
            }

            return lRes;
        } //GetSelectedFees

        //WELRIRIX CUSTOM CODE END
        //#$#

    }
}
