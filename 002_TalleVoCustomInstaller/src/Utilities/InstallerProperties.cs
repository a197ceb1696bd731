/*
 * Holds installer state in static members shared by every caller in the process. Parameters must
 * be assigned before InstallPath is first read, because the install path is derived from its
 * targetDirectory entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TalleVo.CustomInstaller.Utilities
{
    public sealed class InstallerProperties
    {
        private static StringDictionary parameters = null;
        private static string installPath = string.Empty;
        private static string iisRootPath = string.Empty;
        private static string configElementValue = string.Empty;

        public static StringDictionary Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }
        public static string InstallPath
        {
            get
            {
                if (installPath.Equals(string.Empty))
                {
                    // The value is derived once and cached by dropping the last character of
                    // targetDirectory, so a 10-character value yields its first 9. Assigning an
                    // empty string makes the next read derive it again.
                    installPath = Parameters["targetDirectory"].Remove(Parameters["targetDirectory"].Length - 1);
                }
                return installPath;
            }
            set
            {
                installPath = value;
            }
        }

        public static string IISRootPath
        {
            get
            {
                return String.Format("IIS://{0}/w3svc", Environment.MachineName);
            }
        }
        public static string MachineName
        {
            get
            {
                return Environment.MachineName;
            }
        }
        public static string ConfigElementValue
        {
            get { return configElementValue; }
            set { configElementValue = value; }
        }
    }
}
