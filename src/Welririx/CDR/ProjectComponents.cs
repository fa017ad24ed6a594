using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.Project
{
	[Serializable()]
	public class Applicant : CDRComponent, IApplicant
	{
		private Contact m_Contact = new Contact();

		public int ApplicantKey { get; set; }
		public IContact Contact { get { return m_Contact; } }
		public bool IsResponsibleAccountHolder { get; private set; }

		/// <summary>Loads the applicant of ApplicantKey with its contact.</summary>
		public Result LoadByKey()
		{
			Result r = CDRData.Load("Applicant", ApplicantKey, "applicant", Read);
			return r.HasFailed ? r : m_Contact.LoadByKey();
		}

		private void Read(DataRow row)
		{
			IsResponsibleAccountHolder = (bool)row["IsResponsibleAccountHolder"];
			m_Contact = new Contact { CurrentUser = CurrentUser, ContactKey = (int)row["ContactKey"] };
		}
	}

	/// <summary>
	/// A fee type, used as the filter of a fee type search: the members that are set narrow it.
	/// </summary>
	[Serializable()]
	public class FeeType : CDRComponent, IFeeType
	{
		public int FeeTypeKey { get; set; }
		public string FeeCode { get; set; } = "";
		public string FeeDescription { get; set; } = "";

		public IFeeGroup FeeGroup { get; set; } = new FeeGroup();
		public IApplicationType ApplicationType { get; set; } = new ProjectApplicationType();

		/// <summary>
		/// Table: APPROJFEETYPEKEY, FeeGroup, FeeCode, FeeDescription of the fee types with that
		/// code, a description containing FeeDescription, that group and that application type,
		/// each when set; NoDataFound when none matches.
		/// </summary>
		public Result GetFeeTypes(out DataSetPager pager)
		{
			DataTablePager types = CDRData.Columns(new DataTablePager("FeeTypes"), "APPROJFEETYPEKEY", typeof(int), "FeeGroup", typeof(string),
				"FeeCode", typeof(string), "FeeDescription", typeof(string));
			lock (CDRData.SyncRoot)
			{
				foreach (DataRow row in Find(ApplicationType.ApplicationTypeKey, FeeCode, FeeDescription, FeeGroup.Code))
				{
					types.Rows.Add(row["FeeTypeKey"], CDRData.GroupCode(row["FeeGroupKey"]), row["FeeCode"], row["FeeDescription"]);
				}
			}
			pager = CDRData.Pager(types);
			return types.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
		}

		/// <summary>
		/// The fee type rows of that application type (when above 1) with that code and group
		/// (exact, when given) and a description containing that text (when given), ignoring case.
		/// </summary>
		internal static List<DataRow> Find(int applicationTypeKey, string feeCode, string description, string groupCode)
		{
			feeCode = (feeCode ?? "").Trim();
			description = (description ?? "").Trim();
			groupCode = (groupCode ?? "").Trim();
			List<DataRow> rows = new List<DataRow>();
			foreach (DataRow row in CDRData.Select("FeeType", applicationTypeKey > 1 ? "ApplicationTypeKey = " + applicationTypeKey : ""))
			{
				if ((feeCode.Length == 0 || string.Equals((string)row["FeeCode"], feeCode, StringComparison.OrdinalIgnoreCase))
					&& (description.Length == 0 || ((string)row["FeeDescription"]).IndexOf(description, StringComparison.OrdinalIgnoreCase) >= 0)
					&& (groupCode.Length == 0 || string.Equals(CDRData.GroupCode(row["FeeGroupKey"]), groupCode, StringComparison.OrdinalIgnoreCase)))
				{
					rows.Add(row);
				}
			}
			return rows;
		}
	}

	[Serializable()]
	public class SupervisorEmployee : ISupervisorEmployee
	{
		public bool IsSupervisor { get; internal set; }
	}

	[Serializable()]
	public class SupervisorUser : ISupervisorUser
	{
		private SupervisorEmployee m_Employee = new SupervisorEmployee();

		public string UserName { get; set; } = "";
		public ISupervisorEmployee Employee { get { return m_Employee; } }

		/// <summary>Reads the employee of UserName; NoDataFound, and not a supervisor, when there is none.</summary>
		public Result Load()
		{
			lock (CDRData.SyncRoot)
			{
				DataRow row = CDRData.Find("Employee", (UserName ?? "").Trim());
				m_Employee.IsSupervisor = row != null && (bool)row["IsSupervisor"];
				return row == null ? Result.NoDataFound : Result.Success;
			}
		}
	}

	[Serializable()]
	public class SupervisorApproval : CDRComponent, ISupervisorApproval
	{
		private SupervisorUser m_Supervisor = new SupervisorUser();

		public ISupervisorUser Supervisor { get { return m_Supervisor; } }
		public IProjectApplication ProjectApplication { get; set; }
		public string Comments { get; set; } = "";

		/// <summary>The supervisor's user name, or "" when there is no approval.</summary>
		internal static string UserNameOf(ISupervisorApproval approval)
		{
			return approval == null ? "" : approval.Supervisor.UserName ?? "";
		}
	}
}
