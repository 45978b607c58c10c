/*
 * Maps the major version of the installed PowerPoint, read from the registry, onto OfficeVersion;
 * the result stays in the static property until VersionFunction runs again.
 */
using Microsoft.Win32;
using System;

namespace DCS_100.MyDatas
{
    public enum OfficeVersion
    {
        VNone,
        V2003,
        V2007,
        V2010,
        V2013,
        V2016
    }

    public static class OfficeData
    {
        public static OfficeVersion OfficeVersion { get; private set; }

        /// <summary>
        /// Reads the installed PowerPoint, e.g. "PowerPoint.Application.16", from the registry.
        /// </summary>
        public static void VersionFunction()
        {
            // Reset first so every early return below leaves VNone rather than a value from an
            // earlier call.
            OfficeVersion = OfficeVersion.VNone;
            // The registry exists only on Windows; elsewhere the version stays VNone.
            if (!OperatingSystem.IsWindows())
            {
                return;
            }
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"PowerPoint.Application\CurVer"))
            {
                string curVer = key?.GetValue("") as string;
                // A missing key gives a null curVer. Otherwise the text after the last dot is
                // parsed, so "PowerPoint.Application.16" gives 16, and a text with no dot is
                // parsed whole.
                if (curVer == null || !int.TryParse(curVer.Substring(curVer.LastIndexOf('.') + 1), out int major))
                {
                    return;
                }
                // 11 = 2003, 12 = 2007, 14 = 2010, 15 = 2013; 16 is also every later release.
                switch (major)
                {
                    case 11: OfficeVersion = OfficeVersion.V2003; break;
                    case 12: OfficeVersion = OfficeVersion.V2007; break;
                    case 14: OfficeVersion = OfficeVersion.V2010; break;
                    case 15: OfficeVersion = OfficeVersion.V2013; break;
                    // A major below 11, 13, or any other unlisted value under 16 leaves VNone.
                    default:
                        if (major >= 16)
                        {
                            OfficeVersion = OfficeVersion.V2016;
                        }
                        break;
                }
            }
        }
    }
}
