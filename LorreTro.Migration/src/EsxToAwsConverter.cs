/*
 * Moves an ESX guest to AWS: it copies the guest's disks into a per-guest temp folder, converts
 * them to VHD in place, uploads them to S3, imports them as an image and launches an instance.
 * Every failure before the upload deletes the temp folder and returns false with a message in
 * errors. The temp folder is also deleted right after the upload, whatever its result.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using LorreTro.Migration.Aws;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration
{
    internal sealed class EsxToAwsConverter : EsxConverterBase
    {
        private readonly ProviderSession _sourceProviderSession;
        private readonly ProviderSession _targetProviderSession;
        /// <summary>
        /// Base directory under which Convert creates this guest's temporary folder.
        /// </summary>
        private string _tempPath;
        private readonly BackgroundWorker _worker;

        public EsxToAwsConverter(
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

            // The folder is created from the base path and the guest name; an empty result stops
            // the run before anything else happens.
            string outputPath = Utils.CreateTemporaryPath(_tempPath, _config.Name);
            if (string.IsNullOrEmpty(outputPath))
            {
                errors = "Failed to create temporary directory.";
                Tracer.TraceError(errors);
                return false;
            }

            // The target session must hold an AmazonProvider, because Upload, Import and Run need
            // its S3 and EC2 calls.
            var awsProvider = _targetProviderSession.Provider as AmazonProvider;
            if (awsProvider == null)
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

            // The source host's default disk format tells ConvertDisks what format the downloaded
            // disks are in.
            var settings = _sourceProviderSession.Provider.GetDefaultSettings();
            if (settings == null)
                ExceptionPolicy.RaiseException(new System.InvalidOperationException("Failed to obtain source host defaults"));

            // Source and output folders are the same, so the converted VHDs replace the downloaded
            // files and the disk connections point into outputPath, where Upload reads them.
            if (!ConvertDisks(settings.VirtualDiskFormat, DiskFormat.VHD, outputPath, outputPath, _worker))
            {
                errors = "Failed to convert virtual hard disks.";
                Tracer.TraceError(errors);
                Directory.Delete(outputPath, true);
                return false;
            }

            var s3Keys = AwsConverter.Upload(awsProvider, _config, outputPath, _worker);

            // The local copies are no longer needed once the upload has run, so the folder goes
            // before the result is checked.
            Directory.Delete(outputPath, true);

            if (!s3Keys.Any())
            {
                errors = "Failed to upload virtual hard disks.";
                Tracer.TraceError(errors);
                return false;
            }

            var imageId = AwsConverter.Import(awsProvider, _config, s3Keys, _worker);

            if (string.IsNullOrEmpty(imageId))
            {
                errors = "Failed to import virtual hard disks.";
                Tracer.TraceError(errors);
                return false;
            }

            // The instance id returned by Run is not used; success here depends only on the import
            // having produced an image id.
            AwsConverter.Run(awsProvider, imageId, _config);

            return true;
        }
    }
}
