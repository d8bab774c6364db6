// Plays the device for the stand-in platform, then reads device and SIM details as a caller of the library does.
// Usage: DeviceUtilitiesExample IMEI IMSI MCC MNC LAC CELLID SLOTID
using System;
using Microsoft.Devices;
using Nokia.Device.Utilities.Core;
using Nokia.Device.Utilities.Interface;

/// <summary>
/// Sets the static emulator and device values, then calls Print, which opens a new DeviceManager on
/// each call and prints what it returns.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        Microsoft.Devices.Environment.DeviceType = DeviceType.Emulator;
        Print("emulator");

        // The emulator pass prints before this check, so it runs even when fewer than seven
        // arguments are given.
        if (args.Length < 7)
        {
            Console.WriteLine("usage: DeviceUtilitiesExample IMEI IMSI MCC MNC LAC CELLID SLOTID");
            return;
        }
        Microsoft.Devices.Environment.DeviceType = DeviceType.Device;
        PlatformUtilitiesDevice.Imei = args[0];
        PlatformUtilitiesDevice.Imsi = args[1];
        // int.Parse throws FormatException on a non-numeric argument, ending the program before
        // the device pass prints.
        PlatformUtilitiesDevice.Mcc = int.Parse(args[2]);
        PlatformUtilitiesDevice.Mnc = int.Parse(args[3]);
        PlatformUtilitiesDevice.Lac = int.Parse(args[4]);
        PlatformUtilitiesDevice.CellId = int.Parse(args[5]);
        PlatformUtilitiesDevice.SlotId = int.Parse(args[6]);
        Print("device");

        // Only SlotId changes; the other values taken from the arguments stay set for the third
        // pass.
        PlatformUtilitiesDevice.SlotId = -1;
        Print("device, SIM slot inactive");
    }

    static void Print(string title)
    {
        Console.WriteLine("== " + title);
        using (IDeviceManager deviceManager = new DeviceManager())
        {
            var device = deviceManager.GetDeviceDetails();
            Console.WriteLine("IMEI: " + (device == null ? "(none)" : device.IMEI));
            var sim = deviceManager.GetActiveSimDetails();
            // With no active SIM, Print stops after the IMEI line.
            if (sim == null)
            {
                Console.WriteLine("SIM: (no active SIM)");
                return;
            }
            Console.WriteLine($"IMSI {sim.IMSI}, MCC {sim.MCC}, MNC {sim.MNC}, base MSIN {sim.BaseMSIN}, LAC {sim.LAC}, cell id {sim.CellId}");
            Console.WriteLine($"country code: {sim.CountryCode}");
            // Each byte prints as two uppercase hex digits.
            Console.WriteLine($"hashed MSIN: {Convert.ToHexString(sim.HashedMSIN)}");
            Console.WriteLine($"US or Canada: {sim.IsMCCBelongsToUsOrCanada()}, valid data: {sim.HasValidData()}");
        }
    }
}
