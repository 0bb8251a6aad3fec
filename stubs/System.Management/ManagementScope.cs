// Stand-in for the .NET Framework's System.Management (the WMI client; Mono's throws
// NotImplementedException): connections, paths and options. Only the members the project calls.
using System.Globalization;
using System.Text;

namespace System.Management
{
	public enum AuthenticationLevel { Unchanged = -1, Default = 0, None = 1, Connect = 2, Call = 3, Packet = 4, PacketIntegrity = 5, PacketPrivacy = 6 }

	public enum ImpersonationLevel { Default = 0, Anonymous = 1, Identify = 2, Impersonate = 3, Delegate = 4 }

	public enum TextFormat { Mof = 0, CimDtd20 = 1, WmiDtd20 = 2 }

	/// <summary>
	/// These option classes hold no settings here and are ignored wherever they are passed; the
	/// framework's versions carry settings such as timeouts.
	/// </summary>
	public class ObjectGetOptions { }

	public class EnumerationOptions { }

	public class InvokeMethodOptions { }

	/// <summary>
	/// How to connect: the account (none = the caller's own) and the security settings.
	/// </summary>
	public class ConnectionOptions
	{
		public string Username { get; set; }

		/// <summary>
		/// Write-only to callers, as in the framework.
		/// </summary>
		public string Password { internal get; set; }

		public AuthenticationLevel Authentication { get; set; }

		public ImpersonationLevel Impersonation { get; set; }

		public bool EnablePrivileges { get; set; }

		public string Locale { get; set; }
	}

	/// <summary>
	/// A WMI namespace on a server; connects on Connect or on first use.
	/// </summary>
	public class ManagementScope
	{
		private ConnectionOptions options;
		private WmiNamespace provider;

		public ManagementScope()
			: this(@"root\cimv2")
		{
		}

		public ManagementScope(string path)
			: this(path, null)
		{
		}

		public ManagementScope(string path, ConnectionOptions options)
		{
			this.Path = new ManagementPath(path);
			this.options = options;
		}

		public ManagementPath Path { get; set; }

		public ConnectionOptions Options
		{
			get { return this.options ?? (this.options = new ConnectionOptions()); }
			set { this.options = value; }
		}

		public bool IsConnected
		{
			get { return this.provider != null; }
		}

		/// <summary>
		/// Throws COMException for a host that isn't this machine, UnauthorizedAccessException
		/// when the account is refused, ManagementException for an unknown namespace.
		/// </summary>
		public void Connect()
		{
			// Opens an in-process namespace instead of calling the WMI service, so only root\cimv2
			// and root\virtualization\v2 on this machine answer; the framework connects to
			// whatever namespace the host's WMI serves.
			this.provider = WmiNamespace.Open(this.Path, this.options);
		}

		internal WmiNamespace Provider
		{
			get
			{
				if (this.provider == null)
					this.Connect();
				return this.provider;
			}
		}
	}

	/// <summary>
	/// A WMI path: \\server\namespace:Class.Key="value", each part optional.
	/// </summary>
	public class ManagementPath
	{
		public ManagementPath()
		{
			this.RelativePath = string.Empty;
		}

		public ManagementPath(string path)
		{
			this.Path = path;
		}

		public string Server { get; set; }

		public string NamespacePath { get; set; }

		public string RelativePath { get; set; }

		public string ClassName
		{
			get
			{
				int end = this.RelativePath.IndexOfAny(new char[] { '.', '=' });
				return end < 0 ? this.RelativePath : this.RelativePath.Substring(0, end);
			}
		}

