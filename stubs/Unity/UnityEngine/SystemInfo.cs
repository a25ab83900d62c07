// Stand-in for Unity's SystemInfo: what this Linux machine reports about itself.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's other properties, such as deviceUniqueIdentifier, are absent here.
    /// </summary>
    public static class SystemInfo
    {
        private const string kProductNameFile = "/sys/class/dmi/id/product_name";

        public static string deviceModel {
            get {
                try {
                    string _product = File.ReadAllText(kProductNameFile).Trim();
                    return _product.Length > 0 ? _product : "PC";
                }
                catch (Exception) {
                    return "PC";
                }
            }
        }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }
}
