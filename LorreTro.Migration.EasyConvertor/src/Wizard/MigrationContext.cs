/*
 * Holds the state that wizard pages share for a migration: the conversion engine, provider
 * sessions for the VMware and Hyper-V sides, and the chosen source and target settings. Values for
 * a single migration live in scalar properties, while values for a multiple migration live in
 * lists that the constructor creates empty so callers can add to them at once. StartVMWareSession
 * replaces any existing VMware session and records the host only once a session exists. Dispose
 * releases whichever sessions are set.
 */
using System;
using System.Security;
using System.Collections.Generic;

using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.EasyConvertor.Wizard
{
    internal sealed class MigrationContext : IDisposable
    {
        #region Ctor and Dispose
        public MigrationContext()
        {
            // Fetched once here; StartVMWareSession returns false without trying when this is
            // null.
            Engine = ConversionEngine.GetInstance();

            SourceVms = new List<ManagedEntity>();
            TargetVmsConfiguration = new List<GuestConfiguration>();
            TargetVHDPaths = new List<string>();
            TargetVirtualNetworks = new List<VirtualNetwork[]>();
            StartVmsAfterMigration = new List<bool>();
            MessageAfterMigration = new List<string>();
        }

        public void Dispose()
        {
            // Each session is nulled after disposal, so calling Dispose twice disposes nothing the
            // second time.
            if (VMWareSession != null)
            {
                VMWareSession.Dispose();
                VMWareSession = null;
            }

            if (HyperVSession != null)
            {
                HyperVSession.Dispose();
                HyperVSession = null;
            }
        }
        #endregion

        public ConversionEngine Engine { get; private set;}

        /// <summary>
        /// Only StartVMWareSession assigns this, whereas HyperVSession is set by callers; Dispose
        /// releases both.
        /// </summary>
        public ProviderSession VMWareSession { get; private set; }

        public ProviderSession HyperVSession { get; set; }

        //ESX/vCenter Data
        public string ESXInfrastructureServer { get; set; }

        public string ESXSourceHost { get; set; }

        public string TempPath { get; set; }

        //Single Migration
        public ManagedEntity SourceVm { get; set; }

        public GuestConfiguration TargetVmConfiguration { get; set; }

        public string TargetVHDPath { get; set; }

        public VirtualNetwork[] VirtualNetworks { get; set; }

        public bool StartVmAfterMigration { get; set; }

        //Multiple Migration
        public List<ManagedEntity> SourceVms { get; set; }

        public List<GuestConfiguration> TargetVmsConfiguration { get; set; }

        public List<string> TargetVHDPaths { get; set; }

        public List<VirtualNetwork[]> TargetVirtualNetworks { get; set; }

        public List<bool> StartVmsAfterMigration { get; set; }

        public List<string> MessageAfterMigration { get; set; }

        public bool StartVMWareSession(string hostAddress, string userName, string password)
        {
            // The old session is dropped before the new attempt, so a failed call leaves no VMware
            // session and ESXInfrastructureServer null.
            if (VMWareSession != null)
            {
                VMWareSession.Dispose();
                VMWareSession = null;
            }

            ESXInfrastructureServer = null;
            if (Engine == null)
            {
                return false;
            }

            try
            {
                VMWareSession = Engine.CreateSession(Platform.VMware, hostAddress, userName, password);

                // A null session is turned into an exception so the catch below treats it like any
                // other creation failure.
                if (VMWareSession == null)
                {
	                ExceptionPolicy.RaiseException(new InvalidOperationException("Failed to create VMWare session"));
                }

                // Set only after a session exists, so it never names a host that failed.
                ESXInfrastructureServer = hostAddress;

                return true;
            }
            catch (Exception ex)
            {
                // When the policy returns true the exception is rethrown with its original stack;
                // otherwise it is swallowed and the method returns false.
                if (ExceptionPolicy.HandleException(ex))
                {
                    throw;
                }
            }

            return false;
        }
    }
}
