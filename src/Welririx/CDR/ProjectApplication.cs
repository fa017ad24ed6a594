using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Billing;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A project application with its fee account: loads it, adds fees to it, and records its
	/// refunds, payment reversals, transfers, voids, waivers and confirmations.
	/// </summary>
	[Serializable()]
	public class ProjectApplication : CDRComponent, IProjectApplication
	{
		private ProjectApplicationType m_ApplicationType = new ProjectApplicationType();
		private ApplicationStatus m_Status = new ApplicationStatus();
		private Application m_Application = new Application();

		public int ProjectApplicationKey { get; set; }
		public string ApplicationNumber { get; set; } = "";
		public IApplicationType ApplicationType { get { return m_ApplicationType; } }
		public IApplicationType CommonApplicationType { get { return m_ApplicationType; } }
		public IStatusCode ProjectApplicationStatus { get { return m_Status; } }
		public IApplication Application { get { return m_Application; } }

		/// <summary>Table: ApplicantKey, Name, IsPrimary, IsResponsibleAccountHolder.</summary>
		public DataTable Applicants
		{
			get
			{
				DataTable applicants = CDRData.Columns(new DataTable("Applicants"), "ApplicantKey", typeof(int), "Name", typeof(string),
					"IsPrimary", typeof(bool), "IsResponsibleAccountHolder", typeof(bool));
				lock (CDRData.SyncRoot)
				{
					foreach (DataRow row in CDRData.Select("Applicant", "ProjectApplicationKey = " + ProjectApplicationKey))
					{
						DataRow contact = CDRData.Find("Contact", row["ContactKey"]);
						applicants.Rows.Add(row["ApplicantKey"], contact == null ? "" : CDRData.FullName(contact), row["IsPrimary"], row["IsResponsibleAccountHolder"]);
					}
				}
				return applicants;
			}
		}

		/// <summary>Table: ApplicationFeeKey, FeeDescription, TotalAmount, TotalPaidAmount of the uncleared deposits.</summary>
		public DataTable Deposits
		{
			get
			{
				lock (CDRData.SyncRoot)
				{
					return CDRData.Copy(new DataTable("Deposits"), "Fee", m_Application.FeeRows("IsDeposit = true AND IsCleared = false"),
						"ApplicationFeeKey", "FeeDescription", "TotalAmount", "TotalPaidAmount");
				}
			}
		}

		#region Loading

		public Result LoadByKey()
		{
			return CDRData.Load("ProjectApplication", ProjectApplicationKey, "project application", Load);
		}

		/// <summary>Loads the application whose number is ApplicationNumber, ignoring case; NoDataFound when none.</summary>
		public Result LoadByID()
		{
			lock (CDRData.SyncRoot)
			{
				DataRow row = CDRData.FindText("ProjectApplication", "ApplicationNumber", (ApplicationNumber ?? "").Trim());
				if (row == null)
				{
					return Result.NoDataFound;
				}
				Load(row);
			}
			return Result.Success;
		}

		private void Load(DataRow row)
		{
			ProjectApplicationKey = (int)row["ProjectApplicationKey"];
			ApplicationNumber = (string)row["ApplicationNumber"];
			m_ApplicationType.Load((int)row["ApplicationTypeKey"]);
			m_Status.Code = (string)row["StatusCode"];
			m_Application.CurrentUser = CurrentUser;
			m_Application.Read(row);
		}

		/// <summary>The row of this application; fails when there is none.</summary>
		private Result FindRow(out DataRow row)
		{
			return CDRData.Find("ProjectApplication", ProjectApplicationKey, "project application", out row);
		}

		/// <summary>Table: ProjectApplicationKey, ApplicationNumber, ApplicationType (its code), TotalOverpayments.</summary>
		public Result GetProjectApplications(out DataSetPager pager)
		{
			DataTablePager apps = CDRData.Columns(new DataTablePager("ProjectApplications"), "ProjectApplicationKey", typeof(int),
				"ApplicationNumber", typeof(string), "ApplicationType", typeof(string), "TotalOverpayments", typeof(decimal));
			lock (CDRData.SyncRoot)
			{
				foreach (DataRow row in CDRData.Select("ProjectApplication", ""))
				{
					DataRow type = CDRData.Find("ApplicationType", row["ApplicationTypeKey"]);
					apps.Rows.Add(row["ProjectApplicationKey"], row["ApplicationNumber"], type == null ? "" : type["Code"], row["TotalOverpayments"]);
				}
			}
			pager = CDRData.Pager(apps);
			return Result.Success;
		}

		#endregion

		#region Fees

		/// <summary>
		/// Adds the fee to this application as a fee of the type with that code (and the fee's
		/// group when given) among the types of this application's type; sets its new key.
		/// </summary>
		public Result AddFee(IFee fee, string feeCode)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow app;
				Result found = FindRow(out app);
				if (found.HasFailed)
				{
					return found;
				}

				string group = (fee.FeeGroup ?? "").Trim();
				if (group.Length > 0 && CDRData.FindText("FeeGroup", "Code", group) == null)
				{
					return Result.Failure(FeeResult.InvalidFeeGroup, "There is no fee group " + group);
				}
				string code = (feeCode ?? "").Trim();
				int typeKey = m_ApplicationType.ApplicationTypeKey;
				if (code.Length == 0 || FeeType.Find(typeKey, code, "", "").Count == 0)
				{
					return Result.Failure(FeeResult.InvalidFeeCode, "There is no fee type " + code + " for this application");
				}
				List<DataRow> types = FeeType.Find(typeKey, code, "", group);
				if (types.Count == 0)
				{
					return Result.Failure(FeeResult.InvalidFeeCodeGroup, "The fee type " + code + " is not in the fee group " + group);
				}

				// The fee's own type when it is one of those found, else the first found.
				DataRow type = CDRData.Find("FeeType", fee.FeeType);
				if (type == null || !types.Contains(type))
				{
					type = types[0];
				}

				DataTable fees = CDRData.Table("Fee");
				DataRow row = fees.NewRow();
				row["ApplicationFeeKey"] = CDRData.NewKey("Fee");
				row["ProjectApplicationKey"] = ProjectApplicationKey;
				row["FeeTypeKey"] = type["FeeTypeKey"];
				row["FeeCode"] = type["FeeCode"];
				row["FeeDescription"] = (fee.FeeDescription ?? "").Trim().Length > 0 ? fee.FeeDescription.Trim() : type["FeeDescription"];
				row["BudgetNumber"] = type["BudgetNumber"];
				row["Value"] = fee.Value;
				row["Quantity"] = fee.Quantity;
				row["TotalAmount"] = fee.TotalAmount;
				row["IsWaivable"] = type["IsWaivable"];
				row["IsRefundable"] = type["IsRefundable"];
				row["IsWaived"] = fee.IsWaived;
				row["IsHiddenInApplication"] = fee.IsHiddenInApplication;
				row["FeeStatus"] = (fee.FeeStatus == FeeStatus.Waived ? FeeStatus.Waived : FeeStatus.Unpaid).ToString();
				row["Comments"] = fee.Comments ?? "";
				fees.Rows.Add(row);
				fee.ApplicationFeeKey = (int)row["ApplicationFeeKey"];
			}
			return Result.Success;
		}

		/// <summary>Fills the fee from its fee type (fee.FeeType), with the total within the type's limits.</summary>
		public Result GetFeeTypeInfo(ref IFee fee)
		{
			Fee target = fee as Fee;
			if (target == null)
			{
				return Result.Failure(FeeResult.InvalidFeeCode, "The fee is not a CDR fee");
			}
			lock (CDRData.SyncRoot)
			{
				return target.LoadFeeType();
			}
		}

		/// <summary>
		/// Refunds fee.TotalAmount of the paid fee: records the refund and lowers what the fee has
		/// paid.
		/// </summary>
		public Result RefundFee(IFee fee, IFeeTransaction transaction, ISupervisorApproval approval)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow row = CDRData.FindOf("Fee", fee.ApplicationFeeKey, ProjectApplicationKey);
				if (row == null)
				{
					return Result.Failure(FeeResult.NotFound, "There is no fee with key " + fee.ApplicationFeeKey + " on this application");
				}
				decimal atCost = (decimal)row["TotalPaidAtCost"];
				decimal amount = fee.TotalAmount;
				DataRow trans = CDRData.AddTransaction("RefundFee", ProjectApplicationKey, amount, transaction, CurrentUser);
				trans["ApplicationFeeKey"] = row["ApplicationFeeKey"];
				trans["SupervisorUserName"] = SupervisorApproval.UserNameOf(approval);
				row["TotalPaidAmount"] = (decimal)row["TotalPaidAmount"] - amount;
				if (atCost != 0)
				{
					row["TotalPaidAtCost"] = atCost - amount;
				}
			}
			return Result.Success;
		}

		/// <summary>
		/// Waives the fees and sets their waive comment and hidden flag; nothing changes unless
		/// every key is a fee of this application.
		/// </summary>
		public Result WaiveFees(ArrayList feeKeys, string comment, bool hideInApplication)
		{
			lock (CDRData.SyncRoot)
			{
				List<DataRow> rows = CDRData.FindAllOf("Fee", feeKeys, ProjectApplicationKey, null);
				if (rows == null)
				{
					return Result.Failure(FeeResult.NotFound, "A selected fee is not a fee of this application");
				}
				foreach (DataRow row in rows)
				{
					row["IsWaived"] = true;
					row["FeeStatus"] = FeeStatus.Waived.ToString();
					row["WaiveComment"] = comment ?? "";
					row["IsHiddenInApplication"] = hideInApplication;
				}
			}
			return Result.Success;
		}

		#endregion

		#region Overpayments

		/// <summary>
		/// Refunds transaction.Amount of the overpayment to the applicant (the responsible account
		/// holder when respAccountHolder has no key) and loads the new refund transaction.
		/// </summary>
		public Result RefundOverpayments(ref IRefundTransaction refund, IApplicant respAccountHolder, IFeeTransaction transaction, ISupervisorApproval approval)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow app;
				Result found = FindRow(out app);
				if (found.HasFailed)
				{
					return found;
				}
				decimal amount = transaction.Amount;
				DataRow applicant;
				if (respAccountHolder != null && respAccountHolder.ApplicantKey > 1)
				{
					applicant = CDRData.FindOf("Applicant", respAccountHolder.ApplicantKey, ProjectApplicationKey);
				}
				else
				{
					DataRow[] holders = CDRData.Select("Applicant", "ProjectApplicationKey = " + ProjectApplicationKey + " AND IsResponsibleAccountHolder = true");
					applicant = holders.Length > 0 ? holders[0] : null;
				}
				if (applicant == null)
				{
					return Result.Failure(FeeResult.NotFound, "There is no applicant of this application to refund to");
				}

				app["TotalOverpayments"] = (decimal)app["TotalOverpayments"] - amount;
				m_Application.Read(app);

				DataTable refunds = CDRData.Table("RefundTransaction");
				DataRow row = refunds.NewRow();
				int number = CDRData.NewKey("RefundTransaction");
				row["RefundTransactionNumber"] = number;
				row["ApplicationKey"] = ProjectApplicationKey;
				row["ApplicantKey"] = applicant["ApplicantKey"];
				row["ContactKey"] = applicant["ContactKey"];
				row["RefundAmount"] = amount;
				row["TransactionDateTime"] = ServerApplication.GetDateNow();
				refunds.Rows.Add(row);
				m_Application.RefundKeysBilling = number.ToString();

				DataRow trans = CDRData.AddTransaction("RefundOverpayment", ProjectApplicationKey, amount, transaction, CurrentUser);
				trans["SupervisorUserName"] = SupervisorApproval.UserNameOf(approval);

				if (refund == null)
				{
					refund = new RefundTransaction { CurrentUser = CurrentUser };
				}
				refund.RefundTransactionNumber = number;
				return refund.LoadByKey();
			}
		}

		/// <summary>Moves transaction.Amount of this application's overpayment to projTo's.</summary>
		public Result TransferOverPayments(IProjectApplication projTo, IFeeTransaction transaction)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow from;
				Result found = FindRow(out from);
				if (found.HasFailed)
				{
					return found;
				}
				DataRow to = null;
				if (projTo != null && projTo.ProjectApplicationKey > 1 && projTo.ProjectApplicationKey != ProjectApplicationKey)
				{
					to = CDRData.Find("ProjectApplication", projTo.ProjectApplicationKey);
				}
				if (to == null)
				{
					return Result.Failure(FeeResult.NotFound, "There is no application to transfer to");
				}
				decimal amount = transaction.Amount;
				from["TotalOverpayments"] = (decimal)from["TotalOverpayments"] - amount;
				to["TotalOverpayments"] = (decimal)to["TotalOverpayments"] + amount;
				m_Application.Read(from);
				Application target = projTo.Application as Application;
				if (target != null)
				{
					target.Read(to);
				}
				DataRow trans = CDRData.AddTransaction("TransferOverpayment", ProjectApplicationKey, amount, transaction, CurrentUser);
				trans["TargetApplicationKey"] = to["ProjectApplicationKey"];
			}
			return Result.Success;
		}

		#endregion

		#region Payments

		/// <summary>The payment of that key when it is a payment of this application in that status.</summary>
		private Result FindPayment(int paymentKey, string status, out DataRow row)
		{
			row = CDRData.FindOf("FeePayment", paymentKey, ProjectApplicationKey);
			if (row == null || (string)row["PaymentStatus"] != status)
			{
				row = null;
				return Result.Failure(FeeResult.NotFound, "There is no " + status.ToLowerInvariant() + " payment with key " + paymentKey + " on this application");
			}
			return Result.Success;
		}

		/// <summary>
		/// Reverses the paid payment: the fees that it paid lose what it paid them and become
		/// unpaid.
		/// </summary>
		public Result ReversePayment(IFeePayment payment, IFeeTransaction transaction)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow row;
				Result r = FindPayment(payment.PaymentKey, CDRData.Paid, out row);
				if (r.HasFailed)
				{
					return r;
				}
				row["PaymentStatus"] = CDRData.Reversed;
				foreach (KeyValuePair<DataRow, decimal> paid in CDRData.FeesPaidBy(payment.PaymentKey))
				{
					paid.Key["TotalPaidAmount"] = (decimal)paid.Key["TotalPaidAmount"] - paid.Value;
					paid.Key["FeeStatus"] = FeeStatus.Unpaid.ToString();
				}
				DataRow trans = CDRData.AddTransaction("ReversePayment", ProjectApplicationKey, (decimal)row["PaymentAmount"], transaction, CurrentUser);
				trans["PaymentKey"] = row["PaymentKey"];
			}
			return Result.Success;
		}

		/// <summary>Reverses the fee payment of the billing payment's key.</summary>
		public Result ReversePaymentBilling(IPayment payment)
		{
			if (payment == null)
			{
				return Result.Failure(FeeResult.NotFound, "There is no payment to reverse");
			}
			return ReversePayment(new FeePayment { CurrentUser = CurrentUser, PaymentKey = payment.PaymentKey }, null);
		}

		public Result VoidPayment(IFeePayment payment)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow row;
				Result r = FindPayment(payment.PaymentKey, CDRData.Awaiting, out row);
				if (r.IsSuccess)
				{
					row["PaymentStatus"] = CDRData.Voided;
				}
				return r;
			}
		}

		/// <summary>
		/// Sets the awaiting payment's confirmed amount to payment.AmountConfirmed; once it reaches
		/// the payment amount the payment is paid and so are the fees that it pays.
		/// </summary>
		public Result ConfirmPayment(IFeePayment payment)
		{
			lock (CDRData.SyncRoot)
			{
				DataRow row;
				Result r = FindPayment(payment.PaymentKey, CDRData.Awaiting, out row);
				if (r.HasFailed)
				{
					return r;
				}
				row["AmountConfirmed"] = payment.AmountConfirmed;
				if (payment.AmountConfirmed == (decimal)row["PaymentAmount"])
				{
					row["PaymentStatus"] = CDRData.Paid;
					foreach (KeyValuePair<DataRow, decimal> paid in CDRData.FeesPaidBy(payment.PaymentKey))
					{
						decimal total = (decimal)paid.Key["TotalPaidAmount"] + paid.Value;
						paid.Key["TotalPaidAmount"] = total;
						if (total >= (decimal)paid.Key["TotalAmount"])
						{
							paid.Key["FeeStatus"] = FeeStatus.Paid.ToString();
						}
					}
				}
			}
			return Result.Success;
		}

		#endregion
	}
}
