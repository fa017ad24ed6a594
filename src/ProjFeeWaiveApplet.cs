/*
 * Drives a fee-waiving popup for one project application. SetDefaultValues registers a
 * ProjectApplication component under the "ProjectApplication" id, InitView loads it by key and
 * opens ProjFeeWaiveGrid.aspx, and InitialLoad fills that page's grid with waivable fees.
 * GetSelectedFees reads the grid selection back as fee keys plus a running total kept in
 * m_TotalSelectedFees and saved to state. OnFeeWaive sends those keys, a comment and a hide flag
 * to WaiveFees and closes on success. The "CDR Billing" server license decides whether the penalty
 * button and penalty column appear and whether a single fee's penalty can be passed to a child
 * applet.
 */
using System;
using Welririx.Core;
using Welririx.Core.Globalization;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Collections;
using Welririx.CDR;
using Welririx.Billing;
using Welririx.CDR.Search;

namespace Welririx.CDR.Project
{
	public class ProjFeeWaiveApplet : ChildVisualApplet
	{
		/// <summary>
		/// Sum of the Fee.TotalAmount cells of the rows selected at the last GetSelectedFees call
		/// that found any selected rows; saved under "TotalSelectedFees" and cleared in
		/// CleanUpStateSettings.
		/// </summary>
		private decimal m_TotalSelectedFees = 0.0M;
		private const string m_Proj = "ProjectApplication";
		private const string ISHIDEINAPPLCHECKBOXVISIBLE_STATEVALUEID = "IsHideInApplicationVisible";

		public ProjFeeWaiveApplet()
		{}

		public bool IsHideInApplCheckBoxVisible
		{
			get
			{
				// The null test comes before the typed read, so the property is false when no
				// value has been saved or after CleanUpStateSettings has cleared it.
				return GetStateValue(ISHIDEINAPPLCHECKBOXVISIBLE_STATEVALUEID) != null && GetStateValue<bool>(ISHIDEINAPPLCHECKBOXVISIBLE_STATEVALUEID);
			}
			set
			{
				SaveStateValue(ISHIDEINAPPLCHECKBOXVISIBLE_STATEVALUEID, value);
			}
		}

		#region Base Applet Methods
		protected override Result RetrieveStateSettings()
		{
			return base.RetrieveStateSettings();
		}


    protected override void SaveStateSettings(bool final)
		{
      base.SaveStateSettings(final);

			SaveStateValue("TotalSelectedFees", m_TotalSelectedFees);
		}


    protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("TotalSelectedFees");
			ClearStateValue(ISHIDEINAPPLCHECKBOXVISIBLE_STATEVALUEID);
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try 
			{
				result = base.SetDefaultValues ();
				if (CompList != null)
				{
					// Clearing first means the list holds only the component added next under
					// m_Proj, even if defaults are set again.
					CompList.Clear();
				}

				CompList.Add (NewComponent ("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_Proj);
			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			// Binds the grid page to the same component id that InitView and the event handlers
			// look up.
			BusObjColl.Add (new BusObjPageItem ("ProjFeeWaiveGrid.aspx", "Welririx.CDR.Project.ProjectApplication", m_Proj));
			return Result.Success;
		} 

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();
			if (result.IsSuccess)
			{
				// The license and permission steps below still run whatever this load returns, and
				// the last assignment decides the returned result.
				result = LoadWaivableFees();

				// Without the billing license, the penalty button is hidden and the
				// TotalUnpaidPenaltyAmount column is removed from the grid.
				if (!CurrentUser.HasPurchasedServerLicense("CDR Billing"))
				{
					NavigationBar nb;
					nb = FindControl<NavigationBar>("nbProjFeeWaive");
					if (nb != null)
					{
						Button commandButton = FindControl<Button>("btnWaivePenalty");
						if (commandButton != null) {commandButton.Visible = false;}
					}
					Grid oGrid = FindControl<Grid>("gFeeWaiveGrid");
					Welririx.UI.Web.Controls.GridState gState = null;
					if (oGrid == null)
					{
						// When the grid control isn't on the current page, its saved state is
						// looked up by id instead.
						gState = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gFeeWaiveGrid");
					}
					else
					{
						gState = oGrid.State;
					}
					if (gState != null)
					{
						GridColumn column = null;
						// Stops at the first match, so at most one column with that internal id is
						// removed.
						foreach (GridColumn currentColumn in gState.Columns)
						{
							if(currentColumn.InternalColumnID == "TotalUnpaidPenaltyAmount")
							{
								column = currentColumn;
								break;
							}
						}
						if(column != null)
						{
							gState.Columns.Remove(column);
						}
					}
				}

				IProjectApplication appComp = CompList.GetById<IProjectApplication>(m_Proj);
				if(appComp != null)
				{
					string[] permitAppTypeTreePermView = new string[]{"CDR", "Project", "Application Types", appComp.ApplicationType.ApplicationType, "Application", "View Application", "View Fees", "Hide Fees"};
					string[] permitAppStatusTreePermView = new string[]{"CDR","Project", "Status Codes", "Application", "View Application", "View Fees", "Hide Fees", "Status", appComp.ProjectApplicationStatus.Code};
					
					// Both permission paths must pass: one ends in the application type code, the
					// other in the status code. The result is also stored so OnFeeWaive reads the
					// checkbox only when it was shown.
					bool hideFees = CurrentUser.HasAccess(permitAppTypeTreePermView) && CurrentUser.HasAccess(permitAppStatusTreePermView);
					CheckBox hideInAppCB = FindControl<CheckBox>("cbHideInApplication");
					if(hideInAppCB != null)
					{
						hideInAppCB.Visible = hideFees;
					}
					IsHideInApplCheckBoxVisible = hideFees;
				}
			}
			
			return result;
		}
		#endregion
			
		public override Result InitView(System.Object objKey) 
		{
			Result result = Result.Success;

			try
			{
				// objKey must be a boxed int. Any exception from the cast or the load opens an
				// error box instead of propagating.
				int projectApplicationKey = (int)objKey;
				IProjectApplication component = (IProjectApplication)CompList.GetByID(m_Proj);
				component.ProjectApplicationKey = projectApplicationKey;
				result = component.LoadByKey();
				// The 800 by 636 window opens only when the application loaded successfully.
				if(result.IsSuccess) 
					result = OpenWindow(PagePath + "/ProjFeeWaiveGrid.aspx", 800, 636);
			}
			catch (System.Exception er)
			{
				OpenErrorBox(er);	
			}
			return result;
		}
		#region Event Handlers

		/// <summary>
		/// Recomputes the selection total into ebTotalSelectedFees. With the license, disabled is
		/// true when the single selected fee has unpaid penalty, and its negation is sent. For
		/// example, one fee with 25.00 unpaid penalty sends false and enables the button, a fee
		/// with 0.00 sends true, and zero or two or more selected rows also send true.
		/// </summary>
		public Result OnFeeSelect()
		{
			Result result = Result.Success;

			ArrayList SelectedFeesList = new ArrayList();
			this.GetSelectedFees(SelectedFeesList);

			SetControlValue("ebTotalSelectedFees", m_TotalSelectedFees);

			if(CurrentUser.HasPurchasedServerLicense("CDR Billing"))
			{
				if(SelectedFeesList.Count == 1)
				{
					bool disabled = false;
					IFee currFee = NewComponent<IFee>();
					currFee.ApplicationFeeKey = (int)SelectedFeesList[0];
					currFee.LoadByKey();
					if (currFee.TotalUnpaidPenaltyAmount > 0.0M)
					{
						disabled = true;
					}
					result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnWaivePenalty", !disabled));
				}
				else
				{
					result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnWaivePenalty", true));
				}

			}

			return result;
		}

		/// <summary>
		/// Clears the component list before closing so no loaded application stays in it.
		/// </summary>
		public Result OnFeeWaiveClose()
		{
			CompList.Clear();
			return this.CloseView(true);
		}

		public Result OnFeeWaive()
		{
			Result result = Result.Success;
			string comment = null;

			//First validate fields and numeric fields on the page.
			if(this.ValidatePageControls())
			{
				IProjectApplication comp;

				comp = (IProjectApplication) CompList.GetByID(m_Proj);
				if (comp != null)
				{
					ArrayList SelectedFeesList = new ArrayList();
					if (SelectedFeesList != null)
					{
						result = GetSelectedFees(SelectedFeesList);
						// NoDataFound is tested by its code apart from IsSuccess, so the waive
						// runs only when rows were selected. Otherwise the localized
						// NoSelectedFees message is shown.
						if (result.IsSuccess && result.Code != Result.NoDataFound.Code)
						{
							bool hideFeesInApp = false;
							if(IsHideInApplCheckBoxVisible)
							{
								// When the checkbox was hidden, fees are never hidden in the
								// application.
								hideFeesInApp = GetControlValueContaining<bool>("cbHideInApplication");
							}
							comment = (string)GetControlValue("ebWaiveComment");
							result = comp.WaiveFees(SelectedFeesList, comment, hideFeesInApp);
							if(result.IsSuccess)
							{
								// The view closes only after WaiveFees succeeds; a failure leaves
								// the popup open with the failing result returned.
								result = OnFeeWaiveClose();
							}
						}
						else
						{
							if (result.Code == Result.NoDataFound.Code)
							{
								OpenMessageBox(ServerApplication.Strings.LoadLocalString("NoSelectedFees", this));
							}
						}
					}
				}
			}

			return result;
		}

		
		/// <summary>
		/// Requires the license, exactly one selected fee, a LineItemKey above 1 and unpaid penalty
		/// above zero. The loaded line item, a Manual run type and the current server date go to
		/// the penalty-waive child applet, whose close calls OnWaiveLineItemPenaltyPopupClose.
		/// </summary>
		public Result OnWaiveLineItemPenalty()
		{
			Result result = Result.Success;
			ArrayList selFees = new ArrayList();

			if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
			{
				GetSelectedFees(selFees);
				if(selFees.Count == 1)
				{
					IFee feeWaive = NewComponent<IFee>();
					feeWaive.ApplicationFeeKey = (int)selFees[0];
					feeWaive.LoadByKey();
					if(feeWaive.LineItemKey > 1 && feeWaive.TotalUnpaidPenaltyAmount > 0.0M)
					{
						ILineItem line = NewComponent<ILineItem>();
						line.LineItemKey = feeWaive.LineItemKey;
						line.LoadByKey();
						result +=  CallChildApplet("Welririx.Billing.PenaltyRunWaivePenaltyApplet", OnWaiveLineItemPenaltyPopupClose, line, PenaltyRunType.Manual, ServerApplication.GetDateNow());
					}
				}
			}

			return result;
		}

		public Result OnWaiveLineItemPenaltyPopupClose(params object[] p_objParams)
		{
			Result result = Result.Success;

			if(p_objParams.Length > 0)
			{
				// The first parameter is parsed through its string form into a PenaltyRunType. Any
				// run type other than Scheduled closes this view, and an empty parameter array
				// leaves it open.
				PenaltyRunType runType = (PenaltyRunType)Enum.Parse(typeof(PenaltyRunType), p_objParams[0].ToString());
				if(runType != PenaltyRunType.Scheduled)
				{
					result += OnFeeWaiveClose();
				}
			}

			return result;
		}

		#endregion

		/// <summary>
		/// For each selected row, the cell bound to Fee.ApplicationFeeKey is parsed as an int into
		/// the list, and the cell bound to Fee.TotalAmount is added to the total. For example, two
		/// rows with totals 40.00 and 15.50 give two keys and 55.50. With no selected rows it
		/// returns NoDataFound and leaves both the list and the total as they were.
		/// </summary>
		private Result GetSelectedFees(ArrayList SelectedFeesList)
		{
			Result RetResult = Result.Success;

			string GridId = "gFeeWaiveGrid";
			if(GridId != null)
			{
				UI.Web.Controls.GridState grid = this.GetControlValue(GridId) as UI.Web.Controls.GridState;
				if (grid != null)
				{
					if(grid.SelectedRows.Count > 0)
					{
						// reset total selected fees
						m_TotalSelectedFees = 0.0M;

						// Reset collection of Application Key & Fee Amount
						SelectedFeesList.Clear();

						foreach (GridState.GridRow gRow in grid.SelectedRows)
						{
							IFee fee = (IFee)ServerApplication.NewComponent("Welririx.CDR.Fee", null, this.CurrentUser);

							foreach(GridState.GridCell gCell in gRow.Cells)
							{
								if((fee != null) && (gCell.Column.ID != null))
								{
									if (gCell.Column.Bind.CompareTo("Fee.ApplicationFeeKey") == 0)
									{
										SelectedFeesList.Add(int.Parse(gCell.Value.ToString()));
									}
									else if(gCell.Column.Bind.CompareTo("Fee.TotalAmount") == 0)
									{
										m_TotalSelectedFees += decimal.Parse(gCell.Value.ToString());
									}
								}
							}

						}
					}
					else
					{
						//no fees selected
						RetResult = Result.NoDataFound;           
					}
				}
			}

			return RetResult;
		}

		private Result LoadWaivableFeeData(Welririx.Core.Data.Paging.DataSetPager dsFeeData)
		{
			Result result = Result.Success;

			string GridID = "gFeeWaiveGrid";
			Grid feeWaiveGrid = (Grid)this.FindControl(GridID); 
			
			// Only the first table is used, and its AutoPage is set to false before it is added to
			// the grid control or, when the control is absent, to the grid's saved state.
			if (dsFeeData.Tables.Count > 0)
			{
				Welririx.Core.Data.Paging.DataTablePager dstFeeData = dsFeeData.Tables[0];
				dstFeeData.AutoPage = false;
				if(feeWaiveGrid != null)
				{
					if (result.IsSuccess)
					{
						feeWaiveGrid.AddData(dstFeeData);
					}
				}
				else
				{
					Welririx.UI.Web.Controls.GridState grid = (Welririx.UI.Web.Controls.GridState)this.GetControlValue(GridID);
					if ((grid != null) && (result.IsSuccess))
					{
						grid.AddData(dstFeeData);
					}
				}

			}
            
			return result;
		}


		private Result LoadWaivableFees()
		{
			Result result = Result.Success;
			Welririx.Core.Data.Paging.DataSetPager dsPagerFees;
		
			IProjectApplication component = (IProjectApplication)CompList.GetByID(m_Proj);
			// Fees are fetched only when the application key is above 1; otherwise the grid stays
			// empty and Success is returned.
			if (component != null && component.Application.ApplicationKey > 1)
			{
				result = component.Application.GetWaivableFees(out dsPagerFees, CDRProductFamily.Project);

				if (result.IsSuccess)
				{
					result = LoadWaivableFeeData(dsPagerFees);
				}
			}

			return result;
		}
	}
}
