/*
 * Runs a multi-page wizard that refunds overpayments on a project application, moving from an
 * applicant page to a refund amount page, an optional supervisor page and a receipt page.
 * SetDefaultValues seeds the state values and the component list, and InitView loads the project
 * by key and opens the first page. Each event handler switches pages with SetViewPage and pushes
 * the page name onto a stack kept in state, and InitialLoad branches on the top of that stack to
 * set up whichever page is loading. The refund itself runs in PerformTheRefund, which is reached
 * either directly or after OnFeeRefund checks supervisor credentials, depending on the CDR
 * configuration for the project's product family. The receipt page rebuilds its labels from state
 * values saved along the way.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Collections;
using Welririx.CDR;
using Welririx.CDR.Project;
using Welririx.CDRCommonApplet;
using System.Collections.Generic;
using Welririx.Core.ConfigurationNew.Derived.CDR;
namespace Welririx.CDR.Project
{

	/// <summary>
	/// Project Fee Refund Overpayment Applet
	/// </summary>
	public class ProjFeeRefundOverpaymentApplet : CDRFeePayAppletBase
	{
		#region Constructor

		public ProjFeeRefundOverpaymentApplet(){}

		#endregion

		#region Constants

		/// <summary>
		/// Column IDs handed to ShowHideRespAccountHolderGridColumn when the applicant page loads.
		/// </summary>
		private const string PrimaryApplicantGridColumnId = "gcPrimaryApplicant";
		private const string RespAcctHolderGridColumnId = "gcRespAccountHolder";
		/// <summary>
		/// IDs under which the project, fee transaction, fee and supervisor approval components are
		/// stored in CompList; the first two also bind those components to pages in
		/// GetMainBusObjPageCollection.
		/// </summary>
		private const string m_Proj = "ProjectApplication";
		private const string m_FeeTransaction = "FeeTransaction";
		private const string m_Fee = "Fee";
		private const string m_SupervisorApproval = "SupervisorApproval";
		/// <summary>
		/// State key for the Stack of visited page names; its top is the page currently shown.
		/// </summary>
		private const string m_PageNav = "PageNav";
		/// <summary>
		/// State key for the chosen applicant key. It is seeded as 1, overwritten by
		/// GetSelectedApplicant, and read by PerformTheRefund and the receipt page.
		/// </summary>
		private const string m_ApplicantKey = "ApplicantKey";

		/// <summary>
		/// The overpayment total captured on the applicant page and shown on the receipt.
		/// </summary>
		private const string m_SaveOverpayment = "SaveOverpayment";
		/// <summary>
		/// The refund amount, saved as a string by OnFeeRefundDetailOverpaymentNext for the receipt
		/// label.
		/// </summary>
		private const string m_ActOverpayment = "ActOverpayment";
		/// <summary>
		/// The key saved after a refund: the billing refund keys or the refund transaction number,
		/// depending on the licence.
		/// </summary>
		private const string m_SaveRefundKey = "SaveRefundKey";

		#endregion

		#region State and sstate methods

		/// <summary>
		/// Retrieves all of the state and sstate objects from their storage.
		/// </summary>
		/// <returns>Result.Success on successful completion</returns>
		protected override Result RetrieveStateSettings()
		{
			return base.RetrieveStateSettings();
		}

		/// <summary>
		/// Save all of the state and sstate objects.
		/// </summary>
		/// <param name="final">terminating flag</param>
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		/// <summary>
		/// State settings to be removed when applet is closed.
		///  Must either clear completely by calling this.ClearStateValue(), or as required in other Applets
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// These are the five keys seeded in SetDefaultValues. Clearing them stops a later
			// opening from seeing an old page stack, old amounts or an old refund key.
			this.ClearStateValue(m_PageNav);
			this.ClearStateValue(m_ApplicantKey);
			this.ClearStateValue(m_SaveOverpayment);
			this.ClearStateValue(m_ActOverpayment);
			this.ClearStateValue(m_SaveRefundKey);
		}

		#endregion

		#region Default Values

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;			
			try
			{
				// A new empty stack is made each time, so navigation always starts fresh.
				Stack PageOrder = new Stack();
				if(PageOrder != null)
				{
					this.SaveStateValue(m_PageNav, PageOrder);
				}
				// A refund key of 1 makes the receipt's non-billing branch skip loading a refund,
				// because that branch requires a number above 1.
				this.SaveStateValue(m_ApplicantKey, 1);
				this.SaveStateValue(m_SaveOverpayment, 0.0M);
				this.SaveStateValue(m_ActOverpayment, 0.0M);
				this.SaveStateValue(m_SaveRefundKey, 1);

				// The base defaults run after the state is seeded and before the component list is
				// rebuilt.
				res = base.SetDefaultValues();

				if(CompList != null)
				{
					CompList.Clear();
				}

				// The project component goes in first. Each component below is added only if no
				// component is already stored under its ID.
				CompList.Add(base.NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_Proj);

				if(CompList.GetByID(m_FeeTransaction)== null)
				{
					// If NewComponent yields null, nothing is stored, and later lookups of this ID
					// return null.
					IFeeTransaction feeTransact =
						(IFeeTransaction)ServerApplication.NewComponent("Welririx.CDR.FeeTransaction",null, base.CurrentUser);
					if(feeTransact!=null)
					{
						CompList.Add(feeTransact, m_FeeTransaction);
					}					

				}

				if(CompList.GetByID(m_Fee)== null)
				{
					IFee fee =
						(IFee)ServerApplication.NewComponent("Welririx.CDR.Fee",null, base.CurrentUser);
					if(fee!=null)
					{
						CompList.Add(fee, m_Fee);
					}

				}

				if(CompList.GetByID(m_SupervisorApproval)== null)
				{
					ISupervisorApproval supervisorApproval = 
						(ISupervisorApproval)ServerApplication.NewComponent("Welririx.CDR.Project.SupervisorApproval",null, base.CurrentUser);
					if(supervisorApproval!=null)
					{
						CompList.Add(supervisorApproval, m_SupervisorApproval);
					}

				}


			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		#endregion

		#region Main Methods

		/// <summary>
		/// Returns the main bus object/page combinations of this applet.
		/// </summary>
		/// <param name="BusObjColl">main bus object collection to add selected bus objects</param>
		/// <returns>Result in success or fail</returns>
		public override Welririx.Core.Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			// Only the applicant page (bound to the project) and the overpayment page (bound to
			// the fee transaction) are listed; the supervisor and receipt pages are not.
			BusObjColl = new BusObjPageCollection();

			BusObjColl.Add(new BusObjPageItem("ProjFeeRefundOverpaymentApplicant.aspx",
				"Welririx.CDR.Project.ProjectApplication", m_Proj));
			BusObjColl.Add(new BusObjPageItem("ProjFeeRefundOverpayment.aspx",
				"Welririx.CDR.FeeTransaction", m_FeeTransaction));

			return Result.Success;
		}

		#endregion

		#region Initial Method(s)

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();

			if(result.IsSuccess)
			{
				// The current page is the name on top of the navigation stack, pushed by InitView
				// or an event handler before the page loads.
				string PageName = GetCurrentPage();
				if(PageName.CompareTo("ProjFeeRefundOverpayment.aspx")==0)
				{
					IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
					IFeeTransaction feeTrans = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);

					if(proj != null && feeTrans != null)
					{
						// The refund amount is prefilled with the full overpayment total; the user
						// may lower it, and OnFeeRefundDetailOverpaymentNext checks the range.
						feeTrans.Amount = proj.Application.TotalOverpayments;

					}

					// When no approval is required, remove the approval button;
					// otherwise remove the refund button.
					NavigationBar nb = FindControl<NavigationBar>("nbProjRefundOverpaymentDetail");

					if(nb != null)
					{
						// This uses the same config check as OnFeeRefundDetailOverpaymentNext, so
						// the buttons match the path: with no approval the Custom button is
						// removed, otherwise the first button whose ID contains btnRefund is
						// removed and the loop stops.
						CDRConfig config = ServerApplication.ConfigContext.GetConfig("CDR") as CDRConfig;

						if(config != null && !config.RefundOverpaymentsRequiresApproval(proj.Application.CDRProductFamily))
						{
							int ndx = nb.Items.FindButton(Button.PredefinedButtons.Custom);
							if(ndx != -1)
							{
								nb.Items.RemoveAt(ndx);
							}
						}
						else
						{
							foreach(Button btn in nb.Items)
							{
								if(btn.ID != null && btn.ID.Contains("btnRefund"))
								{
									nb.Items.Remove(btn);
									break;
								}
							}
						}
					}
				}
				else if(PageName.CompareTo("ProjFeeRefundOverpaymentApplicant.aspx")==0)
				{
					ICommonApplication commApp = CompList.GetById<ICommonApplication>(m_Proj);
					
					//save overpayment amt
					this.SaveStateValue(m_SaveOverpayment, commApp.Application.TotalOverpayments);

					if(commApp != null)
					{
						Grid gridApplicant = (Grid)this.FindControl("gApplicants");
						//select the responsible account holder in the grid
						result = base.SelectAndGetResponsibleAccountHolder(commApp, gridApplicant, out ICommonApplicant respAccountHolder);

						if(result.IsSuccess)
						{
							//show/hide columns in grid
							result = ShowHideRespAccountHolderGridColumn(gridApplicant, commApp.CommonApplicationType,
								PrimaryApplicantGridColumnId, RespAcctHolderGridColumnId);
						}
					}
				}
				else if(PageName.CompareTo("ProjFeeRefundOverpaymentReceipt.aspx")==0)
				{
					// Receipt page: the overpayment total saved on the applicant page is shown
					// first.
					decimal overpayments = (decimal)this.GetStateValue(m_SaveOverpayment);
					SetControlValue("lbOverpayAmt", overpayments.ToString());

					string custName = "";
					string custAddress = "";

					// With the CDR Billing licence, the amount comes from state, refund details
					// are shown by the saved key, and the name and address come from the applicant
					// loaded by the saved applicant key. Otherwise a refund transaction is loaded
					// by its number.
					if(this.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
					{
						SetControlValue("lbRefundAmt", (string)this.GetStateValue(m_ActOverpayment));

						string sRefundKey = (string)this.GetStateValue(m_SaveRefundKey);
						ShowRefundDetails(sRefundKey);

						int appKey = (int)this.GetStateValue(m_ApplicantKey);

						IApplicant respAccountHolder = ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, base.CurrentUser) as IApplicant;
						respAccountHolder.ApplicantKey = appKey;
						result += respAccountHolder.LoadByKey();

						if(result.IsSuccess)
						{
							// The name is built as first name and a space, then the middle name
							// followed by a period and a space only when a middle name exists,
							// then the last name.
							custName = respAccountHolder.Contact.Identity.FirstName.ToString() + " ";
							if(respAccountHolder.Contact.Identity.MiddleName.Length>0)
							{
								custName += respAccountHolder.Contact.Identity.MiddleName.ToString() + ". ";
							}
							custName += respAccountHolder.Contact.Identity.LastName.ToString();

							// Each address line is followed by a newline only when it is
							// non-empty. The city is followed by a space, the state by a comma and
							// two spaces when present, and then the postal code.
							custAddress += respAccountHolder.Contact.AddressLine1.ToString();
							if(respAccountHolder.Contact.AddressLine1.Length>0)
							{
								custAddress += "\n";
							}
							custAddress += respAccountHolder.Contact.AddressLine2.ToString();
							if(respAccountHolder.Contact.AddressLine2.Length>0)
							{
								custAddress += "\n";
							}
							custAddress += respAccountHolder.Contact.City.ToString() + " ";
							if(respAccountHolder.Contact.State.Length>0)
							{
								custAddress += respAccountHolder.Contact.State.ToString() + ",  ";
							}
							custAddress += respAccountHolder.Contact.PostalCode.ToString();
						}
					}
					else
					{
						int refNum = (int)this.GetStateValue(m_SaveRefundKey);
						// The seeded value 1 is treated as no refund recorded, so only a number
						// above 1 loads a refund transaction.
						if(refNum > 1)
						{
							IRefundTransaction refund =
								(IRefundTransaction)ServerApplication.NewComponent("Welririx.CDR.RefundTransaction",null, base.CurrentUser);
							if(refund != null)
							{
								refund.RefundTransactionNumber = refNum;
								refund.LoadByKey();
								
								SetControlValue("lbRefundAmt", refund.RefundAmount.ToString());
								SetControlValue("lbTransNo", refund.RefundTransactionNumber.ToString());
								SetControlValue("lbTransDateTime", refund.TransactionDateTime.ToString());

								result = refund.Contact.LoadByKey();
								if(result.IsSuccess)
								{
									custName = refund.Contact.Identity.FirstName.ToString() + " ";
									if(refund.Contact.Identity.MiddleName.Length>0)
									{
										custName += refund.Contact.Identity.MiddleName.ToString() + ". ";
									}
									custName += refund.Contact.Identity.LastName.ToString();

									custAddress += refund.Contact.AddressLine1.ToString();
									if(refund.Contact.AddressLine1.Length>0)
									{
										custAddress += "\n";
									}
									custAddress += refund.Contact.AddressLine2.ToString();
									if(refund.Contact.AddressLine2.Length>0)
									{
										custAddress += "\n";
									}
									custAddress += refund.Contact.City.ToString() + " ";
									if(refund.Contact.State.Length>0)
									{
										custAddress += refund.Contact.State.ToString() + ",  ";
									}
									custAddress += refund.Contact.PostalCode.ToString();
								}
							}
						}
					}
					Label lbCust = (Label)this.FindControl("lbCustomer");
					if(lbCust != null)
					{
						// The customer label gets a trailing newline and is set only when a name
						// was built; otherwise it keeps its markup value.
						if(custName.Length > 0)
						{
							lbCust.Text = custName + "\n";
						}
					}
					Label lbAddr = (Label)this.FindControl("lbAddr");
					if(lbAddr != null)
					{
						lbAddr.Text = custAddress;
					}
				}				
			}

			return result;
		}

		public override Result InitView(object objKey)
		{
			Result result = Result.Success;
			try
			{
				// objKey must be a boxed int project application key; any other type throws, and
				// the exception is shown in an error box.
				int projAppKey = (int)objKey;

				IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
				proj.ProjectApplicationKey = projAppKey;
				result = proj.LoadByKey();

				if(result.IsSuccess)
				{
					// The window opens first, then the page name is pushed, so InitialLoad sees
					// the applicant page as current.
					result = this.OpenWindow(PagePath + "/ProjFeeRefundOverpaymentApplicant.aspx",800, 636);
					AddCurrentPage("ProjFeeRefundOverpaymentApplicant.aspx");
				}
			}
			catch(Exception ex)
			{
                OpenErrorBox(ex);
			}
			return result;
		}

		private void AddCurrentPage(string sCurrentPageUrl)
		{
			Stack PageOrder = (Stack)this.GetStateValue(m_PageNav);
			if(PageOrder != null)
			{
				PageOrder.Push(sCurrentPageUrl);
			}
		}

		/// <summary>
		/// Pops the current page and returns the new top without removing it, so that page becomes
		/// current again. For example, a stack of applicant then overpayment returns applicant and
		/// leaves only applicant on the stack.
		/// </summary>
		private string GetPreviousPage()
		{
			string sPrevPageUrl = "";
			Stack PageOrder = (Stack)this.GetStateValue(m_PageNav);

			if(PageOrder != null)
			{
				PageOrder.Pop();
				sPrevPageUrl = (string)PageOrder.Peek();
			}
			return sPrevPageUrl;
		}

		/// <summary>
		/// Peeks without removing, so calling it repeatedly returns the same page.
		/// </summary>
		private string GetCurrentPage()
		{
			string currPage = "";
			Stack PageOrder = (Stack)this.GetStateValue(m_PageNav);

			if(PageOrder != null)
			{
				currPage = (string)PageOrder.Peek();
			}
			return currPage;
		}

		#endregion

		#region Event Methods

		public Result OnFeeRefundClose()
		{
			CompList.Clear();
			return CloseView(true, new object[0]);
		}

		public void OnFeeRefundPrevious()
		{
			// If no stack is stored, the empty name leaves the view unchanged.
			string prevPageName = GetPreviousPage();
			if(prevPageName.Length>0)
			{
				SetViewPage(PagePath + "/" + prevPageName);
			}
		}

		public Result OnRefundOverpaymentApplicantNext()
		{
			Result result = Result.Success;
			result = GetSelectedApplicant();
			// Only NoDataFound, returned when no row is selected, stops navigation; any other
			// result still moves to the overpayment page.
			if(result.Code != Result.NoDataFound.Code)
			{
				SetViewPage(PagePath + "/ProjFeeRefundOverpayment.aspx");
				AddCurrentPage("ProjFeeRefundOverpayment.aspx");
			}
			return result;
		}

		public Result OnFeeRefundDetailOverpaymentNext()
		{
			// Validate the refund amount is not greater than the total overpayments.
			// If it is, then give an error message, else refund directly or put up an approval page.
			Result result = Result.Success;
			if(base.ValidatePageControls())
			{
				IProjectApplication projApp = (IProjectApplication)CompList.GetByID(m_Proj);
				IFeeTransaction feeTrans = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);

				if(feeTrans != null && projApp != null)
				{
					// The amount must be at least 0.001 and no more than the total overpayments.
					// With a total of 50.00, amounts of 60 and 0 are rejected and 50 is accepted.
					// A rejection returns Success, so the page stays open with the message.
					if(feeTrans.Amount > projApp.Application.TotalOverpayments || feeTrans.Amount < 0.001M)
					{
						SetValidationMessage("ebRefundAmt", "Invalid refund amount");
						return result;
					}
				}
				
				// Stored as a string because the receipt sets it straight into a label.
				this.SaveStateValue(m_ActOverpayment, feeTrans.Amount.ToString());

				CDRConfig config = ServerApplication.ConfigContext.GetConfig("CDR") as CDRConfig;

				// When no approval is required, the refund runs at once with the supervisor
				// approval component as it stands; otherwise the supervisor page is shown.
				if(config != null && !config.RefundOverpaymentsRequiresApproval(projApp.Application.CDRProductFamily))
				{
					ISupervisorApproval supervisorApproval = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
					result = PerformTheRefund(supervisorApproval);					
				}
				else
				{
					SetViewPage(PagePath + "/ProjFeeRefundSupervisor.aspx");
					AddCurrentPage("ProjFeeRefundSupervisor.aspx");
				}
			}
			return result;
		}

		public Result OnFeeRefund()
		{
			Result result = Result.Success;
			bool bContinueProcess = true;

			if(base.ValidatePageControls())
			{
				ISupervisorApproval supervisorApproval = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
				if(supervisorApproval != null)
				{
					// The checks run in order: a user name is required, the user must be a
					// supervisor, and the password must match. Each failure sets a message and
					// clears bContinueProcess while the result stays Success, so the page remains
					// with the message shown.
					if(supervisorApproval.Supervisor.UserName == null ||
						supervisorApproval.Supervisor.UserName.Trim().Length == 0)
					{
						SetValidationMessage("ebUserName", "A supervisor user name is required");
						bContinueProcess=false;
					}
					if(bContinueProcess && supervisorApproval.Supervisor.UserName.Length > 0 &&
						supervisorApproval.Supervisor.UserName.CompareTo(" ")!=0)
					{
						// If loading the supervisor fails, that failed result is returned and no
						// refund is made.
						result = supervisorApproval.Supervisor.Load();
						if(result.IsSuccess)
						{
							if(!supervisorApproval.Supervisor.Employee.IsSupervisor)
							{
								SetValidationMessage("ebUserName", "This user name does not belong to a supervisor");
								bContinueProcess=false;
							}
							else
							{
								IAccessUser accUser =
									(IAccessUser)ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser", null, base.CurrentUser);
								if(accUser != null)
								{
									string sPassword = (string)GetControlValue("ebPassword");
									accUser.UserName = supervisorApproval.Supervisor.UserName;
									accUser.Load();
									bool bPasswordCorrect=false;
									// ComparePassword reports the match through bPasswordCorrect. If the call
									// itself fails, no message is set and the failed result is
									// returned.
									result +=accUser.ComparePassword(sPassword,ref bPasswordCorrect);
									if(result.IsSuccess)
									{
										if(!bPasswordCorrect)
										{
											SetValidationMessage("ebPassword", "Invalid Password");
											bContinueProcess=false;
										}
									}
								}
							}
						}
					}
					// The refund runs only when every call succeeded and every check passed.
					if(result.IsSuccess)
					{
						if(bContinueProcess)
						{
							result = PerformTheRefund(supervisorApproval);
						}
					}
				}
			}
			return result;
		}

		private Result PerformTheRefund(ISupervisorApproval supervisorApproval)
		{
			Result result = Result.Success;

			IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_Proj);
			IFeeTransaction feeTrans = (IFeeTransaction)CompList.GetByID(m_FeeTransaction);
			IApplicant respAccountHolder =
				(IApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant",null, base.CurrentUser);
			IRefundTransaction refund =
				(IRefundTransaction)ServerApplication.NewComponent("Welririx.CDR.RefundTransaction",null, base.CurrentUser);

			// The fee transaction is linked to the project's application, the approval to the
			// project, and the applicant key to the one chosen, before RefundOverpayments runs.
			feeTrans.Application.ApplicationKey = proj.Application.ApplicationKey;
			supervisorApproval.ProjectApplication = proj;
			respAccountHolder.ApplicantKey = (int)GetStateValue(m_ApplicantKey);

			// refund is passed by ref, so the receipt key below comes from whatever object
			// RefundOverpayments leaves in it.
			result = proj.RefundOverpayments(ref refund, respAccountHolder, feeTrans, supervisorApproval);

		if(result.IsSuccess)
			{
			// This licence test matches the one on the receipt page, which reads the saved key in
			// the same way.
			if(this.CurrentUser.HasPurchasedServerLicense("CDR Billing"))
				{
					this.SaveStateValue(m_SaveRefundKey, proj.Application.RefundKeysBilling);
				}
				else
				{
					this.SaveStateValue(m_SaveRefundKey, refund.RefundTransactionNumber);
				}
				SetViewPage(PagePath + "/ProjFeeRefundOverpaymentReceipt.aspx");
				AddCurrentPage("ProjFeeRefundOverpaymentReceipt.aspx");
			}

		else if(result.Code == 8985989L ||
			 result.Code == 8985990L ||
			 result.Code == 6442001L ||
			 result.Code == 6441002L ||
			 result.Code == 6442000L ||
			 result.Code == 2473970L ||
			 result.Code == 2473971L)
			{
				// Each of the seven listed codes appends its own suffix, and the result becomes
				// the message box's result. Any other failure is returned unchanged, with no
				// message shown.
				string msg = "Overpayment approval not allowed";
				switch(result.Code)
				{
					case 8985989L: msg += " - No line item setup associated."; break;
					case 8985990L: msg += " - No bill type defined."; break;
					case 6441002L: msg += " - No Approval level."; break;
					case 6442000L: msg += " - Approval amounts are all zero."; break;
					case 6442001L: msg += " - Approval level not set."; break;
					case 2473970L: msg += " - Approval setup not defined."; break;
					case 2473971L: msg += " - No default adjustment setup."; break;
				}
				result = this.OpenMessageBox(msg);
			}
			return result;
		}

		private Result GetSelectedApplicant()
		{
			Result result = Result.Success;

			string gridID = "gApplicants";
			if(gridID != null)
			{
				GridState gridState = GetControlValue(gridID) as GridState;
				if(gridState != null)
				{
					if(gridState.SelectedRows.Count > 0)
					{
						foreach(GridState.GridRow gridRow in gridState.SelectedRows)
						{
							foreach(GridState.GridCell gridCell in gridRow.Cells)
							{
								// The key cell is chosen by its column Bind matching ApplicantKey.
								// If several rows are selected, the last one processed wins, and
								// int.Parse throws on a non-numeric value.
								if(gridCell.Column.ID != null && gridCell.Column.Bind.CompareTo(m_ApplicantKey)==0)
								{
									int appKey = int.Parse(gridCell.Value.ToString());
									this.SaveStateValue(m_ApplicantKey, appKey);
								}
							}
						}
					}
					else
					{
						// With no selection, the key is reset to the seeded value 1 and
						// NoDataFound tells OnRefundOverpaymentApplicantNext not to advance.
						this.OpenMessageBox("There is no selected applicant");
						this.SaveStateValue(m_ApplicantKey, 1);
						result = Result.NoDataFound;
					}
				}
			}
			return result;
		}

		#endregion
	}
}
