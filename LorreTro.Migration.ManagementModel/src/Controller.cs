using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Base for storage controllers. Holds an ordered list of disk drives and rolls their pending
    /// changes up into its own Status.
    /// </summary>
    public abstract class Controller: Resource
    {
        List<DiskDrive> disks;

        protected Controller()
        {
            disks = new List<DiskDrive>();
        }

        /// <summary>
        /// Returns the friendly name of the controller resource
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets he controller address
        /// </summary>
        public string Address
        {
            get;
            set;
        }

        public string InstanceId
        {
            get;
            set;
        }

        public abstract int MaxChannels
        {
            get;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<DiskDrive> Disks
        {
            get
            {
                // Callers get a read-only view, so disks must be added and removed through AddDisk
                // and RemoveDisk to keep status flags in step.
                return disks.AsReadOnly(); 
            }
        }

        /// <summary>
        /// Adds a disk drive to the controller.
        /// </summary>
        public void AddDisk(DiskDrive disk)
        {
            if (disk == null)
            {
                LorreTro.Migration.Diagnostic.ExceptionHandling.ExceptionPolicy.RaiseException(new ArgumentNullException("disk"));
            }

            // Setting Owner marks the disk Modified, and the Added flag is set on top of that.
            disk.Owner = this;
            // A removed disk that RemoveDisk kept in the list is not listed a second time.
            if (!this.disks.Contains(disk))
                this.disks.Add(disk);
            // Clearing Deleted first lets a disk that was removed and then re-added count as added
            // rather than deleted.
            disk.Status &= ~DeviceStatus.Deleted;
            disk.Status |= DeviceStatus.Added;
            // The controller is flagged too, so a parent collection sees it as dirty without
            // scanning its disks.
            this.Status |= DeviceStatus.Modified;
        }

        /// <summary>
        /// Removes the disk drive from the controller. 
        /// 
        /// Does not delete the vhd extent.
        /// </summary>        
        public void RemoveDisk(int index)
        {
            if (index < 0 || index >= this.disks.Count)
            {
                LorreTro.Migration.Diagnostic.ExceptionHandling.ExceptionPolicy.RaiseException(new ArgumentException("Invalid disk index", "index"));
            }

            // This overload only flags the drive and never takes it out of the list, even for
            // drives never saved. ConfirmDiskChangesSaved drops it later.
            DiskDrive drive = this.disks[index];
            drive.Status |= DeviceStatus.Deleted;

            this.Status |= DeviceStatus.Modified;
        }

        /// <summary>
        /// Removes the disk drive from the controller. 
        /// 
        /// Does not delete the vhd extent.
        /// </summary>        
        public void RemoveDisk(DiskDrive drive)
        {
            if (drive == null)
            {
                LorreTro.Migration.Diagnostic.ExceptionHandling.ExceptionPolicy.RaiseException(new ArgumentNullException("drive"));
            }

            if (!this.disks.Contains(drive))
            {
                LorreTro.Migration.Diagnostic.ExceptionHandling.ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("drive"));
            }


            //Don't remove existing ones. Ones not existing, plus new added ones needs to be removed.
            if ((drive.Status & DeviceStatus.Existing) !=  DeviceStatus.Existing)
            {
                this.disks.Remove(drive);
            }

            drive.Status |= DeviceStatus.Deleted;

            this.Status |= DeviceStatus.Modified;
        }        

       
        /// <summary>
        /// Reading Status can set Modified on the base value as a side effect. Once set, it stays
        /// until a caller assigns Status again.
        /// </summary>
        public override DeviceStatus Status
        {
            get
            {
                // Optimization
                // Only check the disks if status is not obviously dirty.
                // Don't check if status is not set, or there are no disks.
                // Done through a for loop for perf.
                //
                if ((((base.Status & DeviceStatus.Added) != DeviceStatus.Added)
                     && ((base.Status & DeviceStatus.Deleted) != DeviceStatus.Deleted)
                     && ((base.Status & DeviceStatus.Modified) != DeviceStatus.Modified))
                     && (this.disks.Count > 0))
                {
                    int count = this.disks.Count;
                    for (int i = 0; i < count; i++)
                    {
                        DiskDrive drive = this.disks[i];

                        // any drive that was not in existing state means this controller needs to be saved.
                        if ((drive.Status != DeviceStatus.Unknown) && (drive.Status != DeviceStatus.Existing))
                        {
                            base.Status |= DeviceStatus.Modified;
                            break;
                        }
                    }
                }

                return base.Status;
            }
            set
            {
                base.Status = value;
            }
        }

        /// <summary>
        /// Marks the first firstN disks as saved, so the list order must match the order in which
        /// they were written. firstN may be 0 up to Count.
        /// </summary>
        public void ConfirmDiskChangesSaved(int firstN)
        {
            if (firstN < 0 || firstN > this.disks.Count)
            {
                LorreTro.Migration.Diagnostic.ExceptionHandling.ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("firstN"));
            }

            List<DiskDrive> deleted = new List<DiskDrive>();
            // Deleted drives are collected first and removed after the loop, so removing them does
            // not shift the indexes being walked.
            for (int i = 0; i < firstN; i++)
            {
                if ((this.disks[i].Status & DeviceStatus.Deleted) ==  DeviceStatus.Deleted)
                {
                    deleted.Add(this.disks[i]);
                }

                // Added or Existing drives collapse to plain Existing. A drive flagged both
                // Existing and Deleted is also reset to Existing before it is removed from the
                // list.
                if ((this.disks[i].Status & DeviceStatus.Added) == DeviceStatus.Added
                    || (this.disks[i].Status & DeviceStatus.Existing) == DeviceStatus.Existing)
                {
                    this.disks[i].Status = DeviceStatus.Existing;   
                }
            }

            foreach (DiskDrive drive in deleted)
            {
                this.disks.Remove(drive);
            }
        }

        public abstract string ResourceName { get; }
    }
}
