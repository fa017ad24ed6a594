// Stand-in for the platform's main window: Start.axd lists the applets and opens one with a key;
// Search.axd is the page of the generic search window.
using System;
using System.Web;
using System.Web.SessionState;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public class StartHandler : IHttpHandler, IRequiresSessionState
	{
		public bool IsReusable { get { return true; } }

		public void ProcessRequest(HttpContext context)
		{
			HttpRequest req = context.Request;
			string message = "";
			if (req.HttpMethod == "POST")
			{
				AppletStack stack = new AppletStack(User.FromSettings());
				context.Session[AppletStack.SessionKey] = stack;
				int key;
				int.TryParse(req.Form["key"], out key);
				stack.Attach(new Page(), null);
				Result r = stack.Open(req.Form["applet"], key);
				if (stack.Top != null && stack.Top.CurrentUrl != null)
				{
					context.Response.Redirect(VirtualPathUtility.ToAbsolute(stack.Top.CurrentUrl), false);
					return;
				}
				message = string.Join(" ", stack.Messages) + " " + r.Message;
			}
			else
			{
				AppletStack stack = AppletStack.FromSession(context.Session);
				if (stack != null)
				{
					message = string.Join(" ", stack.Messages);
					stack.Messages.Clear();
				}
			}
			System.IO.TextWriter w = context.Response.Output;
			context.Response.ContentType = "text/html";
			w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>Start</title></head><body><h1>Start</h1>");
			if (message.Trim().Length > 0) w.Write("<p class=\"msg\">" + HttpUtility.HtmlEncode(message) + "</p>");
			w.Write("<form method=\"post\"><label>Applet <select name=\"applet\">");
			foreach (Type t in AppletStack.AppletTypes())
			{
				w.Write("<option value=\"" + t.FullName + "\">" + t.Name + "</option>");
			}
			w.Write("</select></label> <label>Key <input name=\"key\" value=\"" + HttpUtility.HtmlAttributeEncode(req.Form["key"] ?? "") + "\"/></label> <button type=\"submit\">Open</button></form></body></html>");
		}
	}

	/// <summary>The page of GenericSearchApplet.</summary>
	public class GenericSearchPage : Page
	{
		protected override void OnInit(EventArgs e)
		{
			HeaderTitle = "Search";
			Controls.Add(new Grid { ID = "gSearch" });
			NavigationBar nb = new NavigationBar { ID = "nbSearch" };
			nb.Controls.Add(new Button { ID = "btnSearchOK", Text = "OK", Event = "OnSearchOK" });
			nb.Controls.Add(new Button { ID = "btnSearchCancel", Text = "Cancel", Event = "OnSearchCancel" });
			Controls.Add(nb);
			base.OnInit(e);
		}
	}
}
