using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.CDR.Project.Tests
{
	/// <summary>
	/// Drives an applet as the page does: opens it with a key from the seed data, runs its first
	/// load, writes bound values, and posts control values to a handler.
	/// </summary>
	internal class Driver
	{
		public readonly AppletStack Stack;
		/// <summary>The page of each request; a test gives it the controls that an applet looks up.</summary>
		public Func<Page> NewPage = () => new Page();

		public Driver(string applet, int key, IUser user = null, Func<Page> newPage = null)
		{
			CDRData.Reload();
			NewPage = newPage ?? NewPage;
			Stack = new AppletStack(user ?? User.FromSettings());
			Stack.Attach(NewPage(), new Hashtable());
			Result r = Stack.Open("Welririx.CDR.Project." + applet, key);
			Assert.True(r.IsSuccess, r.Message);
			Load();
		}

		public ChildVisualApplet Top { get { return Stack.Top; } }

		public string PageFile { get { return Top == null ? null : Path.GetFileName(Top.CurrentUrl); } }

		/// <summary>A first request of the top applet's page.</summary>
		public Result Load()
		{
			Stack.Attach(NewPage(), new Hashtable());
			return Stack.Load();
		}

		/// <summary>Writes a posted value of a bound control into the components.</summary>
		public void Bind(string bind, object value)
		{
			Top.SetBound(bind, value);
		}

		public Result Post(string handler, params object[] values)
		{
			return PostFrom(null, handler, values);
		}

		/// <summary>Posts control values (ID, value, ID, value...) to the handler raised by the source control; then a first load when the applet moved to another page.</summary>
		public Result PostFrom(string source, string handler, params object[] values)
		{
			var posted = new Hashtable();
			for (int i = 0; i < values.Length; i += 2)
			{
				posted[values[i]] = values[i + 1];
			}
			ChildVisualApplet before = Top;
			string url = before.CurrentUrl;
			Stack.Attach(NewPage(), posted);
			Result r = Stack.Post(source, handler);
			if (Top != null && (Top != before || Top.CurrentUrl != url))
			{
				Load();
			}
			return r;
		}

		/// <summary>What the pages showed: messages, validation messages and page-level messages.</summary>
		public string Shown
		{
			get
			{
				return string.Join("|", Stack.Messages.Concat(Stack.ValidationMessages.Values.Cast<string>())
					.Concat(Stack.PendingCommands.Select(c => c.ToString())));
			}
		}

		public static IProjectApplication App(int key)
		{
			var app = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, User.FromSettings());
			app.ProjectApplicationKey = key;
			Assert.True(app.LoadByKey().IsSuccess);
			return app;
		}

		public static IFee Fee(int key)
		{
			var fee = (IFee)ServerApplication.NewComponent("Welririx.CDR.Fee", null, User.FromSettings());
			fee.ApplicationFeeKey = key;
			Assert.True(fee.LoadByKey().IsSuccess);
			return fee;
		}

		public static IFeePayment Payment(int key)
		{
			var payment = (IFeePayment)ServerApplication.NewComponent("Welririx.CDR.FeePayment", null, User.FromSettings());
			payment.PaymentKey = key;
			Assert.True(payment.LoadByKey().IsSuccess);
			return payment;
		}

		/// <summary>A user granted the CDR project paths but the one right named.</summary>
		public static IUser UserWithout(string right)
		{
			string type = "CDR/Project/Application Types/COMM/Application/View Application/View Fees/";
			string status = "CDR/Project/Status Codes/Application/View Application/View Fees/";
			string[] rights = { "Waive Fees", "Hide Fees" };
			return new User("clerk", rights.Where(r => r != right).SelectMany(r => new[] { type + r, status + r }));
		}

		/// <summary>The value that the applet set on a control for the page to show.</summary>
		public object Shows(string controlId)
		{
			return Stack.PendingValues.Where(v => v.Key == controlId).Select(v => v.Value).LastOrDefault();
		}

		/// <summary>A grid's state over the table, columns given as bind=data column, with the rows whose key column holds the keys selected.</summary>
		public static GridState Grid(DataTable table, string keyColumn, IEnumerable<object> keys, params string[] columns)
		{
			var state = new GridState { KeyColumn = keyColumn };
			foreach (string c in columns)
			{
				string[] parts = c.Split('=');
				state.Columns.Add(new GridColumn { ID = "gc" + state.Columns.Count, Bind = parts[0], InternalColumnID = parts.Length > 1 ? parts[1] : null });
			}
			state.AddData(table);
			List<string> wanted = keys.Select(k => k.ToString()).ToList();
			for (int i = 0; i < table.Rows.Count; i++)
			{
				if (wanted.Contains(table.Rows[i][keyColumn].ToString()))
				{
					state.SelectRow(i);
				}
			}
			return state;
		}
	}
}
