/*
 * Checks two engine rules that need no service at all: CreateSession rejects an empty address with
 * ArgumentException, and a disk removed from a controller and then added again appears exactly
 * once in Disks.
 */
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
        public void ADiskRemovedAndAddedAgainIsListedOnce()
        {
            var controller = new GuestSCSIController();
            var disk = new GuestHardDiskDrive();
            controller.AddDisk(disk);
            controller.RemoveDisk(0);
            controller.AddDisk(disk);

            Assert.Equal(new DiskDrive[] { disk }, controller.Disks);
        }
    }
}
