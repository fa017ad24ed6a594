// Stand-in for the maker's platform core (Welririx.Core): results, components, the server
// application, strings, settings and the signed-in user. Only what the project's files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;

namespace Welririx.Common { }
namespace Welririx.Resources { }
namespace Welririx.ReportServices { }
namespace Welririx.UI.Logic { }
namespace Welririx.UI.Search { }
namespace Welririx.CDR.Search { }
namespace Welririx.Core.Utils { }
namespace Welririx.Core.Utilities { }
namespace Welririx.Core.Security { }
namespace Welririx.Core.Security.Passport { }
namespace Welririx.Core.Exceptions { }
namespace Welririx.Core.Messaging { }
namespace Welririx.Core.UserPreferences { }
namespace Welririx.Core.Search { }
namespace Welririx.Core.Server { }
namespace Welririx.Core.Globalization { }
namespace Welririx.Core.Data.Sql { }
namespace Welririx.Core.ZenralioConfiguration { }
namespace Welririx.Core.ConfigurationNew.Derived.Core { }
namespace Welririx.Core.ApplicationResource.Service { }
namespace Welririx.Core.ApplicationResource.Service.Caching { }
namespace Welririx.UI.Web.Utilities { }
namespace Welririx.UI.Web.Utilities.Reporting { }

namespace Welririx.Core
{
	public enum ResultSeverity
	{
		Success = 0,
		NoDataFound = 1,
		Warning = 2,
		Failure = 3
	}

	/// <summary>
	/// Outcome of an operation. NoDataFound is a success that found nothing; a sum keeps the worse
	/// of its two parts, the left one on a tie.
	/// </summary>
	[Serializable]
	public class Result
	{
		public Result(long code, ResultSeverity severity, string message)
		{
			Code = code;
			Severity = severity;
			Message = message;
		}

		public static Result Success { get { return new Result(0, ResultSeverity.Success, ""); } }
		public static Result NoDataFound { get { return new Result(1, ResultSeverity.NoDataFound, "No data found"); } }

		public static Result Failure(long code, string message)
		{
			return new Result(code, ResultSeverity.Failure, message);
		}

		public long Code { get; private set; }
		public ResultSeverity Severity { get; private set; }
		public string Message { get; private set; }
		public bool IsSuccess { get { return Severity != ResultSeverity.Failure; } }
		public bool IsNoDataFound { get { return Severity == ResultSeverity.NoDataFound; } }
		public bool HasFailed { get { return !IsSuccess; } }

		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b;
			if (b == null) return a;
			return b.Severity > a.Severity ? b : a;
		}

