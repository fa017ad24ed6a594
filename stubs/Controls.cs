// Stand-in for the maker's web controls (Welririx.UI.Web.Controls): the controls that the pages
// declare, grid state, the Cmd... commands, and the page that runs the top applet. They render
// plain HTML inputs named by ClientID; Page.cs reads them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	#region Commands
	/// <summary>A change to a control, applied when the page renders.</summary>
	public abstract class Command
	{
		internal abstract void Apply(Page page);
	}

	public class CmdSetPageLevelMsg : Command
	{
		private readonly string m_Message;

		public CmdSetPageLevelMsg(string controlId, string message, bool isInformation)
		{
			m_Message = message;
		}

		internal override void Apply(Page page)
		{
			page.Messages.Add(m_Message);
		}

		public override string ToString()
		{
			return m_Message;
		}
	}

	public class CmdRemoveDropDownSelection : Command
	{
		private readonly string m_Id;
		private readonly string m_Text;

		public CmdRemoveDropDownSelection(string dropDownId, string text)
		{
			m_Id = dropDownId;
			m_Text = text;
		}

		internal override void Apply(Page page)
		{
			DropDownBox dd = page.FindAny(m_Id) as DropDownBox;
			if (dd != null)
			{
				foreach (DropDownItem item in dd.Items.Where(i => i.Text == m_Text).ToList())
				{
					dd.Controls.Remove(item);
				}
			}
		}
	}

	/// <summary>Sets an attribute of a control: Enabled, or its text ("TextValueNoFire").</summary>
	public class CmdSetControlAttribute : Command
	{
		private readonly string m_Id;
		private readonly string m_Attribute;
		private readonly object m_Value;

		public CmdSetControlAttribute(string controlId, string attribute, object value)
		{
			m_Id = controlId;
			m_Attribute = attribute;
			m_Value = value;
		}

		internal override void Apply(Page page)
		{
			Control c = page.FindAny(m_Id);
			if (c == null) return;
			if (m_Attribute == "Enabled")
			{
				((IInput)c).Enabled = (bool)m_Value;
			}
			else
			{
				((IInput)c).Value = m_Value;
			}
		}
	}

	public class CmdSetInternalButtonDisabled : Command
	{
		private readonly string m_Id;
		private readonly bool m_Disabled;

		public CmdSetInternalButtonDisabled(string buttonId, bool disabled)
		{
			m_Id = buttonId;
			m_Disabled = disabled;
		}

		internal override void Apply(Page page)
		{
			Button b = page.FindAny(m_Id) as Button;
			if (b != null) b.Enabled = !m_Disabled;
		}
	}
	#endregion

	/// <summary>A control whose value is posted, bound and set.</summary>
	public interface IInput
	{
		string Bind { get; }
		string Event { get; }
		bool Enabled { get; set; }
		object Value { get; set; }
		/// <summary>Reads the posted form; false when the text is not of the control's type.</summary>
		bool ReadPosted(HttpRequest request, out object value);
	}

	public abstract class InputControl : Control, IInput
	{
		protected InputControl()
		{
			Enabled = true;
		}

		public string Bind { get; set; }
		public string Event { get; set; }
		public string Label { get; set; }
		public bool Enabled { get; set; }
		public bool ReadOnly { get; set; }
		public abstract object Value { get; set; }
		public abstract bool ReadPosted(HttpRequest request, out object value);

		internal string ValidationMessage
		{
			get { return Page is Page ? (string)((Page)Page).ValidationMessages[ID] : null; }
		}

		protected string Attributes()
		{
			string a = " id=\"" + ClientID + "\" name=\"" + ClientID + "\"";
			if (!Enabled || ReadOnly) a += " disabled";
			if (!string.IsNullOrEmpty(Event)) a += " onchange=\"wxPost('" + ClientID + "')\"";
			return a;
		}

		protected void RenderLabel(HtmlTextWriter w)
		{
			w.Write("<div class=\"field\"><label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Label ?? ID) + "</label> ");
		}

		protected void RenderEnd(HtmlTextWriter w)
		{
			string msg = ValidationMessage;
			if (!string.IsNullOrEmpty(msg)) w.Write(" <span class=\"err\">" + HttpUtility.HtmlEncode(msg) + "</span>");
			w.Write("</div>");
		}
	}

	public class EditBox : InputControl
	{
		/// <summary>String or Decimal: the type of its posted value.</summary>
		public string DataType { get; set; }
		/// <summary>A search button beside the box raises this handler with SourceID the box's ID.</summary>
		public string PopupEvent { get; set; }
		public bool Password { get; set; }
		public string Text { get; set; }

		public override object Value
		{
			get { return Text; }
			set { Text = Welririx.Core.Converter.CastToString(value); }
		}

		public override bool ReadPosted(HttpRequest request, out object value)
		{
			string s = (request.Form[ClientID] ?? "").Trim();
			value = s;
			if (DataType == null || DataType == "String") return true;
			value = null;
			if (s.Length == 0) return true;
			decimal d;
			if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return false;
			value = d;
			return true;
		}

		protected override void Render(HtmlTextWriter w)
		{
			RenderLabel(w);
			w.Write("<input type=\"" + (Password ? "password" : "text") + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Password ? "" : Text) + "\"" + Attributes() + "/>");
			if (!string.IsNullOrEmpty(PopupEvent))
			{
				w.Write("<button type=\"submit\" name=\"__src\" value=\"" + ClientID + ":popup\">...</button>");
			}
			RenderEnd(w);
		}
	}

	public class HTMLComments : EditBox
	{
		protected override void Render(HtmlTextWriter w)
		{
			RenderLabel(w);
			w.Write("<textarea rows=\"4\" cols=\"60\"" + Attributes() + ">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
			RenderEnd(w);
		}
	}

	public class CheckBox : InputControl
	{
		public bool Checked { get; set; }

		public override object Value
		{
			get { return Checked; }
			set { Checked = Convert.ToBoolean(value); }
		}

		public override bool ReadPosted(HttpRequest request, out object value)
		{
			value = request.Form[ClientID] != null;
			return true;
		}

		protected override void Render(HtmlTextWriter w)
		{
			RenderLabel(w);
			w.Write("<input type=\"hidden\" name=\"" + ClientID + "$present\" value=\"1\"/><input type=\"checkbox\" value=\"on\"" + (Checked ? " checked" : "") + Attributes() + "/>");
			RenderEnd(w);
		}
	}

	[ParseChildren(false)]
	public class DropDownBox : InputControl
	{
		public string SelectedValue { get; set; }

		public IEnumerable<DropDownItem> Items
		{
			get { return Controls.OfType<DropDownItem>(); }
		}

		public override object Value
		{
			get { return SelectedValue; }
			set { SelectedValue = Welririx.Core.Converter.CastToString(value); }
		}

		public override bool ReadPosted(HttpRequest request, out object value)
		{
			value = request.Form[ClientID] ?? "";
			return true;
		}

		protected override void Render(HtmlTextWriter w)
		{
			RenderLabel(w);
			w.Write("<select" + Attributes() + ">");
			foreach (DropDownItem i in Items)
			{
				w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(i.Value) + "\"" + (i.Value == SelectedValue ? " selected" : "") + ">" + HttpUtility.HtmlEncode(i.Text) + "</option>");
			}
			w.Write("</select>");
			RenderEnd(w);
		}
	}

	public class DropDownItem : Control
	{
		public string Value { get; set; }
		public string Text { get; set; }
	}

	public class Label : Control
	{
		public string Text { get; set; }
		public string Bind { get; set; }
		public string Caption { get; set; }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<div class=\"field\">" + (Caption == null ? "" : "<b>" + HttpUtility.HtmlEncode(Caption) + "</b> ") + "<span id=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Text ?? "").Replace("\n", "<br/>") + "</span></div>");
		}
	}

	public class TextButton : System.Web.UI.WebControls.WebControl
	{
		public string Text { get; set; }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<p id=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Text ?? "").Replace("\n", "<br/>") + "</p>");
		}
	}

	[ParseChildren(false)]
	public class GroupBox : Control
	{
		public string Text { get; set; }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<fieldset id=\"" + ClientID + "\"><legend>" + HttpUtility.HtmlEncode(Text) + "</legend>");
			RenderChildren(w);
			w.Write("</fieldset>");
		}
	}

	[ParseChildren(false)]
	public class UserControlContainer : Control
	{
	}

	[ParseChildren(false)]
	public class NavigationBar : Control
	{
		public ButtonCollection Items
		{
			get { return new ButtonCollection(this); }
		}

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<div class=\"nav\" id=\"" + ClientID + "\">");
			RenderChildren(w);
			w.Write("</div>");
		}
	}

	public class ButtonCollection : IEnumerable
	{
		private readonly NavigationBar m_Bar;

		internal ButtonCollection(NavigationBar bar)
		{
			m_Bar = bar;
		}

		private List<Button> Buttons
		{
			get { return m_Bar.Controls.OfType<Button>().ToList(); }
		}

		public int FindButton(Button.PredefinedButtons predefined)
		{
			return Buttons.FindIndex(b => b.Predefined == predefined);
		}

		public void RemoveAt(int index)
		{
			m_Bar.Controls.Remove(Buttons[index]);
		}

		public void Remove(Button button)
		{
			m_Bar.Controls.Remove(button);
		}

		public IEnumerator GetEnumerator()
		{
			return Buttons.GetEnumerator();
		}
	}

	public class Button : Control
	{
		public enum PredefinedButtons
		{
			None,
			Close,
			Custom
		}

		public Button()
		{
			Enabled = true;
		}

		public string Text { get; set; }
		/// <summary>The applet handler that the button raises.</summary>
		public string Event { get; set; }
		public PredefinedButtons Predefined { get; set; }
		public bool Enabled { get; set; }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<button type=\"submit\" name=\"__src\" id=\"" + ClientID + "\" value=\"" + ClientID + "\"" + (Enabled ? "" : " disabled") + ">" + HttpUtility.HtmlEncode(Text ?? Predefined.ToString()) + "</button> ");
		}
	}

	#region Grid
	public class GridColumn : Control
	{
		public string Bind { get; set; }
		public string InternalColumnID { get; set; }
		public string Header { get; set; }

		/// <summary>The data column that the column shows.</summary>
		public string DataColumn
		{
			get { return string.IsNullOrEmpty(InternalColumnID) ? Bind : InternalColumnID; }
		}
	}

	/// <summary>A grid's columns, rows and selection, kept between the requests of its page.</summary>
	public class GridState
	{
		public GridState()
		{
			Columns = new List<GridColumn>();
			SelectedRows = new List<GridRow>();
			Data = new DataTable();
		}

		public class GridCell
		{
			public GridColumn Column { get; internal set; }
			public object Value { get; internal set; }
		}

		public class GridRow
		{
			public GridRow()
			{
				Cells = new List<GridCell>();
			}

			public int Index { get; internal set; }
			public List<GridCell> Cells { get; private set; }
		}

		public List<GridColumn> Columns { get; private set; }
		public DataTable Data { get; private set; }
		public List<GridRow> SelectedRows { get; private set; }
		/// <summary>The data column whose value is SelectedKey.</summary>
		public string KeyColumn { get; set; }

		public object SelectedKey
		{
			get
			{
				if (SelectedRows.Count == 0 || string.IsNullOrEmpty(KeyColumn) || !Data.Columns.Contains(KeyColumn)) return null;
				return Data.Rows[SelectedRows[0].Index][KeyColumn];
			}
		}

		public void AddData(DataTable table)
		{
			AddData(table, false);
		}

		/// <summary>Shows the rows of the table instead of the current ones.</summary>
		public void AddData(DataTable table, bool append)
		{
			Data = table.Copy();
			SelectedRows.Clear();
		}

		public object CellValue(int row, GridColumn column)
		{
			string c = column.DataColumn;
			return c != null && Data.Columns.Contains(c) ? Data.Rows[row][c] : null;
		}

		public void SelectRow(int index)
		{
			if (index < 0 || index >= Data.Rows.Count || SelectedRows.Any(r => r.Index == index)) return;
			GridRow row = new GridRow { Index = index };
			foreach (GridColumn c in Columns)
			{
				row.Cells.Add(new GridCell { Column = c, Value = CellValue(index, c) });
			}
			SelectedRows.Add(row);
		}
	}

	[ParseChildren(false)]
	public class Grid : Control
	{
		private GridState m_State;

		public string Bind { get; set; }
		/// <summary>Raised when the selection changes.</summary>
		public string Event { get; set; }
		public bool Multiple { get; set; }
		public string KeyColumn { get; set; }

		public GridState State
		{
			get
			{
				if (m_State == null)
				{
					m_State = new GridState { KeyColumn = KeyColumn };
					m_State.Columns.AddRange(Controls.OfType<GridColumn>());
				}
				if (KeyColumn != null) m_State.KeyColumn = KeyColumn;
				return m_State;
			}
			set { m_State = value; }
		}

		public void AddData(DataTable table)
		{
			State.AddData(table);
		}

		public void AddData(DataTable table, bool append)
		{
			State.AddData(table, append);
		}

		protected override void Render(HtmlTextWriter w)
		{
			GridState s = State;
			List<GridColumn> cols = s.Columns.Where(c => c.Visible).ToList();
			string change = string.IsNullOrEmpty(Event) ? "" : " onchange=\"wxPost('" + ClientID + "')\"";
			w.Write("<table class=\"grid\" id=\"" + ClientID + "\"><tr><th></th>");
			foreach (GridColumn c in cols) w.Write("<th>" + HttpUtility.HtmlEncode(c.Header ?? c.ID) + "</th>");
			w.Write("</tr>");
			for (int i = 0; i < s.Data.Rows.Count; i++)
			{
				bool sel = s.SelectedRows.Any(r => r.Index == i);
				w.Write("<tr><td><input type=\"" + (Multiple ? "checkbox" : "radio") + "\" name=\"" + ClientID + "$row\" value=\"" + i + "\"" + (sel ? " checked" : "") + change + "/></td>");
				foreach (GridColumn c in cols) w.Write("<td>" + HttpUtility.HtmlEncode(Welririx.Core.Converter.CastToString(s.CellValue(i, c))) + "</td>");
				w.Write("</tr>");
			}
			w.Write("</table><input type=\"hidden\" name=\"" + ClientID + "$present\" value=\"1\"/>");
		}
	}
	#endregion
}
