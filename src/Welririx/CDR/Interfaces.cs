/*
 * Defines the contracts of the CDR fee components, their result codes and the enums shared with
 * the data. The members of FeeStatus and ApplicationPaymentMethod are stored as their names in
 * text columns and read back with Enum.Parse, so renaming a member stops existing rows from
 * loading. FeeResult codes go into Result.Failure: CDRData reports NotFound, and Fee.LoadFeeType
 * reports InvalidFeeCode. The interfaces in the Welririx.CDR.Project namespace add the project
 * application, its applicants, fee types and supervisor approval on top of these.
 */
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.Billing;

namespace Welririx.CDR
{
	/// <summary>
	/// Result codes of the fee components; the fee create page shows a field message for each.
	/// </summary>
	public static class FeeResult
	{
		/// <summary>
		/// Callers match on these numbers, so changing a value changes which message they show.
		/// </summary>
		public const long InvalidFeeGroup = 7100001L;
		public const long InvalidFeeCode = 7100002L;
		public const long InvalidFeeCodeGroup = 7100003L;
		public const long NotFound = 7100005L;
	}

	public enum CDRProductFamily
	{
		Project = 1,
		/// <summary>
		/// Both names share the value 1, so parsing either text gives the same value, and
		/// comparisons can't tell them apart.
		/// </summary>
		PROJ = Project
	}

	/// <summary>
	/// Unpaid is 0, so a default FeeStatus is Unpaid, as Fee.Clear also sets. GetWaivableFees
	/// filters on the text "Unpaid".
	/// </summary>
	public enum FeeStatus
	{
		Unpaid,
		Paid,
		Waived
	}

	/// <summary>
	/// Cash is 0, the value FeePayment.Clear sets.
	/// </summary>
	public enum ApplicationPaymentMethod
	{
		Cash,
		Check,
		CreditCard,
		DebitCard,
		Other
	}

	/// <summary>
	/// The values are separate bits, combined with |. GetAllBalances acts only when bit 1,
	/// DesignateToLineFee, is set.
	/// </summary>
	[Flags]
	public enum APFeeBalanceFlags
	{
		None = 0,
		DesignateToLineFee = 1,
		ExpenseDCCheckActiveApp = 2
	}

	public interface IApplicationBase
	{
		int ApplicationKey { get; set; }
	}

	/// <summary>
	/// The fee account of an application: its fees, payments, deposits and overpayment.
	/// </summary>
	public interface IApplication : IApplicationBase, IComponent
	{
		/// <summary>
		/// The amount paid beyond the fees, as loaded from the application row.
		/// </summary>
		decimal TotalOverpayments { get; }
		CDRProductFamily CDRProductFamily { get; }
		string RefundKeysBilling { get; }
		/// <summary>Table: ApplicationFeeKey, FeeCode, FeeDescription, TotalAmount, TotalPaidAmount, IsRefundable.</summary>
		Result GetPaidFees(out DataSet dsFees, CDRProductFamily family);
		/// <summary>Table: PaymentKey, PaymentMethod, PaymentDate, PaymentAmount, AmountConfirmed.</summary>
		Result GetPaidFeePayments(out DataSetPager dsPayments, CDRProductFamily family);
		/// <summary>
		/// Same columns as GetPaidFeePayments, for payments whose status is Awaiting.
		/// </summary>
		Result GetAwaitingFeePayments(out DataSetPager dsPayments, CDRProductFamily family);
		/// <summary>Table: ApplicationFeeKey, FeeCode, FeeDescription, TotalAmount, TotalUnpaidPenaltyAmount.</summary>
		Result GetWaivableFees(out DataSetPager dsFees, CDRProductFamily family);
		/// <summary>
		/// Keys may be any values Convert.ToInt32 accepts.
		/// </summary>
		Result ClearDeposits(ArrayList feeKeys, IFeeTransaction transaction);
		/// <summary>
		/// The caller allocates balances, and entries are filled in place at the same index as
		/// their key.
		/// </summary>
		Result GetAllBalances(decimal[] balances, APFeeBalanceFlags flags, int[] keys, CDRProductFamily family);
	}

