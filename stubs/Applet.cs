// Stand-in for the maker's applet platform (Welririx.UI.Web): the applet base, its context and
// the stack of open applets kept in the ASP.NET session. Only what the project's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.SessionState;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.Core
{
	/// <summary>The pages of an applet, each with the type and the CompList ID of its main component.</summary>
	public class BusObjPageCollection : List<Welririx.UI.Web.BusObjPageItem>
	{
	}
}

namespace Welririx.UI.Web
{
	public enum PageValidationMode
	{
		RequiredSecurity
	}

	public class BusObjPageItem
	{
		public BusObjPageItem(string page, string typeName, string componentId)
		{
			PageName = page;
			ComponentId = componentId;
		}

		public string PageName { get; private set; }
		public string ComponentId { get; private set; }
	}

	/// <summary>The components of an applet, each under an ID.</summary>
	public class CompList
	{
		private readonly List<KeyValuePair<string, IComponent>> m_Items = new List<KeyValuePair<string, IComponent>>();

		public void Add(IComponent component, string id)
		{
			m_Items.RemoveAll(i => i.Key == id);
			m_Items.Add(new KeyValuePair<string, IComponent>(id, component));
		}

		public IComponent GetByID(string id)
		{
			return m_Items.Where(i => i.Key == id).Select(i => i.Value).FirstOrDefault();
		}

		public T GetById<T>(string id) where T : class
		{
			return GetByID(id) as T;
		}

		public void Clear()
		{
			m_Items.Clear();
		}
	}

	/// <summary>What an applet sees of the current request: user, posted control values, source.</summary>
	public class Context
	{
		internal Context(AppletStack stack)
		{
			Stack = stack;
			ControlValues = new Hashtable();
		}

		internal AppletStack Stack { get; private set; }
		public IUser CurrentUser { get { return Stack.User; } }
		public Hashtable Session { get { return Stack.Items; } }
		/// <summary>Posted values keyed by control ClientID.</summary>
		public Hashtable ControlValues { get; internal set; }
		/// <summary>ID of the control that raised the current event.</summary>
		public string SourceID { get; internal set; }
		public string InstanceId { get; internal set; }
	}

	/// <summary>
	/// The open applets of one user, top last, with what is waiting to show on the next page:
	/// messages, validation messages, control values and commands.
	/// </summary>
	public class AppletStack
	{
		public const string SessionKey = "Welririx.AppletStack";
		private int m_Next;

		public AppletStack(IUser user)
		{
			User = user;
			Applets = new List<ChildVisualApplet>();
			Items = new Hashtable();
			Messages = new List<string>();
			ValidationMessages = new Hashtable();
			PendingValues = new List<KeyValuePair<string, object>>();
			PendingCommands = new List<Command>();
		}

		public IUser User { get; private set; }
		public List<ChildVisualApplet> Applets { get; private set; }
		public Hashtable Items { get; private set; }
		public List<string> Messages { get; private set; }
		public Hashtable ValidationMessages { get; private set; }
		public List<KeyValuePair<string, object>> PendingValues { get; private set; }
		public List<Command> PendingCommands { get; private set; }
		public Page Page { get; private set; }
		public Hashtable ControlValues { get; private set; }

		public ChildVisualApplet Top
		{
			get { return Applets.Count > 0 ? Applets[Applets.Count - 1] : null; }
		}

		public static AppletStack FromSession(HttpSessionState session)
		{
			return session == null ? null : session[SessionKey] as AppletStack;
		}

		/// <summary>Types that Start.axd offers.</summary>
		public static IEnumerable<Type> AppletTypes()
		{
			return typeof(ChildVisualApplet).Assembly.GetTypes()
				.Where(t => !t.IsAbstract && typeof(ChildVisualApplet).IsAssignableFrom(t) && t != typeof(GenericSearchApplet))
				.OrderBy(t => t.FullName);
		}

		/// <summary>Attaches the applets to the page of this request and to its posted values.</summary>
		public void Attach(Page page, Hashtable controlValues)
		{
			Page = page;
			page.AttachStack(this);
			ControlValues = controlValues ?? new Hashtable();
			foreach (ChildVisualApplet a in Applets)
			{
				a.VContext.ControlValues = ControlValues;
			}
		}

		/// <summary>Creates an applet by name as the main window does: SetDefaultValues, then InitView(key).</summary>
		public Result Open(string typeName, object key)
		{
			return Push(typeName, null, key);
		}

