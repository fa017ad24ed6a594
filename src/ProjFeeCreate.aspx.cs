/*
 * Runs the modal page that adds one fee to a project application. SetDefaultValues places a new
 * project application and a new fee component in CompList under two string keys, and every handler
 * fetches them again by those keys. InitView loads the application and opens the window.
 * InitialLoad saves the fee group box's client id and removes the WaiveHide choice for users
 * without hide rights. Edits, lookups and popups change the shared fee through LoadFeeTypeInfo and
 * CalculateTotalAmount. OnProjFeeCreate then adds a copy of that fee to the application and either
 * closes the window or stays open with a message.
 */
using System;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Resources;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Common;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.Core.Data;
using Welririx.Core.Exceptions;
using Welririx.Core.Messaging;
using Welririx.Core.Utilities;
using Welririx.Core.UserPreferences;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Utilities;
using Welririx.UI.Web.Utilities.Reporting;

using Welririx.Core.Data.Paging;
using Welririx.Core.Data.Sql;

using Welririx.Core.Business;


using Welririx.CDR;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Keeps no fields of its own for business data; all state lives in CompList, in page state
	/// (FeeGroupID) and in session (the popup source id).
	/// </summary>
	public class ProjFeeCreateApplet : ChildVisualApplet
	{
		/// <summary>
		/// These two keys are used to store the components in SetDefaultValues and to fetch them in
		/// every handler, so both sides must use the same strings.
		/// </summary>
		private const string m_Proj = "ProjectApplication";
		private const string m_Fee = "Fee";


		public ProjFeeCreateApplet()
		{
		}


		#region base class overrides
		
		protected override string PageUrl
		{
			get
			{
				return base.PagePath + "/ProjFeeCreate.aspx";
			}
		}

		/// <summary>
		/// The key is prefixed with the instance id, so two open instances of this applet store
		/// their popup source under separate session keys.
		/// </summary>
		protected string SessionPopupSource
		{
			get {return VContext.InstanceId + "_SOURCE";}
		}

		protected override Result RetrieveStateSettings()
		{
			return base.RetrieveStateSettings();
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
		}

		/// <summary>
		/// Removes the FeeGroupID value that InitialLoad saved, after the base cleanup has run.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			this.ClearStateValue("FeeGroupID");
		}

		/// <summary>
		/// Refills CompList with a new project application and a new fee. An exception is shown
		/// through OpenErrorBox and not rethrown, so the caller still gets the base result.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result r = Result.Success;

			try
			{
				r = base.SetDefaultValues();

				// Clearing first means components from an earlier use are not left next to the new
				// ones.
				if (CompList != null) 
				{
					CompList.Clear();
				}

				IProjectApplication projApp = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
				if (projApp != null) 
				{
					CompList.Add(projApp, m_Proj);
				}

				IFee fee			  = (IFee)ServerApplication.NewComponent("Welririx.CDR.Fee", null, CurrentUser);
				if (fee != null) 
				{
					CompList.Add(fee, m_Fee);
				}
			}
			catch(Exception ex) 
			{
				OpenErrorBox(ex);
			}

		    return r;
		}

		/// <summary>
		/// Names the fee, stored under m_Fee, as this page's main business object.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem("ProjFeeCreate.aspx", "Welririx.CDR.Fee", m_Fee));

			return Result.Success;
		}
		
		#endregion

		#region Init functions
		public override Result InitView(object objKey)
		{
			Result r = Result.Success;

			try
			{
				// objKey must be a boxed int; any other type throws, the error box is shown, and
				// Success is returned. A key of 1 or less loads nothing and opens no window.
				int intKey = (int)objKey;
				if (intKey > 1) //Key is 1 if page opened while presaving (deferred save)
				{
					IProjectApplication projApp = (IProjectApplication)CompList.GetByID(m_Proj);

					projApp.ProjectApplicationKey = intKey;

					r = projApp.LoadByKey();

					if (r.IsSuccess)
					{
						// The window opens only after LoadByKey succeeds; a failed load result is
						// returned without opening it.
						r = OpenModalWindow(PageUrl, 700, 636, "Create Fee");
					}
				}
			}
			catch(Exception ex) 
			{
				OpenErrorBox(ex);
			}
			return r;
		}


		#endregion
		
		#region Load page for the first time
		protected override Result InitialLoad()
		{
			Result r = Result.Success;
			try
			{
				r = base.InitialLoad();
				if (r.IsSuccess)
				{
					// The client id is saved because FeeDescPopupClosed later sets this box by its
					// id, read back from state.
					EditBox eb = (EditBox)FindControl("ebFeeGroup");
					if (eb != null)
					{
						SaveStateValue("FeeGroupID", eb.ClientID);
					}

					IProjectApplication projApp = CompList.GetById<IProjectApplication>(m_Proj);
					if ( projApp != null)
					{
						//Set Validation Mode
						this.PageValidationMode = PageValidationMode.RequiredSecurity;

						// Determine security status of user
						string[] appTypeSecArray = {"CDR", "Project", 
													   "Application Types", 
													   projApp.ApplicationType.ApplicationType,
													   "Application", "View Application", "View Fees", "Hide Fees"};
						string[] appStatusSecArray  = {"CDR", "Project", 
													   "Status Codes", 
													   "Application", "View Application", "View Fees", "Hide Fees", "Status", projApp.ProjectApplicationStatus.Code};

						bool userHasWaiveFeesAccess = (CurrentUser.HasAccess(appTypeSecArray) && CurrentUser.HasAccess(appStatusSecArray));

						// The client is told to remove the option by its text. The text comes from
						// the last item whose value is WaiveHide, and no command is sent if no
						// such item exists.
						if (!userHasWaiveFeesAccess)
						{
							DropDownBox ddBox = FindControl<DropDownBox>(GetDecoratedName("ddbWaive"));

							if (ddBox != null)
							{
								string ddDescriptionToRemove = "";
								foreach (DropDownItem ddItem in ddBox.Items)
								{
									if (ddItem.Value == "WaiveHide")
									{
										ddDescriptionToRemove = ddItem.Text;
									}
								}

								if (ddDescriptionToRemove.Length > 0)
								{
									Page.AddCommand(new CmdRemoveDropDownSelection(GetDecoratedName("ddbWaive"), ddDescriptionToRemove));
								}
							}
						}
					}
				}

			}
			catch(Exception ex) 
			{
				OpenErrorBox(ex);
			}
			return r;

		}

		#endregion

		#region General Event Handlers
		/// <summary>
		/// Quantity and value changes both just recompute the total; the result is always Success.
		/// </summary>
		public Result OnQtyChange()
		{
			Result r = Result.Success;

			CalculateTotalAmount();

			return r; 
		}

		public Result OnValueChange()
		{
			Result r    = Result.Success;
		
			CalculateTotalAmount();	
			
			return r; 
		}

		
		/// <summary>
		/// Looks up the fee type whose description and code match the fee. Only a single row with a
		/// non-empty key loads that type. A result with no data shows an "invalid" message. More
		/// than one row changes nothing.
		/// </summary>
		public Result OnFeeTextChange()
		{
			Result r = Result.Success;
		
			IFee fee = (IFee)CompList.GetByID(m_Fee);
			if (fee != null)
			{
				if (!string.IsNullOrEmpty(fee.FeeDescription.Trim()) && !string.IsNullOrEmpty(fee.FeeCode.Trim()))
				{
					IProjectApplication projApp = (IProjectApplication)CompList.GetByID(m_Proj);

					IFeeType feeTypeComp = NewComponent<IFeeType>();
					feeTypeComp.FeeDescription = fee.FeeDescription;
					feeTypeComp.FeeCode = fee.FeeCode;
					feeTypeComp.ApplicationType.ApplicationTypeKey = projApp.ApplicationType.ApplicationTypeKey;

					DataSetPager pager;
					r = feeTypeComp.GetFeeTypes(out pager);

					// A successful result flagged NoDataFound goes to the else branch and shows
					// the message; a failed result is returned with no message.
					if (r.IsSuccess && !r.IsNoDataFound)
					{
						if (pager.Tables != null 
							&& pager.Tables.Count > 0
							&& pager.Tables[0].Rows.Count == 1
							&& !string.IsNullOrEmpty(pager.Tables[0].Rows[0]["APPROJFEETYPEKEY"].ToString()))
						{
							int feeTypeKey = int.Parse(pager.Tables[0].Rows[0]["APPROJFEETYPEKEY"].ToString());
							r += LoadFeeTypeInfo(feeTypeKey);
						}
					}
					else
					{
						if (r.IsSuccess)
						{
							SetValidationMessage("ebFeeDescription", LoadLocalString("InvalidFeeType"));
						}
					}
				}
				else
				{
					// With either field blank, key 1 is stored as the fee type, but
					// LoadFeeTypeInfo skips its reload for keys not above 1, so value, quantity
					// and the waive box are left as they are.
					r += LoadFeeTypeInfo(1);
				}
			 }

			return r;		
		}

		/// <summary>
		/// Turns the dropdown choice into the waive and hide flags and the fee status. A choice the
		/// user may not make becomes "None". Waive needs a waivable fee, a fee type above 1 and the
		/// "Waive Fees" right, and WaiveHide also needs "Hide Fees". For example, a user with waive
		/// rights but no hide right who picks WaiveHide gets None, not Waive.
		/// </summary>
		public Result OnWaivedDropDownSelectionChanged()
		{
			Result r = Result.Success;

			IFee fee = (IFee)CompList.GetByID(m_Fee);
			if (fee != null)
			{
				string ddbWaived = GetControlValue("ddbWaive").ToString();

				IProjectApplication projApp = CompList.GetById<IProjectApplication>(m_Proj);
				bool canWaive = projApp != null && fee.IsWaivable && fee.FeeType > 1 && HasFeeAccess(projApp, "Waive Fees");
				bool canHide = canWaive && HasFeeAccess(projApp, "Hide Fees");

				if ((ddbWaived == "Waive" && !canWaive) || (ddbWaived == "WaiveHide" && !canHide))
				{
					ddbWaived = "None";
				}

				// Any other value, including "None", clears both flags.
				switch(ddbWaived)
				{
					case "Waive":
						fee.IsWaived = true;
						fee.IsHiddenInApplication = false;
						break;

					case "WaiveHide":
						fee.IsWaived = true;
						fee.IsHiddenInApplication = true;
						break;

					default:
						fee.IsWaived = false;
						fee.IsHiddenInApplication = false;
						break;

				}

				// The status follows the waive flag: Waived when set, Unpaid otherwise.
				if (fee.IsWaived)
				{
					fee.FeeStatus = FeeStatus.Waived;
				}
				else
				{
					fee.FeeStatus = FeeStatus.Unpaid;
				}
			 }

			return r;		
		}

		/// <summary>
		/// Only the status follows the checkbox here; IsWaived and IsHiddenInApplication are not
		/// touched. The control value must be a bool, or the cast throws.
		/// </summary>
		public Result OnWaivedCheckboxChange()
		{
			Result r = Result.Success;

			IFee fee = (IFee)CompList.GetByID(m_Fee);
			if (fee != null)
			{
				bool bWaived = (bool)GetControlValue("cbWaived");

				if (bWaived)
				{
					fee.FeeStatus = FeeStatus.Waived;
				}
				else
				{
					fee.FeeStatus = FeeStatus.Unpaid;
				}
			}

			return r;
		}
		#endregion

		#region Action Buttons

		/// <summary>
		/// Empties CompList before closing the window, as the save-and-close path also does.
		/// </summary>
		public Result CloseProjFeeCreateWindow()
		{
			CompList.Clear();
			return this.CloseModalView(true, "Close");
		}


		public Result OnSaveAndClose()
		{
			Result r = Result.Success;

			r += OnProjFeeCreate("SaveClose");

			return r;

		}
		#endregion
		
		#region OnFunctionClick
		/// <summary>
		/// Saves the fee after the page controls pass validation. Comments over 300 characters (for
		/// example 301) show a page message and stop the save. The waive handler runs again first
		/// so the flags match the current choice and rights. Then a new fee component is filled
		/// with CopyFrom from the page's fee and passed to AddFee.
		/// </summary>
		public Result OnProjFeeCreate(params object[] objValues)
		{
			Result r = Result.Success;

			if (ValidatePageControls())
			{
				bool bError = false;
				string comments		= (string)GetControlValue("hcComments");

				if (comments.Length > 300)
				{
					r += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetPageLevelMsg("", "Comments exceed max length of 300", false));
					bError = true;
				}

				IProjectApplication projApp = (IProjectApplication)CompList.GetByID(m_Proj);
            	IFee fee					= (IFee)CompList.GetByID(m_Fee);

				string feeCode	= (string)GetControlValue("ebFeeCode");

				if (projApp != null && fee != null && !bError)
				{
					r += OnWaivedDropDownSelectionChanged();

					IFee newFee = NewComponent<IFee>();
					newFee.CopyFrom(fee, true);

					// Assignment replaces the earlier result, so only AddFee's outcome decides
					// what follows.
					r =	projApp.AddFee(newFee, feeCode);

					if (r.HasFailed)
					{
						// Known fee errors are shown on the matching field; any other failure code
						// shows no message but is still returned.
						switch (r.Code)
						{
							case Welririx.CDR.FeeResult.InvalidFeeGroup :
								SetValidationMessage("ebFeeGroup", "Invalid value for Fee Group");
								break;
							case Welririx.CDR.FeeResult.InvalidFeeCode :
								SetValidationMessage("ebFeeDescription", LoadLocalString("InvalidFeeType"));
								break;
							case Welririx.CDR.FeeResult.InvalidFeeCodeGroup:
								SetValidationMessage("ebFeeGroup", "Fee Group and Fee Type are not defined for each other");
								break;
							default:
								break;
						}
					}

					if (r.IsSuccess)
					{
						// Only a string first argument is used. "SaveClose", passed by
						// OnSaveAndClose, clears the components and closes the window with "Save".
						// Any other value keeps the page open, marks it clean and shows the saved
						// message.
						string openLocation	= NullDefault.StringDefault;
						if (objValues != null 
							&& objValues.Length > 0
							&& objValues[0] is string) 
						{
							openLocation = Converter.CastToString(objValues[0]);
						}
			

						if (openLocation.Equals("SaveClose"))
						{
							CompList.Clear();
							return this.CloseModalView(true, "Save");
						}
						else
						{
							IsClean = true;

							string successMsg = LoadLocalString("FeeSavedSuccessfully");
							Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetPageLevelMsg(null, successMsg, true));
						}
					}
				}
			}
			
			return r;
		}
		#endregion

		#region Popup handling
		/// <summary>
		/// Builds a fee type filter from the fee group box, the fee's description and the
		/// application type, then opens the description popup with FeeDescPopupClosed as callback.
		/// An empty group box leaves the filter's group code unset.
		/// </summary>
		public Result OnFeeDescPopup()
		{
			IFee fee					= (IFee)CompList.GetByID(m_Fee);
			IProjectApplication projApp	= (IProjectApplication)CompList.GetByID(m_Proj);

			Result r				    = Result.Success;

			IFeeType filter			= (IFeeType)ServerApplication.NewComponent("Welririx.CDR.Project.FeeType", null, CurrentUser);
			string feeGroup			= (string)GetControlValue("ebFeeGroup");

			if ((filter != null) && (fee != null))
			{
				if (feeGroup != null && feeGroup.Length > 0)
				{
					filter.FeeGroup.Code			= feeGroup;
				}
				filter.FeeDescription			= fee.FeeDescription;
				filter.ApplicationType			= projApp.ApplicationType;

				// The current source id is stored so the session key exists while the popup is
				// open; the close handler removes it.
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				r	= CallChildApplet("Welririx.CDR.Project.ProjFeeDescPopupApplet", 
									   new EventDelegate(FeeDescPopupClosed), filter);
			}

			return r;
		}

		/// <summary>
		/// Walks the cells of every selected row and acts on each by its bound column. A fee type
		/// key above 1 loads that type. Group, description and code values are written to their
		/// boxes. Cells are handled in order, so the type may load before or after the text boxes
		/// change. LoadFeeTypeInfo's result is ignored and Success is always returned.
		/// </summary>
		public Result FeeDescPopupClosed(params object[] val)
		{

			if ((val != null) && (val.Length > 0) && (val[0] is GridState))
			{
				GridState grdState = val[0] as GridState;
					
				if ((grdState != null) && (grdState.SelectedRows.Count > 0))
				{
					foreach(GridState.GridRow gr in grdState.SelectedRows)
					{
						// Explore the Cells collection
						foreach(GridState.GridCell gc in gr.Cells)
						{
							if(gc.Column.ID != null)
							{                                                   
								// Do with the value according to colum.                            
								if ((gc.Column.Bind).CompareTo("FeeType.FeeTypeKey") == 0)
								{   
									int feeTypeKey = int.Parse(gc.Value.ToString());
									if (feeTypeKey > 1)
									{
										LoadFeeTypeInfo(feeTypeKey);
									}
								}
								else if ((gc.Column.Bind).CompareTo("FeeType.FeeLibraryType.FeeGroup") == 0) 
								{
									string feeGroup = gc.Value.ToString();
									if (feeGroup != null)
									{
										// Uses the client id saved in InitialLoad to find the fee
										// group box.
										string ebFeeGroupID = (string)GetStateValue("FeeGroupID");
										if (ebFeeGroupID.Length > 0)
										{
											SetControlValue(ebFeeGroupID, feeGroup);
										}
									}
								} 
								else if ((gc.Column.Bind).CompareTo("FeeType.FeeLibraryType.FeeDescription") == 0) 
								{
									string feeDesc = gc.Value.ToString();
									if (feeDesc != null)
									{
										SetControlValue("ebFeeDescription", feeDesc);
									}
								} 
								else if ((gc.Column.Bind).CompareTo("FeeType.FeeLibraryType.FeeCode") == 0) 
								{
									string feeCode = gc.Value.ToString();
									if (feeCode != null)
									{
										SetControlValue("ebFeeCode", feeCode);
									}
								}                                                   
							}
						} 
					}
				}
			}
			
			// The popup source is removed whether or not a row was selected.
			VContext.Session.Remove(SessionPopupSource);

			return Result.Success;
		}

		/// <summary>
		/// Opens a generic search over fee group codes and stores this view's source id in session
		/// so the close handler knows which control to fill.
		/// </summary>
		public void OnFeeGroupPopup()
		{
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			OpenGenericSearchWindow(new EventDelegate(FeeGroupPopupClosed),
									true,
									true,
									"Welririx.CDR.FeeGroup",
									"FeeGroup.Code");
		}
		public Result FeeGroupPopupClosed(params object[] val)
		{
			
			if ((val != null) && (val.Length > 0) && (val[0] is GridState))
			{
				GridState grdState = val[0] as GridState;
				
				if (grdState != null)
				{
					// The selected key is written to the control whose id was stored in session
					// when the search opened.
					string sSelect = grdState.SelectedKey.ToString();
					
					if (sSelect != null)
					{
						string sourceID = (string)VContext.Session[SessionPopupSource];

						SetControlValue(sourceID, sSelect);
					}
				}
			}
			VContext.Session.Remove(SessionPopupSource);

			return Result.Success;
		}
		#endregion

		#region Private helpers
		/// <summary>
		/// Same two-path check as in InitialLoad, by application type and by status code, for the
		/// given fee right.
		/// </summary>
		private bool HasFeeAccess(IProjectApplication projApp, string feeRight)
		{
			string[] appTypeSecArray =  {"CDR", "Project", 
											"Application Types", 
											projApp.ApplicationType.ApplicationType,
											"Application", "View Application", "View Fees", feeRight};
			string[] appStatusSecArray = {"CDR", "Project", 
											  "Status Codes", 
											  "Application", "View Application", "View Fees", feeRight, "Status", projApp.ProjectApplicationStatus.Code};
			return CurrentUser.HasAccess(appTypeSecArray) && CurrentUser.HasAccess(appStatusSecArray);
		}

		/// <summary>
		/// The total is value times quantity, rounded to 2 places. Math.Round on decimal uses
		/// banker's rounding by default, so 2.125 × 1 gives 2.12. If either factor is zero the
		/// total is set to 0.
		/// </summary>
		private void CalculateTotalAmount()
		{
			IFee fee					= (IFee)CompList.GetByID(m_Fee);

			if (fee != null)
			{
				if (fee.Value != 0 && fee.Quantity != 0)
				{
					fee.TotalAmount		= fee.Value * (decimal)fee.Quantity;
					fee.TotalAmount     = System.Math.Round(fee.TotalAmount, 2);
				}
				else
				{
					fee.TotalAmount		= 0;				
				}
			}
		}

		/// <summary>
		/// Does work only when the key differs from the fee's current type and is above 1. It
		/// zeroes value and quantity and asks the application to fill the type's details. It checks
		/// the total against the type's minimum and maximum and passes the data to child applets.
		/// Then it sets the waive box and writes quantity and value back to their edit boxes.
		/// </summary>
		private Result LoadFeeTypeInfo(int feeTypeKey)
		{
			Result r = Result.Success;
			IFee fee = (IFee)CompList.GetByID(m_Fee);

			if (fee != null)
			{
				// The change flag is taken before the assignment, so loading the same key twice
				// does the reload only once.
				bool feetypeChanged = fee.FeeType != feeTypeKey;
			
				fee.FeeType = feeTypeKey;
			
				if (feetypeChanged && fee.FeeType > 1)
				{
					fee.Value    = 0;
					fee.Quantity = 0;

					IProjectApplication proj = CompList.GetById<IProjectApplication>(m_Proj);

					if (proj != null)
					{
						r += proj.GetFeeTypeInfo(ref fee);
					}

					if (r.IsSuccess)
					{
						decimal newTotal = fee.Value * (decimal)fee.Quantity;

						// Limits apply only when the rounded new product differs from the current
						// total. The comparison uses the unrounded product. For example, with a
						// minimum of 50, value 10 and quantity 2 give 20, so the total becomes 50
						// and a message is shown. This method sets TotalAmount only when a limit
						// applies.
						if (System.Math.Round(newTotal, 2) != fee.TotalAmount)
						{
							if (fee.FeeTypeVersion.UseMinimumFeeAmount
								&& newTotal < fee.FeeTypeVersion.MinimumFeeAmount)
							{
								fee.TotalAmount = fee.FeeTypeVersion.MinimumFeeAmount;
								Page.AddCommand(new CmdSetPageLevelMsg("", LoadLocalString("MinimumFeeAmountApplied"), true)).Assert("Unable to add page msg");
							}

							if (fee.FeeTypeVersion.UseMaximumFeeAmount
								&& newTotal > fee.FeeTypeVersion.MaximumFeeAmount)
							{
								fee.TotalAmount = fee.FeeTypeVersion.MaximumFeeAmount;
								Page.AddCommand(new CmdSetPageLevelMsg("", LoadLocalString("MaximumFeeAmountApplied"), true)).Assert("Unable to add page msg");
							}
						}

						r += ToChildApplets();
					}

					//Set waiver security
					string[] appTypeSecArray =  {"CDR", "Project", 
													"Application Types", 
													proj.ApplicationType.ApplicationType,
													"Application", "View Application", "View Fees", "Waive Fees"};
					string[] appStatusSecArray = {"CDR", "Project", 
													  "Status Codes", 
													  "Application", "View Application", "View Fees", "Waive Fees", "Status", proj.ProjectApplicationStatus.Code};
					// Waiving also needs a waivable fee, not just the "Waive Fees" right in both
					// access paths.
					bool userHasWaiveFeesAccess = (fee.IsWaivable && CurrentUser.HasAccess(appTypeSecArray) && CurrentUser.HasAccess(appStatusSecArray));
					
					if (r.HasFailed || feeTypeKey == 1) //Feetype get failed or "No Fee Type" selected
					{
						userHasWaiveFeesAccess = false;
					}

					EnableControl("ddbWaive", userHasWaiveFeesAccess);

					// Without waive access the flags are cleared and the box is set to "None", so
					// the fee carries no waiver left over from an earlier type.
					if (!userHasWaiveFeesAccess)
					{
						fee.IsWaived = false;
						fee.IsHiddenInApplication = false;
						SetControlValue("ddbWaive", "None");
					}

					// The quantity and value, now zeroed or loaded, are written back to the two
					// edit boxes.
					Page.AddCommand(new CmdSetControlAttribute("ebQtyDecVal", "TextValueNoFire", fee.Quantity));
					Page.AddCommand(new CmdSetControlAttribute("ebValueDecVal", "TextValueNoFire", fee.Value));
				}
			}

			return r;
		}
		#endregion
	}
}
