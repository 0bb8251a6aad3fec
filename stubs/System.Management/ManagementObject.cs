// Stand-in for the .NET Framework's System.Management (the WMI client): objects, classes, queries
// and their results. Only the members the project calls; the data comes from WmiNamespace.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
	/// <summary>
	/// A WMI object's class and property values; also what an embedded instance and method
	/// parameters are.
	/// </summary>
	public class ManagementBaseObject : IDisposable
	{
		internal ManagementBaseObject(string className)
		{
			this.ClassName = className;
			this.Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		}

		internal string ClassName { get; set; }

		internal Dictionary<string, object> Values { get; private set; }

		public object this[string propertyName]
		{
			get { return this.GetPropertyValue(propertyName); }
			set { this.SetPropertyValue(propertyName, value); }
		}

		/// <summary>
		/// Throws ManagementException ("Not found") for a property the object doesn't have.
		/// </summary>
		public object GetPropertyValue(string propertyName)
		{
			this.Load();
			object value;
			if (!this.Values.TryGetValue(propertyName, out value))
				throw new ManagementException("Not found: " + propertyName);
			return value;
		}

		public void SetPropertyValue(string propertyName, object propertyValue)
		{
			this.Load();
			this.Values[propertyName] = propertyValue;
		}

		/// <summary>
		/// The object as CIM-XML (DTD 2.0) INSTANCE text, the form of embedded instances.
		/// </summary>
		public string GetText(TextFormat format)
		{
			this.Load();
			return CimXml.Write(this).ToString();
		}

		public void Dispose()
		{
		}

		internal virtual void Load()
		{
		}
	}

	/// <summary>
	/// A WMI instance on a scope, fetched by path on first use.
	/// </summary>
	public class ManagementObject : ManagementBaseObject
	{
		private bool loaded;

		public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
			: base(path.ClassName)
		{
			this.Scope = scope;
			this.Path = path;
		}

		/// <summary>
		/// A copy of an object a namespace serves, with its path.
		/// </summary>
		internal ManagementObject(ManagementScope scope, ManagementBaseObject data, string path)
			: base(data.ClassName)
		{
			foreach (KeyValuePair<string, object> value in data.Values)
				this.Values[value.Key] = value.Value is Array ? ((Array)value.Value).Clone() : value.Value;
			this.Scope = scope;
			this.Path = new ManagementPath(path);
			this.loaded = true;
		}

		public ManagementScope Scope { get; set; }

		public ManagementPath Path { get; set; }

		public ManagementObjectCollection GetRelated(string relatedClass)
		{
			return this.GetRelated(relatedClass, null, null, null, null, null, false, null);
		}

		/// <summary>
		/// The objects associated with this one, filtered by class, association class and roles.
		/// </summary>
		public ManagementObjectCollection GetRelated(string relatedClass, string relationshipClass, string relationshipQualifier,
			string relatedQualifier, string relatedRole, string thisRole, bool classDefinitionsOnly, EnumerationOptions options)
		{
			this.Load();
			WmiNamespace provider = this.Scope.Provider;
			return new ManagementObjectCollection(provider.Links(this)
				.Where(link => Matches(link.Object.ClassName, relatedClass) && Matches(link.Association, relationshipClass) &&
					Matches(link.RelatedRole, relatedRole) && Matches(link.ThisRole, thisRole))
				.Select(link => provider.Serve(this.Scope, link.Object)));
		}

		public ManagementBaseObject GetMethodParameters(string methodName)
		{
			return new ManagementBaseObject("__PARAMETERS");
		}

		public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
		{
			this.Load();
			return this.Scope.Provider.Invoke(this, methodName, inParameters ?? this.GetMethodParameters(methodName));
		}

		internal override void Load()
		{
			if (this.loaded)
				return;
			ManagementBaseObject data = this.Scope.Provider.Find(this.Path.ClassName, this.Path.KeyValue);
			if (data == null)
				throw new ManagementException("Not found: " + this.Path.Path);
			foreach (KeyValuePair<string, object> value in data.Values)
				this.Values[value.Key] = value.Value;
			this.loaded = true;
		}

		private static bool Matches(string value, string wanted)
		{
			return wanted == null || string.Equals(value, wanted, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// A WMI class; here only a factory of new, empty instances (e.g. embedded instances).
	/// </summary>
	public class ManagementClass : ManagementObject
	{
		public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
			: base(scope, path, options)
		{
		}

		public ManagementObject CreateInstance()
		{
			return new ManagementObject(this.Scope, new ManagementBaseObject(this.Path.ClassName), string.Empty);
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private readonly List<ManagementObject> objects;

		internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
		{
			this.objects = objects.ToList();
		}

		public int Count
		{
			get { return this.objects.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.objects.GetEnumerator();
		}

		public void Dispose()
		{
		}
	}

	public class ObjectQuery
	{
		public ObjectQuery(string query)
		{
			this.QueryString = query;
		}

		public string QueryString { get; set; }
	}

	/// <summary>
	/// ASSOCIATORS OF {sourceObject} WHERE ResultClass = relatedClass.
	/// </summary>
	public class RelatedObjectQuery : ObjectQuery
	{
		public RelatedObjectQuery(string sourceObject, string relatedClass)
			: base("ASSOCIATORS OF {" + sourceObject + "} WHERE ResultClass = " + relatedClass)
		{
			this.SourceObject = sourceObject;
			this.RelatedClass = relatedClass;
		}

		public string SourceObject { get; set; }

		public string RelatedClass { get; set; }
	}

	/// <summary>
	/// Runs a query: WQL "SELECT * FROM Class [WHERE a='v' [AND|OR b='w']...]" or a related-object
	/// query. Without a scope it asks root\cimv2 on this machine.
	/// </summary>
	public class ManagementObjectSearcher : IDisposable
	{
		public ManagementObjectSearcher(string queryString)
			: this(new ManagementScope(), new ObjectQuery(queryString))
		{
		}

		public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
		{
			this.Scope = scope;
			this.Query = query;
		}

		public ManagementScope Scope { get; set; }

		public ObjectQuery Query { get; set; }

		public ManagementObjectCollection Get()
		{
			RelatedObjectQuery related = this.Query as RelatedObjectQuery;
			if (related != null)
				return new ManagementObject(this.Scope, new ManagementPath(related.SourceObject), null).GetRelated(related.RelatedClass);
			WmiNamespace provider = this.Scope.Provider;
			return new ManagementObjectCollection(Wql.Select(provider, this.Query.QueryString).Select(o => provider.Serve(this.Scope, o)));
		}

		public void Dispose()
		{
		}
	}
}
