/*
 * Reverses a paid fee payment on a project application through a grid page and then a detail page.
 * SetDefaultValues puts an empty Stack of page names into state and registers a project
 * application, a fee transaction and a billing payment in CompList under fixed IDs. InitView loads
 * the project by key and opens the grid; when the "CDR Billing" server license is held, the
 * Billing grid and detail pages are used. Each page shown is pushed on the stack, so Previous can
 * pop back and InitialLoad can tell which page is current. The grid's Next saves the chosen
 * payment key, and OnFeePaymentReverse uses it to reverse the payment and close the view.
 */
namespace Welririx.CDR.Project
{
    #region Using

    using System;
    using System.Collections;

    using Welririx.Billing;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.Core.Data.Paging;
    using Welririx.UI;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;

    #endregion Using

    public class ProjFeeReverseApplet : ChildVisualApplet
    {

        /// <summary>
        /// These constants are IDs for components in CompList (m_Proj, m_FeeTransaction, m_Payment)
        /// and keys for values in applet state (m_PageNav, m_PaymentKey).
        /// </summary>
        private const string m_Proj = "ProjectApplication";
        private const string m_FeeTransaction = "FeeTransaction";
        private const string m_PageNav = "PageNav";
        private const string m_PaymentKey = "PaymentKey";
        private const string m_Payment = "Payment";

        public ProjFeeReverseApplet() { }

