using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web.Hosting;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR
{
	/// <summary>
	/// The CDR data: App_Data/CDR.xml, a DataSet file with its schema inline, read once per process
	/// into one shared DataSet. The components read and change its rows while they hold SyncRoot;
	/// changes live in memory only and are never written back.
	/// </summary>
	public static class CDRData
	{
		// Payment statuses kept in FeePayment.PaymentStatus.
		public const string Awaiting = "Awaiting";
		public const string Paid = "Paid";
		public const string Reversed = "Reversed";
		public const string Voided = "Voided";

		internal delegate void RowReader(DataRow row);

		internal static readonly object SyncRoot = new object();
		private static DataSet s_Data;

		/// <summary>The shared DataSet, read from the file on first use.</summary>
		public static DataSet Data
		{
			get
			{
				lock (SyncRoot)
				{
					if (s_Data == null)
					{
						s_Data = Read();
					}
					return s_Data;
				}
			}
		}

		public static string FilePath
		{
			get
			{
				if (HostingEnvironment.IsHosted)
				{
					return HostingEnvironment.MapPath("~/App_Data/CDR.xml");
				}
				return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "CDR.xml");
			}
		}

		/// <summary>Reads the file again, dropping every change made since it was read.</summary>
		public static void Reload()
		{
			lock (SyncRoot)
			{
				s_Data = Read();
			}
		}

		private static DataSet Read()
		{
			DataSet ds = new DataSet();
			ds.ReadXml(FilePath, XmlReadMode.ReadSchema);
			return ds;
		}

		internal static DataTable Table(string name)
		{
			return Data.Tables[name];
		}

		/// <summary>The row of that primary key, or null.</summary>
		internal static DataRow Find(string table, object key)
		{
			return Table(table).Rows.Find(key);
		}

		/// <summary>The row of that primary key; fails with "There is no {what} with key {key}" when none.</summary>
		internal static Result Find(string table, object key, string what, out DataRow row)
		{
			row = Find(table, key);
			return row != null ? Result.Success : Result.Failure(FeeResult.NotFound, "There is no " + what + " with key " + key);
		}

		/// <summary>Hands the row of that primary key to the reader while holding SyncRoot; fails as Find when none.</summary>
		internal static Result Load(string table, object key, string what, RowReader read)
		{
			lock (SyncRoot)
			{
				DataRow row;
				Result r = Find(table, key, what, out row);
				if (r.IsSuccess)
				{
					read(row);
				}
				return r;
			}
		}

		/// <summary>The fee rows that the payment pays, each with the amount that it pays.</summary>
		internal static List<KeyValuePair<DataRow, decimal>> FeesPaidBy(int paymentKey)
		{
			List<KeyValuePair<DataRow, decimal>> fees = new List<KeyValuePair<DataRow, decimal>>();
			foreach (DataRow detail in Select("FeePaymentDetail", "PaymentKey = " + paymentKey))
			{
				DataRow fee = Find("Fee", detail["ApplicationFeeKey"]);
				if (fee != null)
				{
					fees.Add(new KeyValuePair<DataRow, decimal>(fee, (decimal)detail["Amount"]));
				}
			}
			return fees;
		}

		/// <summary>The row of that key when it belongs to that project application, else null.</summary>
		internal static DataRow FindOf(string table, object key, int applicationKey)
		{
			DataRow row = Find(table, key);
			if (row == null || applicationKey <= 1 || (int)row["ProjectApplicationKey"] != applicationKey)
			{
				return null;
			}
			return row;
		}

		/// <summary>The first row whose text column equals the value, ignoring case; null when none.</summary>
		internal static DataRow FindText(string table, string column, string value)
		{
			foreach (DataRow row in Table(table).Rows)
			{
				if (string.Equals((string)row[column], value, StringComparison.OrdinalIgnoreCase))
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// The rows of those keys when each belongs to that application and is accepted (when accept
		/// is given); null when one is not.
		/// </summary>
		internal static List<DataRow> FindAllOf(string table, ICollection keys, int applicationKey, Predicate<DataRow> accept)
		{
			List<DataRow> rows = new List<DataRow>();
			foreach (object key in keys)
			{
				DataRow row = FindOf(table, Convert.ToInt32(key), applicationKey);
				if (row == null || (accept != null && !accept(row)))
				{
					return null;
				}
				rows.Add(row);
			}
			return rows;
		}

		/// <summary>The rows matching the filter (DataTable.Select syntax), in key order.</summary>
		internal static DataRow[] Select(string table, string filter)
		{
			DataTable t = Table(table);
			return t.Select(filter, t.PrimaryKey[0].ColumnName);
		}

		/// <summary>One more than the highest key of the table, and above 1.</summary>
		internal static int NewKey(string table)
		{
			DataTable t = Table(table);
			string column = t.PrimaryKey[0].ColumnName;
			int max = 1;
			foreach (DataRow row in t.Rows)
			{
				max = Math.Max(max, (int)row[column]);
			}
			return max + 1;
		}

		internal static string GroupCode(object feeGroupKey)
		{
			DataRow row = Find("FeeGroup", feeGroupKey);
			return row == null ? "" : (string)row["Code"];
		}

		/// <summary>First, middle initial and last name of a contact row: "Ann B. Lee", "John Smith".</summary>
		internal static string FullName(DataRow contact)
		{
			string middle = (string)contact["MiddleName"];
			return contact["FirstName"] + " " + (middle.Length > 0 ? middle + ". " : "") + contact["LastName"];
		}

		/// <summary>Adds columns given as name, type pairs.</summary>
		internal static T Columns<T>(T target, params object[] namesAndTypes) where T : DataTable
		{
			for (int i = 0; i + 1 < namesAndTypes.Length; i += 2)
			{
				target.Columns.Add((string)namesAndTypes[i], (Type)namesAndTypes[i + 1]);
			}
			return target;
		}

		/// <summary>Copies those columns of the rows, typed as in the source table, into the target.</summary>
		internal static T Copy<T>(T target, string table, IEnumerable<DataRow> rows, params string[] columns) where T : DataTable
		{
			DataTable source = Table(table);
			foreach (string column in columns)
			{
				target.Columns.Add(column, source.Columns[column].DataType);
			}
			foreach (DataRow row in rows)
			{
				DataRow copy = target.NewRow();
				foreach (string column in columns)
				{
					copy[column] = row[column];
				}
				target.Rows.Add(copy);
			}
			return target;
		}

		internal static DataSetPager Pager(DataTablePager table)
		{
			DataSetPager pager = new DataSetPager();
			pager.Tables.Add(table);
			return pager;
		}

		/// <summary>
		/// Records a fee transaction row with the reason, authorization and comments of the
		/// transaction (which may be null); the caller fills the fee, payment, target and
		/// supervisor columns that apply.
		/// </summary>
		internal static DataRow AddTransaction(string type, int applicationKey, decimal amount, IFeeTransaction transaction, IUser user)
		{
			DataTable t = Table("FeeTransaction");
			DataRow row = t.NewRow();
			row["FeeTransactionKey"] = NewKey("FeeTransaction");
			row["TransactionType"] = type;
			row["ProjectApplicationKey"] = applicationKey;
			row["Amount"] = amount;
			if (transaction != null)
			{
				row["AdjustmentReason"] = transaction.AdjustmentReason ?? "";
				row["Authorization"] = transaction.Authorization ?? "";
				row["Comments"] = transaction.Comments ?? "";
			}
			row["UserName"] = user.UserName;
			row["TransactionDateTime"] = ServerApplication.GetDateNow();
			t.Rows.Add(row);
			return row;
		}
	}
}
