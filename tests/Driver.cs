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

		public Driver(string applet, int key, IUser user = null)
		{
			CDRData.Reload();
			Stack = new AppletStack(user ?? User.FromSettings());
			Stack.Attach(new Page(), new Hashtable(), null);
			Result r = Stack.Open("Welririx.CDR.Project." + applet, key);
			Assert.True(r.IsSuccess, r.Message);
			Load();
		}

		public ChildVisualApplet Top { get { return Stack.Top; } }

		public string PageFile { get { return Top == null ? null : Path.GetFileName(Top.CurrentUrl); } }

		/// <summary>A first request of the top applet's page.</summary>
		public Result Load()
		{
			Stack.Attach(new Page(), new Hashtable(), null);
			return Stack.Load();
		}

		/// <summary>Posts control values (ID, value, ID, value...) to the handler; then a first load when the applet moved to another page.</summary>
		public Result Post(string handler, params object[] values)
		{
			var posted = new Hashtable();
			for (int i = 0; i < values.Length; i += 2)
			{
				posted[values[i]] = values[i + 1];
			}
			ChildVisualApplet before = Top;
			string url = before.CurrentUrl;
			Stack.Attach(new Page(), posted, null);
			Result r = Stack.Post(null, handler);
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
