using System.Collections;
using System.Configuration.Install;
using Xunit;

namespace LorreTro.Migration.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void NoLicenceIsFoundAndTheInstallStops()
        {
            string status;
            Assert.False(LicenseInstaller.Check(out status));
            Assert.Equal("Not installed", status);

            var error = Assert.Throws<InstallException>(() => new LicenseInstaller().Install(new Hashtable()));
            Assert.Equal("No product license provided.", error.Message);
        }
    }
}
