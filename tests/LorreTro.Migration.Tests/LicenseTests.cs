/*
 * Checks what happens when no product licence is present: LicenseInstaller.Check reports it, and
 * the assembly's single run-installer Installer refuses to install with a fixed message.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using Xunit;

namespace LorreTro.Migration.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void NoLicenceIsFoundAndTheInstallStops()
        {
            string status;
            // With no licence, Check returns false and reports the status text.
            Assert.False(LicenseInstaller.Check(out status));
            Assert.Equal("Not installed", status);

            // Found as an install program finds installers: an Installer marked RunInstaller(true).
            var installer = typeof(LicenseInstaller).Assembly.GetTypes()
                .Single(t => t.IsSubclassOf(typeof(Installer)) && TypeDescriptor.GetAttributes(t).Contains(RunInstallerAttribute.Yes));
            // Install runs with an empty saved-state Hashtable, as a fresh install would, and must
            // throw InstallException.
            var error = Assert.Throws<InstallException>(() => ((Installer)Activator.CreateInstance(installer)).Install(new Hashtable()));
            Assert.Equal("No product license provided.", error.Message);
        }
    }
}
