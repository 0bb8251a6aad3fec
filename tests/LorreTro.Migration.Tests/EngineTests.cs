using System;
using LorreTro.Migration.ManagementModel;
using Xunit;

namespace LorreTro.Migration.Tests
{
    public class EngineTests
    {
        [Fact]
        public void CreateSessionRefusesAnEmptyAddress()
        {
            Assert.Throws<ArgumentException>(() => ConversionEngine.GetInstance().CreateSession(Platform.VMware, "", "u", "p"));
        }

        [Fact]
        public void GuestConfigurationKeepsLocationAndSnapshotDataRootApart()
        {
            var config = new GuestConfiguration("guest") { Location = @"\vms\web01", SnapshotDataRoot = @"\snapshots" };

            Assert.Equal(new[] { @"\vms\web01", @"\snapshots" }, new[] { config.Location, config.SnapshotDataRoot });
        }
    }
}