		internal Result Push(string typeName, EventDelegate callback, object key)
		{
			Type t = ServerApplication.FindType(typeName);
			if (t == null || !typeof(ChildVisualApplet).IsAssignableFrom(t))
			{
				return Result.Failure(3, "No applet named " + typeName);
			}
			ChildVisualApplet applet = (ChildVisualApplet)Activator.CreateInstance(t);
			applet.Stack = this;
			applet.Callback = callback;
			applet.VContext = new Context(this) { ControlValues = ControlValues ?? new Hashtable(), InstanceId = t.Name + "_" + (++m_Next) };
			Applets.Add(applet);
			Result r = applet.CallSetDefaultValues();
			if (r.IsSuccess)
			{
				r += applet.InitView(key);
			}
			return r;
		}

		/// <summary>A first request of the top applet's page: RetrieveStateSettings, InitialLoad, SaveStateSettings.</summary>
		public Result Load()
		{
			ChildVisualApplet a = Top;
			Result r = a.CallRetrieveStateSettings();
			if (r.IsSuccess)
			{
				r += a.CallInitialLoad();
			}
			a.CallSaveStateSettings();
			return ShowFailure(r);
		}

		/// <summary>
		/// A post to the top applet's page: the bound values go into the components, then the named
		/// handler runs with SourceID set, then SaveStateSettings.
		/// </summary>
		public Result Post(string sourceId, string handler)
		{
			ChildVisualApplet a = Top;
			a.VContext.SourceID = sourceId;
			Result r = a.CallRetrieveStateSettings();
			if (r.IsSuccess && handler != null)
			{
				r += a.Invoke(handler, new object[0]);
			}
			if (Top != null)
			{
				Top.CallSaveStateSettings();
			}
			return ShowFailure(r);
		}

		private Result ShowFailure(Result r)
		{
			if (r != null && r.HasFailed && !string.IsNullOrEmpty(r.Message))
			{
				Messages.Add(r.Message);
			}
			return r;
		}
	}

	/// <summary>
	/// The base of every applet: a controller that the platform creates, keeps while its windows
	/// are open, and calls.
	/// </summary>
	public abstract class ChildVisualApplet
	{
		private readonly Hashtable m_State = new Hashtable();
		private readonly CompList m_CompList = new CompList();

		internal AppletStack Stack { get; set; }
		internal EventDelegate Callback { get; set; }
		/// <summary>Page of the applet's window, and of a popup open over it.</summary>
		public string ViewUrl { get; private set; }
		public string PopupUrl { get; private set; }
		public string CurrentUrl { get { return PopupUrl ?? ViewUrl; } }
		/// <summary>User controls swapped into containers: page file, container ID, control path.</summary>
		internal Dictionary<string, string> Swaps = new Dictionary<string, string>();
		/// <summary>Visibility, removals, grid states and the texts of read-only inputs of each page, kept between its requests.</summary>
		internal Hashtable PageStates = new Hashtable();

		public Context VContext { get; internal set; }
		public Context Context { get { return VContext; } }
		public IUser CurrentUser { get { return Stack.User; } }
		public Page Page { get { return Stack.Page; } }
		public CompList CompList { get { return m_CompList; } }
		public PageValidationMode PageValidationMode { get; set; }
		public bool IsClean { get; set; }
		public bool PerformToWindow { get; set; }

		protected virtual string PageUrl { get { return ViewUrl; } }
		protected string PagePath { get { return "~"; } }

		#region Calls of the platform
		internal Result CallSetDefaultValues() { return SetDefaultValues(); }
		internal Result CallRetrieveStateSettings() { return RetrieveStateSettings(); }
		internal Result CallInitialLoad() { return InitialLoad(); }
		internal void CallSaveStateSettings() { SaveStateSettings(false); }
		internal Result Close() { return CloseView(true); }

		/// <summary>Runs a public handler of the applet by name.</summary>
		internal Result Invoke(string method, object[] args)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
			if (m == null)
			{
				return Result.Failure(4, "The applet has no handler " + method);
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] call = ps.Length == 1 && ps[0].ParameterType == typeof(object[]) ? new object[] { args } : args.Take(ps.Length).ToArray();
			try
			{
				return m.Invoke(this, call) as Result ?? Result.Success;
			}
			catch (TargetInvocationException ex)
			{
				OpenErrorBox(ex.InnerException);
				return Result.Failure(5, "");
			}
		}

		/// <summary>
		/// Where a bind path starts: the component of its first segment's ID, or else the main
		/// component of the current page.
		/// </summary>
		private object BindStart(ref string[] path)
		{
			IComponent comp = CompList.GetByID(path[0]);
			if (comp != null)
			{
				path = path.Skip(1).ToArray();
				return comp;
			}
			BusObjPageCollection coll;
			GetMainBusObjPageCollection(out coll);
			string pageFile = Path.GetFileName(CurrentUrl);
			BusObjPageItem item = coll == null ? null : coll.FirstOrDefault(i => string.Equals(i.PageName, pageFile, StringComparison.OrdinalIgnoreCase));
			return item == null ? null : CompList.GetByID(item.ComponentId);
		}

