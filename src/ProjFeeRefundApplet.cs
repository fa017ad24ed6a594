/*
 * Runs a multi-page fee refund wizard for a project application: it loads the project, lists its
 * paid fees in a grid, lets the user pick one and enter an amount, optionally gets supervisor
 * sign-off, and then calls the project's RefundFee. The pages share two things: components held in
 * CompList under the m_ constants, and state values for a page-navigation stack and an available
 * refund amount. SetDefaultValues builds the stack and components first, and InitView then loads
 * the project and pushes the grid page. After that, InitialLoad fills whichever page is on top of
 * the stack, while the On* handlers push the next page or pop back. If the available balance is
 * below the requested amount, a confirm popup closes through CloseModalView into CheckValid, which
 * refunds the stored available amount instead.
 */
using System;
using System.Data;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Utils;
using Welririx.Core.Data;
using Welririx.Core.AccessControl;
using Welririx.Core.Security.Passport;
using Welririx.Core.Business;
using Welririx.Core.ZenralioConfiguration;
using Welririx.Core.ConfigurationNew.Derived.Core;
using Welririx.Core.ConfigurationNew.Derived.CDR;

using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	#region ProjFeeRefundApplet
	public class ProjFeeRefundApplet : Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// IDs under which components are stored in CompList; m_PageNav is used as a state-value
		/// key for the navigation stack instead.
		/// </summary>
		private const string m_Proj = "ProjectApplication";
		private const string m_FeeTransaction = "FeeTransaction";
		private const string m_Fee = "Fee";
		private const string m_SupervisorApproval = "SupervisorApproval";
		private const string m_PageNav = "PageNav";

		public ProjFeeRefundApplet() : base() {
		}

		protected override Result RetrieveStateSettings(){
			return base.RetrieveStateSettings();
		}

		protected override void SaveStateSettings(bool final){
			base.SaveStateSettings(final);
		}

		/// <summary>
		/// Clears the two state values this applet adds on top of the base state.
		/// </summary>
		protected override void CleanUpStateSettings(){
			base.CleanUpStateSettings();
			this.ClearStateValue(m_PageNav);
			this.ClearStateValue("AvailRefundAmt");
		}

		/// <summary>
		/// Starts each run with an empty navigation stack, then empties CompList and adds the
		/// project first, followed by any fee transaction, fee or supervisor approval component not
		/// already present. Any exception is shown in an error box, and the base result is
		/// returned.
		/// </summary>
		protected override Result SetDefaultValues(){
			Result result = Result.Success;
			try{
				Stack pageNavStack = new Stack();
				if (pageNavStack != null)
					this.SaveStateValue(m_PageNav, pageNavStack);

				result = base.SetDefaultValues();

				if (CompList != null)
					CompList.Clear();
				CompList.Add(base.NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_Proj);

				if (CompList.GetByID(m_FeeTransaction) == null) {
					IFeeTransaction feeTransaction = (IFeeTransaction) Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.FeeTransaction", null, 
						CurrentUser);
					if (feeTransaction != null)
						CompList.Add(feeTransaction, m_FeeTransaction);
				}	
				
				if (CompList.GetByID(m_Fee) == null) {
					IFee fee = (IFee) Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Fee", null, 
						CurrentUser);
					if (fee != null)
						CompList.Add(fee, m_Fee);
				}	

				if (CompList.GetByID(m_SupervisorApproval) == null) {
					ISupervisorApproval supervisorApproval = (ISupervisorApproval) Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.SupervisorApproval", null, 
						CurrentUser);
					if (supervisorApproval != null)
						CompList.Add(supervisorApproval, m_SupervisorApproval);
				}	
			}
			catch(Exception e){
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Binds the grid page to the project component and the detail page to the fee transaction
		/// component.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl){
			BusObjColl = new BusObjPageCollection();

			BusObjColl.Add(new Welririx.UI.Web.BusObjPageItem("ProjFeeRefundGrid.aspx", "Welririx.CDR.Project.ProjectApplication", m_Proj));
			BusObjColl.Add(new Welririx.UI.Web.BusObjPageItem("ProjFeeRefundDetail.aspx", "Welririx.CDR.FeeTransaction", m_FeeTransaction));
			return Result.Success;
		}

		/// <summary>
		/// Dispatches on the page at the top of the navigation stack. An unknown page, or the empty
		/// string from a missing stack, loads nothing extra.
		/// </summary>
		protected override Result InitialLoad() 
		{
			Result result = Result.Success;

			result += base.InitialLoad();
			
			if (result.IsSuccess)
			{
				string currentPage = GetCurrentPage();

				if(currentPage.CompareTo("ProjFeeRefundGrid.aspx") == 0)
					result = LoadPaidFees();
				else if (currentPage.CompareTo("ProjFeeRefundDetail.aspx") == 0 || currentPage.CompareTo("ProjFeeRefundDetailNext.aspx") == 0)
				{	
					IFee fee = (IFee)CompList.GetByID(m_Fee);
					if (fee != null)
					{
						// The refund amount is prefilled with the at-cost total when it is
						// non-zero, otherwise with the total paid. For example, paid 120 with
						// at-cost 100 gives 100, and at-cost 0 gives 120. It is also written to
						// fee.TotalAmount, the value later validated and refunded.
						decimal feeAmount = fee.TotalPaidAmount;
						if(fee.TotalPaidAtCost != 0.0M)
							feeAmount = fee.TotalPaidAtCost;

						fee.TotalAmount = feeAmount;
						
						EditBox ebFeeAmount = (EditBox)FindControl("ebFeeAmount");
						if (ebFeeAmount != null)
							ebFeeAmount.Text = feeAmount.ToString();
					}	
				}
				else if (currentPage.CompareTo("ProjFeeRefundConfirmMessage.aspx") == 0)
				{
					// Saved by GetAvailRefundBalance before this confirm popup is opened.
					decimal availRefundAmt = (decimal)GetStateValue("AvailRefundAmt");

					TextButton tbFeeRefundConfirm = (TextButton)FindControl("tbFeeRefundConfirm");
					if (tbFeeRefundConfirm != null)
					{
						tbFeeRefundConfirm.Text = "Discount fee(s) have been applied to this fee.  $" + availRefundAmt + " can be refunded.\n  Continue?";
						tbFeeRefundConfirm.Font.Underline = false;
					}
				}
			}

			return result;
		}


		/// <summary>
		/// objKey must be a boxed int project key. Only after the project loads does the 800x636
		/// window open, and the grid page becomes the first stack entry.
		/// </summary>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;
			try
			{
				int projKey = (int) objKey;

				IProjectApplication proj = (IProjectApplication) CompList.GetByID(m_Proj);
				proj.ProjectApplicationKey = projKey;
				result = proj.LoadByKey();
				
				if (result.IsSuccess)
				{
					result = this.OpenWindow(PagePath + "/ProjFeeRefundGrid.aspx", 800, 636);
					AddCurrentPage("ProjFeeRefundGrid.aspx");
				}
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// Pushes onto the shared stack; does nothing if no stack is in state.
		/// </summary>
		private void AddCurrentPage(string sCurrentPageUrl)
		{
			Stack pageNavStack = (Stack)GetStateValue(m_PageNav);
			if (pageNavStack != null)
			{
				pageNavStack.Push(sCurrentPageUrl);	
			}
		}

		/// <summary>
		/// Pops the current page and returns the one now on top, without removing it.
		/// </summary>
		private string GetPreviousPage()
		{
			string prevPage = "";
			Stack pageNavStack = (Stack)GetStateValue(m_PageNav);
			if (pageNavStack != null)
			{
				pageNavStack.Pop();	
				prevPage = (string)pageNavStack.Peek();
			}
			return prevPage;
		}

		/// <summary>
		/// Reads the top of the stack without removing it.
		/// </summary>
		private string GetCurrentPage()
		{
			string currentPage = "";
			Stack pageNavStack = (Stack)GetStateValue(m_PageNav);
			if (pageNavStack != null)
			{
				currentPage = (string)pageNavStack.Peek();	
			}
			return currentPage;
		}

		/// <summary>
		/// The OK and Cancel buttons both close the popup and route a true or false flag into
		/// CheckValid.
		/// </summary>
		public Result OnFeeRefundConfirmOK()
		{
			return this.CloseModalView("CheckValid", true);
		}

		public Result OnFeeRefundConfirmCancel()
		{	
			return this.CloseModalView("CheckValid", false);
		}

		/// <summary>
		/// Callback from the confirm popup. On true, it refunds the available amount saved in state
		/// rather than the amount the user entered: with 100 requested and 60 available, 60 is
		/// refunded. On false, the whole view is closed with no refund.
		/// </summary>
		public Result CheckValid(params object[] obj)
		{
			Result result = Result.Success;
		
			if (obj[0] != null)
			{
				if((bool)obj[0])
				{
					IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
					IFeeTransaction feeTrans = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);
					IFee fee = (IFee)CompList.GetByID(m_Fee);
					ISupervisorApproval supervisor = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);

					if (proj != null && feeTrans != null && fee != null && supervisor != null)
					{
						// Links the transaction to the project's application and the approval to
						// the project before RefundFee is called, in the same way OnFeeRefund
						// does.
						feeTrans.Application.ApplicationKey = proj.Application.ApplicationKey;
						supervisor.ProjectApplication = proj;
						fee.TotalAmount = (decimal)GetStateValue("AvailRefundAmt");
						result = proj.RefundFee(fee, feeTrans, supervisor);
						
						if (result.IsSuccess)
							this.CloseView(true);
					}	
				
				}
				else
				{
					this.CloseView(true);
				}	
			}

			return result;
		}

		/// <summary>
		/// An empty previous page leaves the current view in place.
		/// </summary>
		public void OnFeeRefundPrevious()
		{
			string prevPage = GetPreviousPage();
			if(prevPage.Length > 0)
			{	
				this.SetViewPage(this.PagePath + "/" + prevPage);
			}
		}
		
		/// <summary>
		/// Sends fees that need approval to the DetailNext page, which leads on to the supervisor
		/// page; all other fees go to the plain detail page.
		/// </summary>
		public Result OnFeeRefundGridNext()
		{
			Result result = Result.Success;
			
			result = GetSelectedFee();
			// A NoDataFound result or a fee that failed to load stops navigation.
			if(result.IsSuccess && result.Code != Result.NoDataFound.Code)
			{	
				IFee selectedFee = (IFee)CompList.GetByID(m_Fee);
				if (NeedsApproval(selectedFee))
				{
					this.SetViewPage(PagePath + "/ProjFeeRefundDetailNext.aspx");
					AddCurrentPage("ProjFeeRefundDetailNext.aspx");
				}
				else
				{
					this.SetViewPage(PagePath + "/ProjFeeRefundDetail.aspx");
					AddCurrentPage("ProjFeeRefundDetail.aspx");
				}
			}
			return result;
		}

		/// <summary>
		/// A refundable fee never needs approval. A non-refundable one needs it unless the CDR
		/// config says its product family does not; if that config is absent, approval stays
		/// required.
		/// </summary>
		private bool NeedsApproval(IFee fee)
		{
			bool needsApproval = !fee.IsRefundable;

			if(needsApproval)
			{
				CDRConfig cdrConfig = (CDRConfig)ServerApplication.ConfigContext.GetConfig("CDR");
				if(cdrConfig != null)
				{
					if(cdrConfig.RefundFeeRequiresApproval(fee.Application.CDRProductFamily) == false)
						needsApproval = false;
				}
			}

			return needsApproval;
		}

		/// <summary>
		/// Accepts a refund from 0 up to a cap, which is TotalPaidAtCost when non-zero and
		/// otherwise TotalPaidAmount. With a cap of 100, both 0 and 100 pass, while -1 and 100.01
		/// are rejected.
		/// </summary>
		public Result OnFeeRefundDetailNext()
		{
			Result result = Result.Success;
			IFee fee = (IFee)CompList.GetByID(m_Fee);
			bool validValue = true;
			
			if (fee.TotalPaidAtCost != 0.0M)
			{
				if(fee.TotalAmount < 0.0M || fee.TotalAmount > fee.TotalPaidAtCost)
				{
					validValue = false;
					SetValidationMessage("ebRefundAmount", "Invalid Refund Amount");
				}
			}
			else
			{
				if(fee.TotalAmount > fee.TotalPaidAmount || fee.TotalAmount < 0.0M)
				{
					validValue = false;
					SetValidationMessage("ebRefundAmount", "Invalid Refund Amount");
				}
			}


			if (validValue)
			{	
				this.SetViewPage(PagePath + "/ProjFeeRefundSupervisor.aspx");
				AddCurrentPage("ProjFeeRefundSupervisor.aspx");
			}
			return result;
		}

		/// <summary>
		/// Checks the supervisor first when a user name is given, then the amount range, and then
		/// the available balance. The balance check may open the confirm popup and return false,
		/// which leaves the refund to CheckValid.
		/// </summary>
		public Result OnFeeRefund()
		{	
			Result result = Result.Success;
			bool validValue = true;
			if (ValidatePageControls()) 
			{
				IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
				IFeeTransaction feeTrans = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);
				IFee fee = (IFee)CompList.GetByID(m_Fee);
				ISupervisorApproval supervisor = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);

				if (proj != null && feeTrans != null && fee != null && supervisor != null)
				{
					// A name of a single space is treated as blank.
					if ( supervisor.Supervisor.UserName.Length > 0 && supervisor.Supervisor.UserName.CompareTo(" ") != 0) 
					{
						result = supervisor.Supervisor.Load();
						if (result.IsSuccess) 
						{
							if(!supervisor.Supervisor.Employee.IsSupervisor)
							{
								SetValidationMessage("ebUserName", "This user name does not belong to a supervisor");
								validValue = false;
							}
							else
							{
								IAccessUser user = (IAccessUser)ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser", null, 
									CurrentUser);
								if (user != null) 
								{
									string pasStr = (string) GetControlValue("ebPassword");
									user.UserName = supervisor.Supervisor.UserName;
									user.Load();

									bool pswdIsCorrect = true;
									// Adding to result means a failed comparison also blocks the
									// refund below, not just a wrong password.
									result += user.ComparePassword(pasStr, ref pswdIsCorrect);
									if (result.IsSuccess && !pswdIsCorrect) 
									{
										SetValidationMessage("ebPassword", "Invalid Password");
										validValue = false; 
									}
								}
							}
						}
					}
					else if (NeedsApproval(fee))
					{
						SetValidationMessage("ebUserName", "A supervisor user name is required");
						validValue = false;
					}

					if (result.IsSuccess) 
					{
						if (validValue)
						{
							if(fee.TotalPaidAtCost != 0.0M)
							{
								if(fee.TotalAmount < 0.0M || fee.TotalAmount > fee.TotalPaidAtCost)
								{
									validValue = false;
									SetValidationMessage("ebRefundAmount", "Invalid Refund Amount");
								}
							}
							else
							{
								if(fee.TotalAmount > fee.TotalPaidAmount || fee.TotalAmount < 0.0M)
								{
									validValue = false;
									SetValidationMessage("ebRefundAmount", "Invalid Refund Amount");
								}
							}
						
							if (validValue)
								validValue = CheckAvailRefundBalance();
							
						}
					}

					if (result.IsSuccess)
					{
						if (validValue)
						{
							feeTrans.Application.ApplicationKey = proj.Application.ApplicationKey;
							supervisor.ProjectApplication = proj;
							result = proj.RefundFee(fee, feeTrans, supervisor);

							if (result.IsSuccess)
								this.CloseView(true);
						}
					}
				}	
			}
			return result;
		}

		/// <summary>
		/// Puts the fee key in slot 1 of 15-slot arrays and adds balances[1] from GetAllBalances to
		/// the requested amount. For example, if slot 1 comes back as -40, a request of 100 gives
		/// 60 available. The sum is saved in state for the confirm page and CheckValid.
		/// </summary>
		private Result GetAvailRefundBalance(out decimal AvailRefundBal)
		{
			Result result = Result.Success;
			IFee fee = (IFee)CompList.GetByID(m_Fee);

			AvailRefundBal = fee.TotalAmount;
			decimal [] balances = new decimal[15];
			int[] keys = new int[15];
			
			if (balances != null && fee != null  && keys != null)
			{
				keys[1] = fee.ApplicationFeeKey;
				
				result = fee.Application.GetAllBalances(balances, Welririx.CDR.APFeeBalanceFlags.DesignateToLineFee | Welririx.CDR.APFeeBalanceFlags.ExpenseDCCheckActiveApp, keys, Welririx.CDR.CDRProductFamily.Project);
				if (result.IsSuccess)
				{
					if (balances != null)
					{
						AvailRefundBal = fee.TotalAmount + balances[1];
						this.SaveStateValue("AvailRefundAmt", AvailRefundBal);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// When the available amount is less than requested, pushes the confirm page, opens it as a
		/// 600x245 modal, and returns false.
		/// </summary>
		private bool CheckAvailRefundBalance()
		{
			bool validAmount = true;
			decimal availRefundAmt = 0.0M;

			IFee fee = (IFee)CompList.GetByID(m_Fee);
			if (fee != null)
			{		
				// A failed balance lookup says why and records no refund.
				Result balanceResult = this.GetAvailRefundBalance(out availRefundAmt);
				if (balanceResult.HasFailed)
				{
					this.OpenMessageBox(balanceResult.Message);
					return false;
				}
				
				if (availRefundAmt < fee.TotalAmount )
				{
					AddCurrentPage("ProjFeeRefundConfirmMessage.aspx");
					OpenModalPopupWindow(PagePath + "/ProjFeeRefundConfirmMessage.aspx", 600, 245, "Refund Fee Confirm Message");
					validAmount = false;
					
				}
			}
			
			return validAmount;
		}					

		/// <summary>
		/// For each selected row, finds the cell bound to Fee.ApplicationFeeKey and reloads the
		/// shared fee from it. With several rows selected, the last row wins, and a failed load is
		/// returned as the result.
		/// </summary>
		private Result GetSelectedFee()
		{
			Result result = Result.Success;
			string gridId = "gFeeRefundGrid";

			if (gridId != null) 
			{
				GridState refundGrid = this.GetControlValue(gridId) as GridState;
		
				if (refundGrid != null) 
				{
					if (refundGrid.SelectedRows.Count > 0) 
					{
						foreach (GridState.GridRow row in refundGrid.SelectedRows) 
						{
							foreach (GridState.GridCell cell in row.Cells) 
							{
								if (cell.Column.ID != null && cell.Column.Bind.CompareTo("Fee.ApplicationFeeKey") == 0) 
								{
									int appFeeKey = int.Parse(cell.Value.ToString());
									// Keys of 1 or less are rejected with NoDataFound, which stops
									// OnFeeRefundGridNext.
									if (appFeeKey > 1)
									{	
										IFee fee = (IFee)CompList.GetByID(m_Fee);
										if (fee != null)
										{
											fee.Clear();
											fee.ApplicationFeeKey = appFeeKey;
											result = fee.LoadByKey();
										}
									}
									else
									{
										this.OpenMessageBox("Invalid Application Fee Key");
										result = Result.NoDataFound;
									}	
								}
							}
						}
					} 
					else 
					{
						this.OpenMessageBox("There is no fee selected");
						result = Result.NoDataFound;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only the first table is shown; a missing grid or an empty DataSet still returns success.
		/// </summary>
		private Result LoadFeeData(DataSet dsFeeData)
		{
			Result result = Result.Success;
			string gridId = "gFeeRefundGrid";

			Grid grid = (Grid)FindControl(gridId);

			if (grid != null && dsFeeData.Tables.Count > 0)
			{	
				DataTable dt = dsFeeData.Tables[0];
				grid.AddData(dt);
			}

			return result;
		}

		/// <summary>
		/// Runs only for an application key above 1; otherwise the grid stays empty and success is
		/// returned.
		/// </summary>
		private Result LoadPaidFees()
		{
			Result result = Result.Success;
			DataSet dsFeeData;
			IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
			if(proj != null && proj.Application.ApplicationKey > 1)
			{
				result = proj.Application.GetPaidFees(out dsFeeData, CDRProductFamily.Project);
				if (result.IsSuccess)
					result = LoadFeeData(dsFeeData);
			}

			return result;
		}
	}
	#endregion
}
