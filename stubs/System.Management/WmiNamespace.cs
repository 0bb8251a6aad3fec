// Stand-in for the WMI service behind System.Management: which namespaces this machine answers
// (root\cimv2 = this machine, root\virtualization\v2 = a plain Hyper-V host), a small WQL reader
// and the CIM-XML (DTD 2.0) text of embedded instances.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Management
{
	/// <summary>
	/// An association from an object to another one.
	/// </summary>
	internal sealed class Link
	{
		public Link(string association, ManagementBaseObject related, string relatedRole, string thisRole)
		{
			this.Association = association;
			this.Object = related;
			this.RelatedRole = relatedRole;
			this.ThisRole = thisRole;
		}

		public string Association { get; private set; }

		public ManagementBaseObject Object { get; private set; }

		public string RelatedRole { get; private set; }

		public string ThisRole { get; private set; }
	}

	/// <summary>
	/// A namespace's objects: their data, keys, associations and methods.
	/// </summary>
	internal abstract class WmiNamespace
	{
		protected WmiNamespace(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }

		/// <summary>
		/// Only this machine answers: another host fails as an unreachable WMI server does.
		/// </summary>
		public static WmiNamespace Open(ManagementPath path, ConnectionOptions options)
		{
			string server = path.Server;
			if (!string.IsNullOrEmpty(server) && server != "." && !Same(server, "localhost") && !Same(server, Environment.MachineName))
				throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
			string name = string.IsNullOrEmpty(path.NamespacePath) ? @"root\cimv2" : path.NamespacePath;
			if (Same(name, @"root\cimv2"))
				return new LocalMachine();
			if (Same(name, @"root\virtualization\v2"))
				return HyperVHost.Open(options);
			// Every other namespace is refused here, even ones a Windows WMI service always has,
			// such as root\default.
			throw new ManagementException("Invalid namespace: " + name);
		}

		public abstract IEnumerable<ManagementBaseObject> Instances(string className);

		public abstract string KeyOf(string className);

		public abstract IEnumerable<Link> Links(ManagementBaseObject source);

		public virtual ManagementBaseObject Find(string className, string key)
		{
			string keyName = this.KeyOf(className);
			return this.Instances(className).FirstOrDefault(o => Same(Text(o, keyName), key));
		}

		public virtual ManagementBaseObject Invoke(ManagementObject target, string method, ManagementBaseObject inParameters)
		{
			throw new ManagementException("Invalid method: " + target.ClassName + "." + method);
		}

		public ManagementObject Serve(ManagementScope scope, ManagementBaseObject data)
		{
			string keyName = this.KeyOf(data.ClassName);
			return new ManagementObject(scope, data, ManagementPath.ForInstance(this.Name, data.ClassName, keyName, data.Values[keyName]));
		}

		public static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		public static object Value(ManagementBaseObject data, string propertyName)
		{
			object value;
			data.Values.TryGetValue(propertyName, out value);
			return value;
		}

		public static string Text(ManagementBaseObject data, string propertyName)
		{
			return Convert.ToString(Value(data, propertyName), CultureInfo.InvariantCulture);
		}

		public static ManagementBaseObject Make(string className, params object[] namesAndValues)
		{
			ManagementBaseObject data = new ManagementBaseObject(className);
			for (int i = 0; i < namesAndValues.Length; i += 2)
				data.Values[(string)namesAndValues[i]] = namesAndValues[i + 1];
			return data;
		}
	}

	/// <summary>
	/// SELECT * FROM Class [WHERE a='v' [AND|OR b=3]...]; AND binds closer than OR.
	/// </summary>
	internal static class Wql
	{
		/// <summary>
		/// Only SELECT * with equality terms joined by AND or OR is read; column lists, other
		/// operators such as &lt;&gt; or LIKE, NOT and parentheses, all valid WQL, throw "Invalid
		/// query" here.
		/// </summary>
		static readonly Regex select = new Regex(@"^\s*select\s+\*\s+from\s+(\w+)\s*(?:where\s+(.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex term = new Regex(@"\G\s*(\w+)\s*=\s*(?:'((?:[^'\\]|\\.)*)'|""((?:[^""\\]|\\.)*)""|([^\s'""]+))\s*(?:(and|or)\b|$)", RegexOptions.IgnoreCase);

		public static IEnumerable<ManagementBaseObject> Select(WmiNamespace provider, string query)
		{
			Match match = select.Match(query ?? string.Empty);
			if (!match.Success)
				throw new ManagementException("Invalid query: " + query);
			List<List<KeyValuePair<string, string>>> alternatives = new List<List<KeyValuePair<string, string>>>();
			if (match.Groups[2].Success)
			{
				string where = match.Groups[2].Value;
				List<KeyValuePair<string, string>> all = new List<KeyValuePair<string, string>>();
				int at = 0;
				while (at < where.Length)
				{
					Match condition = term.Match(where, at);
					if (!condition.Success || condition.Length == 0)
						throw new ManagementException("Invalid query: " + query);
					string value = condition.Groups[2].Success ? condition.Groups[2].Value : condition.Groups[3].Success ? condition.Groups[3].Value : condition.Groups[4].Value;
					all.Add(new KeyValuePair<string, string>(condition.Groups[1].Value, Regex.Replace(value, @"\\(.)", "$1")));
					if (!WmiNamespace.Same(condition.Groups[5].Value, "and"))
					{
						alternatives.Add(all);
						all = new List<KeyValuePair<string, string>>();
					}
					at = condition.Index + condition.Length;
				}
			}
			return provider.Instances(match.Groups[1].Value).Where(o => alternatives.Count == 0 ||
				alternatives.Any(all => all.All(c => WmiNamespace.Same(WmiNamespace.Text(o, c.Key), c.Value)))).ToList();
		}
	}

	/// <summary>
	/// Writes and reads an instance as CIM-XML (DTD 2.0) INSTANCE text.
	/// </summary>
	internal static class CimXml
	{
		static readonly string[] cimTypes = { "string", "boolean", "uint8", "uint16", "uint32", "uint64", "sint32", "sint64" };
		static readonly Type[] types = { typeof(string), typeof(bool), typeof(byte), typeof(ushort), typeof(uint), typeof(ulong), typeof(int), typeof(long) };

		public static XElement Write(ManagementBaseObject data)
		{
			XElement instance = new XElement("INSTANCE", new XAttribute("CLASSNAME", data.ClassName));
			foreach (KeyValuePair<string, object> property in data.Values)
			{
				Array array = property.Value as Array;
				// A value of a type outside the eight listed, such as double or DateTime, gets
				// TYPE "string", although CIM-XML has types like real64 and datetime for them; a
				// null value gets "string" too.
				Type type = array != null ? array.GetType().GetElementType() : property.Value == null ? typeof(string) : property.Value.GetType();
				int index = Array.IndexOf(types, type);
				XElement element = new XElement(array != null ? "PROPERTY.ARRAY" : "PROPERTY", new XAttribute("NAME", property.Key),
					new XAttribute("TYPE", index < 0 ? "string" : cimTypes[index]));
				if (array != null)
					element.Add(new XElement("VALUE.ARRAY", array.Cast<object>().Select(Value)));
				else if (property.Value != null)
					element.Add(Value(property.Value));
				instance.Add(element);
			}
			return instance;
		}

		public static ManagementBaseObject Read(string text)
		{
			return Read(XElement.Parse(text));
		}

		public static ManagementBaseObject Read(XElement instance)
		{
			ManagementBaseObject data = new ManagementBaseObject((string)instance.Attribute("CLASSNAME"));
			foreach (XElement property in instance.Elements())
			{
				int index = Array.IndexOf(cimTypes, (string)property.Attribute("TYPE"));
				Type type = index < 0 ? typeof(string) : types[index];
				XElement values = property.Element("VALUE.ARRAY");
				object value = null;
				if (values != null)
				{
					Array array = Array.CreateInstance(type, values.Elements("VALUE").Count());
					int i = 0;
					foreach (XElement item in values.Elements("VALUE"))
						array.SetValue(Convert.ChangeType(item.Value, type, CultureInfo.InvariantCulture), i++);
					value = array;
				}
				else if (property.Element("VALUE") != null)
					value = Convert.ChangeType(property.Element("VALUE").Value, type, CultureInfo.InvariantCulture);
				data.Values[(string)property.Attribute("NAME")] = value;
			}
			return data;
		}

		static XElement Value(object value)
		{
			return new XElement("VALUE", value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
}
