using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration
{
    /// <summary>Class <c>ConversionEngine</c> implements a singleton of the main processing engine.</summary>
    public sealed class ConversionEngine
    {
        #region Class data

        /// <summary>
        /// Created eagerly by the static initializer, so every caller shares this single instance.
        /// </summary>
        private static ConversionEngine engine = new ConversionEngine();

        #endregion

        #region Construction, destruction, finalization and the singleton instance accessor

        /// <summary>
        /// Private so instances come only from GetInstance.
        /// </summary>
        ConversionEngine()
        {
        }

        #endregion

        #region Public methods

        /// <summary>Gets the <see cref="ConversionEngine"/> instance.</summary>
        /// <returns>
        /// The <see cref="ConversionEngine"/> instance. 
        /// </returns>
        public static ConversionEngine GetInstance()
        {
            return engine;
        }

        /// <summary>Creates a session to the provider a computer.</summary>
        /// <param name="platform">The selected platform from providers' list.</param>
        /// <param name="address">The provider's host address.</param>
        /// <param name="userName">The user name required to connect to the host</param>
        /// <param name="password">The password required to connect to the host</param>
        public ProviderSession CreateSession(Platform platform, string address, string userName, string password)
        {
            // Only the address is checked here; user name and password go to the factory as given.
            if (string.IsNullOrEmpty(address))
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid host address", "address"));

            // The platform value selects the provider implementation behind the returned session.
            return ProviderFactory.CreateSession(platform, address, userName, password);
        }

        /// <summary>Gets the scope of Management operations for this provider session</summary>
        /// <param name="session">The provider session</param>
        /// <returns>The <see cref="ManagementScope"/> of the connection session.</returns>
        public ManagementScope GetManagementScope(ProviderSession session)
        {
            // Every session-based call validates first so a null session or one without a provider
            // fails through the exception policy rather than a null dereference.
            ValidateSession(session);

            return session.Provider.GetManagementScope();
        }

        /// <summary>Enumerates the management containers.</summary>
        /// <param name="session">The provider session</param>
        /// <returns>List of <see cref="ManagedEntity"/> describing the available management containers</returns>
        public ReadOnlyCollection<ManagedEntity> EnumManagementContainers(ProviderSession session)
        {
            ValidateSession(session);

            return session.Provider.EnumManagementContainers();
        }

        /// <summary>Finds the guest.</summary>
        /// <param name="session">The provider session</param>
        /// <param name="path">The relative path to the folder containing guest and associated resources.</param>
        /// <param name="name">The guest name.</param>
        /// <returns>The guest Id.</returns>
        public string FindGuest(ProviderSession session, string path, string name)
        {
            ValidateSession(session);

            return session.Provider.FindGuest(path, name);
        }

        /// <summary>Gets the configuration of a guest.</summary>
        /// <param name="session">The provider session.</param>
        /// <param name="guestId">The guest identifier.</param>
        /// <returns>Complete configuration of the guest as described as <see cref="GuestConfiguration"/>.</returns>
        public GuestConfiguration GetGuestConfiguration(ProviderSession session, string guestId)
        {
            ValidateSession(session);

            return session.Provider.GetGuestConfiguration(guestId);
        }

        /// <summary>Gets the configuration of the Host.</summary>
        /// <param name="session">The provider session.</param>
        /// <returns>Complete configuration of the host as described as <see cref="ManagedEntity"/>.</returns>
        public ManagedEntity GetHostConfiguration(ProviderSession session)
        {
            ValidateSession(session);

            return session.Provider.GetHostConfiguration();
        }

        /// <summary>Gets the specified property value.</summary>
        /// <param name="session">The provider session.</param>
        /// <param name="property">The platform's property being requested.</param>
        /// <param name="parameters">The parameters required to obtain the specified property, can be null.</param>
        /// <returns>Value of the platform's property.</returns>
        public object GetPropertyValue(ProviderSession session, PlatformProperties property, params object[] parameters)
        {
            ValidateSession(session);

            return session.Provider.GetPropertyValue(property, parameters);
        }

        /// <summary>Sets the state of a guest.</summary>
        /// <param name="session">The provider session.</param>
        /// <param name="guestId">The guest id.</param>
        /// <param name="state">The desired guest state.</param>
        public bool SetGuestState(ProviderSession session, string guestId, GuestState state)
        {
            ValidateSession(session);

            return session.Provider.SetGuestState(guestId, state);
        }

        /// <summary>
        /// Converts from ESX to Hyper-V.
        /// </summary>
        /// <param name="config">The guest configuration.</param>
        /// <param name="virtualDiskLocation">The virtual disk location on Hyper-V Server.</param>
        /// <param name="sessionSourceProvider">The provider session to ESX Server.</param>
        /// <param name="sessionTargetProvider">The provider session to Hyper-V Server.</param>
        /// <param name="tempPath">The temp directory path.</param> 
        /// <param name="worker">The BackgroundWorker instance.</param>
        /// <param name="useVHDX">Indicates whether to use VHDX instead of VHD.</param>
        /// <param name="useDynamicDisks">Indicates whether to use Dynamic disks.</param>
        /// <param name="errors">Out the occurred errors message.</param>
        /// <returns>Ture if succeeded; False if failed.</returns>
        public bool ConvertFromEsxToHyperV(GuestConfiguration config, string virtualDiskLocation, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider, string tempPath, BackgroundWorker worker, bool useVHDX, bool useDynamicDisks, out string errors)
        {
            // Each conversion entry point checks the configuration and both sessions before
            // building a converter for that one run.
            if (config == null)
                ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

            ValidateSession(sessionSourceProvider);
            ValidateSession(sessionTargetProvider);

            // The disk format choices are passed through; this path alone lets the caller pick
            // VHDX and dynamic disks.
            var converter = new EsxToHyperVConverter(config, virtualDiskLocation, sessionSourceProvider, sessionTargetProvider, tempPath, worker, useVHDX, useDynamicDisks);
            return converter.Convert(out errors);
        }

        /// <summary>
        /// Converts from HyperV to AWS.
        /// </summary>
        /// <param name="config">The guest configuration.</param>
        /// <param name="sessionSourceProvider">The provider session to Hyper-V Server.</param>
        /// <param name="sessionTargetProvider">The provider session to AWS.</param>
        /// <param name="tempPath">The temp directory path.</param> 
        /// <param name="worker">The BackgroundWorker instance.</param>
        /// <param name="errors">Out the occurred errors message.</param>
        /// <returns>Ture if succeeded; False if failed.</returns>
        public bool ConvertFromHyperVToAws(GuestConfiguration config, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider, string tempPath, BackgroundWorker worker, out string errors)
        {
            if (config == null)
                ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

            ValidateSession(sessionSourceProvider);
            ValidateSession(sessionTargetProvider);

            // Cloud targets always receive fixed VHD output, so no format options are accepted
            // here.
            var converter = new HyperVToAwsConverter(sessionSourceProvider, sessionTargetProvider, config, tempPath, worker);
            return converter.Convert(out errors);
        }

        /// <summary>
        /// Converts from ESX to AWS.
        /// </summary>
        /// <param name="config">The guest configuration.</param>
        /// <param name="sessionSourceProvider">The provider session to ESX Server.</param>
        /// <param name="sessionTargetProvider">The provider session to AWS.</param>
        /// <param name="tempPath">The temp directory path.</param>
        /// <param name="worker">The BackgroundWorker instance.</param>
        /// <param name="errors">Out the occurred errors message.</param>
        /// <returns>Ture if succeeded; False if failed.</returns>
        public bool ConvertFromEsxToAws(GuestConfiguration config, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider, string tempPath, BackgroundWorker worker, out string errors)
        {
            if (config == null)
                ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

            ValidateSession(sessionSourceProvider);
            ValidateSession(sessionTargetProvider);

            var converter = new EsxToAwsConverter(sessionSourceProvider, sessionTargetProvider, config, tempPath, worker);
            return converter.Convert(out errors);
        }

        /// <summary>
        /// Converts from HyperV to Azure.
        /// </summary>
        /// <param name="config">The guest configuration.</param>
        /// <param name="sessionSourceProvider">The provider session to Hyper-V Server.</param>
        /// <param name="sessionTargetProvider">The provider session to Azure.</param>
        /// <param name="tempPath">The temp directory path.</param>
        /// <param name="worker">The BackgroundWorker instance.</param>
        /// <param name="errors">Out the occurred errors message.</param>
        /// <returns>Ture if succeeded; False if failed.</returns>
        public bool ConvertFromHyperVToAzure(GuestConfiguration config, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider, string tempPath, BackgroundWorker worker, out string errors)
        {
            if (config == null)
                ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

            ValidateSession(sessionSourceProvider);
            ValidateSession(sessionTargetProvider);

            var converter = new HyperVToAzureConverter(sessionSourceProvider, sessionTargetProvider, config, tempPath, worker);
            return converter.Convert(out errors);
        }

        /// <summary>
        /// Converts from ESX to Azure.
        /// </summary>
        /// <param name="config">The guest configuration.</param>
        /// <param name="sessionSourceProvider">The provider session to ESX Server.</param>
        /// <param name="sessionTargetProvider">The provider session to Azure.</param>
        /// <param name="tempPath">The temp directory path.</param>
        /// <param name="worker">The BackgroundWorker instance.</param>
        /// <param name="errors">Out the occurred errors message.</param>
        /// <returns>Ture if succeeded; False if failed.</returns>
        public bool ConvertFromEsxToAzure(GuestConfiguration config, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider, string tempPath, BackgroundWorker worker, out string errors)
        {
            if (config == null)
                ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

            ValidateSession(sessionSourceProvider);
            ValidateSession(sessionTargetProvider);

            var converter = new EsxToAzureConverter(sessionSourceProvider, sessionTargetProvider, config, tempPath, worker);
            return converter.Convert(out errors);
        }

        #region private methods

        /// <summary>
        /// A session must exist and carry a provider; both failures are raised through the
        /// exception policy.
        /// </summary>
        private static void ValidateSession(ProviderSession session)
        {
            if (session == null)
                ExceptionPolicy.RaiseException(new ArgumentNullException("session"));

            if (session.Provider == null)
                ExceptionPolicy.RaiseException(new InvalidOperationException("Can't search using the specified session."));
        }

        #endregion

        #endregion
    }
}
