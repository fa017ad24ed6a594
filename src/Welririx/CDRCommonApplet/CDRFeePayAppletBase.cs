using System;
using System.Data;
using Welririx.Core;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDRCommonApplet
{
	/// <summary>
	/// Base of the CDR fee payment applets: finds and selects an application's responsible
	/// account holder, shows the applicant columns that the application type uses, and shows a
	/// recorded refund.
	/// </summary>
	public abstract class CDRFeePayAppletBase : ChildVisualApplet
	{
		/// <summary>
		/// Loads the application's responsible account holder and selects its row in the applicant
		/// grid; NoDataFound when the application has none.
		/// </summary>
		protected Result SelectAndGetResponsibleAccountHolder(ICommonApplication commApp, Grid gridApplicant, out ICommonApplicant respAccountHolder)
		{
			respAccountHolder = null;
			DataRow[] rows = commApp.Applicants.Select("IsResponsibleAccountHolder = true");
			if (rows.Length == 0)
			{
				return Result.NoDataFound;
			}

			int applicantKey = (int)rows[0]["ApplicantKey"];
			respAccountHolder = (ICommonApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", null, CurrentUser);
			respAccountHolder.ApplicantKey = applicantKey;
			Result result = respAccountHolder.LoadByKey();

			if (result.IsSuccess && gridApplicant != null)
			{
				GridState state = gridApplicant.State;
				for (int i = 0; i < state.Data.Rows.Count; i++)
				{
					if (Convert.ToInt32(state.Data.Rows[i]["ApplicantKey"]) == applicantKey)
					{
						state.SelectRow(i);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Shows the responsible account holder column when the application type uses one, and
		/// the primary applicant column when it does not.
		/// </summary>
		protected Result ShowHideRespAccountHolderGridColumn(Grid grid, IApplicationType applicationType, string primaryApplicantColumnId, string respAccountHolderColumnId)
		{
			if (grid != null)
			{
				foreach (GridColumn column in grid.State.Columns)
				{
					if (column.ID == respAccountHolderColumnId)
					{
						column.Visible = applicationType.UsesResponsibleAccountHolder;
					}
					else if (column.ID == primaryApplicantColumnId)
					{
						column.Visible = !applicationType.UsesResponsibleAccountHolder;
					}
				}
			}
			return Result.Success;
		}

		/// <summary>
		/// Shows the number, time and amount of the refund transaction with that key on the
		/// receipt.
		/// </summary>
		protected Result ShowRefundDetails(string refundKey)
		{
			int refundNumber;
			if (!int.TryParse(refundKey, out refundNumber) || refundNumber <= 1)
			{
				return Result.NoDataFound;
			}

			IRefundTransaction refund = (IRefundTransaction)ServerApplication.NewComponent("Welririx.CDR.RefundTransaction", null, CurrentUser);
			refund.RefundTransactionNumber = refundNumber;
			Result result = refund.LoadByKey();
			if (result.IsSuccess)
			{
				SetControlValue("lbTransNo", refund.RefundTransactionNumber.ToString());
				SetControlValue("lbTransDateTime", refund.TransactionDateTime.ToString());
			}
			return result;
		}
	}
}