	public interface IApplicationType
	{
		/// <summary>
		/// Kept even when no type row matches that key.
		/// </summary>
		int ApplicationTypeKey { get; set; }
		string ApplicationType { get; set; }
		string Description { get; }
		bool UsesResponsibleAccountHolder { get; }
	}

	public interface IStatusCode
	{
		string Code { get; }
	}

	public interface ICommonApplication : IComponent
	{
		/// <summary>
		/// The fee account that holds this application's fees and payments.
		/// </summary>
		IApplication Application { get; }
		IApplicationType CommonApplicationType { get; }
		/// <summary>Table: ApplicantKey, Name, IsPrimary, IsResponsibleAccountHolder.</summary>
		DataTable Applicants { get; }
	}

	public interface IContactIdentity
	{
		string FirstName { get; }
		string MiddleName { get; }
		string LastName { get; }
	}

	public interface IContact : IComponent
	{
		/// <summary>
		/// Names live in their own object, replaced whole on each load.
		/// </summary>
		IContactIdentity Identity { get; }
		string AddressLine1 { get; }
		string AddressLine2 { get; }
		string City { get; }
		string State { get; }
		string PostalCode { get; }
		Result LoadByKey();
	}

	public interface ICommonApplicant : IComponent
	{
		int ApplicantKey { get; set; }
		IContact Contact { get; }
		bool IsResponsibleAccountHolder { get; }
		Result LoadByKey();
	}

	public interface IFeeGroup : IComponent
	{
		/// <summary>
		/// The code is text. FeeGroup.Search ignores it and lists every group.
		/// </summary>
		string Code { get; set; }
	}

	public interface IFeeTypeVersion
	{
		/// <summary>
		/// Each bound applies only while its Use flag is true.
		/// </summary>
		bool UseMinimumFeeAmount { get; }
		decimal MinimumFeeAmount { get; }
		bool UseMaximumFeeAmount { get; }
		decimal MaximumFeeAmount { get; }
	}

	public interface IFee : IComponent
	{
		int ApplicationFeeKey { get; set; }
		/// <summary>The fee type key; 1 or less is none.</summary>
		int FeeType { get; set; }
		string FeeGroup { get; set; }
		string FeeCode { get; set; }
		string FeeDescription { get; set; }
		decimal Value { get; set; }
		double Quantity { get; set; }
		decimal TotalAmount { get; set; }
		decimal TotalPaidAmount { get; }
		decimal TotalPaidAtCost { get; }
		decimal TotalUnpaidPenaltyAmount { get; }
		/// <summary>
		/// A value of 1 stands for no line item.
		/// </summary>
		int LineItemKey { get; }
		bool IsWaivable { get; set; }
		bool IsWaived { get; set; }
		bool IsHiddenInApplication { get; set; }
		bool IsRefundable { get; }
		FeeStatus FeeStatus { get; set; }
		string Comments { get; set; }
		/// <summary>
		/// The minimum and maximum that cap TotalAmount when it is worked out from the type.
		/// </summary>
		IFeeTypeVersion FeeTypeVersion { get; }
		IApplication Application { get; }
		Result LoadByKey();
		void Clear();
		/// <summary>
		/// Passing false copies only the type fields, leaving this fee's own amounts, status and
		/// key.
		/// </summary>
		void CopyFrom(IFee source, bool copyValues);
	}

	public interface IFeeTransaction : IComponent
	{
		/// <summary>
		/// The account the transaction belongs to.
		/// </summary>
		IApplication Application { get; set; }
		decimal Amount { get; set; }
		string AdjustmentReason { get; set; }
		string Authorization { get; set; }
		string Comments { get; set; }
	}

	public interface IFeePayment : IComponent
	{
		int PaymentKey { get; set; }
		ApplicationPaymentMethod PaymentMethod { get; }
		decimal PaymentAmount { get; }
		/// <summary>
		/// Settable here, unlike PaymentAmount.
		/// </summary>
		decimal AmountConfirmed { get; set; }
		IContact Contact { get; }
		Result LoadByKey();
		void Clear();
		/// <summary>Table, in this column order: ApplicationFeeKey, FeeDescription, BudgetNumber, Amount.</summary>
		Result GetFeesPaidByPaymentKey(out DataSet dsFees);
	}