        #region Overrides
        protected override Result RetrieveStateSettings()
        {
            return base.RetrieveStateSettings();
        }
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }
        /// <summary>
        /// Also drops the page stack and the stored payment key, so a later run starts with no
        /// stale history or selection.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(m_PageNav);
            ClearStateValue(m_PaymentKey);
        }
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;

            try
            {
                // A fresh stack on every default setup discards any page history from an earlier
                // run.
                Stack s = new Stack();
                if (s != null)
                {
                    SaveStateValue(m_PageNav, s);
                }

                res = base.SetDefaultValues();
                if (CompList != null)
                {
                    // After clearing, each component below is created anew; each GetByID guard
                    // adds a component only when none is registered under its ID.
                    CompList.Clear();
                }

                CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", this.Context.CurrentUser), m_Proj);

                //
                // Fee Transaction
                //
                if (CompList.GetByID(m_FeeTransaction) == null)
                {
                    // A null component is not added, so its ID stays absent from CompList.
                    IFeeTransaction transaction = (IFeeTransaction)ServerApplication.NewComponent("Welririx.CDR.FeeTransaction", null, this.CurrentUser);
                    if (transaction != null)
                    {
                        CompList.Add(transaction, m_FeeTransaction);
                    }
                }

                //
                // Payment
                //
                if (CompList.GetByID(m_Payment) == null)
                {
                    IPayment payment = ServerApplication.NewComponent("Welririx.Billing.Payment", null, this.CurrentUser) as IPayment;
                    if (payment != null)
                    {
                        CompList.Add(payment, m_Payment);
                    }
                }


            }
            catch (Exception ex)
            {
                // The exception is shown to the user and res keeps its last assigned value, so the
                // caller can still receive a success result.
                OpenErrorBox(ex);
            }

            return res;
        }
        #endregion

        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();

            // The grid binds to the project application and the detail page to the fee
            // transaction; the component ID maps each page to its component.
            BusObjColl.Add(new BusObjPageItem("ProjFeeReverseGrid.aspx", "Welririx.CDR.Project.ProjectApplication", m_Proj));
            BusObjColl.Add(new BusObjPageItem("ProjFeeReverseDetail.aspx", "Welririx.CDR.FeeTransaction", m_FeeTransaction));
            return Result.Success;
        }

        #region Service Methods

        /// <summary>
        /// Fills the grid with paid fee payments only when the top of the page stack is exactly
        /// "ProjFeeReverseGrid.aspx". For example, when "ProjFeeReverseGridBilling.aspx" or a
        /// detail page is on top, nothing is loaded here.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            res += base.InitialLoad();

            if (res.IsSuccess)
            {
                string sCurrentPageUrl = GetCurrentPage();

                if (sCurrentPageUrl.CompareTo("ProjFeeReverseGrid.aspx") == 0)
                {
                    res = LoadFeePayments();
                }
            }

            return res;
        }

        /// <summary>
        /// objKey must be a boxed int holding the project application key; any other type throws at
        /// the cast, and the catch shows an error box and returns Success. The page is pushed after
        /// OpenWindow so the stack top names the page now shown, which InitialLoad reads.
        /// </summary>
        public override Result InitView(object objKey)
        {
            Result res = Result.Success;
            try
            {
                int nProjKey = (int)objKey;

                IProjectApplication PA = (IProjectApplication)CompList.GetByID(m_Proj);
                PA.ProjectApplicationKey = nProjKey;

                res = PA.LoadByKey();
                if (res.IsSuccess)
                {
                    if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                    {
                        res = OpenWindow(PagePath + "/ProjFeeReverseGridBilling.aspx", 800, 636);
                        AddCurrentPage("ProjFeeReverseGridBilling.aspx");
                    }
                    else
                    {
                        res = OpenWindow(PagePath + "/ProjFeeReverseGrid.aspx", 800, 636);
                        AddCurrentPage("ProjFeeReverseGrid.aspx");
                    }
                }

            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }


        private void AddCurrentPage(string sCurrentPageUrl)
        {
            // Does nothing when no stack is in state, so no navigation history is kept in that
            // case.
            Stack s = (Stack)GetStateValue(m_PageNav);
            if (s != null)
            {
                s.Push(sCurrentPageUrl);
            }
        }
        /// <summary>
        /// Pops the current page, then the one below it, which the caller pushes again. If only
        /// one page is on the stack, Pop throws InvalidOperationException.
        /// </summary>
        private string GetPreviousPage()
        {
            // Stays empty when no stack is in state, which OnFeeReversePrevious takes as nowhere
            // to go.
            string sCurrentPageUrl = "";

            Stack s = (Stack)GetStateValue(m_PageNav);
            if (s != null)
            {
                s.Pop();
                sCurrentPageUrl = (string)s.Pop();
            }

            return sCurrentPageUrl;
        }
        private string GetCurrentPage()
        {
            string sCurrentPageUrl = "";

            Stack s = (Stack)GetStateValue(m_PageNav);
            if (s != null)
            {
                // Peek reads the top without removing it; on an empty stack it throws
                // InvalidOperationException.
                sCurrentPageUrl = (string)s.Peek();
            }

            return sCurrentPageUrl;
        }

        public Result OnFeeReverseClose()
        {
            // Components are dropped before the view closes, so nothing from this reversal remains
            // in CompList.
            CompList.Clear();
            return CloseView(true);
        }

        /// <summary>
        /// The previous page is pushed back after navigating, so the stack again holds it as the
        /// current page. For example, [Grid, Detail] becomes [] after the pops and [Grid] after
        /// the push.
        /// </summary>
        public void OnFeeReversePrevious()
        {
            string sPageUrl = GetPreviousPage();
            // An empty name, which comes from a missing stack, leaves the view where it is.
            if (sPageUrl.Length > 0)
            {
                SetViewPage(PagePath + "/" + sPageUrl);
                AddCurrentPage(sPageUrl);
            }
        }

        public Result OnFeeReverseGridNext()
        {
            Result res = Result.Success;

            // NoDataFound or a failed payment load stays on the grid.
            res = GetSelectedFeePayment();
            if (res.IsSuccess && res.Code != Result.NoDataFound.Code)
            {
                // The detail page is pushed above the grid, giving the stack [Grid, Detail] so
                // Previous can return to the grid.
                if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                {
                    SetViewPage(PagePath + "/ProjFeeReverseDetailBilling.aspx");
                    AddCurrentPage("ProjFeeReverseDetailBilling.aspx");
                }
                else
                {
                    SetViewPage(PagePath + "/ProjFeeReverseDetail.aspx");
                    AddCurrentPage("ProjFeeReverseDetail.aspx");
                }
            }

            return res;
        }

        /// <summary>
        /// Does nothing unless the page controls validate, and returns Success in that case.
        /// </summary>
        public Result OnFeePaymentReverse()
        {
            Result res = Result.Success;


            if (ValidatePageControls())
            {
                IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
                if (CurrentUser.HasPurchasedServerLicense("CDR Billing") == false)
                {
                    // Without the billing license, the payment is a new FeePayment component keyed
                    // by the value GetSelectedFeePayment saved in state. Only keys above 1 are
                    // reversed: 1 is stored when no row was selected, and Convert.ToInt32 turns a
                    // null state value into 0.
                    IFeeTransaction transaction = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);
                    IFeePayment payment = (IFeePayment)ServerApplication.NewComponent("Welririx.CDR.FeePayment", null, this.CurrentUser);
                    if (proj != null && transaction != null && payment != null)
                    {
                        payment.PaymentKey = Convert.ToInt32(GetStateValue(m_PaymentKey));
                        if (payment.PaymentKey > 1)
                        {
                            res = proj.ReversePayment(payment, transaction);
                        }
                    }
                }
                else
                {
                    // With the license, the Payment component already loaded by
                    // GetSelectedFeePayment is reversed, and its result is added to res.
                    IPayment payment = (IPayment)CompList.GetByID(m_Payment);
                    res += proj.ReversePaymentBilling(payment);
                }

                if (res.IsSuccess)
                {
                    // On success CompList is cleared and the view closed, and the close result is
                    // added to res.
                    res += OnFeeReverseClose();
                }
            }

            return res;
        }

        /// <summary>
        /// Reads the selection from the saved state of the "gFeeReverseGrid" control, whose
        /// SelectedKey must be a boxed int. With the billing license, the key also loads the
        /// Payment component and that result is added to res. When no grid state exists, nothing is
        /// stored and Success is returned.
        /// </summary>
        private Result GetSelectedFeePayment()
        {
            Result res = Result.Success;

            string gridID = "gFeeReverseGrid";

            if (gridID != null)
            {
                GridState _gs = GetControlValue(gridID) as GridState;
                if (_gs != null)
                {
                    if (_gs.SelectedRows.Count > 0)
                    {
                        int nPaymentKey = (int)_gs.SelectedKey;
                        SaveStateValue(m_PaymentKey, nPaymentKey);

                        if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                        {
                            IPayment payment = (IPayment)CompList.GetByID(m_Payment);
                            if (payment != null)
                            {
                                payment.PaymentKey = nPaymentKey;
                                res += payment.LoadByKey();
                            }
                        }
                    }
                    else
                    {
                        // Stores 1 as the key so a later reversal finds no valid payment, and
                        // returns NoDataFound so OnFeeReverseGridNext stays on the grid.
                        OpenMessageBox("There is no selected payment");
                        SaveStateValue(m_PaymentKey, 1);
                        res = Result.NoDataFound;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Adds only the first table of the dataset to the grid, through the grid's saved state if
        /// present and otherwise through the Grid control on the page. An empty dataset loads
        /// nothing, and the result is always Success.
        /// </summary>
        private Result LoadFeePaymentData(DataSetPager dsFeePaymentData)
        {
            Result res = Result.Success;

            string gridID = "gFeeReverseGrid";



            if (gridID != null)
            {
                GridState _gs = (GridState)GetControlValue(gridID);
                if (dsFeePaymentData.Tables.Count > 0)
                {
                    DataTablePager dt = dsFeePaymentData.Tables[0];
                    if (_gs != null)
                    {
                        _gs.AddData(dt);
                    }
                    else
                    {
                        Grid g = (Grid)FindControl(gridID);
                        if (g != null)
                        {
                            g.AddData(dt);
                        }

                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Asks the project's application for its paid fee payments in the PROJ product family and
        /// passes them to LoadFeePaymentData. With no project component, or an application key of 1
        /// or less, no query runs and Success is returned. A failed query is returned without
        /// touching the grid.
        /// </summary>
        private Result LoadFeePayments()
        {
            Result res = Result.Success;

            DataSetPager dsFeePaymentData;


            IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
            if (proj != null && proj.Application.ApplicationKey > 1)
            {
                res = proj.Application.GetPaidFeePayments(out dsFeePaymentData, CDRProductFamily.PROJ);
                if (res.IsSuccess)
                {
                    res = LoadFeePaymentData(dsFeePaymentData);
                }
            }

            return res;
        }

        #endregion
    }
}