		private static PropertyInfo BindProperty(object o, string name)
		{
			return o == null ? null : o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		}

		/// <summary>The value at a control's bind path, e.g. "Fee.TotalAmount".</summary>
		public object GetBound(string bind)
		{
			string[] path = bind.Split('.');
			object o = BindStart(ref path);
			foreach (string p in path)
			{
				PropertyInfo pi = BindProperty(o, p);
				o = pi == null ? null : pi.GetValue(o, null);
			}
			return o;
		}

		/// <summary>Writes a posted value to a control's bind path, as the value's property type.</summary>
		public void SetBound(string bind, object value)
		{
			string[] path = bind.Split('.');
			object o = BindStart(ref path);
			for (int i = 0; i < path.Length - 1 && o != null; i++)
			{
				PropertyInfo pi = BindProperty(o, path[i]);
				o = pi == null ? null : pi.GetValue(o, null);
			}
			PropertyInfo target = path.Length == 0 ? null : BindProperty(o, path[path.Length - 1]);
			if (target == null || target.GetSetMethod() == null || value == null) return;
			target.SetValue(o, Convert.ChangeType(value, target.PropertyType, System.Globalization.CultureInfo.InvariantCulture), null);
		}
		#endregion

		#region Overridables
		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public abstract Result InitView(object objKey);

		/// <summary>Fills the bound controls of the page from the components.</summary>
		protected virtual Result InitialLoad()
		{
			if (Page != null)
			{
				Page.FillBoundControls(this, true);
			}
			return Result.Success;
		}

		/// <summary>State lives with the applet while it is open, so there is nothing to fetch.</summary>
		protected virtual Result RetrieveStateSettings()
		{
			return Result.Success;
		}

		protected virtual void SaveStateSettings(bool final)
		{
		}