		public Result Assert(string message)
		{
			if (HasFailed)
			{
				throw new InvalidOperationException(message + ": " + Message);
			}
			return this;
		}
	}

	public static class NullDefault
	{
		public const string StringDefault = "";
	}

	public static class Converter
	{
		public static string CastToString(object value)
		{
			return value == null || value == DBNull.Value ? NullDefault.StringDefault : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// A business component: created by name for a user, cleared and copied by the platform.
	/// </summary>
	public interface IComponent
	{
		IUser CurrentUser { get; set; }
		Welririx.Core.Data.DataProvider GetProvider();
	}

	/// <summary>
	/// The signed-in user. Rights are security paths; a path is granted when a granted path is a
	/// prefix of it.
	/// </summary>
	public interface IUser
	{
		string UserName { get; }
		bool HasAccess(string[] path);
		bool HasPurchasedServerLicense(string product);
	}

	[Serializable]
	public class User : IUser
	{
		private readonly string[][] m_Granted;

		public User(string userName, IEnumerable<string> grantedPaths)
		{
			UserName = userName;
			m_Granted = grantedPaths.Select(p => p.Split('/').Select(s => s.Trim()).ToArray()).ToArray();
		}

		/// <summary>The user named in appSettings (StandInUser), with the paths of StandInUserRights, ';' between.</summary>
		public static User FromSettings()
		{
			string rights = ServerApplication.AppSetting("StandInUserRights") ?? "";
			return new User(ServerApplication.AppSetting("StandInUser") ?? "",
				rights.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
		}

		public string UserName { get; private set; }

		public bool HasAccess(string[] path)
		{
			return m_Granted.Any(g => g.Length <= path.Length && g.Select((s, i) => s == path[i]).All(b => b));
		}

		/// <summary>Stands in for the licence server, which refuses every request.</summary>
		public bool HasPurchasedServerLicense(string product)
		{
			return false;
		}
	}

	/// <summary>
	/// Reads the settings class of a product: "CDR" gives the CDRConfig class of this application.
	/// </summary>
	public class ConfigContext
	{
		private readonly Hashtable m_Configs = new Hashtable();

		public object GetConfig(string name)
		{
			lock (m_Configs)
			{
				if (!m_Configs.ContainsKey(name))
				{
					Type t = ServerApplication.FindType(name + "Config");
					m_Configs[name] = t == null ? null : Activator.CreateInstance(t);
				}
				return m_Configs[name];
			}
		}
	}

	/// <summary>
	/// Strings of the embedded resource files; "Welririx.CDR" reads Welririx.CDR.resources.
	/// </summary>
	public class Strings
	{
		public const string DefaultResourceFile = "Welririx.CDR";
		private static readonly Hashtable s_Managers = Hashtable.Synchronized(new Hashtable());

		public static bool LoadStringFromResourceFile(ref string value, string name, string resourceFile)
		{
			ResourceManager rm = (ResourceManager)s_Managers[resourceFile];
			if (rm == null)
			{
				rm = new ResourceManager(resourceFile, typeof(Strings).Assembly);
				s_Managers[resourceFile] = rm;
			}
			value = rm.GetString(name) ?? "";
			return value.Length > 0;
		}

		public string LoadLocalString(string name, object applet)
		{
			string s = "";
			LoadStringFromResourceFile(ref s, name, DefaultResourceFile);
			return s;
		}
	}

	public static class ServerApplication
	{
		private static readonly ConfigContext s_Config = new ConfigContext();
		private static readonly Strings s_Strings = new Strings();

		public static ConfigContext ConfigContext { get { return s_Config; } }
		public static Strings Strings { get { return s_Strings; } }

		private static Configuration s_ProgramConfig;

		/// <summary>
		/// An appSettings value: of Web.config when hosted, else of the program's .config file, as
		/// System.Web's configuration takes ConfigurationManager over once a page exists.
		/// </summary>
		public static string AppSetting(string name)
		{
			if (System.Web.Hosting.HostingEnvironment.IsHosted)
			{
				return ConfigurationManager.AppSettings[name];
			}
			if (s_ProgramConfig == null)
			{
				ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
				s_ProgramConfig = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			}
			KeyValueConfigurationElement e = s_ProgramConfig.AppSettings.Settings[name];
			return e == null ? null : e.Value;
		}

		public static DateTime GetDateNow()
		{
			return DateTime.Now;
		}

		/// <summary>A type of this application by its full name, or by its short name.</summary>
		public static Type FindType(string name)
		{
			Assembly asm = typeof(ServerApplication).Assembly;
			return asm.GetType(name) ?? asm.GetTypes().FirstOrDefault(t => t.Name == name);
		}

		/// <summary>
		/// Creates the component of that type name for the user; null when the application has no
		/// such component.
		/// </summary>
		public static IComponent NewComponent(string typeName, object key, IUser user)
		{
			Type t = typeof(ServerApplication).Assembly.GetType(typeName);
			if (t == null || t.IsAbstract || !typeof(IComponent).IsAssignableFrom(t))
			{
				return null;
			}
			IComponent comp = (IComponent)Activator.CreateInstance(t);
			comp.CurrentUser = user;
			return comp;
		}

		/// <summary>The component class of an interface: IFee gives Fee in the same namespace.</summary>
		public static T NewComponent<T>(IUser user) where T : class
		{
			Type i = typeof(T);
			string name = i.Namespace + "." + (i.IsInterface && i.Name.StartsWith("I") ? i.Name.Substring(1) : i.Name);
			return NewComponent(name, null, user) as T;
		}
	}
}

namespace Welririx.Core.Data
{
	public class DataProvider
	{
		public int GetInt(object value)
		{
			return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
		}
	}
}

namespace Welririx.Core.Data.Paging
{
	public class DataTablePager : System.Data.DataTable
	{
		public DataTablePager() { }
		public DataTablePager(string name) : base(name) { }

		public bool AutoPage { get; set; }
	}

	public class DataSetPager
	{
		public DataSetPager()
		{
			Tables = new List<DataTablePager>();
		}

		public List<DataTablePager> Tables { get; private set; }
	}
}

namespace Welririx.Core.Business
{
	/// <summary>
	/// A component that the generic search window can list.
	/// </summary>
	public interface ISearchable
	{
		Result Search(out Welririx.Core.Data.Paging.DataSetPager pager);
	}
}

namespace Welririx.Core.AccessControl
{
	public interface IAccessUser : IComponent
	{
		string UserName { get; set; }
		Result Load();
		Result ComparePassword(string password, ref bool isCorrect);
	}

	/// <summary>
	/// A user's sign-in record. Sign-in is not rebuilt: the SHA-256 of each user's password is
	/// kept in appSettings as "PasswordSha256.&lt;user name&gt;".
	/// </summary>
	public class AccessUser : IAccessUser
	{
		private string m_Hash;

		public IUser CurrentUser { get; set; }
		public string UserName { get; set; }

		public Welririx.Core.Data.DataProvider GetProvider()
		{
			return new Welririx.Core.Data.DataProvider();
		}

		public Result Load()
		{
			m_Hash = ServerApplication.AppSetting("PasswordSha256." + UserName);
			return m_Hash == null ? Result.NoDataFound : Result.Success;
		}

		public Result ComparePassword(string password, ref bool isCorrect)
		{
			if (m_Hash == null)
			{
				return Result.Failure(2, "No password is kept for " + UserName);
			}
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""));
				isCorrect = string.Equals(BitConverter.ToString(hash).Replace("-", ""), m_Hash, StringComparison.OrdinalIgnoreCase);
			}
			return Result.Success;
		}
	}
}
