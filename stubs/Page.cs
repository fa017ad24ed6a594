// Stand-in for the maker's page base (Welririx.UI.Web.Controls.Page): attaches the top applet
// to the page, runs InitialLoad on a first request and the named handler on a post, binds
// controls to components, and renders the messages, the form and its controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page, IRequiresSessionState
	{
		private AppletStack m_Stack;
		private ChildVisualApplet m_Applet;
		private string m_Redirect;
		private string m_File;

		public Page()
		{
			Messages = new List<string>();
			ValidationMessages = new Hashtable();
			InvalidControls = new List<string>();
		}

		public string HeaderTitle { get; set; }
		internal List<string> Messages { get; private set; }
		internal Hashtable ValidationMessages { get; private set; }
		internal List<string> InvalidControls { get; private set; }

		internal void AttachStack(AppletStack stack)
		{
			m_Stack = stack;
		}

		/// <summary>Queues a command for the next page that the applets render.</summary>
		public Result AddCommand(Command command)
		{
			m_Stack.PendingCommands.Add(command);
			return Result.Success;
		}

		#region Control tree
		private IEnumerable<Control> All(Control root)
		{
			foreach (Control c in root.Controls)
			{
				yield return c;
				foreach (Control d in All(c)) yield return d;
			}
		}

		internal Control FindAny(string id)
		{
			return All(this).FirstOrDefault(c => c.ID != null && (c.ID == id || c.ClientID == id));
		}

		internal void LoadSwappedControl(string containerId, string path)
		{
			Control container = FindAny(containerId);
			if (container == null) return;
			container.Controls.Clear();
			Control uc = LoadControl(path);
			uc.ID = "ucSwap";
			container.Controls.Add(uc);
		}
		#endregion

		#region Binding
		/// <summary>Shows the components' values in the bound controls; grids only when asked, as they hold a selection.</summary>
		internal void FillBoundControls(ChildVisualApplet applet, bool grids)
		{
			foreach (Control c in All(this).ToList())
			{
				IInput input = c as IInput;
				Label label = c as Label;
				Grid grid = c as Grid;
				if (input != null && !string.IsNullOrEmpty(input.Bind)) input.Value = applet.GetBound(input.Bind);
				if (label != null && !string.IsNullOrEmpty(label.Bind)) label.Text = Converter.CastToString(applet.GetBound(label.Bind));
				if (grids && grid != null && !string.IsNullOrEmpty(grid.Bind))
				{
					System.Data.DataTable table = applet.GetBound(grid.Bind) as System.Data.DataTable;
					if (table != null) grid.AddData(table);
				}
			}
		}
		#endregion

		#region Page state between requests
		private class PageState
		{
			public HashSet<string> Present = new HashSet<string>();
			public HashSet<string> Hidden = new HashSet<string>();
			public HashSet<string> Disabled = new HashSet<string>();
			public Dictionary<string, List<string>> Items = new Dictionary<string, List<string>>();
			public Dictionary<string, GridState> Grids = new Dictionary<string, GridState>();
			public Dictionary<string, object> Unposted = new Dictionary<string, object>();
		}

		private void SaveState()
		{
			PageState s = new PageState();
			foreach (Control c in All(this).Where(c => c.ID != null))
			{
				s.Present.Add(c.ClientID);
				if (!c.Visible) s.Hidden.Add(c.ClientID);
				if ((c is IInput && !((IInput)c).Enabled) || (c is Button && !((Button)c).Enabled)) s.Disabled.Add(c.ClientID);
				if (c is DropDownBox) s.Items[c.ClientID] = ((DropDownBox)c).Items.Select(i => i.Value).ToList();
				if (c is Grid) s.Grids[c.ClientID] = ((Grid)c).State;
				if (c is InputControl && (((InputControl)c).ReadOnly || !((InputControl)c).Enabled)) s.Unposted[c.ClientID] = ((InputControl)c).Value;
			}
			m_Applet.PageStates[m_File] = s;
		}

		private void RestoreState()
		{
			PageState s = m_Applet.PageStates[m_File] as PageState;
			if (s == null) return;
			foreach (Control c in All(this).Where(c => c.ID != null).ToList())
			{
				if (!s.Present.Contains(c.ClientID))
				{
					c.Parent.Controls.Remove(c);
					continue;
				}
				c.Visible = !s.Hidden.Contains(c.ClientID);
				if (c is IInput) ((IInput)c).Enabled = !s.Disabled.Contains(c.ClientID);
				if (c is Button) ((Button)c).Enabled = !s.Disabled.Contains(c.ClientID);
				List<string> items;
				if (c is DropDownBox && s.Items.TryGetValue(c.ClientID, out items))
				{
					foreach (DropDownItem i in ((DropDownBox)c).Items.Where(i => !items.Contains(i.Value)).ToList()) c.Controls.Remove(i);
				}
				GridState g;
				if (c is Grid && s.Grids.TryGetValue(c.ClientID, out g)) ((Grid)c).State = g;
				object text;
				if (c is InputControl && s.Unposted.TryGetValue(c.ClientID, out text)) ((InputControl)c).Value = text;
			}
		}
		#endregion

		#region Request
		/// <summary>Runs after the page's own Load.</summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			m_File = Path.GetFileName(Request.FilePath);
			m_Stack = AppletStack.FromSession(Session);
			m_Applet = m_Stack == null ? null : m_Stack.Top;
			if (m_Applet == null || !string.Equals(Path.GetFileName(m_Applet.CurrentUrl), m_File, StringComparison.OrdinalIgnoreCase))
			{
				m_Stack = null;
				m_Applet = null;
				return;
			}
			foreach (KeyValuePair<string, string> swap in m_Applet.Swaps.Where(s => s.Key.StartsWith(m_File + "|")).ToList())
			{
				LoadSwappedControl(swap.Key.Substring(m_File.Length + 1), swap.Value);
			}
			string url = m_Applet.CurrentUrl;
			Hashtable values = new Hashtable();
			bool post = Request.HttpMethod == "POST";
			if (post)
			{
				RestoreState();
				ReadPosted(values);
			}
			m_Stack.Attach(this, values);
			if (!post)
			{
				m_Stack.Load();
			}
			else
			{
				RunPostedEvent();
			}
			ChildVisualApplet top = m_Stack.Top;
			if (top != m_Applet || top.CurrentUrl != url)
			{
				m_Redirect = top == null ? "~/Start.axd" : top.CurrentUrl;
				Response.Redirect(m_Redirect, false);
				Context.ApplicationInstance.CompleteRequest();
			}
		}

		private void ReadPosted(Hashtable values)
		{
			foreach (Control c in All(this).ToList())
			{
				IInput input = c as IInput;
				Grid grid = c as Grid;
				if (input != null && c.Visible && input.Enabled && (Request.Form[c.ClientID] != null || Request.Form[c.ClientID + "$present"] != null))
				{
					object v;
					if (input.ReadPosted(Request, out v))
					{
						values[c.ClientID] = v;
						input.Value = v;
						if (!string.IsNullOrEmpty(input.Bind) && !(c is InputControl && ((InputControl)c).ReadOnly)) m_Applet.SetBound(input.Bind, v);
					}
					else
					{
						InvalidControls.Add(c.ID);
						ValidationMessages[c.ID] = "Invalid value";
						((EditBox)c).Text = Request.Form[c.ClientID];
					}
				}
				if (grid != null && Request.Form[c.ClientID + "$present"] != null)
				{
					GridState s = grid.State;
					s.SelectedRows.Clear();
					foreach (string i in (Request.Form.GetValues(c.ClientID + "$row") ?? new string[0])) { int row; if (int.TryParse(i, out row)) s.SelectRow(row); }
					values[c.ClientID] = s;
				}
			}
		}

		/// <summary>The handler of the control that posted: a button, a change, or a search button.</summary>
		private void RunPostedEvent()
		{
			string src = Request.Form["__src"] ?? Request.Form["__evt"] ?? "";
			bool popup = src.EndsWith(":popup");
			Control c = FindAny(popup ? src.Substring(0, src.Length - 6) : src);
			if (c == null) return;
			string handler = null;
			if (popup) handler = ((EditBox)c).PopupEvent;
			else if (c is IInput) handler = ((IInput)c).Event;
			else if (c is Grid) handler = ((Grid)c).Event;
			else if (c is Button)
			{
				Button b = (Button)c;
				handler = b.Event;
				if (string.IsNullOrEmpty(handler) && b.Predefined == Button.PredefinedButtons.Close)
				{
					m_Applet.Close();
					return;
				}
			}
			if (!string.IsNullOrEmpty(handler)) m_Stack.Post(c.ID, handler);
		}

		/// <summary>Refreshes the bound controls, then applies what waits for the page.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (m_Redirect != null || m_Stack == null) return;
			FillBoundControls(m_Applet, false);
			foreach (KeyValuePair<string, object> v in m_Stack.PendingValues.ToList())
			{
				Control c = FindAny(v.Key);
				if (c == null) continue;
				if (c is IInput) ((IInput)c).Value = v.Value;
				if (c is Label) ((Label)c).Text = Converter.CastToString(v.Value);
				m_Stack.PendingValues.Remove(v);
			}
			foreach (Command c in m_Stack.PendingCommands) c.Apply(this);
			m_Stack.PendingCommands.Clear();
			Messages.AddRange(m_Stack.Messages);
			m_Stack.Messages.Clear();
			foreach (DictionaryEntry v in m_Stack.ValidationMessages) ValidationMessages[v.Key] = v.Value;
			m_Stack.ValidationMessages.Clear();
			SaveState();
		}

		protected override void Render(HtmlTextWriter w)
		{
			if (m_Redirect != null) return;
			w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>" + HttpUtility.HtmlEncode(HeaderTitle) + "</title>"
				+ "<style>body{font-family:sans-serif;margin:1em}.field{margin:.3em 0}label{display:inline-block;min-width:12em}.err{color:#b00}"
				+ ".msg{background:#ffd;border:1px solid #cc8;padding:.4em}table.grid{border-collapse:collapse}.grid td,.grid th{border:1px solid #aaa;padding:.2em .5em}</style>"
				+ "<script>function wxPost(id){var f=document.forms[0];f.__evt.value=id;f.submit();}</script></head><body>");
			w.Write("<h1>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h1>");
			foreach (string m in Messages) w.Write("<p class=\"msg\">" + HttpUtility.HtmlEncode(m).Replace("\n", "<br/>") + "</p>");
			w.Write("<form method=\"post\" action=\"" + HttpUtility.HtmlAttributeEncode(Request.RawUrl) + "\"><input type=\"hidden\" name=\"__evt\" value=\"\"/>");
			RenderChildren(w);
			w.Write("</form><p><a href=\"" + VirtualPathUtility.ToAbsolute("~/Start.axd") + "\">Start</a></p></body></html>");
		}
		#endregion
	}
}
