/*
 * Checks and requests the product license kept in a machine-wide folder, and as an installer
 * component requires a license during setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Security.Principal;
using System.Management;
using LorreTro.License.Tools;

namespace LorreTro.Migration
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find this class and run its Install during setup.
    /// </summary>
    [RunInstaller(true)]
    public class LicenseInstaller : Installer
    {
        public static int[] ProductCode = { 8001 };

        public static string LicensePath
        {
            get
            {
                // CommonApplicationData is shared by all users, so the license is per machine
                // rather than per user.
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "galtavex", "V2V Easy Converter");
            }
        }

        /// <summary>
        /// True only when a license exists, is a full version, and its activation status is Valid
        /// or ActivatedByDirect; everything else returns false. status is filled in by the helper,
        /// which receives the display labels listed here.
        /// </summary>
        public static bool Check(out string status)
        {
            var lic = PerHostLicensingHelper.GetLicenseStatus(LicensePath, ProductCode, out status,
                "Not installed",
                "Full version",
                "Free version",
                "Invalid",
                "Need to activate",
                "Expired",
                "Expires in {0} days",
                "not activated",
                false,
                null
            );
            if (lic == null || !lic.IsFullVersion())
                return false;

            var activationStatus = lic.IsActivated();
            if (activationStatus == LorreTro.License.Tools.License.ActivationStatus.Valid || activationStatus == LorreTro.License.Tools.License.ActivationStatus.ActivatedByDirect)
                return true;

            return false;
        }
        /// <summary>
        /// The base install runs first; if no license is provided, the thrown InstallException
        /// fails the installation.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            const string URI = "http://www.vendor.example/vmware-hyper-v-v2v-conversion.aspx";
            if (!PerHostLicensingHelper.RequestLicense(LicensePath, ProductCode, false, URI, null))
            {
                throw new InstallException("No product license provided.");
            }
        }
    }
}
