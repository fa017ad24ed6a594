/*
 * Transfers overpaid fees from one project application to another. SetDefaultValues registers the
 * source project, a target project under "TransTo" and a fee transaction. InitView loads the
 * source by key and opens the transfer page, and InitialLoad sets the transaction amount to the
 * source's total overpayments. The target can be picked through a popup child applet whose
 * PopupClosed callback sets the target key and fills the calling control. OnFeeTransferOverpayment
 * then checks the amount, loads the target by number when one was entered, and runs the transfer,
 * closing the view only on success.
 */
namespace Welririx.CDR.Project
{
    using System;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.Core;
    using Welririx.Core.Business;

    using Welririx.CDR;

    public class ProjFeeTransferOverpaymentApplet : ChildVisualApplet
    {
        /// <summary>
        /// These are the CompList IDs for the source project, the target project and the fee
        /// transaction that carries the amount.
        /// </summary>
        private const string m_Proj = "ProjectApplication";
        private const string m_ProjTo = "TransTo";
        private const string m_FeeTransaction = "FeeTransaction";

        public ProjFeeTransferOverpaymentApplet() { }

        /// <summary>
        /// Session key unique to this applet instance, so several open instances keep separate
        /// popup sources; an instance ID of "A1" gives "A1_SOURCE".
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        #region Overrides
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;

            try
            {
                res = base.SetDefaultValues();
                if (CompList != null)
                {
                    // After clearing, both projects and the transaction are created anew; each
                    // guard adds a component only when its ID is not yet registered.
                    CompList.Clear();
                }

                CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", this.Context.CurrentUser), m_Proj);

                //
                // To Project
                //
                if (CompList.GetByID(m_ProjTo) == null)
                {
                    IProjectApplication PA = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, this.CurrentUser);
                    if (PA != null)
                    {
                        CompList.Add(PA, m_ProjTo);
                    }
                }

                //
                // Fee Transaction
                //
                if (CompList.GetByID(m_FeeTransaction) == null)
                {
                    IFeeTransaction transaction = (IFeeTransaction)ServerApplication.NewComponent("Welririx.CDR.FeeTransaction", null, this.CurrentUser);
                    if (transaction != null)
                    {
                        CompList.Add(transaction, m_FeeTransaction);
                    }
                }

            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }
        #endregion

        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();

            // The only page maps to the fee transaction component.
            BusObjColl.Add(new BusObjPageItem("ProjFeeTransferOverpayment.aspx", "Welririx.CDR.FeeTransaction", m_FeeTransaction));
            return Result.Success;
        }

        #region Service Methods

        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            res += base.InitialLoad();

            if (res.IsSuccess)
            {
                IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
                IFeeTransaction transaction = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);
                if (proj != null && transaction != null)
                {
                    // The amount starts as the whole overpayment, for example 50.00 when that is
                    // the total, and the user may lower it before submitting.
                    transaction.Amount = proj.Application.TotalOverpayments;
                }
            }

            return res;
        }

        public override Result InitView(object objKey)
        {
            Result res = Result.Success;
            try
            {
                // objKey must be a boxed int; any other type throws here, and the catch shows an
                // error box and returns Success.
                int nProjKey = (int)objKey;

                IProjectApplication PA = (IProjectApplication)CompList.GetByID(m_Proj);
                PA.ProjectApplicationKey = nProjKey;

                res = PA.LoadByKey();
                if (res.IsSuccess)
                {
                    res = OpenWindow(PagePath + "/ProjFeeTransferOverpayment.aspx", 800, 636);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }

        public Result OnFeeTransferOverpayment()
        {
            Result res = Result.Success;

            if (ValidatePageControls())
            {
                IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
                IFeeTransaction transaction = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);
                IProjectApplication projTo = (IProjectApplication)CompList.GetByID(m_ProjTo);
                if (proj != null && transaction != null && projTo != null)
                {
                    // The amount must lie between 0.001 and the total overpayments, inclusive:
                    // with 50.00 overpaid, 60 and 0 are rejected and 25 proceeds. A rejected
                    // amount only sets a validation message on ebTransferAmt and returns Success,
                    // so the view stays open.
                    if (transaction.Amount > proj.Application.TotalOverpayments || transaction.Amount < new decimal(0.001))
                    {
                        SetValidationMessage("ebTransferAmt", "Invalid transfer amount");
                    }
                    else
                    {
                        // The transaction is tied to the source application before the transfer
                        // uses it.
                        transaction.Application = proj.Application;

                        // The target is loaded by number only when a number was entered. Otherwise
                        // res stays Success and the target goes to the transfer as it stands, for
                        // example with the key set by PopupClosed.
                        if (projTo.ApplicationNumber.Length > 0)
                        {
                            res = projTo.LoadByID();
                        }

                        // A target number that is not found stops the transfer with an error
                        // result, so the view stays open.
                        if (res.IsSuccess && res.Code != Result.NoDataFound.Code)
                        {
                            res = proj.TransferOverPayments(projTo, transaction);
                        }
                        else if (res.IsNoDataFound)
                        {
                            res = Result.Failure(FeeResult.NotFound, "There is no project application with number " + projTo.ApplicationNumber);
                        }

                        if (res.IsSuccess)
                        {
                            // The close result is not kept; res holds the transfer's result.
                            CloseView(true);
                        }
                    }
                }
            }

            return res;
        }

        public Result OnProjApplicationsPopup()
        {
            Result res = Result.Success;

            // The ID of the control that raised the popup is kept in session so PopupClosed knows
            // which control to fill when the child applet returns.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            res = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(PopupClosed), true);

            return res;
        }

        /// <summary>
        /// Acts only when the first argument is a GridState. Anything else, including null or no
        /// arguments, returns Success and leaves the session entry in place.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {

            if ((info != null) && (info.Length > 0) && (info[0] is GridState))
            {
                string sourceID = (string)VContext.Session[SessionPopupSource];
                // The session entry is removed once read so it does not outlive this popup round.
                VContext.Session.Remove(SessionPopupSource);
                //
                // Get the returning GridState
                //
                GridState state = info[0] as GridState;

                if (state != null)
                {
                    //
                    // Make sure that a grid row is selected and not the header row.
                    //
                    if (state.SelectedRows.Count > 0)
                    {
                        bool bKeyStored = false;
                        // Get the field name and value.
                        foreach (GridState.GridRow row in state.SelectedRows)
                        {
                            if (bKeyStored)
                            {
                                break;
                            }
                            foreach (GridState.GridCell cell in row.Cells)
                            {
                                if ((cell.Column.ID != null) && (cell.Column.Bind.CompareTo("ProjectApplication.ProjectApplicationKey")) == 0)
                                {
                                    int nKey = int.Parse(cell.Value.ToString());
                                    if ( nKey <= 1)
                                    {
                                        // invalid key selected
                                        break;
                                    }

                                    IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_ProjTo);
                                    if (proj == null)
                                    {
                                        break;
                                    }

                                    // Only the key is set on the target; it is not loaded here.
                                    proj.ProjectApplicationKey = nKey;
                                    bKeyStored = true;
                                    break;
                                }
                            }
                        }
                    }

                    // Set caller's control with the returning value.
                    return SetControlValue(sourceID, Converter.CastToString(state.SelectedKey));

                }
            }
            // No user selection, no need to refresh.
            return Result.Success;

        }
        #endregion
    }
}
