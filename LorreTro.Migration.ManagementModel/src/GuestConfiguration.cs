/*
 * PropertyContainer keeps a guest object's settings as named values in one shared cache, with a
 * Property record per name for dirty state and optional fetch and save callbacks. The constructor
 * registers every public instance property of the runtime type that carries PropertyAttribute,
 * under the attribute's name. Typed accessors call GetProperty<T> and SetProperty<T>, which look
 * the record up under syncLock and go through Property.Value. Save later runs the distinct save
 * callbacks of dirty properties and then clears their flags. GuestConfiguration is the concrete
 * container whose attributed properties describe one virtual machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Derived types declare settings as attributed public properties whose accessors pass the same
    /// name string as the attribute. Any other string reaches GetPropertyByName as an unregistered
    /// name.
    /// </summary>
    public class PropertyContainer
    {
        /// <summary>
        /// Guards the dictionaries and canAcceptChanges. SyncRoot exposes it so callers can hold it
        /// across several calls.
        /// </summary>
        private readonly object syncLock;
        /// <summary>
        /// Value cache shared by all Property records and keyed by attribute name. A key present
        /// with a null value still counts as having a value for HasValue.
        /// </summary>
        private readonly Dictionary<string, object> values;
        /// <summary>
        /// Filled once by InferProperties. Keys use the default case-sensitive comparer, so "name"
        /// does not find the property registered as "Name".
        /// </summary>
        private readonly Dictionary<string, Property> properties;               
        /// <summary>
        /// Starts true. When false, SetProperty drops every write except those to the property
        /// named State.
        /// </summary>
        private bool canAcceptChanges;

        private PropertyContainer()
        {
            this.syncLock = new object();
            this.values = new Dictionary<string, object>();
            this.properties = new Dictionary<string, Property>();
            this.canAcceptChanges = true;
        }

        /// <summary>
        /// The chained private constructor creates the dictionaries before the properties are
        /// discovered. A null or empty id is passed to ExceptionPolicy.RaiseException.
        /// </summary>
        protected PropertyContainer(string objectId):
            this()
        {
            if (String.IsNullOrEmpty(objectId))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid object id", "objectId"));
            }

            this.Id = objectId;            
            
            
            // Runs during base construction, but reflects on GetType(), the derived runtime type,
            // so the attributed properties of GuestConfiguration are found.
            this.InferProperties();
        }

        #region Properties

        /// <summary>
        /// Id and InstancePath are plain auto-properties outside the cache, so they never affect
        /// IsDirty or Save.
        /// </summary>
        public string Id
        {
            get;
            set;
        }

        public string InstancePath
        {
            get;
            set;
        }

        /// <summary>
        /// True as soon as one registered property reports dirty. Asking can itself set a
        /// property's flag when its cached collection holds a changed Resource (see GetIsDirty).
        /// </summary>
        public bool IsDirty
        {
            get
            {
                lock (this.syncLock)
                {
                    foreach (var prop in this.properties.Values)
                    {
                        if (prop != null && prop.IsDirty)
                        {
                            return true;
                        }
                    }                    
                }
                return false;
            }
        }

        /// <summary>
        /// Setting false blocks SetProperty for all names but State. InitializeProperty and Save do
        /// not read this flag.
        /// </summary>
        public bool CanAcceptChanges
        {
            get
            {
                lock (this.syncLock)
                {
                    return this.canAcceptChanges;
                }
            }

            set
            {
                lock (this.syncLock)
                {
                    this.canAcceptChanges = value;
                }
            }
        }

        public object SyncRoot
        {
            get
            {
                return this.syncLock;
            }
        }
        #endregion

        //Used to determine if a property is not set, to trigger load of all properties
        public bool HasPropertyValue(string propertyName)
        {
            // An empty name returns false without a lookup. A non-empty name that is not
            // registered still goes to GetPropertyByName, which passes an
            // ArgumentOutOfRangeException to ExceptionPolicy.RaiseException.
            if (String.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            lock (this.syncLock)
            {
                Property prop = this.GetPropertyByName(propertyName);
                // HasValue only checks the cache and never calls a fetch callback, so a property
                // initialized to null counts as set.
                return prop != null && prop.HasValue;
            }
        }

        /// <summary>
        /// Writes straight into the cache with no equality check, no dirty flag and no save
        /// callback, and it ignores CanAcceptChanges. Values loaded this way therefore never look
        /// like pending edits.
        /// </summary>
        public void InitializeProperty(string managementPropertyName, object newValue)
        {
            lock (this.syncLock)
            {
                Property prop = this.GetPropertyByName(managementPropertyName);
                prop.InitializeValue(newValue);
            }
        }

        /// <summary>
        /// Returns the raw cached object. On a cache miss the Property may call its fetch callback
        /// first; otherwise the result is null.
        /// </summary>
        public object GetProperty(string managementPropertyName)
        {
            lock (this.syncLock)
            {
                Property prop = this.GetPropertyByName(managementPropertyName);
                return prop.Value;
            }
        }

        /// <summary>
        /// Whole-object save. It returns true at once when no dirty property has a save callback;
        /// otherwise errors ends up empty on success or describing the failure.
        /// </summary>
        public bool Save(out string errors)
        {
            errors = String.Empty;

            List<SaveData> saveCallbacks = new List<SaveData>();
            List<Property> dirtyProperties = new List<Property>();

            // Several properties may share one callback. Delegate equality (same method and
            // target) keeps each callback in saveCallbacks once, while every dirty property is
            // listed so its flag can be cleared.
            foreach (var prop in this.properties.Values)
            {
                if (prop != null && prop.IsDirty && prop.SaveDataCallback != null)
                {
                    dirtyProperties.Add(prop);
                    if (!saveCallbacks.Contains(prop.SaveDataCallback))
                    {
                        saveCallbacks.Add(prop.SaveDataCallback);
                    }
                }
            }

            if (saveCallbacks.Count == 0)
            {
                return true;
            }

            bool saved = false;
            try
            {
                foreach (SaveData saveCallback in saveCallbacks)
                {
                    // The null context marks a whole-object save; the Value setter passes the
                    // Property itself. The first failing callback ends Save with false and its
                    // errors text, leaving every dirty flag set, including those whose callbacks
                    // already succeeded.
                    if (!saveCallback(this, null, out errors))
                    {
                        return false;
                    }
                }

                // Flags are cleared only after all callbacks succeed, so a failed save can be
                // retried. Clearing also drops Modified from Resource items in collection values
                // and compacts arrays of deleted items (SetIsDirty).
                foreach (Property prop in dirtyProperties)
                {
                    prop.IsDirty = false;
                }

                saved = true;
            }
            catch (Exception ex)
            {
                // When the policy asks for it, the exception is rethrown with its original stack.
                // Otherwise its message is merged into errors and Save returns false.
                if (ExceptionPolicy.HandleException(ex))
                {
                    throw;
                }

                if (errors.Length > 0)
                {
                    // Example: a callback that set errors to "disk busy" and then threw "timeout"
                    // leaves "disk busy", a new line, and "Exception: timeout".
                    errors = errors + String.Format("{0}Exception: {1}", Environment.NewLine, ex.Message);
                }
                else
                {
                    errors = ex.Message;
                }
            }

            return saved;
        }

        /// <summary>
        /// Lookup and conversion both run under syncLock. The raw cached object, or null when none
        /// is cached, is passed to Utils.ConvertValueToType&lt;T&gt;.
        /// </summary>
        protected T GetProperty<T>(string propertyName)
        {
            lock (this.syncLock)
            {
                Property prop = this.GetPropertyByName(propertyName);
                return Utils.ConvertValueToType<T>(prop.Value);
            }
        }

        protected void SetProperty<T>(string propertyName, T value)
        {
            lock (this.syncLock)
            {
                Property prop = this.GetPropertyByName(propertyName);

                // State changes are always accepted.
                if (prop == null
                    || (!String.Equals(prop.Name, "State", StringComparison.OrdinalIgnoreCase) && !this.CanAcceptChanges))
                {
                    // Reading CanAcceptChanges takes syncLock a second time on the same thread. C#
                    // lock is re-entrant, so this does not block.
                    return;
                }

                // The Value setter ignores a value equal to the cached one, then either writes
                // back at once or marks the property dirty.
                prop.Value = value;
            }
        }

        /// <summary>
        /// GetProperty, GetProperty&lt;T&gt; and InitializeProperty use the result without a null
        /// check; only SetProperty and HasPropertyValue test it.
        /// </summary>
        private Property GetPropertyByName(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid property name", "propertyName"));
            }

            Property prop;
            if (!this.properties.TryGetValue(propertyName, out prop))
            {
                ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("propertyName"));
            }

            return prop;
        }

        /// <summary>
        /// Registers public instance properties whose first PropertyAttribute has a non-empty Name.
        /// A later property with the same attribute name replaces the earlier entry. Each Property
        /// gets null fetch and save callbacks and the attribute's DelayWriteback.
        /// </summary>
        private void InferProperties()
        {
            PropertyInfo[] propertyInfos = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                PropertyAttribute[] attributes = propertyInfo.GetCustomAttributes(typeof(PropertyAttribute), false) as PropertyAttribute[];
                if (attributes.Length > 0 && !String.IsNullOrEmpty(attributes[0].Name))
                {
                    this.properties[attributes[0].Name] = new Property(this, propertyInfo, attributes[0], null, null, attributes[0].DelayWriteback);
                }
            }
        }

        #region Properties
        /// <summary>
        /// InferProperties asks for attributes without searching ancestors, so only an attribute
        /// declared on the property itself is seen.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
        internal sealed class PropertyAttribute : System.Attribute
        {
            private PropertyAttribute()
            {                
            }

            /// <summary>
            /// The shorter constructors chain with null callback names and delayWriteback true.
            /// Such a property is marked dirty on every accepted change unless it opts out the way
            /// State does.
            /// </summary>
            public PropertyAttribute(string name) :
                this(name, null, null, true)
            {
            }

            public PropertyAttribute(string name, string fetchDataCallBackName) :
                this(name, fetchDataCallBackName, null, true)
            {
            }

            public PropertyAttribute(string name, string fetchDataCallBackName, string saveDataCallbackName) :
                this(name, fetchDataCallBackName, saveDataCallbackName, true)
            {
            }

            /// <summary>
            /// The name becomes the key in both container dictionaries, so an empty one is passed
            /// to ExceptionPolicy.RaiseException.
            /// </summary>
            public PropertyAttribute(string name, string fetchDataCallBackName, string saveDataCallbackName, bool delayWriteback)
                :
                this()
            {
                if (String.IsNullOrEmpty(name))
                {
                    ExceptionPolicy.RaiseException(new ArgumentException("Invalid property name", "name"));
                }

                this.Name = name;
                this.FetchDataCallBackName = fetchDataCallBackName;
                this.SaveDataCallbackName = saveDataCallbackName;
                this.DelayWriteback = delayWriteback;
            }

            public String Name { get; set; }
            
            public string FetchDataCallBackName { get; set; }

            public string SaveDataCallbackName { get; set; }

            public bool DelayWriteback { get; set; }
        }
        #endregion



        /// <summary>
        /// The Value getter ignores the returned bool and reads the cache again to see whether a
        /// value arrived.
        /// </summary>
        internal delegate bool FetchData(PropertyContainer container, object context);

        /// <summary>
        /// Context is the Property for an immediate write-back from the Value setter and null for a
        /// whole-object Save. A false result means failure, with details in errors.
        /// </summary>
        internal delegate bool SaveData(PropertyContainer container, object context, out string errors);

        /// <summary>
        /// One record per registered name. It holds no value itself but reads and writes the
        /// container's shared cache under its Name.
        /// </summary>
        private class Property
        {
            private readonly PropertyContainer container;
            private readonly FetchData fetchDataCallBack;
            private readonly SaveData saveDataCallback;
            private readonly bool delayWriteback;
            /// <summary>
            /// Sticky: once set by GetIsDirty or the setter, it stays true until SetIsDirty(false).
            /// </summary>
            private bool isDirty;

            private Property()
            {
            }

            public Property(
                PropertyContainer container,
                PropertyInfo propertyInfo,
                PropertyAttribute attribute,
                FetchData fetchDataCallBack,
                SaveData saveDataCallback,
                bool delayWriteback) :
                this()
            {
                // Each invalid argument is passed to ExceptionPolicy.RaiseException before any
                // field is assigned.
                if (propertyInfo == null)
                {
                    ExceptionPolicy.RaiseException(new ArgumentNullException("propertyInfo"));
                }

                if (container == null)
                {
                    ExceptionPolicy.RaiseException(new ArgumentNullException("container"));
                }

                if (attribute == null || String.IsNullOrEmpty(attribute.Name))
                {
                    ExceptionPolicy.RaiseException(new ArgumentException("Invalid attribute", "attribute"));
                }

                this.Name = attribute.Name;
                this.container = container;
                this.fetchDataCallBack = fetchDataCallBack;
                this.saveDataCallback = saveDataCallback;
                this.delayWriteback = delayWriteback;

                this.Type = propertyInfo.PropertyType;               
            }

            public string Name { get; private set; }

            public Type Type { get; private set; }

            public bool HasValue
            {
                get
                {
                    object dummy;
                    return this.TryGetValueFromCache(out dummy);
                }
            }

            public object Value
            {
                get
                {
                    object value = null;

                    // Fetch runs only on a cache miss, so a cached null is returned as is and
                    // never fetched again.
                    if (!this.TryGetValueFromCache(out value) && this.fetchDataCallBack != null)
                    {
                        this.fetchDataCallBack(this.container, this);                            

                        if (!this.TryGetValueFromCache(out value))
                        {
                            // Still missing after the fetch: the miss is traced and null is
                            // returned to the caller.
                            Tracer.TraceError("PropertyContainer.Property: failed to obtain value for {0}", this.Name);
                        }
                    }
                    // With no fetch callback, an uncached property also yields null, without a
                    // trace.
                    return value;
                }
                set
                {                    
                    bool hasOldValue = true;
                    
                    object oldValue = null;

                    if (!this.TryGetValueFromCache(out oldValue))
                    {
                        hasOldValue = false;
                    }
                    
                    // Object.Equals compares boxed numbers and strings by value, but arrays and
                    // BitArray by reference. Setting Memory to its cached 4096 again changes
                    // nothing. A new SerialPort[] with the same items counts as a change.
                    // Assigning the same array instance after editing it does not.
                    if (hasOldValue && Object.Equals(this.container.values[this.Name], value))
                    {
                        return;
                    }

                    // The new value is cached before any write-back, so the save callback can read
                    // it from the container.
                    this.container.values[this.Name] = value;

                    
                    // Delay write back applies to per property delay. This is usually used in the context of
                    // grouping changes. This delay is additional to object save. Ex: if CanAcceptChanges is set to false,
                    // then the property changes are propagated only after object save is requested.
                    if (!this.delayWriteback && this.saveDataCallback != null)
                    {
                        // Cleared before the callback runs. This also runs SetIsDirty's cleanup on
                        // the value just stored, which can replace an array with a copy lacking
                        // items that were deleted but never existing.
                        this.IsDirty = false;

                        string errors;
                        if (!this.saveDataCallback(container, this, out errors))
                        {
                            // Rollback restores the earlier value only if one was cached. A
                            // first-time value stays in the cache even though the save failed.
                            if (hasOldValue)
                            {
                                this.container.values[this.Name] = oldValue;
                            }

                            // The failure goes to ExceptionPolicy as an
                            // OperationCanceledException. The dirty flag stays cleared from above.
                            ExceptionPolicy.RaiseException(new OperationCanceledException("Operation failed."));
                            
                            return;
                        }
                    }
                    else
                    {
                        // Deferred path, taken when delayWriteback is true or there is no save
                        // callback. Save picks the property up later.
                        this.IsDirty = true;                        
                    }                                             
                }
            }

            public bool IsDirty
            {
                get { return this.GetIsDirty(); }

                set { this.SetIsDirty(value); }
            }
                       

            /// <summary>
            /// Unlike the setter, this overwrites the cache without comparing, dirtying or calling
            /// back.
            /// </summary>
            public void InitializeValue(object newValue)
            {
                this.container.values[this.Name] = newValue;
            }

            public PropertyContainer.FetchData FetchDataCallback
            {
                get
                {
                    return this.fetchDataCallBack;
                }
            }

            public PropertyContainer.SaveData SaveDataCallback
            {
                get
                {
                    return this.saveDataCallback;
                }
            }

            /// <summary>
            /// Presence of the key, not a non-null value, is what counts as cached.
            /// </summary>
            private bool TryGetValueFromCache(out object value)
            {
                return this.container.values.TryGetValue(this.Name, out value);
            }

            /// <summary>
            /// Returns if the property is dirty or the collection contained is dirty
            /// </summary>
            /// <returns></returns>
            private bool GetIsDirty()
            {
                if (this.isDirty)
                {
                    return true;
                }

                object value = null;
                // Only collection values are scanned. A plain value is dirty only through the
                // flag.
                if (this.TryGetValueFromCache(out value) && value is ICollection)
                {
                    foreach (object item in (ICollection)value)
                    {
                        Resource resource = item as Resource;
                        // Status is compared for exact equality, not by flag. A resource that is
                        // only Existing, only Unknown or only Deleted is clean. Existing with
                        // Modified, Added, or Existing with Deleted makes the property dirty. A
                        // Controller adds Modified to its own Status when one of its disks
                        // changed, and that reaches this check.
                        if (resource != null
                            && resource.Status != DeviceStatus.Deleted
                            && resource.Status != DeviceStatus.Unknown
                            && resource.Status != DeviceStatus.Existing)
                        {
                            // The result is stored, so later checks return true at once until
                            // SetIsDirty(false).
                            this.isDirty = true;
                            break;
                        }
                    }
                }

                return this.isDirty;
            }

            /// <summary>
            /// Propagates isDirty setting to collections for optimized checking.
            /// Clears any deleted objects 
            /// </summary>
            /// <param name="newValue"></param>
            private void SetIsDirty(bool newValue)
            {
                // Setting true only records the flag. The collection work below changes items only
                // for false, after a successful save or before an immediate write-back.
                this.isDirty = newValue;
                object value = null;
                if (this.TryGetValueFromCache(out value) && value is ICollection)
                {
                    ArrayList deleted = new ArrayList();
                    foreach (object item in (ICollection)value)
                    {
                        Resource resource = item as Resource;
                        if (resource != null)
                        {
                            if (!newValue)
                            {
                                // Modified is dropped from every Resource item; other flags such
                                // as Added stay.
                                resource.Status &= ~DeviceStatus.Modified;
                                // Items marked Deleted that were never Existing are collected for
                                // removal. A deleted Existing item stays in the collection with
                                // its Deleted flag.
                                if ((resource.Status & DeviceStatus.Deleted) == DeviceStatus.Deleted
                                    && (resource.Status & DeviceStatus.Existing) != DeviceStatus.Existing)
                                {
                                    deleted.Add(item);
                                }
                            }
                        }
                    }


                    // Only arrays are rebuilt; other ICollection values keep their deleted items.
                    // Example: an array of three Resource items where one is Added and Deleted is
                    // replaced in the cache by a new two-element array.
                    if (newValue == false && deleted.Count > 0 && value is Array)
                    {
                        Array newObjectValue = null;
                        // GetElementType gives the array's element type, for example Controller
                        // for IDEControllers, so the copy fits the same property.
                        if (this.GetNewCollection(value.GetType().GetElementType(), value as ICollection, deleted, out newObjectValue))
                        {
                            // Written straight to the cache, so the replacement triggers no
                            // equality check, dirty flag or callback.
                            this.container.values[this.Name] = newObjectValue;
                        }
                    }
                }
            }

            private bool GetNewCollection(Type type, ICollection value, ArrayList deleted, out Array newValue)
            {
                newValue = null;
                int newLength = 0;

                                
                // newLength is assigned inside the condition. If there are more deleted entries
                // than items, the method returns false and the cached value is kept.
                if (type == null || value == null || deleted == null || (newLength = value.Count - deleted.Count) < 0)
                {
                    return false;
                }
                
                //create a new array copying all items in the original, that were not deleted.
                Array newCollection = Array.CreateInstance(type, newLength);                

                // When every item was deleted, an empty array of the element type is returned.
                if (newLength > 0)
                {
                    int i = 0;
                    foreach (object item in value)
                    {
                        // Contains uses Equals, so every item equal to a deleted one is skipped;
                        // the remaining items keep their order.
                        if (deleted.Contains(item))
                        {
                            continue;
                        }
                        // If more items survive than expected, this returns false instead of
                        // writing past the new array, and the cached value stays unchanged.
                        if (i >= newLength)
                        {
                            return false;
                        }
                        newCollection.SetValue(item, i++);
                    }
                }
                newValue = newCollection;

                return true;
            }
        }     
    }

    /// <summary>
    /// Each property is registered under its attribute name and read and written through the same
    /// string, so renaming one without the other sends the accessor to GetPropertyByName with an
    /// unregistered name. No fetch callback is attached, so reading a never-set property passes
    /// null to the type conversion.
    /// </summary>
    public class GuestConfiguration: PropertyContainer
    {
        /// <summary>
        /// The base constructor checks id and registers all properties below before this body runs.
        /// </summary>
        public GuestConfiguration(string id):
            base(id)
        {
        }

        [PropertyContainer.PropertyAttribute("Name")]
        public string Name
        {
            get
            {
                return this.GetProperty<string>("Name");
            }
            set
            {
                this.SetProperty("Name", value);
            }
        }

        [PropertyContainer.PropertyAttribute("Location")]
        public string Location
        {
            get
            {
                return this.GetProperty<string>("Location");
            }
            set
            {
                this.SetProperty("Location", value);
            }
        }

       /// <summary>
       /// delayWriteback false means a set skips the dirty flag whenever a save callback is
       /// present. SetProperty accepts State even while CanAcceptChanges is false.
       /// </summary>
       [PropertyContainer.PropertyAttribute("State", null, null, false)]
        public GuestState State
        {
            get
            {
                return this.GetProperty<GuestState>("State");
            }
            set
            {
                this.SetProperty("State", value);
            }
        }

       [PropertyContainer.PropertyAttribute("HealthState")]
        public GuestHealthState HealthState
        {
            get
            {
                return this.GetProperty<GuestHealthState>("HealthState");
            }
            set
            {
                this.SetProperty("HealthState", value);
            }
        }

       [PropertyContainer.PropertyAttribute("Status")]
        public GuestStatus Status
        {
            get
            {
                return this.GetProperty<GuestStatus>("Status");
            }
            set
            {
                this.SetProperty("Status", value);
            }
        }

       [PropertyContainer.PropertyAttribute("StatusDescription")]
        public String StatusDescription
        {
            get
            {
                return this.GetProperty<String>("StatusDescription");
            }
            set
            {
                this.SetProperty("StatusDescription", value);
            }
        }

       /// <summary>
       /// DateTime is a value type, so the boxed values are compared and setting the same instant
       /// again is ignored.
       /// </summary>
       [PropertyContainer.PropertyAttribute("CreationTime")]
        public DateTime CreationTime
        {
            get
            {
                return this.GetProperty<DateTime>("CreationTime");
            }
            set
            {
                this.SetProperty("CreationTime", value);
            }
        }

       /// <summary>
       /// Byte arrays compare by reference, so every new array counts as a change even with
       /// identical bytes.
       /// </summary>
       [PropertyContainer.PropertyAttribute("MediumThumbnailImage")]
        public byte[] MediumThumbnailImage
        {
            get
            {
                return this.GetProperty<byte[]>("MediumThumbnailImage");
            }
            set
            {
                this.SetProperty("MediumThumbnailImage", value);
            }
        }

       [PropertyContainer.PropertyAttribute("ProcessorLoadHistory")]
        public short[] ProcessorLoadHistory
        {
            get
            {
                return this.GetProperty<short[]>("ProcessorLoadHistory");
            }
            set
            {
                this.SetProperty("ProcessorLoadHistory", value);
            }
        }

       [PropertyContainer.PropertyAttribute("MemoryUsage")]
        public long MemoryUsage
        {
            get
            {
                return this.GetProperty<long>("MemoryUsage");
            }
            set
            {
                this.SetProperty("MemoryUsage", value);
            }
        }

       /// <summary>
       /// SetProperty&lt;int&gt; boxes an int here, whereas MemoryUsage and Memory cache longs.
       /// </summary>
       [PropertyContainer.PropertyAttribute("MemoryAvailable")]
        public int MemoryAvailable
        {
            get
            {
                return this.GetProperty<int>("MemoryAvailable");
            }
            set
            {
                this.SetProperty("MemoryAvailable", value);
            }
        }

       [PropertyContainer.PropertyAttribute("Heartbeat")]
        public HeartbeatStatus Heartbeat
        {
            get
            {
                return this.GetProperty<HeartbeatStatus>("Heartbeat");
            }
            set
            {
                this.SetProperty("Heartbeat", value);
            }
        }

       [PropertyContainer.PropertyAttribute("UpTime")]
        public long UpTime
        {
            get
            {
                return this.GetProperty<long>("UpTime");
            }
            set
            {
                this.SetProperty("UpTime", value);
            }
        }

       [PropertyContainer.PropertyAttribute("GuestOperatingSystem")]
        public string GuestOperatingSystem
        {
            get
            {
                return this.GetProperty<string>("GuestOperatingSystem");
            }
            set
            {
                this.SetProperty("GuestOperatingSystem", value);
            }
        }

       [PropertyContainer.PropertyAttribute("HasAsyncTasks")]
        public bool HasAsyncTasks
        {
            get
            {
                return this.GetProperty<bool>("HasAsyncTasks");
            }
            set
            {
                this.SetProperty("HasAsyncTasks", value);
            }
        }

       [PropertyContainer.PropertyAttribute("Notes")]
        public string Notes
        {
            get
            {
                return this.GetProperty<string>("Notes");
            }
            set
            {
                this.SetProperty("Notes", value);
            }
        }

       [PropertyContainer.PropertyAttribute("AutomaticShutdownAction")]
        public ShutdownAction AutomaticShutdownAction
        {
            get
            {
                return this.GetProperty<ShutdownAction>("AutomaticShutdownAction");
            }
            set
            {
                this.SetProperty("AutomaticShutdownAction", value);
            }
        }

       [PropertyContainer.PropertyAttribute("AutomaticStartupAction")]
        public StartupAction AutomaticStartupAction
        {
            get
            {
                return this.GetProperty<StartupAction>("AutomaticStartupAction");
            }
            set
            {
                this.SetProperty("AutomaticStartupAction", value);
            }
        }

       [PropertyContainer.PropertyAttribute("StartupDelay")]
        public long StartupDelay
        {
            get
            {
                return this.GetProperty<long>("StartupDelay");
            }
            set
            {
                this.SetProperty("StartupDelay", value);
            }
        }

       /// <summary>
       /// BitArray compares by reference, so flipping bits in the instance already cached does not
       /// mark the property dirty.
       /// </summary>
       [PropertyContainer.PropertyAttribute("OfferedServices")]
        public BitArray OfferedServices
        {
            get
            {
                return this.GetProperty<BitArray>("OfferedServices");
            }
            set
            {
                this.SetProperty("OfferedServices", value);
            }
        }

       [PropertyContainer.PropertyAttribute("SnapshotDataRoot")]
        public string SnapshotDataRoot
        {
            get
            {
                return this.GetProperty<string>("SnapshotDataRoot");
            }
            set
            {
                this.SetProperty("SnapshotDataRoot", value);
            }
        }

       /// <summary>
       /// BIOS and CPU are plain objects compared by reference. Only assigning a different instance
       /// through the setter marks the property dirty.
       /// </summary>
       [PropertyContainer.PropertyAttribute("Bios")]
        public BIOS Bios
        {
            get
            {
                return this.GetProperty<BIOS>("Bios");
            }
            set
            {
                this.SetProperty("Bios", value);
            }
        }

       /// <summary>
       /// A copy made with the CPU copy constructor is a new reference and counts as a change when
       /// assigned. It carries only LogicalProcessors and the host total.
       /// </summary>
       [PropertyContainer.PropertyAttribute("CPU")]
        public CPU CPU
        {
            get
            {
                return this.GetProperty<CPU>("CPU");
            }
            set
            {
                this.SetProperty("CPU", value);
            }
        }

       [PropertyContainer.PropertyAttribute("Memory")]
        public long Memory
        {
            get
            {
                return this.GetProperty<long>("Memory");
            }
            set
            {
                this.SetProperty("Memory", value);
            }
        }

       [PropertyContainer.PropertyAttribute("FloppyDisk")]
        public string FloppyDisk
        {
            get
            {
                return this.GetProperty<string>("FloppyDisk");
            }
            set
            {
                this.SetProperty("FloppyDisk", value);
            }
        }

       [PropertyContainer.PropertyAttribute("SerialPorts")]
        public SerialPort[] SerialPorts
        {
            get
            {
                return this.GetProperty<SerialPort[]>("SerialPorts");
            }
             set
            {
                this.SetProperty("SerialPorts", value);
            }
        }

       /// <summary>
       /// Controller is a Resource, so GetIsDirty scans this array. When the flag is cleared, any
       /// controller whose Status has Deleted without Existing is dropped from the cached array.
       /// </summary>
       [PropertyContainer.PropertyAttribute("IDEControllers")]
        public Controller[] IDEControllers
        {
            get
            {
                return this.GetProperty<Controller[]>("IDEControllers");
            }
            set
            {
                this.SetProperty("IDEControllers", value);
            }
        }

       /// <summary>
       /// Tracked the same way as IDEControllers. Each controller's Status getter also reports
       /// Modified when one of its disks is neither Existing nor Unknown.
       /// </summary>
       [PropertyContainer.PropertyAttribute("SCSIControllers")]
        public Controller[] SCSIControllers
        {
            get
            {
                return this.GetProperty<Controller[]>("SCSIControllers");
            }
            set
            {
                this.SetProperty("SCSIControllers", value);
            }
        }

       [PropertyContainer.PropertyAttribute("NetworkAdapters")]
        public NetworkAdapter[] NetworkAdapters
        {
            get
            {
                return this.GetProperty<NetworkAdapter[]>("NetworkAdapters");
            }
            set
            {
                this.SetProperty("NetworkAdapters", value);
            }
        }

       [PropertyContainer.PropertyAttribute("UseNetwork")]
        public string UseNetwork
        {
            get
            {
                return this.GetProperty<string>("UseNetwork");
            }
            set
            {
                this.SetProperty("UseNetwork", value);
            }
        }

       [PropertyContainer.PropertyAttribute("InstalledServices")]
        public BitArray InstalledServices
        {
            get
            {
                return this.GetProperty<BitArray>("InstalledServices");
            }
            set
            {
                this.SetProperty("InstalledServices", value);
            }
        }

       [PropertyContainer.PropertyAttribute("SnapshotTrees")]
        public Snapshot[] SnapshotTrees
        {
            get
            {
                return this.GetProperty<Snapshot[]>("SnapshotTrees");
            }
            set
            {
                this.SetProperty("SnapshotTrees", value);
            }
        }

        /// <summary>
        /// Generation of the virtual machine to create on Hyper-V, 1 or 2.
        /// </summary>
       [PropertyContainer.PropertyAttribute("Generation")]
        public int Generation
        {
            get
            {
                return this.GetProperty<int>("Generation");
            }
            set
            {
                this.SetProperty("Generation", value);
            }
        }

        /// <summary>
        /// Whether a Hyper-V source is snapshotted and exported before its disks are read.
        /// </summary>
       [PropertyContainer.PropertyAttribute("MakeSnapshot")]
        public bool MakeSnapshot
        {
            // bool values compare by value, so setting the cached value again leaves the property
            // clean.
            get
            {
                return this.GetProperty<bool>("MakeSnapshot");
            }
            set
            {
                this.SetProperty("MakeSnapshot", value);
            }
        }

        /// <summary>
        /// The S3 bucket that AWS imports the disks from.
        /// </summary>
       [PropertyContainer.PropertyAttribute("S3Bucket")]
        public string S3Bucket
        {
            get
            {
                return this.GetProperty<string>("S3Bucket");
            }
            set
            {
                // Strings compare ordinally and case-sensitively, so changing only the case of a
                // bucket name counts as a change.
                this.SetProperty("S3Bucket", value);
            }
        }

        /// <summary>
        /// The EC2 instance type to start the imported image as.
        /// </summary>
       [PropertyContainer.PropertyAttribute("EC2InstanceType")]
        public string EC2InstanceType
        {
            get
            {
                return this.GetProperty<string>("EC2InstanceType");
            }
            set
            {
                this.SetProperty("EC2InstanceType", value);
            }
        }

        /// <summary>
        /// The subnet the EC2 instance starts in.
        /// </summary>
       [PropertyContainer.PropertyAttribute("EC2Subnet")]
        public string EC2Subnet
        {
            get
            {
                return this.GetProperty<string>("EC2Subnet");
            }
            set
            {
                this.SetProperty("EC2Subnet", value);
            }
        }

        /// <summary>
        /// The network adapters the EC2 instance gets.
        /// </summary>
       [PropertyContainer.PropertyAttribute("AwsNetworkAdapters")]
        public NetworkAdapter[] AwsNetworkAdapters
        {
            get
            {
                return this.GetProperty<NetworkAdapter[]>("AwsNetworkAdapters");
            }
            set
            {
                // Cached under its own name, separate from NetworkAdapters, so the two arrays are
                // stored and tracked independently.
                this.SetProperty("AwsNetworkAdapters", value);
            }
        }
    }
}