		public string Path
		{
			get
			{
				if (string.IsNullOrEmpty(this.NamespacePath))
					return this.RelativePath;
				string path = @"\\" + (string.IsNullOrEmpty(this.Server) ? "." : this.Server) + @"\" + this.NamespacePath;
				return string.IsNullOrEmpty(this.RelativePath) ? path : path + ":" + this.RelativePath;
			}
			set
			{
				string path = value ?? string.Empty;
				this.Server = null;
				this.NamespacePath = null;
				this.RelativePath = string.Empty;
				if (path.StartsWith(@"\\", StringComparison.Ordinal) || path.StartsWith("//", StringComparison.Ordinal))
				{
					int end = path.IndexOfAny(new char[] { '\\', '/' }, 2);
					this.Server = end < 0 ? path.Substring(2) : path.Substring(2, end - 2);
					path = end < 0 ? string.Empty : path.Substring(end + 1);
				}
				int colon = path.IndexOf(':');
				int quote = path.IndexOf('"');
				if (colon >= 0 && (quote < 0 || colon < quote))
				{
					this.NamespacePath = path.Substring(0, colon);
					this.RelativePath = path.Substring(colon + 1);
				}
				else if (this.Server != null || (path.IndexOfAny(new char[] { '.', '=' }) < 0 &&
					(path.IndexOf('\\') >= 0 || string.Equals(path, "root", StringComparison.OrdinalIgnoreCase))))
					this.NamespacePath = path;
				else
					this.RelativePath = path;
			}
		}

		public override string ToString()
		{
			return this.Path;
		}

		/// <summary>
		/// The value of the first key, e.g. "x" for Class.Name="x"; null for a class path.
		/// </summary>
		internal string KeyValue
		{
			get
			{
				string path = this.RelativePath;
				int eq = path.IndexOf('=');
				if (eq < 0 || path.IndexOf('@') == eq + 1)
					return null;
				StringBuilder value = new StringBuilder();
				int i = eq + 1;
				if (i < path.Length && path[i] == '"')
				{
					for (i++; i < path.Length && path[i] != '"'; i++)
					{
						if (path[i] == '\\')
							i++;
						value.Append(path[i]);
					}
				}
				else
				{
					while (i < path.Length && path[i] != ',')
						value.Append(path[i++]);
				}
				return value.ToString();
			}
		}

		internal static string ForInstance(string namespacePath, string className, string keyName, object keyValue)
		{
			string value = Convert.ToString(keyValue, CultureInfo.InvariantCulture).Replace(@"\", @"\\").Replace("\"", "\\\"");
			return new ManagementPath { Server = Environment.MachineName, NamespacePath = namespacePath,
				RelativePath = className + "." + keyName + "=\"" + value + "\"" }.Path;
		}
	}

	/// <summary>
	/// Converts between DateTime/TimeSpan and the DMTF text WMI uses.
	/// </summary>
	public static class ManagementDateTimeConverter
	{
		public static string ToDmtfDateTime(DateTime date)
		{
			TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(date);
			return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) +
				(offset < TimeSpan.Zero ? "-" : "+") + Math.Abs((int)offset.TotalMinutes).ToString("D3", CultureInfo.InvariantCulture);
		}

		public static string ToDmtfTimeInterval(TimeSpan interval)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:D8}{1:D2}{2:D2}{3:D2}.{4:D6}:000",
				interval.Days, interval.Hours, interval.Minutes, interval.Seconds, (interval.Ticks % TimeSpan.TicksPerSecond) / 10);
		}

		public static TimeSpan ToTimeSpan(string dmtfTimeInterval)
		{
			// Takes any text of 21 or more characters with '.' at index 14 and ignores the tail,
			// and a non-digit field throws FormatException from int.Parse; the framework wants the
			// full 25-character form ending in ":000" and throws ArgumentOutOfRangeException in
			// both cases.
			if (dmtfTimeInterval == null || dmtfTimeInterval.Length < 21 || dmtfTimeInterval[14] != '.')
				throw new ArgumentOutOfRangeException("dmtfTimeInterval");
			Func<int, int, int> part = (start, length) => int.Parse(dmtfTimeInterval.Substring(start, length), CultureInfo.InvariantCulture);
			return new TimeSpan(part(0, 8), part(8, 2), part(10, 2), part(12, 2)) + TimeSpan.FromTicks(part(15, 6) * 10L);
		}
	}

	public class ManagementException : SystemException
	{
		public ManagementException(string message)
			: base(message)
		{
		}
	}
}
