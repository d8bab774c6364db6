using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Devices;
using Nokia.Device.Utilities.Core;
using Nokia.Device.Utilities.Interface;
using Xunit;

namespace Tests.DeviceUtilities
{
    public class DeviceManagerTests
    {
        /// <summary>
        /// The defaults describe one SIM with MCC 310 and MNC 26; each test overrides only the
        /// value it varies. Released is reset so a later true can only come from the new manager.
        /// </summary>
        private static IDeviceManager Device(string imsi = "310260123456789", int mcc = 310, int mnc = 26, int slot = 0, int availability = 0)
        {
            Microsoft.Devices.Environment.DeviceType = DeviceType.Device;
            PlatformUtilitiesDevice.Availability = availability;
            PlatformUtilitiesDevice.Imei = "356938035643809";
            PlatformUtilitiesDevice.Imsi = imsi;
            PlatformUtilitiesDevice.Mcc = mcc;
            PlatformUtilitiesDevice.Mnc = mnc;
            PlatformUtilitiesDevice.Lac = 1234;
            PlatformUtilitiesDevice.CellId = 5678;
            PlatformUtilitiesDevice.SlotId = slot;
            PlatformUtilitiesDevice.Released = false;
            return new DeviceManager();
        }

        [Fact]
        public void DeviceDetailsComeFromThePlatform()
        {
            // Snapshot of live pinned handles; if reading the IMEI pins a buffer and does not free
            // it, the count afterwards differs.
            int pinned = Microsoft.Phone.InteropServices.GCHandle.Allocated;
            Assert.Equal("356938035643809", Device().GetDeviceDetails().IMEI);
            Assert.Equal(pinned, Microsoft.Phone.InteropServices.GCHandle.Allocated);
        }

        [Fact]
        public void ActiveSimDetailsComeFromThePlatform()
        {
            int pinned = Microsoft.Phone.InteropServices.GCHandle.Allocated;
            var sim = Device().GetActiveSimDetails();
            // The MSIN is what follows the MCC and MNC digits: 310260123456789 less 310 and 26
            // leaves 0123456789.
            Assert.Equal(("310260123456789", "310", "26", "0123456789", "1234", "5678"),
                (sim.IMSI, sim.MCC, sim.MNC, sim.BaseMSIN, sim.LAC, sim.CellId));
            Assert.Equal(pinned, Microsoft.Phone.InteropServices.GCHandle.Allocated);
        }

        [Fact]
        public void SimDataDerivesCountryHashAndChecks()
        {
            var sim = Device().GetActiveSimDetails();
            Assert.Equal("US", sim.CountryCode);
            // The hash is expected over the MSIN's UTF-8 bytes, not over the whole IMSI.
            Assert.Equal(SHA1.HashData(Encoding.UTF8.GetBytes("0123456789")), sim.HashedMSIN);
            Assert.True(sim.IsMCCBelongsToUsOrCanada());
            Assert.True(sim.HasValidData());
        }

        [Fact]
        public void DisposeReleasesThePlatform()
        {
            Device().Dispose();
            Assert.True(PlatformUtilitiesDevice.Released);
        }

        [Fact]
        public void EmulatorAnswersWithItsSample()
        {
            Microsoft.Devices.Environment.DeviceType = DeviceType.Emulator;
            using (IDeviceManager manager = new DeviceManager())
            {
                // The expected values differ from those Device sets, so they must come from the
                // emulator's own sample.
                Assert.Equal("350000000000000", manager.GetDeviceDetails().IMEI);
                var sim = manager.GetActiveSimDetails();
                Assert.Equal(("0000000001", "IN", false), (sim.BaseMSIN, sim.CountryCode, sim.IsMCCBelongsToUsOrCanada()));
            }
        }

        [Fact]
        public void SingleDigitMncIsPaddedBeforeTheMsinSplit()
        {
            // MNC 5 must come back as 05 and take two IMSI digits: 234051234567890 less 234 and 05
            // leaves 1234567890.
            var sim = Device(imsi: "234051234567890", mcc: 234, mnc: 5).GetActiveSimDetails();
            Assert.Equal(("05", "1234567890"), (sim.MNC, sim.BaseMSIN));
        }

        [Fact]
        public void InactiveSlotGivesNoSim()
        {
            // SlotId -1 marks an inactive SIM, which hides the SIM details but not the device's
            // own.
            var manager = Device(slot: -1);
            Assert.Null(manager.GetActiveSimDetails());
            Assert.NotNull(manager.GetDeviceDetails());
        }

        [Fact]
        public void UnavailablePlatformGivesNothing()
        {
            // Availability 1 marks the platform as not available, and both reads then give null
            // rather than throw.
            var manager = Device(availability: 1);
            Assert.Null(manager.GetDeviceDetails());
            Assert.Null(manager.GetActiveSimDetails());
        }

        [Fact]
        public void UnknownMccGivesEmptyCountryCode()
        {
            // MCC 999 maps to no country, so the code is empty rather than null and the
            // US-or-Canada check fails.
            var sim = Device(imsi: "999010000000001", mcc: 999, mnc: 1).GetActiveSimDetails();
            Assert.Equal("", sim.CountryCode);
            Assert.False(sim.IsMCCBelongsToUsOrCanada());
        }
    }
}
