/*
 * Voids a fee payment that is still awaiting on a project application, from a single grid page.
 * SetDefaultValues registers only the project application. InitView loads it by key and opens the
 * grid, and InitialLoad fills the grid with the application's awaiting fee payments each time.
 * OnFeeVoidPayment reads the selected payment key from the grid cells, voids that payment through
 * the project application, and clears and closes the view on success.
 */
namespace Welririx.CDR.Project
{
    #region Using

    using System;

    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.Core.Data.Paging;
    using Welririx.UI;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;

    #endregion Using

    public class ProjFeeVoidApplet : ChildVisualApplet
    {

        private const string m_Proj = "ProjectApplication";

        public ProjFeeVoidApplet() { }

        #region Overrides
        /// <summary>
        /// These three overrides only call the base and add no behavior of their own.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            return base.RetrieveStateSettings();
        }
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }
        protected override Result SetDefaultValues()
        {
            Result res = Result.Success;

            try
            {
                res = base.SetDefaultValues();
                if (CompList != null)
                {
                    CompList.Clear();
                }

                // After clearing, the project application is the only component this method adds
                // to CompList.
                CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", this.Context.CurrentUser), m_Proj);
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

            BusObjColl.Add(new BusObjPageItem("ProjFeeVoidGrid.aspx", "Welririx.CDR.Project.ProjectApplication", m_Proj));
            return Result.Success;
        }

        #region Service Methods

        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            res += base.InitialLoad();

            if (res.IsSuccess)
            {
                // With a single page there is no page check, so every initial load queries and
                // fills the grid.
                res = LoadFeePayments();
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
                    res = OpenWindow(PagePath + "/ProjFeeVoidGrid.aspx", 800, 636);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }

        public Result OnFeeVoidClose()
        {
            CompList.Clear();
            return CloseView(true);
        }

        public Result OnFeeVoidPayment()
        {
            Result res = Result.Success;

            int nPaymentKey = 0;

            if (ValidatePageControls())
            {
                res = GetSelectedFeePayment(out nPaymentKey);
                // Only keys above 1 go on. The no-selection path returns NoDataFound with key 1,
                // and a missing grid state or matching cell leaves the key at 0, so neither
                // reaches VoidPayment.
                if (res.Code != Result.NoDataFound.Code && nPaymentKey > 1)
                {
                    IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
                    IFeePayment payment = (IFeePayment)ServerApplication.NewComponent("Welririx.CDR.FeePayment", null, this.CurrentUser);
                    if (proj != null && payment != null)
                    {
                        payment.PaymentKey = nPaymentKey;
                        if (payment.PaymentKey > 1)
                        {
                            res = proj.VoidPayment(payment);
                            if (res.IsSuccess)
                            {
                                // The close result is dropped; res keeps the VoidPayment result.
                                OnFeeVoidClose();
                            }
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Reads the key from the cell bound to FeePayment.PaymentKey rather than from SelectedKey.
        /// Every selected row and cell is scanned with no early exit, so the last match wins: rows
        /// with keys 7 and 9 yield 9. A missing grid state returns Success with the key at 0.
        /// </summary>
        private Result GetSelectedFeePayment(out int nPaymentKey)
        {
            Result res = Result.Success;

            string gridID = "gFeeVoidGrid";

            nPaymentKey = 0;

            if (gridID != null)
            {
                GridState _gs = GetControlValue(gridID) as GridState;
                if (_gs != null)
                {
                    if (_gs.SelectedRows.Count > 0)
                    {
                        // Get the Payment Key.
                        foreach (GridState.GridRow row in _gs.SelectedRows)
                        {
                            foreach (GridState.GridCell cell in row.Cells)
                            {
                                if ((cell.Column.ID != null) && (cell.Column.Bind.CompareTo("FeePayment.PaymentKey")) == 0)
                                {
                                    nPaymentKey = int.Parse(cell.Value.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenMessageBox("There is no selected payment");
                        // Key 1 marks no selection, which OnFeeVoidPayment refuses along with the
                        // NoDataFound result.
                        nPaymentKey = 1;
                        res = Result.NoDataFound;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Adds only the first table to the grid, through its saved state if present and otherwise
        /// through the Grid control on the page. An empty dataset loads nothing, and Success is
        /// always returned.
        /// </summary>
        private Result LoadFeePaymentData(DataSetPager dsFeePaymentData)
        {
            Result res = Result.Success;

            string gridID = "gFeeVoidGrid";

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
        /// Queries awaiting fee payments in the PROJ product family only when the project exists
        /// and its application key is above 1; otherwise Success is returned with the grid
        /// untouched. A failed query is returned before the grid is touched.
        /// </summary>
        private Result LoadFeePayments()
        {
            Result res = Result.Success;

            DataSetPager dsFeePaymentData;

            IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
            if (proj != null && proj.Application.ApplicationKey > 1)
            {
                res = proj.Application.GetAwaitingFeePayments(out dsFeePaymentData, CDRProductFamily.PROJ);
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
