/*
 * Maps rows of the shared CDR DataSet onto component objects and turns them into tables for
 * callers. Each LoadByKey hands a private Read to CDRData.Load, which finds the row by primary key
 * and calls Read while holding CDRData.SyncRoot; an unknown key returns a NotFound failure, and
 * Read is not called, so earlier values stay. The listing methods take the same lock and copy
 * chosen columns into new tables, so callers get snapshots rather than live rows.
 * Application.ClearDeposits changes shared rows. Fee and FeePayment create their child Application
 * or Contact with only its key filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR
{
	/// <summary>
	/// Base of the CDR components: the user they work for and their data provider.
	/// </summary>
	[Serializable()]
	public abstract class CDRComponent : IComponent
	{
		/// <summary>
		/// Child components created in Read, Clear and CopyFrom take this value as it is at that
		/// moment. ClearDeposits records its UserName on each transaction row, so it must be set
		/// before that call.
		/// </summary>
		public IUser CurrentUser { get; set; }

		public Welririx.Core.Data.DataProvider GetProvider()
		{
			return new Welririx.Core.Data.DataProvider();
		}
	}

	[Serializable()]
	public class ProjectApplicationType : IApplicationType
	{
		public int ApplicationTypeKey { get; set; }
		public string ApplicationType { get; set; } = "";
		public string Description { get; private set; } = "";
		public bool UsesResponsibleAccountHolder { get; private set; }

		/// <summary>Loads the type of that key; an unknown key leaves the key and clears the rest.</summary>
		internal void Load(int key)
		{
			// An unknown key returns a null row rather than a failure. The lines below then fall
			// back to empty text and false.
			DataRow row = CDRData.Find("ApplicationType", key);
			// The key is kept even when no row matches, so the caller can still see which key was
			// asked for. For example, Load(42) with no row gives ApplicationTypeKey 42,
			// ApplicationType "" and UsesResponsibleAccountHolder false.
			ApplicationTypeKey = key;
			ApplicationType = row == null ? "" : (string)row["Code"];
			Description = row == null ? "" : (string)row["Description"];
			UsesResponsibleAccountHolder = row != null && (bool)row["UsesResponsibleAccountHolder"];
		}
	}

	[Serializable()]
	public class ApplicationStatus : IStatusCode
	{
		public string Code { get; set; } = "";
	}

	[Serializable()]
	public class ContactIdentity : IContactIdentity
	{
		public string FirstName { get; set; } = "";
		public string MiddleName { get; set; } = "";
		public string LastName { get; set; } = "";
	}

	[Serializable()]
	public class Contact : CDRComponent, IContact
	{
		/// <summary>
		/// Read replaces this object rather than changing it. An IContactIdentity handed out
		/// earlier keeps the old names.
		/// </summary>
		private ContactIdentity m_Identity = new ContactIdentity();

		public int ContactKey { get; set; }
		public IContactIdentity Identity { get { return m_Identity; } }
		public string AddressLine1 { get; private set; } = "";
		public string AddressLine2 { get; private set; } = "";
		public string City { get; private set; } = "";
		public string State { get; private set; } = "";
		public string PostalCode { get; private set; } = "";

		/// <summary>
		/// On an unknown key this fails with NotFound and the text "There is no contact with key
		/// N", and every field keeps its earlier value.
		/// </summary>
		public Result LoadByKey()
		{
			return CDRData.Load("Contact", ContactKey, "contact", Read);
		}

		/// <summary>
		/// Each cast assumes the column holds text. A DBNull value throws InvalidCastException
		/// partway through, leaving some fields new and some old.
		/// </summary>
		private void Read(DataRow row)
		{
			m_Identity = new ContactIdentity
			{
				FirstName = (string)row["FirstName"],
				MiddleName = (string)row["MiddleName"],
				LastName = (string)row["LastName"]
			};
			AddressLine1 = (string)row["AddressLine1"];
			AddressLine2 = (string)row["AddressLine2"];
			City = (string)row["City"];
			State = (string)row["State"];
			PostalCode = (string)row["PostalCode"];
		}
	}

	/// <summary>
	/// A fee group; the generic search lists all of them.
	/// </summary>
	[Serializable()]
	public class FeeGroup : CDRComponent, IFeeGroup, ISearchable
	{
		public string Code { get; set; } = "";

		/// <summary>Table: Code, Description of every fee group.</summary>
		public Result Search(out DataSetPager pager)
		{
			// The lock is held while the rows are copied, so they can't change during the copy.
			// The pager holds copies and stays usable after the lock is released.
			lock (CDRData.SyncRoot)
			{
				// An empty filter selects every row, sorted by primary key. Code is not used to
				// narrow the list.
				pager = CDRData.Pager(CDRData.Copy(new DataTablePager("FeeGroups"), "FeeGroup", CDRData.Select("FeeGroup", ""), "Code", "Description"));
			}
			return Result.Success;
		}
	}

	[Serializable()]
	public class FeeTypeVersion : IFeeTypeVersion
	{
		/// <summary>
		/// With everything false and zero, Limit returns any total unchanged.
		/// </summary>
		public FeeTypeVersion()
		{
		}

		/// <summary>
		/// Copies the four limit values from any implementation into this class, so Limit can be
		/// used on them.
		/// </summary>
		public FeeTypeVersion(IFeeTypeVersion source)
		{
			UseMinimumFeeAmount = source.UseMinimumFeeAmount;
			MinimumFeeAmount = source.MinimumFeeAmount;
			UseMaximumFeeAmount = source.UseMaximumFeeAmount;
			MaximumFeeAmount = source.MaximumFeeAmount;
		}

		/// <summary>
		/// The casts need the four columns to be filled; a DBNull value throws.
		/// </summary>
		internal FeeTypeVersion(DataRow feeType)
		{
			UseMinimumFeeAmount = (bool)feeType["UseMinimumFeeAmount"];
			MinimumFeeAmount = (decimal)feeType["MinimumFeeAmount"];
			UseMaximumFeeAmount = (bool)feeType["UseMaximumFeeAmount"];
			MaximumFeeAmount = (decimal)feeType["MaximumFeeAmount"];
		}

		public bool UseMinimumFeeAmount { get; private set; }
		public decimal MinimumFeeAmount { get; private set; }
		public bool UseMaximumFeeAmount { get; private set; }
		public decimal MaximumFeeAmount { get; private set; }

		/// <summary>The total raised to the minimum, then lowered to the maximum, of those in use.</summary>
		public decimal Limit(decimal total)
		{
			// The minimum is applied before the maximum. With a minimum of 10 and a maximum of 50
			// both in use, 4 becomes 10, 80 becomes 50, and 30 stays 30. If the minimum is above
			// the maximum, the maximum wins: with a minimum of 60 and a maximum of 50, 20 becomes
			// 60 and then 50.
			if (UseMinimumFeeAmount && total < MinimumFeeAmount)
			{
				total = MinimumFeeAmount;
			}
			if (UseMaximumFeeAmount && total > MaximumFeeAmount)
			{
				total = MaximumFeeAmount;
			}
			return total;
		}
	}

	/// <summary>
	/// The fee account of a project application (ApplicationKey is the ProjectApplicationKey): its
	/// fees, payments, deposits and overpayment.
	/// </summary>
	[Serializable()]
	public class Application : CDRComponent, IApplication
	{
		/// <summary>
		/// Every query below filters on this key, so set it before calling any of them.
		/// </summary>
		public int ApplicationKey { get; set; }
		/// <summary>
		/// Set by Read and by Fee.CopyFrom only.
		/// </summary>
		public decimal TotalOverpayments { get; internal set; }
		/// <summary>
		/// Returns Project whatever data the account has.
		/// </summary>
		public CDRProductFamily CDRProductFamily { get { return CDRProductFamily.Project; } }
		/// <summary>The number of the last refund transaction recorded for this account.</summary>
		public string RefundKeysBilling { get; internal set; } = "";

		/// <summary>Loads the overpayment of the application of ApplicationKey.</summary>
		public Result LoadByKey()
		{
			// Read fills only the key and the overpayment. RefundKeysBilling is left as it is.
			return CDRData.Load("ProjectApplication", ApplicationKey, "project application", Read);
		}

		internal void Read(DataRow projectApplication)
		{
			// This is the same value the row was found by, since Load looks the row up by
			// ApplicationKey.
			ApplicationKey = (int)projectApplication["ProjectApplicationKey"];
			TotalOverpayments = (decimal)projectApplication["TotalOverpayments"];
		}

		/// <summary>The fees of this account matching the filter.</summary>
		internal DataRow[] FeeRows(string filter)
		{
			// The filter is joined with AND, so it must be a non-empty DataTable.Select
			// expression. For example, with ApplicationKey 7 and "IsDeposit = true", the query is
			// "ProjectApplicationKey = 7 AND IsDeposit = true". Results come in fee-key order.
			return CDRData.Select("Fee", "ProjectApplicationKey = " + ApplicationKey + " AND " + filter);
		}

		public Result GetPaidFees(out DataSet dsFees, CDRProductFamily family)
		{
			dsFees = new DataSet();
			lock (CDRData.SyncRoot)
			{
				// Leaves out deposits and fees with nothing paid. The result is a plain DataTable,
				// not a pager.
				dsFees.Tables.Add(CDRData.Copy(new DataTable("PaidFees"), "Fee", FeeRows("IsDeposit = false AND TotalPaidAmount > 0"),
					"ApplicationFeeKey", "FeeCode", "FeeDescription", "TotalAmount", "TotalPaidAmount", "IsRefundable"));
			}
			return Result.Success;
		}

		public Result GetPaidFeePayments(out DataSetPager dsPayments, CDRProductFamily family)
		{
			// Paid and awaiting payments share GetPayments and differ only in the status text
			// matched.
			return GetPayments(CDRData.Paid, out dsPayments);
		}

		public Result GetAwaitingFeePayments(out DataSetPager dsPayments, CDRProductFamily family)
		{
			return GetPayments(CDRData.Awaiting, out dsPayments);
		}

		private Result GetPayments(string status, out DataSetPager dsPayments)
		{
			lock (CDRData.SyncRoot)
			{
				// The status is quoted inside the filter. The status constants contain no quote
				// marks, so the expression stays valid.
				DataRow[] rows = CDRData.Select("FeePayment", "ProjectApplicationKey = " + ApplicationKey + " AND PaymentStatus = '" + status + "'");
				dsPayments = CDRData.Pager(CDRData.Copy(new DataTablePager("Payments"), "FeePayment", rows,
					"PaymentKey", "PaymentMethod", "PaymentDate", "PaymentAmount", "AmountConfirmed"));
			}
			return Result.Success;
		}

		public Result GetWaivableFees(out DataSetPager dsFees, CDRProductFamily family)
		{
			lock (CDRData.SyncRoot)
			{
				// Joining FeeStatus.Unpaid to a string gives its name, "Unpaid". This matches the
				// text stored in the FeeStatus column, the same text Fee.Read parses back.
				DataRow[] rows = FeeRows("IsDeposit = false AND IsWaivable = true AND IsWaived = false AND FeeStatus = '" + FeeStatus.Unpaid + "'");
				dsFees = CDRData.Pager(CDRData.Copy(new DataTablePager("WaivableFees"), "Fee", rows,
					"ApplicationFeeKey", "FeeCode", "FeeDescription", "TotalAmount", "TotalUnpaidPenaltyAmount"));
			}
			return Result.Success;
		}

		/// <summary>
		/// Marks each deposit cleared and records a fee transaction for it; nothing changes unless
		/// every key is an uncleared deposit of this account.
		/// </summary>
		public Result ClearDeposits(ArrayList feeKeys, IFeeTransaction transaction)
		{
			// One lock covers both the check and the changes, so another locked caller can't see
			// or cause a half-cleared set.
			lock (CDRData.SyncRoot)
			{
				// FindAllOf returns null when any key is missing, belongs to another application,
				// is checked with ApplicationKey at 1 or below, or is not an uncleared deposit.
				// Because all keys are checked before any write, the change is all or nothing. An
				// empty list succeeds and changes nothing. A key listed twice passes both checks
				// and gets two transaction rows.
				List<DataRow> rows = CDRData.FindAllOf("Fee", feeKeys, ApplicationKey, IsUnclearedDeposit);
				if (rows == null)
				{
					return Result.Failure(FeeResult.NotFound, "A selected fee is not an uncleared deposit of this application");
				}
				foreach (DataRow row in rows)
				{
					row["IsCleared"] = true;
					// Records the deposit's TotalPaidAmount, not transaction.Amount. A null
					// transaction leaves the reason, authorization and comment columns at their
					// row defaults. Each call picks the next key after the row added before it; if
					// 12 is the highest key, two deposits get 13 and 14.
					DataRow trans = CDRData.AddTransaction("ClearDeposit", ApplicationKey, (decimal)row["TotalPaidAmount"], transaction, CurrentUser);
					// AddTransaction leaves the fee column to its caller.
					trans["ApplicationFeeKey"] = row["ApplicationFeeKey"];
				}
			}
			return Result.Success;
		}

		private static bool IsUnclearedDeposit(DataRow fee)
		{
			return (bool)fee["IsDeposit"] && !(bool)fee["IsCleared"];
		}

		/// <summary>
		/// With DesignateToLineFee, balances[i] becomes the sum of the fees (discounts) designated
		/// to the fee keys[i], for each key above 1.
		/// </summary>
		public Result GetAllBalances(decimal[] balances, APFeeBalanceFlags flags, int[] keys, CDRProductFamily family)
		{
			// Without the flag, balances is left untouched and the call still succeeds.
			if ((flags & APFeeBalanceFlags.DesignateToLineFee) == 0)
			{
				return Result.Success;
			}
			lock (CDRData.SyncRoot)
			{
				// The loop stops at the shorter of the two arrays. Entries whose key is 1 or less
				// keep whatever the caller put there. For example, with keys {1, 5} and two fees
				// of 20 and 15 designated to 5, balances becomes {unchanged, 35}. Only fees of
				// this account are summed.
				for (int i = 0; i < keys.Length && i < balances.Length; i++)
				{
					if (keys[i] > 1)
					{
						decimal balance = 0;
						foreach (DataRow row in FeeRows("DesignatedToFeeKey = " + keys[i]))
						{
							balance += (decimal)row["TotalAmount"];
						}
						balances[i] = balance;
					}
				}
			}
			return Result.Success;
		}
	}

	[Serializable()]
	public class Fee : CDRComponent, IFee
	{
		/// <summary>
		/// Read, Clear and CopyFrom each replace this, and it is never null after construction.
		/// </summary>
		private Application m_Application;

		public Fee()
		{
			// The constructor runs before any object initializer, so the Application made here has
			// a null CurrentUser. Read or CopyFrom pass on the user that is set by then.
			Clear();
		}

		public int ApplicationFeeKey { get; set; }
		public int FeeType { get; set; }
		public string FeeGroup { get; set; }
		public string FeeCode { get; set; }
		public string FeeDescription { get; set; }
		public decimal Value { get; set; }
		public double Quantity { get; set; }
		public decimal TotalAmount { get; set; }
		public decimal TotalPaidAmount { get; private set; }
		public decimal TotalPaidAtCost { get; private set; }
		public decimal TotalUnpaidPenaltyAmount { get; private set; }
		/// <summary>The billing line item; 1, none, without the billing product.</summary>
		public int LineItemKey { get; private set; }
		public bool IsWaivable { get; set; }
		public bool IsWaived { get; set; }
		public bool IsHiddenInApplication { get; set; }
		public bool IsRefundable { get; private set; }
		public FeeStatus FeeStatus { get; set; }
		public string Comments { get; set; }
		public IFeeTypeVersion FeeTypeVersion { get; private set; }
		public IApplication Application { get { return m_Application; } }

		public Result LoadByKey()
		{
			Result r = CDRData.Load("Fee", ApplicationFeeKey, "fee", Read);
			// If the fee row fails, the application is not tried. If the application fails, its
			// failure is returned although the fee fields are already filled.
			return r.HasFailed ? r : m_Application.LoadByKey();
		}

		private void Read(DataRow row)
		{
			FeeType = (int)row["FeeTypeKey"];
			// FeeType has to be set first, because ReadFeeType looks up the group and limits by
			// it, taking them from the current fee type row rather than the fee row.
			ReadFeeType();
			FeeCode = (string)row["FeeCode"];
			FeeDescription = (string)row["FeeDescription"];
			Value = (decimal)row["Value"];
			Quantity = (double)row["Quantity"];
			TotalAmount = (decimal)row["TotalAmount"];
			TotalPaidAmount = (decimal)row["TotalPaidAmount"];
			TotalPaidAtCost = (decimal)row["TotalPaidAtCost"];
			TotalUnpaidPenaltyAmount = (decimal)row["TotalUnpaidPenaltyAmount"];
			// The column is not read; the key is always 1.
			LineItemKey = 1;
			IsWaivable = (bool)row["IsWaivable"];
			IsWaived = (bool)row["IsWaived"];
			IsHiddenInApplication = (bool)row["IsHiddenInApplication"];
			IsRefundable = (bool)row["IsRefundable"];
			// Enum.Parse is case-sensitive here. Text that is not exactly a FeeStatus name throws
			// ArgumentException.
			FeeStatus = (FeeStatus)Enum.Parse(typeof(FeeStatus), (string)row["FeeStatus"]);
			Comments = (string)row["Comments"];
			// Only the key is filled. LoadByKey then loads this Application's overpayment.
			m_Application = new Application { CurrentUser = CurrentUser, ApplicationKey = (int)row["ProjectApplicationKey"] };
		}

		/// <summary>
		/// Loads the fee type FeeType: code, description, group, default value and quantity,
		/// waivable, limits, and the total of value times quantity within the limits.
		/// </summary>
		internal Result LoadFeeType()
		{
			DataRow type = ReadFeeType();
			if (type == null)
			{
				return Result.Failure(FeeResult.InvalidFeeCode, "There is no fee type with key " + FeeType);
			}
			FeeCode = (string)type["FeeCode"];
			FeeDescription = (string)type["FeeDescription"];
			Value = (decimal)type["Value"];
			Quantity = (double)type["Quantity"];
			IsWaivable = (bool)type["IsWaivable"];
			IsRefundable = (bool)type["IsRefundable"];
			// Value times Quantity is rounded to cents, then limited. For example, 12.50 × 3 =
			// 37.50, which a minimum of 50 raises to 50. Math.Round on a decimal rounds halves to
			// even, so 0.25 × 0.5 = 0.125 gives 0.12. The cast is valid because ReadFeeType has
			// just assigned a FeeTypeVersion. The key, paid amounts and status are not touched.
			TotalAmount = ((FeeTypeVersion)FeeTypeVersion).Limit(Math.Round(Value * (decimal)Quantity, 2));
			return Result.Success;
		}

		/// <summary>Sets the group and limits of the fee type FeeType and returns its row (null when none).</summary>
		private DataRow ReadFeeType()
		{
			DataRow type = CDRData.Find("FeeType", FeeType);
			// A missing type gives an empty group and limits that are off. A type whose group row
			// is missing also gives an empty group.
			FeeGroup = type == null ? "" : CDRData.GroupCode(type["FeeGroupKey"]);
			FeeTypeVersion = type == null ? new FeeTypeVersion() : new FeeTypeVersion(type);
			return type;
		}

		public void Clear()
		{
			ApplicationFeeKey = 0;
			FeeType = 0;
			FeeGroup = "";
			FeeCode = "";
			FeeDescription = "";
			Value = 0;
			Quantity = 0;
			TotalAmount = 0;
			TotalPaidAmount = 0;
			TotalPaidAtCost = 0;
			TotalUnpaidPenaltyAmount = 0;
			LineItemKey = 1;
			IsWaivable = false;
			IsWaived = false;
			IsHiddenInApplication = false;
			IsRefundable = false;
			FeeStatus = FeeStatus.Unpaid;
			Comments = "";
			FeeTypeVersion = new FeeTypeVersion();
			// CurrentUser is not reset, and the new Application carries whatever user is set now.
			m_Application = new Application { CurrentUser = CurrentUser };
		}

		/// <summary>
		/// Copies the fee's type (key, group, code, description, waivable,
		/// refundable, limits); with copyValues also its key, amounts, waiver, status, comments
		/// and application.
		/// </summary>
		public void CopyFrom(IFee source, bool copyValues)
		{
			FeeType = source.FeeType;
			FeeGroup = source.FeeGroup;
			FeeCode = source.FeeCode;
			FeeDescription = source.FeeDescription;
			IsWaivable = source.IsWaivable;
			IsRefundable = source.IsRefundable;
			// Wraps the source's limits in this class so that LoadFeeType's cast and Limit keep
			// working after a copy.
			FeeTypeVersion = new FeeTypeVersion(source.FeeTypeVersion);
			if (copyValues)
			{
				ApplicationFeeKey = source.ApplicationFeeKey;
				Value = source.Value;
				Quantity = source.Quantity;
				TotalAmount = source.TotalAmount;
				TotalPaidAmount = source.TotalPaidAmount;
				TotalPaidAtCost = source.TotalPaidAtCost;
				TotalUnpaidPenaltyAmount = source.TotalUnpaidPenaltyAmount;
				LineItemKey = source.LineItemKey;
				IsWaived = source.IsWaived;
				IsHiddenInApplication = source.IsHiddenInApplication;
				FeeStatus = source.FeeStatus;
				Comments = source.Comments;
				// Builds a separate Application with the source's key and overpayment rather than
				// sharing the source's object. RefundKeysBilling is not copied. With copyValues,
				// source.Application must not be null.
				m_Application = new Application
				{
					CurrentUser = CurrentUser,
					ApplicationKey = source.Application.ApplicationKey,
					TotalOverpayments = source.Application.TotalOverpayments
				};
			}
		}
	}

	[Serializable()]
	public class FeeTransaction : CDRComponent, IFeeTransaction
	{
		/// <summary>
		/// Defaults to an Application with key 0, so a transaction has an account object before the
		/// caller sets one.
		/// </summary>
		public IApplication Application { get; set; } = new Application();

		public decimal Amount { get; set; }
		public string AdjustmentReason { get; set; } = "";
		public string Authorization { get; set; } = "";
		public string Comments { get; set; } = "";
	}

	[Serializable()]
	public class FeePayment : CDRComponent, IFeePayment
	{
		private Contact m_Contact;

		public FeePayment()
		{
			Clear();
		}

		public int PaymentKey { get; set; }
		public ApplicationPaymentMethod PaymentMethod { get; private set; }
		public DateTime PaymentDate { get; private set; }
		public decimal PaymentAmount { get; private set; }
		public decimal AmountConfirmed { get; set; }
		public string CheckNumber { get; set; }
		public string CheckID { get; set; }
		public string CheckBank { get; set; }
		public string CheckName { get; set; }
		public string CardType { get; set; }
		public string Comments { get; set; }
		public IContact Contact { get { return m_Contact; } }

		/// <summary>Loads the payment of PaymentKey; its Contact gets its key but is not loaded.</summary>
		public Result LoadByKey()
		{
			return CDRData.Load("FeePayment", PaymentKey, "payment", Read);
		}

		private void Read(DataRow row)
		{
			// Like FeeStatus, the stored text must be exactly a member name, or Enum.Parse throws.
			PaymentMethod = (ApplicationPaymentMethod)Enum.Parse(typeof(ApplicationPaymentMethod), (string)row["PaymentMethod"]);
			PaymentDate = (DateTime)row["PaymentDate"];
			PaymentAmount = (decimal)row["PaymentAmount"];
			AmountConfirmed = (decimal)row["AmountConfirmed"];
			CheckNumber = (string)row["CheckNumber"];
			CheckID = (string)row["CheckID"];
			CheckBank = (string)row["CheckBank"];
			CheckName = (string)row["CheckName"];
			CardType = (string)row["CardType"];
			Comments = (string)row["Comments"];
			// Only the key is filled. Call Contact.LoadByKey for the name and address.
			m_Contact = new Contact { CurrentUser = CurrentUser, ContactKey = (int)row["ContactKey"] };
		}

		public void Clear()
		{
			PaymentKey = 0;
			PaymentMethod = ApplicationPaymentMethod.Cash;
			// MinValue stands for a payment with no date.
			PaymentDate = DateTime.MinValue;
			PaymentAmount = 0;
			AmountConfirmed = 0;
			CheckNumber = "";
			CheckID = "";
			CheckBank = "";
			CheckName = "";
			CardType = "";
			Comments = "";
			m_Contact = new Contact { CurrentUser = CurrentUser };
		}

		/// <summary>Table, in this column order: ApplicationFeeKey, FeeDescription, BudgetNumber, Amount.</summary>
		public Result GetFeesPaidByPaymentKey(out DataSet dsFees)
		{
			// The table layout is built outside the lock, since it touches no shared data.
			DataTable fees = CDRData.Columns(new DataTable("FeesPaid"), "ApplicationFeeKey", typeof(int), "FeeDescription", typeof(string),
				"BudgetNumber", typeof(string), "Amount", typeof(decimal));
			lock (CDRData.SyncRoot)
			{
				// FeesPaidBy gives one entry per payment detail and skips details whose fee row is
				// gone. A fee paid by two details appears twice. Each entry carries the detail's
				// amount, not the fee's total. A key with no details gives an empty table.
				foreach (KeyValuePair<DataRow, decimal> paid in CDRData.FeesPaidBy(PaymentKey))
				{
					// Values are added by position, so they must follow the column order set
					// above.
					fees.Rows.Add(paid.Key["ApplicationFeeKey"], paid.Key["FeeDescription"], paid.Key["BudgetNumber"], paid.Value);
				}
			}
			dsFees = new DataSet();
			dsFees.Tables.Add(fees);
			return Result.Success;
		}
	}

	[Serializable()]
	public class RefundTransaction : CDRComponent, IRefundTransaction
	{
		/// <summary>
		/// Starts with a null CurrentUser until Read replaces it.
		/// </summary>
		private Contact m_Contact = new Contact();

		public int RefundTransactionNumber { get; set; }
		public decimal RefundAmount { get; private set; }
		public DateTime TransactionDateTime { get; private set; }
		public IContact Contact { get { return m_Contact; } }

		/// <summary>Loads the refund of RefundTransactionNumber; its Contact gets its key but is not loaded.</summary>
		public Result LoadByKey()
		{
			return CDRData.Load("RefundTransaction", RefundTransactionNumber, "refund transaction", Read);
		}

		private void Read(DataRow row)
		{
			RefundAmount = (decimal)row["RefundAmount"];
			TransactionDateTime = (DateTime)row["TransactionDateTime"];
			// Only the key is filled. The contact's own LoadByKey loads the rest.
			m_Contact = new Contact { CurrentUser = CurrentUser, ContactKey = (int)row["ContactKey"] };
		}
	}
}
