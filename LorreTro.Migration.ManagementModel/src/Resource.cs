/*
 * Base for device resources: a path, an opaque value and a virtual Status of DeviceStatus flags
 * that setters here and in derived classes raise as things change.
 */
using System;

namespace LorreTro.Migration.ManagementModel
{
    public abstract class Resource
    {
        private String path;
        private object value;

        protected Resource()
        {
            // Every resource starts Unknown, which GetIsDirty and Controller.Status treat as
            // clean.
            this.Status = DeviceStatus.Unknown;
        }

        public String Path
        {
            get
            {
                return this.path;
            }
            set
            {
                // A null or empty path replaces Added with Existing; a non-empty path leaves
                // Status unchanged.
                this.path = value;

                //Only existing resources can have an empty path
                if (String.IsNullOrEmpty(path) == true)
                {
                    //to existing
                    this.Status &= ~DeviceStatus.Added;
                    this.Status |= DeviceStatus.Existing;
                }                
            }
        }

        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
                // Marks Modified even when the same value is assigned again.
                this.Status |= DeviceStatus.Modified;
            }
        }

        public abstract ResourceType ResourceType
        {
            get;            
        }

        public virtual String OtherResourceType
        {
            get
            {
                return null;
            }
        }

        public abstract string ResourceSubtype
        {
            get;
        }        
        
        /// <summary>
        /// Virtual so Controller can add Modified when its disks change.
        /// </summary>
        public virtual DeviceStatus Status
        {
            get;
            set;
        }
    }
}