	public interface IRefundTransaction : IComponent
	{
		/// <summary>
		/// The key LoadByKey looks the refund up by.
		/// </summary>
		int RefundTransactionNumber { get; set; }
		decimal RefundAmount { get; }
		DateTime TransactionDateTime { get; }
		IContact Contact { get; }
		Result LoadByKey();
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Adds no members to ICommonApplicant.
	/// </summary>
	public interface IApplicant : ICommonApplicant
	{
	}

	/// <summary>
	/// Set UserName before Load, which fills the Employee.
	/// </summary>
	public interface ISupervisorUser
	{
		string UserName { get; set; }
		ISupervisorEmployee Employee { get; }
		Result Load();
	}

	public interface ISupervisorEmployee
	{
		bool IsSupervisor { get; }
	}

	public interface ISupervisorApproval : IComponent
	{
		ISupervisorUser Supervisor { get; }
		/// <summary>
		/// The application the approval is given for.
		/// </summary>
		IProjectApplication ProjectApplication { get; set; }
		string Comments { get; set; }
	}

	public interface IFeeType : IComponent
	{
		/// <summary>
		/// The key of the fee type.
		/// </summary>
		int FeeTypeKey { get; set; }
		string FeeCode { get; set; }
		string FeeDescription { get; set; }
		IFeeGroup FeeGroup { get; set; }
		IApplicationType ApplicationType { get; set; }
		/// <summary>Table: APPROJFEETYPEKEY, FeeGroup, FeeCode, FeeDescription; filtered by the set members.</summary>
		Result GetFeeTypes(out DataSetPager pager);
	}

	public interface IProjectApplication : ICommonApplication
	{
		/// <summary>
		/// ProjectApplicationKey is the key LoadByKey uses; ApplicationNumber is the key LoadByID
		/// uses.
		/// </summary>
		int ProjectApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
		IApplicationType ApplicationType { get; }
		IStatusCode ProjectApplicationStatus { get; }
		/// <summary>Table: ApplicationFeeKey, FeeDescription, TotalAmount, TotalPaidAmount of uncleared deposits.</summary>
		DataTable Deposits { get; }
		Result LoadByKey();
		/// <summary>Loads by ApplicationNumber; NoDataFound when no application has it.</summary>
		Result LoadByID();
		/// <summary>Table: ProjectApplicationKey, ApplicationNumber, ApplicationType, TotalOverpayments.</summary>
		Result GetProjectApplications(out DataSetPager pager);
		Result AddFee(IFee fee, string feeCode);
		/// <summary>
		/// The fee is passed by ref, so the implementation may hand back a different instance in
		/// the caller's variable.
		/// </summary>
		Result GetFeeTypeInfo(ref IFee fee);
		Result RefundFee(IFee fee, IFeeTransaction transaction, ISupervisorApproval approval);
		/// <summary>
		/// The refund is passed by ref for the same reason, so the caller's variable may then hold
		/// another object.
		/// </summary>
		Result RefundOverpayments(ref IRefundTransaction refund, IApplicant respAccountHolder, IFeeTransaction transaction, ISupervisorApproval approval);
		Result ReversePayment(IFeePayment payment, IFeeTransaction transaction);
		/// <summary>
		/// Takes a billing payment from Welririx.Billing rather than an IFeePayment.
		/// </summary>
		Result ReversePaymentBilling(IPayment payment);
		Result TransferOverPayments(IProjectApplication projTo, IFeeTransaction transaction);
		Result VoidPayment(IFeePayment payment);
		/// <summary>
		/// Fee keys come in an ArrayList, as in ClearDeposits.
		/// </summary>
		Result WaiveFees(ArrayList feeKeys, string comment, bool hideInApplication);
		Result ConfirmPayment(IFeePayment payment);
	}
}
