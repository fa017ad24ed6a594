/*
 * Runs a three-page wizard for confirming fee payments: a grid of payments awaiting confirmation,
 * a detail page where an amount is confirmed, and a receipt page. Two components in CompList are
 * shared by all pages: the project application, loaded by key in InitView, and a fee payment,
 * loaded from the payment key chosen in the grid. The current page is tracked as a Stack of page
 * file names in view state, and InitialLoad dispatches on its top entry. The navigation handlers
 * push the next page name, and InitialLoad then fills that page. State carries the chosen payment
 * key and the client ID of the confirm amount box from one request to the next.
 */
using System;
using System.Data;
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
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Server;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjFeeConfirmApplet view
    /// </summary>
    [Serializable()]
    public class ProjFeeConfirmApplet : Welririx.UI.Web.ChildVisualApplet
    {
        //WELRIRIX CUSTOM CODE FOR DECLARATIONS; DO NOT REMOVE
        //#'#

        private const string m_Proj = "ProjectApplication";
        /// <summary>
        /// CompList key of the fee payment component, also bound to the detail page in
        /// GetMainBusObjPageCollection.
        /// </summary>
        private const string m_FeePayment = "FeePayment";
        /// <summary>
        /// State key of the navigation Stack; its top entry is the page now shown.
        /// </summary>
        private const string m_PageNav = "PageNav";
        /// <summary>
        /// State key of the chosen payment key, written by GetSelectedFeePayment and read by
        /// SetPaymentData.
        /// </summary>
        private const string m_PaymentKey = "PaymentKey";
        /// <summary>
        /// State key of the client ID of the confirm amount box, saved by SetPaymentData and read
        /// back by CalculateAmountConfirmed on the next request.
        /// </summary>
        private const string m_ConfirmAmtID = "ConfirmAmtID";

        //WELRIRIX CUSTOM CODE END
        //#$#


        //WELRIRIX CUSTOM CODE FOR STATE SETTINGS; DO NOT REMOVE
        //#'#
        protected override Result RetrieveStateSettings()
        {
            // No state of its own is restored here beyond what the base restores.
            return base.RetrieveStateSettings();
        }
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Clearing these three values means a later opening of the view starts with no
            // navigation stack, payment key or confirm box ID.
            ClearStateValue(m_PageNav);
            ClearStateValue(m_PaymentKey);
            ClearStateValue(m_ConfirmAmtID);
        }

        //WELRIRIX CUSTOM CODE END
        //#$#

        //WELRIRIX CUSTOM CODE FOR VIRTUAL METHODS; DO NOT REMOVE
        //#'#
        protected override Core.Result SetDefaultValues()
        {
            Welririx.Core.Result lRes = Core.Result.Success;

            try
            {
                //Create the stack of pages
                Stack objPageNav = new Stack();
                if (objPageNav != null)
                {
                    // A fresh empty stack replaces any earlier one each time defaults are set;
                    // InitView then pushes the grid page as its bottom entry.
                    this.SaveStateValue(m_PageNav, objPageNav);
                }

                // Perform application logic
                // Call base first
                lRes = base.SetDefaultValues();

                // Determine if there has been any part of our CompList object already created 
                // since we can only create it once
                if (CompList != null)
                {
                    CompList.Clear();
                }
                CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_Proj);

                // The fee payment is added only when the list does not already hold one under its
                // key, and it is created through ServerApplication.NewComponent rather than the
                // applet's NewComponent.
                if (CompList.GetByID(m_FeePayment) == null)
                {
                    Welririx.CDR.IFeePayment objPayment = (Welririx.CDR.IFeePayment)Core.ServerApplication.NewComponent("Welririx.CDR.FeePayment", null, CurrentUser);
                    if (objPayment != null)
                    {
                        CompList.Add(objPayment, m_FeePayment);
                    }

                }

            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return lRes;
        }

        /// <summary>
        /// Binds each page to the component type and CompList key it edits: the grid to the project
        /// application, the detail page to the fee payment. The receipt page has no entry here.
        /// </summary>
        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            BusObjColl = new BusObjPageCollection();

            // Add a BusObjPageItem to the collection for each page 
            BusObjColl.Add(new BusObjPageItem("ProjFeeConfirmGrid.aspx", "Welririx.CDR.Project.ProjectApplication", m_Proj));
            BusObjColl.Add(new BusObjPageItem("ProjFeeConfirmDetail.aspx", "Welririx.CDR.FeePayment", m_FeePayment));
            return Welririx.Core.Result.Success;
        }

        protected override Welririx.Core.Result InitialLoad()
        {
            Welririx.Core.Result lRes = Core.Result.Success;
            lRes += base.InitialLoad();
            
            if (lRes.IsSuccess)
            {
                // The top of the navigation stack names the page being loaded; a name matching
                // none of the three pages leaves the result from the base load.
                string strCurPage = GetCurrentPage();
                
                //Load the Fee Payments of the application
 				if (strCurPage.CompareTo("ProjFeeConfirmGrid.aspx") == 0)
                {
                    // The grid page queries the awaiting payments again on each initial load, so a
                    // payment confirmed on the detail page is reflected when the user returns.
                    lRes = LoadFeePayments();
                }
                else if (strCurPage.CompareTo("ProjFeeConfirmDetail.aspx") == 0)
                {
                    // set the payment if applicable
                    lRes = SetPaymentData(strCurPage);
                }
                // show the confirmed selected payment
                else if (strCurPage.CompareTo("ProjFeeConfirmReceipt.aspx") == 0)
                {
                    // set the payment if applicable
                    lRes = SetPaymentData(strCurPage);
                }

            }

            return lRes;
        }

        //InitView
        public override Core.Result InitView(object objKey)
        {
            Core.Result lRes = Core.Result.Success;
            try
            {
                // objKey must be a boxed int; any other type throws, and the exception is shown in
                // an error box.
                int ApplicationKey = (int)objKey;

                IProjectApplication objProjectApplication = (IProjectApplication)CompList.GetByID(m_Proj);
                objProjectApplication.ProjectApplicationKey = ApplicationKey;
                lRes = objProjectApplication.LoadByKey();
                if (lRes.IsSuccess == true)
                {
                    lRes = OpenWindow(PagePath + "/ProjFeeConfirmGrid.aspx", 800, 636);
                    // Pushing the grid page makes it the bottom stack entry, which
                    // OnFeeConfirmPrevious can return to.
                    AddCurrentPage("ProjFeeConfirmGrid.aspx");
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return lRes;
        }

        private void AddCurrentPage(string sCurrentPageUrl)
        {
            // When no stack is in state, for example after CleanUpStateSettings, the push is
            // skipped without notice.
            Stack PageNav = (Stack)this.GetStateValue(m_PageNav);

            if (PageNav != null)
            {
                PageNav.Push(sCurrentPageUrl);
            }
        }

        /// <summary>
        /// Pops the current page and the one under it, and returns that one. With only one entry,
        /// Pop throws on the empty stack. The caller pushes the returned page again, so the net
        /// effect is one page back.
        /// </summary>
        private string GetPreviousPage()
        {
            string strPrevPage = "";

            Stack PageNav = (Stack)this.GetStateValue(m_PageNav);

            if (PageNav != null)
            {
                PageNav.Pop();
                strPrevPage = (string)PageNav.Pop();
            }

            return strPrevPage;
        }

        private string GetCurrentPage()
        {
            string strCurrPage = "";

            Stack PageNav = (Stack)this.GetStateValue(m_PageNav);

            if (PageNav != null)
            {
                // Peek throws InvalidOperationException on an empty stack; with no stack in state
                // the empty string is returned and no page branch in InitialLoad matches.
                strCurrPage = (string)PageNav.Peek();
            }

            return strCurrPage;
        }
        //WELRIRIX CUSTOM CODE END
        //#$#

        //WELRIRIX CUSTOM CODE FOR OPEN METHODS; DO NOT REMOVE
        //#'#
        //WELRIRIX CUSTOM CODE END
        //#$#

        //WELRIRIX CUSTOM CODE FOR OPERATION METHODS; DO NOT REMOVE
        //#'#

        public Core.Result OnFeeConfirmClose()
        {
            // All components are dropped before closing, so the loaded application and payment are
            // not kept for a later opening.
            CompList.Clear();
            return CloseView(true);
        }

        public void OnFeeConfirmPrevious()
        {
            //Get the prev page from the stack
            string strPrevPage = GetPreviousPage();

            // The empty string comes back only when there is no stack in state, and the view then
            // stays where it is.
            if (strPrevPage.Length > 0)
            {
                // Pushing the page back keeps it on top: the stack [Grid, Detail] is popped to []
                // with Grid returned, then becomes [Grid].
                SetViewPage(PagePath + "/" + strPrevPage);
                AddCurrentPage(strPrevPage);
            }
        }

        public Core.Result OnFeeConfirmGridNext()
        {
            Core.Result lRes = Core.Result.Success;

            // set the payment key member first
            lRes = GetSelectedFeePayment();
            // Only NoDataFound stops the move; when the grid has no state, GetSelectedFeePayment
            // returns Success without saving a key and the detail page still opens.
            if (lRes.Code != Result.NoDataFound.Code)
            {
                SetViewPage(PagePath + "/ProjFeeConfirmDetail.aspx");
                AddCurrentPage("ProjFeeConfirmDetail.aspx");
            }
            return lRes;
        }

        /// <summary>
        /// Adds the amount typed in the confirm box to the payment's running AmountConfirmed, but
        /// only if the sum stays within PaymentAmount. For a payment of 100 with 30 confirmed, an
        /// entry of 70 gives 100 and is kept; an entry of 80 gives 110, shows a message and returns
        /// false with AmountConfirmed unchanged. Returns true when there is no fee payment
        /// component.
        /// </summary>
        public bool CalculateAmountConfirmed()
        {
            bool bRes = true;

            Welririx.CDR.IFeePayment objFeePayment = (Welririx.CDR.IFeePayment)CompList.GetByID(m_FeePayment);

            if (objFeePayment != null)
            {
                decimal dmTempAmt = new Decimal(0.0);
                decimal dmTotalConfirmed = new Decimal(0.0);

                string strConfirmAmtID = (string)this.GetStateValue(m_ConfirmAmtID);
                // The saved client ID is matched by suffix against the keys of the posted control
                // values to find the key under which the box's value is stored.
                string strDecoratedID = GetDecoratedID(strConfirmAmtID);
                object objAmt = GetControlValue(strDecoratedID);
                if (objAmt != null)
                {
                    // The control value is cast straight to decimal; a missing value counts as
                    // zero.
                    dmTempAmt = (decimal)objAmt;
                }

                dmTotalConfirmed = objFeePayment.AmountConfirmed + dmTempAmt;


                if (dmTotalConfirmed <= objFeePayment.PaymentAmount)
                {
                    objFeePayment.AmountConfirmed += dmTempAmt;
                }
                else
                {
                    bRes = false;
                    OpenMessageBox("Invalid Confirmed Amount - The total confirmed amount is greater than the payment amount");
                }

            }
            return bRes;
        }

        public Core.Result OnFeePaymentConfirm()
        {
            Core.Result lRes = Core.Result.Success;
            bool isValid = true;

            IProjectApplication objProject = (IProjectApplication)CompList.GetByID(m_Proj);

            Welririx.CDR.IFeePayment objFeePayment = (Welririx.CDR.IFeePayment)CompList.GetByID(m_FeePayment);
            
            if (objProject != null && objFeePayment != null)
            {
                // The total before this confirmation is kept because CalculateAmountConfirmed
                // changes AmountConfirmed on the component itself.
                decimal dmPrevConfirmed = objFeePayment.AmountConfirmed;

                isValid = CalculateAmountConfirmed();
                if (isValid && objFeePayment.AmountConfirmed <= objFeePayment.PaymentAmount)
                {
                    //call the project method
                    lRes = objProject.ConfirmPayment(objFeePayment);
                    if (lRes.IsSuccess)
                    {
                        SetViewPage(PagePath + "/ProjFeeConfirmReceipt.aspx");
                        AddCurrentPage("ProjFeeConfirmReceipt.aspx");
                    }
                    else
                    {
                        // A confirmation that failed leaves the amount confirmed as it was, so a
                        // retry does not add the amount again.
                        objFeePayment.AmountConfirmed = dmPrevConfirmed;
                    }
                }
                else
                {
                    OpenMessageBox("Invalid Confirmed Amount - The total confirmed amount is greater than the payment amount");
                }

            }

            return lRes;
        }

        /// <summary>
        /// Returns the first key in VContext.ControlValues that ends with sID, in the dictionary's
        /// enumeration order, so the result depends on that order when several keys share the
        /// suffix. A null sID or no match gives the empty string.
        /// </summary>
        private string GetDecoratedID(string sID)
        {
            string strDecoratedID = "";
            string strName = "";

            // Enumerate through list of controls in VContext
            IDictionaryEnumerator enumControlState = VContext.ControlValues.GetEnumerator();
            if (enumControlState != null)
            {
                // walk thru each entry
                while (enumControlState.MoveNext() == true)
                {
                    strName = enumControlState.Key.ToString();
                    if (sID != null && strName.EndsWith(sID) == true)
                    {
                        strDecoratedID = strName;
                        break;
                    }
                }
            }
            return strDecoratedID;
        }

        /// <summary>
        /// Parses the cell bound to FeePayment.PaymentKey in each selected row and saves it in
        /// state; with several selected rows, the last one saved wins. Int32.Parse throws
        /// FormatException on a non-numeric cell.
        /// </summary>
        private Result GetSelectedFeePayment()
        {
            Result lRes = Result.Success;

            //Save the PaymentKey chosen in the grid
            string strGridName = "gFeeConfirmGrid";

            if (strGridName != null)
            {
                GridState objGridState = GetControlValue(strGridName) as GridState;
                if (objGridState != null)
                {
                    if (objGridState.SelectedRows.Count > 0)
                    {
                        foreach (GridState.GridRow objGridRow in objGridState.SelectedRows)
                        {
                            foreach (GridState.GridCell objCell in objGridRow.Cells)
                            {
                                if ((objCell.Column.ID != null) && objCell.Column.Bind.CompareTo("FeePayment.PaymentKey") == 0)
                                {
                                    int nPaymentKey = (Int32.Parse(objCell.Value.ToString()));

                                    // do a save state value
                                    this.SaveStateValue(m_PaymentKey, nPaymentKey);
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenMessageBox("There is no selected payment");
                        // Saving 1 as the key means SetPaymentData loads nothing, since it only
                        // loads keys greater than 1.
                        this.SaveStateValue(m_PaymentKey, 1);
                        lRes = Result.NoDataFound;
                        
                    }
                }
            }
            return lRes;

        }
        /// <summary>
        /// Posted grid state is preferred when present; otherwise the data goes to the Grid control
        /// found on the page. Only the first table of the pager is used, and dsFeePaymentData must
        /// not be null.
        /// </summary>
        private Result LoadFeePaymentData(DataSetPager dsFeePaymentData)
        {
            Result lRes = Result.Success;
 
            //Load the fee payments into the grid
             string strGridName = "gFeeConfirmGrid";

            if (strGridName != null)
            {
                GridState objGridState = (GridState)GetControlValue(strGridName);
                if (dsFeePaymentData.Tables.Count > 0)
                {
                    DataTablePager TempTable = dsFeePaymentData.Tables[0];
                    if (objGridState != null)
                    {
                        objGridState.AddData(TempTable);
                    }
                    else
                    {
                        Welririx.UI.Web.Controls.Grid objGrid = (Welririx.UI.Web.Controls.Grid)FindControl(strGridName);
                        if (objGrid != null)
                        {
                            objGrid.AddData(TempTable);
                        }
                    }
                }
            }
            return lRes;
        }


		private Result LoadFeePayments()
        {
            Result lRes = Result.Success;
            DataSetPager dsFeePaymentData;

            IProjectApplication objProjectApplication = (IProjectApplication)CompList.GetByID(m_Proj);
            // An application key of 1 or less skips the query and returns Success, leaving the
            // grid unfilled.
            if ((objProjectApplication != null) && (objProjectApplication.Application.ApplicationKey > 1))
            {
                // The query is limited to the Project product family.
                lRes = objProjectApplication.Application.GetAwaitingFeePayments(out dsFeePaymentData, Welririx.CDR.CDRProductFamily.Project);

                if (lRes.IsSuccess)
                {
                    lRes = LoadFeePaymentData(dsFeePaymentData);
                }
            }
            return lRes;
        }

 		//Load the payment of the PaymentKey chosen in the grid
        private Result SetPaymentData(string sCurPage)
        {
            Result lRes = Result.Success;

            Welririx.CDR.IFeePayment objFeePayment = (Welririx.CDR.IFeePayment)CompList.GetByID(m_FeePayment);
            if (objFeePayment != null)
            {

                //clear the comp
                objFeePayment.Clear();

                // With no payment key saved in state, nothing is loaded.
                int nPK = Convert.ToInt32(GetStateValue(m_PaymentKey));
                if (nPK > 1)
                {
                    objFeePayment.PaymentKey = nPK;
                    lRes = objFeePayment.LoadByKey();
					if (lRes.IsSuccess)
                    {
						if (sCurPage.CompareTo("ProjFeeConfirmDetail.aspx") == 0)
                        {
							// The user control placed in the uccFeePaymentSwap container depends
							// on the payment method, with credit and debit cards sharing one
							// control; a method other than these five leaves the container as it
							// is.
							if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.Cash)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmDetailCash.ascx");
                                this.PerformToWindow = true;
								
							}
							else if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.Check)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmDetailCheck.ascx");
                                this.PerformToWindow = true;
                            }
                            else if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.CreditCard || objFeePayment.PaymentMethod == ApplicationPaymentMethod.DebitCard)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmDetailCreditDebit.ascx");
                                this.PerformToWindow = true;
                            }
                            else if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.Other)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmDetailMisc.ascx");
                                this.PerformToWindow = true;

                            }

                            //set the confirm amount
                            // The confirm box is pre-filled with the remaining balance. For
                            // example, a payment of 100 with 30 already confirmed shows 70. When
                            // the balance is zero, no control ID is saved.
                            decimal dmAmt = objFeePayment.PaymentAmount - objFeePayment.AmountConfirmed;

                            if (dmAmt != new Decimal(0.0))
                            {
                                // ebConfirmAmt is looked up through the page after the swap; its
                                // ClientID is saved so CalculateAmountConfirmed can find the
                                // posted value on the next request.
                                Welririx.UI.Web.Controls.EditBox objCmpAmt = (Welririx.UI.Web.Controls.EditBox)base.FindControl("ebConfirmAmt");
                                if (objCmpAmt != null)
                                {
                                    objCmpAmt.Text = dmAmt.ToString();

                                    this.SaveStateValue(m_ConfirmAmtID, objCmpAmt.ClientID.ToString());
                                }
                            }
                        }
                        else
                        {
							// Receipt branch, reached when SetPaymentData is called for
							// ProjFeeConfirmReceipt.aspx.
							string fullname = "";
							string fullAddr = "";
                            
                            if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.Cash)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmReceiptCash.ascx");
                                this.PerformToWindow = true;
                            }
                            else if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.Check)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmReceiptCheck.ascx");
                                this.PerformToWindow = true;
                            }
                            else if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.CreditCard || objFeePayment.PaymentMethod == ApplicationPaymentMethod.DebitCard)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmReceiptCreditDebit.ascx");
                                this.PerformToWindow = true;
                            }
                            else if (objFeePayment.PaymentMethod == ApplicationPaymentMethod.Other)
                            {
                                this.SwapView("uccFeePaymentSwap", this.PagePath + "/ProjFeeConfirmReceiptMisc.ascx");
                                this.PerformToWindow = true;
                               
                            }


                            // If the contact fails to load, the name and address stay empty and
                            // their labels are left as they are; lRes is later replaced by the
                            // result of LoadFeesGrid.
                            lRes = objFeePayment.Contact.LoadByKey();
                            if (lRes.IsSuccess)
                            {
                            	// The name takes the form first, space, middle initial and dot,
                            	// last: first A, middle B, last C gives "A B. C"; with no middle
                            	// name it is "A C".
                            	fullname = objFeePayment.Contact.Identity.FirstName.ToString() + " ";
	                            if (objFeePayment.Contact.Identity.MiddleName.Length > 0) 
	                            {
	                                  fullname = fullname + objFeePayment.Contact.Identity.MiddleName.ToString() + ". ";
	                            }
	                            fullname += objFeePayment.Contact.Identity.LastName.ToString();
	                            
	                            // Each address line is followed by a newline only when it is not
	                            // empty, then come the city and a space, the state with a comma
	                            // and two spaces when present, and the postal code: lines L1 and
	                            // empty, city X, state Y, code Z give "L1\nX Y,  Z".
	                            fullAddr += objFeePayment.Contact.AddressLine1.ToString();
	                            if (objFeePayment.Contact.AddressLine1.Length > 0)
	                            {
	                            	fullAddr += "\n";
	                            }
	                            
	                            fullAddr += objFeePayment.Contact.AddressLine2.ToString() ;
	                            if (objFeePayment.Contact.AddressLine2.Length > 0)
	                            { 
	                            	fullAddr += "\n";
	                            }
	                            fullAddr = fullAddr + objFeePayment.Contact.City.ToString() + " ";
	                            if (objFeePayment.Contact.State.Length > 0)
	                            { 
	                            	fullAddr = fullAddr + objFeePayment.Contact.State.ToString() + ",  ";
	                            }
	                            fullAddr += objFeePayment.Contact.PostalCode.ToString();
                            }
                            
                            Welririx.UI.Web.Controls.EditBox objConfirmAmt;
                            objConfirmAmt = (EditBox)base.FindControl("ebConfirmAmt");
                            if (objConfirmAmt != null)
                            {
                            	// On the receipt the confirm box is hidden, so no further amount
                            	// can be entered.
                            	objConfirmAmt.Visible = false;
                            }
                            
                            Welririx.UI.Web.Controls.Label objCust;
                            objCust = (Welririx.UI.Web.Controls.Label)base.FindControl("lbCustomer");
                            // The name holds at least a space once the contact has loaded, so this
                            // check only skips the label when the contact load failed.
                            if ((objCust != null) && (fullname.Length > 0))
                            {
                            	objCust.Text = fullname + "\n";
                            }
                            Welririx.UI.Web.Controls.Label objAddr;
                            objAddr = (Welririx.UI.Web.Controls.Label)base.FindControl("lbAddr");
                            if (objAddr != null)
                            {
                            	objAddr.Text = fullAddr;
                            }

							// The fees grid on the receipt lists the fees this payment paid.
							lRes = LoadFeesGrid();
                        }
                    }
                }
            }
            return lRes;
        }

        /// <summary>
        /// Copies the fees paid by the current payment into a new four-column table and hands it to
        /// the gFeesPaid grid, preferring posted grid state over the Grid control. Source columns
        /// are read by position: key, description, budget number, amount. A DBNull key or amount
        /// becomes 0 and a DBNull text becomes the empty string.
        /// </summary>
        private Result LoadFeesGrid()
        {
            Result lRes = Result.Success;

           
            DataSet dsFees; 
            string gridName = "gFeesPaid";
            
			if (gridName != null)
            {
            	Welririx.CDR.IFeePayment objFeePayment = (Welririx.CDR.IFeePayment)CompList.GetByID(m_FeePayment);
	            if (objFeePayment != null)
	            {
		    		
					lRes = objFeePayment.GetFeesPaidByPaymentKey(out dsFees);
		            
		            //search for the grid URI in the control values, gridName
		            GridState gs = (GridState)GetControlValue(gridName);
		            if (lRes.IsSuccess && dsFees.Tables.Count > 0)
		            {
		            	DataTable TempTable = new DataTable();
						SetupFeesGridData(TempTable);
						int nFeeKey = 0;
						string feeDesc = "";
						string bgtNo = "";
						decimal dmAmt = new Decimal(0.0);
						
						foreach (DataRow myDataRow in dsFees.Tables[0].Rows)
						{
							nFeeKey = 0;
							feeDesc = "";
							bgtNo = "";
							dmAmt = new Decimal(0.0);
							
							if (myDataRow[0] != System.DBNull.Value)
							{
								// The key goes through the component's provider GetInt rather than
								// a direct cast of the raw value.
								nFeeKey = objFeePayment.GetProvider().GetInt(myDataRow[0]);
							}
							if (myDataRow[1] != System.DBNull.Value)
							{
								feeDesc = (string)myDataRow[1];
							}
							if (myDataRow[2] != System.DBNull.Value)
							{
								bgtNo = (string)myDataRow[2];
							}
							if (myDataRow[3] != System.DBNull.Value)
							{
								dmAmt = (decimal)myDataRow[3];
							}
								
							FillFeesData(nFeeKey, feeDesc, bgtNo, dmAmt, TempTable);
							
						}
						//set the grid data
						//add new data to the GridState object
						if (gs != null)
						{
							gs.AddData(TempTable, false);
						}
						else
						{
							Welririx.UI.Web.Controls.Grid objGrid = (Welririx.UI.Web.Controls.Grid)base.FindControl(gridName);
							if (objGrid != null)
							{
								objGrid.AddData(TempTable, false);
							}
						}
					}
					
					
					
	            }
            }
            return lRes;
        }

        /// <summary>
        /// The column order here must match the order of the values FillFeesData puts in each row.
        /// </summary>
        private void SetupFeesGridData(DataTable TempTable)
        {
            TempTable.Columns.Add("gcFeeKey", typeof (int));
            TempTable.Columns.Add("gcFeeDesc", typeof (string));
            TempTable.Columns.Add("gcBudgetNo", typeof (string));
            TempTable.Columns.Add("gcPaymentAmt", typeof (decimal));

        }
		private void FillFeesData(int nFeeKey, string sFeeDesc, string sBgtNo, decimal dmAmt, DataTable TempTable)
        {
			// Math.Abs keeps only the size of the amount, so a fee row of -25.00 is shown as
			// 25.00.
			TempTable.Rows.Add(new object[] {nFeeKey, sFeeDesc, sBgtNo, Math.Abs(dmAmt)});
		}
        //WELRIRIX CUSTOM CODE END
        //#$#

    }
}
