/*
 * Moves a VMware guest to Hyper-V. Convert reads both hosts' default settings and impersonates on
 * the target. It picks or creates the target folder, has the source provider copy the guest's
 * disks into a local staging folder, and converts them onto the target through ConvertDisks.
 * ConvertDisks walks the IDE and then the SCSI controllers with ConvertControllerDisks, which
 * names each output through GetRelativeOutputPath and rewrites each disk's Connection to the
 * target-side path. GetRemoteSharePath turns a target-local path into an administrative UNC share
 * when the target is another machine. The shared GuestConfiguration is changed along the way, then
 * cleaned by the source provider, fixed up and deployed by the target provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using LorreTro.Migration.HyperV;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;
using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration
{
	internal sealed class EsxToHyperVConverter
	{
		/// <summary>
		/// The guest being moved. Convert rewrites its Location, and ConvertControllerDisks
		/// rewrites each converted disk's Connection and Value, so the caller sees the updated
		/// object afterwards.
		/// </summary>
		readonly GuestConfiguration config;
		readonly ProviderSession sessionSourceProvider;
		readonly ProviderSession sessionTargetProvider;

		/// <summary>
		/// Folder for the converted disks as the target host sees it. When it is null or empty,
		/// Convert builds one from config.Location and creates it, and only then deletes that
		/// folder again if conversion fails.
		/// </summary>
		string virtualDiskLocation;
		/// <summary>
		/// Local root under which a per-guest staging folder is created on each Convert call and
		/// removed afterwards.
		/// </summary>
		string tempLocalPath;
		/// <summary>
		/// Optional; when null, no progress is reported and no cancellation is checked anywhere in
		/// the conversion.
		/// </summary>
		BackgroundWorker worker;

		/// <summary>
		/// Only when set does Convert override the target's default disk format, with
		/// useDynamicDisks choosing VHDX dynamic over VHDX fixed; otherwise the target host's
		/// default format is used as returned.
		/// </summary>
		bool useVHDX;
		bool useDynamicDisks;
		
		EsxToHyperVConverter()
		{
		}

		public EsxToHyperVConverter(GuestConfiguration config, string virtualDiskLocation,
			ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider, string tempPath = null, BackgroundWorker worker = null, bool useVHDX = false, bool useDynamicDisks = false)
			: this()
		{
			this.config = config;
			this.virtualDiskLocation = virtualDiskLocation;
			this.sessionSourceProvider = sessionSourceProvider;
			this.sessionTargetProvider = sessionTargetProvider;
			this.tempLocalPath = string.IsNullOrEmpty( tempPath) ? Path.GetTempPath() : tempPath;
			this.worker = worker;
			this.useVHDX = useVHDX;
			this.useDynamicDisks = useDynamicDisks;
		}

		/// <summary>
		/// Returns true only when the disks were converted and the guest deployed. On a handled
		/// failure it returns false with a message in errors, while exceptions the policy treats as
		/// fatal are rethrown. Progress runs 40, 50 and 60 here, 70 and 80 in ConvertDisks, then 85
		/// and 90.
		/// </summary>
		public bool Convert(out string errors)
		{
			errors = string.Empty;

			string progressText = string.Empty;
			if (worker != null)
			{
				progressText = "Examining Source and Target";
				worker.ReportProgress(40, progressText);
				Tracer.TraceInformation(progressText);

				if (worker.CancellationPending)
					ExceptionPolicy.RaiseException(new InvalidOperationException("Canceled"));
			}
			// Obtain source and target host pathes
			PlatformDefaults targetHostDefaults = sessionTargetProvider.Provider.GetDefaultSettings();
			// These host-default checks run before the outer try, so anything raised here reaches
			// the caller instead of becoming an errors string.
			if( targetHostDefaults == null)
				ExceptionPolicy.RaiseException( new InvalidOperationException( "Failed to obtain target host defaults"));

			if( useVHDX)
				targetHostDefaults.VirtualDiskFormat = ( (useDynamicDisks) ? DiskFormat.VHDXDynamic : DiskFormat.VHDXFixed);
			
			PlatformDefaults sourceHostDefaults = sessionSourceProvider.Provider.GetDefaultSettings();
			if( sourceHostDefaults == null)
				ExceptionPolicy.RaiseException( new InvalidOperationException( "Failed to obtain source host defaults"));

			// Get required guest configuration parameters
			ImpersonationContext userContext = null;
			// The impersonation taken first inside this try is reverted in the outer finally on
			// every exit, including the early returns.
			try
			{
				// impersonate
				userContext = sessionTargetProvider.Provider.Impersonate();
				  
				// handle empty source settings
				if( string.IsNullOrEmpty( config.Location))
					config.Location = targetHostDefaults.DefaultGuestLocation;

				// Example: Location D:\VMs and Name "web 01#" give D:\VMs\web 01%23, because
				// EscapeDataString encodes the name and only %20 is turned back into a space.
				if (!config.Location.EndsWith("\\"))
					config.Location += @"\";
				config.Location += Uri.EscapeDataString(config.Name).Replace("%20", " ");
				
				// targetPath is the folder as the target host sees it and is written into the disk
				// connections; remoteSharePath is the same folder reached from this machine, where
				// the converted files are written.
				string targetPath = virtualDiskLocation;

				string remoteSharePath, rmSharePathVM;
				DirectoryInfo dirInfo;
				// Without an explicit disk location the guest folder holds the disks, and an
				// existing folder is never reused. Example: if \\hv01\D$\VMs\web and ..._1 exist,
				// ..._2 is created, and targetPath and config.Location also gain _2 so the
				// configuration matches the folder.
				if( string.IsNullOrEmpty( targetPath))
				{
					targetPath = config.Location;
					remoteSharePath = GetRemoteSharePath( targetPath);
					rmSharePathVM = remoteSharePath;
					int fileCounter = 0;
					dirInfo = new DirectoryInfo( remoteSharePath);
					while( dirInfo.Exists)
					{
						fileCounter++;
						rmSharePathVM = remoteSharePath + "_" + fileCounter.ToString();
						dirInfo = new DirectoryInfo( rmSharePathVM);
					}

					// create remote share folder
					dirInfo.Create();
					remoteSharePath = rmSharePathVM;

					if( fileCounter > 0)
					{
						targetPath = targetPath + "_" + fileCounter.ToString();
						config.Location = targetPath;
					}
				}
				else
					remoteSharePath = GetRemoteSharePath( targetPath);
				if (worker != null)
				{	
					progressText = "Preparing Temporary Path";
					worker.ReportProgress(50, progressText);
					Tracer.TraceInformation(progressText);
				}

				// Obtain source disks into temporary folder
				rmSharePathVM = tempLocalPath + "\\" + Uri.EscapeDataString(config.Name);
				// From here dirInfo refers to the staging folder, and that is the folder the
				// finally below deletes.
				dirInfo = new DirectoryInfo( rmSharePathVM);
				if( !dirInfo.Exists)
					dirInfo.Create();
				
				Tracer.TraceInformation( "Temp Path created in {0}", rmSharePathVM);
				
				if (worker != null)
				{	
					progressText = "Starting disks conversion";
					worker.ReportProgress(60, progressText);
					Tracer.TraceInformation(progressText);
				}

				bool isSuccess = true;
				try
				{
					// Conversion is attempted only after the source provider has placed the
					// guest's disks in the staging folder; a false result from either step counts
					// as failure.
					if (!sessionSourceProvider.Provider.GetGuestHardDisks(config, rmSharePathVM, worker) ||
						!ConvertDisks(sourceHostDefaults.VirtualDiskFormat, targetHostDefaults.VirtualDiskFormat, remoteSharePath, targetPath, worker))
					{
						errors = "Failed to obtain and convert virtual hard disks.";
						Tracer.TraceError(errors);
						// Only a target folder this run created is removed here; the temp folder
						// is removed in the finally block on every path.
						if( string.IsNullOrEmpty( virtualDiskLocation))
							Directory.Delete(remoteSharePath, true);
						isSuccess = false;
					}
				}
				catch (Exception error)
				{
					// The inner exception's message is used when it exists and is not empty,
					// otherwise the outer one; the full exception is traced on the next lines.
					errors = string.Format("Failed to convert virtual hard disks: {0}", 
						(error.InnerException != null && !string.IsNullOrEmpty( error.InnerException.Message)) ? error.InnerException.Message : error.Message);
					Tracer.TraceError(errors);
					Tracer.TraceError(error.ToString());
					isSuccess = false;
				}
				finally
				{
					// delete temporary esx out of anyway.
					dirInfo.Delete(true);

					if (worker != null)
					{	
						progressText = "Cleaning up Temporary Path";
						worker.ReportProgress(85, progressText);
						Tracer.TraceInformation(progressText);

						// A cancellation requested at any point up to here turns the run into a
						// failure, even when the disks converted.
						if (worker.CancellationPending)
						{
							errors = string.Format( "Canceled!!!");
							Tracer.TraceError(errors);
							isSuccess = false;
						}
					}

				}
				// The remaining steps are ordered: the source configuration is cleaned first, then
				// the target provider fixes it up and deploys it. A failure at any step returns
				// false without undoing the converted disks.
				if (!isSuccess)
					return false;

				// cleanup source configuration
				if (!sessionSourceProvider.Provider.CleanupGuestConfiguration(config))
				{
					errors = "Failed to cleanup guest configuration.";
					Tracer.TraceError(errors);
					return false;
				}
				
				// write guest configuration
				if (worker != null)
				{	
					progressText = string.Format("Creating Generation {0} VM", config.Generation);
					worker.ReportProgress(90, progressText);
					Tracer.TraceInformation(progressText);
				}
				if (!sessionTargetProvider.Provider.FixupGuestConfiguration(config))
				{
					errors = "Failed to fixup guest configuration.";
					Tracer.TraceError(errors);
					return false;	
				}
				if (!sessionTargetProvider.Provider.DeployGuest(config))
				{
					errors = "Failed to provision a new virtual machine";
					Tracer.TraceError(errors);
					return false;	
				}
			}
			catch (Exception error)
			{
				// propagate fatal exceptions only
				if (ExceptionPolicy.HandleException(error))
					throw;

				// Any non-fatal exception, including those raised by the checks inside the try,
				// ends as a false result carrying only the top-level message.
				errors = error.Message;
				return false;
			}
			finally
			{
				// revert impersonation
				if (userContext != null)
					sessionTargetProvider.Provider.RevertImpersonation(userContext);
			}

			// succeeded
			return true;
		}

		/// <summary>
		/// Only "." or this machine's name, compared ignoring case, count as local; an IP address
		/// or fully qualified name of this machine is treated as remote.
		/// </summary>
		bool IsLocalHost( string address)
		{
			return (address == "." || string.Equals( System.Environment.MachineName, address, StringComparison.OrdinalIgnoreCase));
		}
		/// <summary>
		/// For a remote target, maps a drive path to the administrative share form. Example: host
		/// hv01 and D:\VMs\web give \\hv01\D$\VMs\web. A path already starting with \\hv01\ is kept
		/// as it is, and only the first colon is replaced, and only when it is not the first
		/// character.
		/// </summary>
		string GetRemoteSharePath( string pathDisks)
		{
			if( IsLocalHost( sessionTargetProvider.HostAddress))
				return pathDisks;

			// format UNC path
			string rmShare = @"\\" + sessionTargetProvider.HostAddress + @"\";
			if( pathDisks.StartsWith( rmShare))
				rmShare = pathDisks;
			else
				rmShare += pathDisks;

			// change ':' sign to '$'
			int colonPos = rmShare.IndexOf(':');
			if (colonPos > 0)
				rmShare = rmShare.Substring(0, colonPos) + "$" + rmShare.Substring(colonPos + 1);

			return rmShare;
		}
		/// <summary>
		/// Here targetPath is the share path the files are written to, and localHostPath is the
		/// target-side path recorded in the configuration. Only VDK or VMDK flat input and VHD or
		/// VHDX output are accepted. A cancellation pending before conversion returns false, while
		/// one seen after conversion is only logged and still returns true.
		/// </summary>
		bool ConvertDisks(DiskFormat fromFormat, DiskFormat toFormat, string targetPath, string localHostPath, 
			BackgroundWorker worker)
		{
			string progressText = string.Empty;
			if (config == null)
				ExceptionPolicy.RaiseException( new InvalidOperationException("Invalid guest configuration."));

			// validate input
			if (fromFormat != DiskFormat.VDKFlat && fromFormat != DiskFormat.VMDKFlat)
				ExceptionPolicy.RaiseException( new ArgumentOutOfRangeException("fromFormat"));

			if (toFormat != DiskFormat.VHDFlat && toFormat != DiskFormat.VHDDynamic && toFormat != DiskFormat.VHDXFixed && toFormat != DiskFormat.VHDXDynamic)
				ExceptionPolicy.RaiseException( new ArgumentOutOfRangeException("toFormat"));

			if (string.IsNullOrEmpty(targetPath))
				ExceptionPolicy.RaiseException( new ArgumentException("Invalid path", "targetPath"));

			if (worker != null)
			{	
				progressText = "Conversion...";
				worker.ReportProgress(70, progressText);
				Tracer.TraceInformation(progressText);
				if( worker.CancellationPending)
				{
					Tracer.TraceError( "Canceled!!!");
					return false;
				}
			}

			DiskManager diskManager = new DiskManager(sessionTargetProvider.HostAddress);
            
            // seq is shared by both controller lists through ref, so numbering continues from the
            // IDE disks into the SCSI disks, and only the very first disk gets a name without a
            // prefix.
            var seq = 0;
			if (!ConvertControllerDisks(diskManager, config.IDEControllers, fromFormat, toFormat, targetPath, localHostPath, 
                            worker, ref seq) ||
				!ConvertControllerDisks(diskManager, config.SCSIControllers, fromFormat, toFormat, targetPath, localHostPath, 
                            worker, ref seq))
			{
				Tracer.TraceError( "ConversionEngine.ConvertDisks: failed to convert disks.");
				return false;
			}

			if (worker != null)
			{	
				progressText = "Conversion completed";
				worker.ReportProgress(80, progressText);
				Tracer.TraceInformation(progressText);

				if (worker.CancellationPending)
				{
					Tracer.TraceError("Ignore canceled action!!!");
					return true;
				}
			}

			return true;
		}
		/// <summary>
		/// Stops with false at the first disk whose conversion fails, leaving earlier disks
		/// converted and their sources deleted. Null or empty controller and disk lists are skipped
		/// as success.
		/// </summary>
		static bool ConvertControllerDisks(DiskManager diskManager, Controller[] controllers, 
			DiskFormat fromFormat, DiskFormat toFormat, string targetPath, string localHostPath, 
						BackgroundWorker worker, ref int seq)
		{
			if( controllers == null || controllers.Length == 0)
				return true;

			foreach( Controller ctrl in controllers)
			{
				if( ctrl.Disks == null || ctrl.Disks.Count == 0)
					continue;

				foreach( DiskDrive disk in ctrl.Disks)
				{
					// Only virtual guest hard disks with a source file are converted; physical
					// disks and other drives keep their configuration unchanged.
					if( ! (disk is GuestHardDiskDrive) || disk.IsPhysicalDisk || string.IsNullOrEmpty( disk.Connection))
						continue;
					
					// define output file url
                    var outputFileName = string.Format((seq == 0) ? "{0}" : "{1:D5}-{0}", GetRelativeOutputPath(disk.Connection, toFormat), seq);
					
					// Example: seq 0 gives web.vhdx and seq 2 gives 00002-web.vhdx, so disks with
					// the same file name from different folders get distinct names in the one
					// target folder.
					string outputFileUrl = targetPath + "\\" + outputFileName;
					seq++;

					Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: converting '{0}' from {1} to {2}.",
						disk.Connection, fromFormat, toFormat);
					
					if (!diskManager.Convert(fromFormat, toFormat, disk.Connection, outputFileUrl, worker))
					{
						Tracer.TraceError("ConversionEngine.ConvertControllerDisks: failed to convert '{0}'.", disk.Connection);
						return false;
					}

					try
					{
						// Source files are deleted only after a successful conversion. When Value
						// holds a list of paths, each of those is deleted instead of Connection
						// and Value is cleared. Deletion errors go to the exception policy, whose
						// result is ignored, so they never stop the loop.
						List<string> deltas = disk.Value as List<string>;
						if (deltas != null)
						{
							foreach (string delta in deltas)
							{
								Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: deleting '{0}'.", delta);
								File.Delete(delta);
							}
							disk.Value = null;
						}
						else
						{
							Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: deleting '{0}'.", disk.Connection);
							File.Delete(disk.Connection);
						}
					}
					catch( Exception error)
					{
						ExceptionPolicy.HandleException( error);
					}

					// update configuration
					disk.Connection = localHostPath + "\\" + outputFileName;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns only the output file name: the input's extension is swapped for .vhd or .vhdx
		/// and the directory part is dropped. Example: C:\Temp\web\web-flat.vmdk with VHDXFixed
		/// gives web-flat.vhdx. It raises for any other format, for a path with no dot after the
		/// first character, or for a path with no backslash past the first character.
		/// </summary>
		static string GetRelativeOutputPath(string fileUrl, DiskFormat toFormat)
		{
			if( toFormat != DiskFormat.VHDDynamic && toFormat != DiskFormat.VHDFlat && toFormat != DiskFormat.VHDXDynamic && toFormat != DiskFormat.VHDXFixed)
				ExceptionPolicy.RaiseException( new NotImplementedException( 
					string.Format("Conversion to format '{0}' is not supported.", toFormat)));

			int fileNameExtSeparatorPos = fileUrl.LastIndexOf('.');
			if (fileNameExtSeparatorPos <= 0)
				ExceptionPolicy.RaiseException( new ArgumentException("Invalid input file URL", "fileUrl"));

			// extension
			string dstFileExt = ".vhd";
			if (toFormat == DiskFormat.VHDDynamic || toFormat == DiskFormat.VHDFlat)
				dstFileExt = ".vhd";
			if (toFormat == DiskFormat.VHDXDynamic || toFormat == DiskFormat.VHDXFixed)
				dstFileExt = ".vhdx";

			string outputFileUrl = fileUrl.Substring(0, fileNameExtSeparatorPos) + dstFileExt;

			// find a separator and locate output file name
			int fileNameSeparatorPos = outputFileUrl.LastIndexOf('\\');
			if (fileNameSeparatorPos <= 0)
				ExceptionPolicy.RaiseException( new ArgumentException("Invalid input file URL", "fileUrl"));

			return outputFileUrl.Substring(fileNameSeparatorPos + 1);
		}
	}
}
