using System;

namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Base for drives attached to a controller. Setters that change a value mark the drive
    /// Modified; assigning an equal value leaves Status untouched.
    /// </summary>
    public abstract class DiskDrive : Resource
    {
        private String connection;
        private String hostResource;
        private Controller controller;
        private bool isPhysicalDisk;

        private string lun;
        public string Name { get; set; }

        public string InstanceId { get; set; }

        public string ExtentInstanceId { get; set; }

        /// <summary>
        /// Logical Address (lun) of this disk drive on the controller
        /// </summary>
        public String Address
        {
            get
            {
                return this.lun;

            }
            set
            {
                // Comparison ignores case, so changing only the case of the address does not store
                // the new text or mark the drive modified.
                if (String.Equals(this.lun, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                this.lun = value;
                this.Status |= DeviceStatus.Modified;
            }
        }

        /// <summary>
        /// gets or sets the VHD's connection
        /// </summary>
        public string Connection
        {
            get
            {
                return this.connection;
            }

            set
            {
                if (String.Equals(this.connection, value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                this.connection = value;
                this.Status |= DeviceStatus.Modified;
            }
        }

        /// <summary>
        /// gets or sets the VHD's controller
        /// </summary>
        public Controller Owner
        {
            get
            {
                return controller;
            }

            set
            {
                // Reference comparison. Only moving the drive to a different controller instance
                // marks it modified.
                if (this.controller == value)
                {
                    return;
                }
                this.controller = value;
                this.Status |= DeviceStatus.Modified;
            }
        }            
        public abstract string ExtentResourceSubtype
        {
            get;
        }
        /// <summary>
        /// Virtual so a drive type can react to a host resource change. Overrides should call this
        /// base to keep the change tracking.
        /// </summary>
        protected virtual void SetHostResourceCore(string value)
        {
            if (String.Equals(this.hostResource, value, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            this.hostResource = value;
            this.Status |= DeviceStatus.Modified;
        }

        protected virtual void SetIsPhysicalDiskCore(bool value)
        {
            if (this.isPhysicalDisk == value)
            {
                return;
            }
            this.isPhysicalDisk = value;
            this.Status |= DeviceStatus.Modified;
        }

        public bool IsPhysicalDisk
        {
            get
            {
                return this.isPhysicalDisk;
            }

            set
            {
                this.SetIsPhysicalDiskCore(value);
            }
        }

        /// <summary>
        /// Gets or sets the host resource path
        /// Setting value on modifies status
        /// </summary>
        /// 
        public string HostResource
        {
            get
            {
                return this.hostResource;
            }
            set
            {
                this.SetHostResourceCore(value);
            }
        }
        /// <summary>
        /// Gets or sets the extent (vhd) or physical disk path
        /// </summary>
        public string ExtentPath
        {
            // Unlike HostResource and Connection, ExtentPath and CapacityInKB do not mark the
            // drive modified when set.
            get;
            set;
        }

        public ulong CapacityInKB
        {
            get;
            set;
        }
    }
}
