// Stand-in for the Unity engine: SystemInfo (device data sent at log-in), read from this machine.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        const string ProductFile = "/sys/class/dmi/id/product_name", MachineIdFile = "/etc/machine-id";

        public static string deviceModel =>
            File.Exists(ProductFile) ? File.ReadAllText(ProductFile).Trim() : RuntimeInformation.OSArchitecture.ToString();

        public static string operatingSystem => RuntimeInformation.OSDescription;

        // Stable per machine: a hash of the machine id (or of the machine name where there is none).
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists(MachineIdFile) ? File.ReadAllText(MachineIdFile).Trim() : Environment.MachineName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
    }
}