		protected virtual void CleanUpStateSettings()
		{
			m_State.Clear();
		}

		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			return Result.Success;
		}
		#endregion

		#region State
		protected void SaveStateValue(string id, object value) { m_State[id] = value; }
		protected object GetStateValue(string id) { return m_State[id]; }
		protected T GetStateValue<T>(string id) { return (T)m_State[id]; }
		protected void ClearStateValue(string id) { m_State.Remove(id); }
		#endregion

		#region Components
		protected IComponent NewComponent(string typeName, IUser user)
		{
			return ServerApplication.NewComponent(typeName, null, user);
		}

		protected T NewComponent<T>() where T : class
		{
			return ServerApplication.NewComponent<T>(CurrentUser);
		}
		#endregion

		#region Windows
		protected Result OpenWindow(string url, int width, int height)
		{
			ViewUrl = url;
			return Result.Success;
		}

		protected Result OpenModalWindow(string url, int width, int height, string title)
		{
			return OpenWindow(url, width, height);
		}

		protected Result SetViewPage(string url)
		{
			return OpenWindow(url, 0, 0);
		}

		protected Result OpenModalPopupWindow(string url, int width, int height, string title)
		{
			PopupUrl = url;
			return Result.Success;
		}

		/// <summary>Closes the applet and hands the values to its parent's callback.</summary>
		protected Result CloseView(bool refresh, params object[] values)
		{
			if (!Stack.Applets.Contains(this))
			{
				return Result.Success;
			}
			Stack.Applets.Remove(this);
			CleanUpStateSettings();
			ChildVisualApplet parent = Stack.Top;
			if (Callback != null && parent != null)
			{
				Result r = Callback(values ?? new object[0]);
				parent.CallSaveStateSettings();
				return r ?? Result.Success;
			}
			return Result.Success;
		}

		/// <summary>Closes the popup open over the applet, or else the applet.</summary>
		protected Result CloseModalView(bool refresh, params object[] values)
		{
			if (PopupUrl != null)
			{
				PopupUrl = null;
				return Result.Success;
			}
			return CloseView(refresh, values);
		}

		/// <summary>Closes the popup (or the applet), then calls that method of the applet with the arguments.</summary>
		protected Result CloseModalView(string method, params object[] args)
		{
			CloseModalView(true);
			return Invoke(method, args ?? new object[0]);
		}

		protected Result CallChildApplet(string typeName, EventDelegate callback, params object[] args)
		{
			object key = args != null && args.Length == 1 ? args[0] : args;
			return Stack.Push(typeName, callback, key);
		}

		protected Result OpenGenericSearchWindow(EventDelegate callback, bool single, bool modal, string typeName, string keyBind)
		{
			return Stack.Push(typeof(GenericSearchApplet).FullName, callback, new object[] { typeName, keyBind });
		}

		/// <summary>Loads the user control into the container now and on each later request of the page.</summary>
		protected Result SwapView(string containerId, string controlPath)
		{
			Swaps[Path.GetFileName(CurrentUrl) + "|" + containerId] = controlPath;
			if (Page != null)
			{
				Page.LoadSwappedControl(containerId, controlPath);
			}
			return Result.Success;
		}
		#endregion

		#region Messages
		protected Result OpenMessageBox(string message)
		{
			Stack.Messages.Add(message);
			return Result.Success;
		}

		protected void OpenErrorBox(Exception ex)
		{
			Stack.Messages.Add("Error: " + (ex == null ? "" : ex.Message));
		}

		protected void SetValidationMessage(string controlId, string message)
		{
			Stack.ValidationMessages[controlId] = message;
		}

		protected string LoadLocalString(string name)
		{
			return ServerApplication.Strings.LoadLocalString(name, this);
		}
		#endregion

		#region Controls
		protected System.Web.UI.Control FindControl(string id)
		{
			return Page == null ? null : Page.FindAny(id);
		}

		protected T FindControl<T>(string id) where T : System.Web.UI.Control
		{
			return FindControl(id) as T;
		}

		protected string GetDecoratedName(string id)
		{
			System.Web.UI.Control c = FindControl(id);
			return c == null ? id : c.ClientID;
		}

		/// <summary>The posted value of a control by ClientID, or of the first one whose ClientID ends with the ID.</summary>
		protected object GetControlValue(string id)
		{
			Hashtable values = VContext.ControlValues;
			if (string.IsNullOrEmpty(id)) return null;
			if (values.ContainsKey(id)) return values[id];
			foreach (DictionaryEntry e in values)
			{
				if (e.Key.ToString().EndsWith("_" + id)) return e.Value;
			}
			return null;
		}

		protected object GetControlValueContaining(string id)
		{
			foreach (DictionaryEntry e in VContext.ControlValues)
			{
				if (e.Key.ToString().Contains(id)) return e.Value;
			}
			return null;
		}

		protected T GetControlValueContaining<T>(string id)
		{
			object v = GetControlValueContaining(id);
			return v is T ? (T)v : default(T);
		}

		/// <summary>Sets a control's value now and shows it when the applet's page next renders.</summary>
		protected Result SetControlValue(string id, object value)
		{
			if (string.IsNullOrEmpty(id))
			{
				return Result.Failure(6, "No control to set");
			}
			VContext.ControlValues[id] = value;
			Stack.PendingValues.Add(new KeyValuePair<string, object>(id, value));
			return Result.Success;
		}

		protected void EnableControl(string id, bool enabled)
		{
			Stack.PendingCommands.Add(new CmdSetControlAttribute(id, "Enabled", enabled));
		}

		/// <summary>True when every posted value of the page could be read as its type.</summary>
		protected bool ValidatePageControls()
		{
			return Page == null || Page.InvalidControls.Count == 0;
		}

		/// <summary>This platform runs no applets inside an applet's window, so there are none to check.</summary>
		protected Result ValidateChildApplets()
		{
			return Result.Success;
		}

		/// <summary>Hands the components to the applets inside this one's window; this platform runs none.</summary>
		protected Result ToChildApplets()
		{
			return Result.Success;
		}
		#endregion
	}

	/// <summary>
	/// The generic search window: lists the rows of a searchable component type and closes with a
	/// GridState whose SelectedKey is the chosen row's key column.
	/// </summary>
	public class GenericSearchApplet : ChildVisualApplet
	{
		private DataTablePager m_Rows;
		private string m_KeyColumn;

		public override Result InitView(object objKey)
		{
			object[] args = (object[])objKey;
			string keyBind = (string)args[1];
			m_KeyColumn = keyBind.Substring(keyBind.LastIndexOf('.') + 1);
			ISearchable comp = ServerApplication.NewComponent((string)args[0], null, CurrentUser) as ISearchable;
			if (comp == null)
			{
				return Result.Failure(7, "Nothing to search in " + args[0]);
			}
			DataSetPager pager;
			Result r = comp.Search(out pager);
			m_Rows = r.IsSuccess && pager.Tables.Count > 0 ? pager.Tables[0] : new DataTablePager();
			return r + OpenWindow("~/Search.axd", 600, 400);
		}

		protected override Result InitialLoad()
		{
			Grid grid = FindControl<Grid>("gSearch");
			if (grid != null)
			{
				grid.KeyColumn = m_KeyColumn;
				foreach (System.Data.DataColumn c in m_Rows.Columns)
				{
					grid.State.Columns.Add(new GridColumn { ID = "gc" + c.ColumnName, Bind = c.ColumnName, Header = c.ColumnName });
				}
				grid.AddData(m_Rows);
			}
			return Result.Success;
		}

		public Result OnSearchOK()
		{
			return CloseView(true, GetControlValue("gSearch"));
		}

		public Result OnSearchCancel()
		{
			return CloseView(true);
		}
	}
}
