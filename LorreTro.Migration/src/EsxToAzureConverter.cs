/*
 * Moves an ESX guest to Azure: it copies the guest's disks into a per-guest temp folder, converts
 * them to VHD in place and passes the guest configuration to the Azure provider's Import. Failures
 * before the import delete the temp folder and return false with a message in errors.
 */
using System.ComponentModel;
using System.IO;
using LorreTro.Migration.Azure;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration
{
    internal sealed class EsxToAzureConverter : EsxConverterBase
    {
        private readonly ProviderSession _sourceProviderSession;
        private readonly ProviderSession _targetProviderSession;
        /// <summary>
        /// Base directory under which Convert creates this guest's temporary folder.
        /// </summary>
        private string _tempPath;
        private readonly BackgroundWorker _worker;

        public EsxToAzureConverter(
            ProviderSession sourceProviderSession, ProviderSession targetProviderSession, 
            GuestConfiguration config, string tempPath,
            BackgroundWorker worker)
        {
            _sourceProviderSession = sourceProviderSession;
            _targetProviderSession = targetProviderSession;
            _config = config;
            _tempPath = tempPath;
            _worker = worker;
        }

        public bool Convert(out string errors)
        {
            errors = string.Empty;

            string outputPath = Utils.CreateTemporaryPath(_tempPath, _config.Name);
            if (string.IsNullOrEmpty(outputPath))
            {
                errors = "Failed to create temporary directory.";
                Tracer.TraceError(errors);
                return false;
            }

            // The target session must hold an AzureProvider, since only it offers the Import used
            // below.
            var azureProvider = _targetProviderSession.Provider as AzureProvider;
            if (azureProvider == null)
            {
                errors = "Invalid target provider";
                Tracer.TraceError(errors);
                Directory.Delete(outputPath, true);
                return false;
            }

            if (!_sourceProviderSession.Provider.GetGuestHardDisks(_config, outputPath, _worker))
            {
                errors = "Failed to obtain virtual hard disks.";
                Tracer.TraceError(errors);
                Directory.Delete(outputPath, true);
                return false;
            }

            var settings = _sourceProviderSession.Provider.GetDefaultSettings();
            if (settings == null)
                ExceptionPolicy.RaiseException(new System.InvalidOperationException("Failed to obtain source host defaults"));

            // Output and local paths are both outputPath, so each disk's Connection in _config now
            // names a converted VHD inside that folder.
            if (!ConvertDisks(settings.VirtualDiskFormat, DiskFormat.VHD, outputPath, outputPath, _worker))
            {
                errors = "Failed to convert virtual hard disks.";
                Tracer.TraceError(errors);
                Directory.Delete(outputPath, true);
                return false;
            }

            // Import receives _config with the rewritten disk connections; its result is not
            // checked, and true is returned once it completes.
            azureProvider.Import(_config, _worker);

            return true;
        }
    }
}
