/*
 * Merges environment-specific settings into the installed web.config. For each direct child of the
 * root in bin\Config_{ENVIRONMENT}.xml, the web.config element at the same absolute path, built by
 * GetNodePath, gets its inner XML replaced. InstallerProperties must already hold the install
 * parameters, because both paths come from it. Any failure is logged and rethrown.
 */
using System;
using System.Text;
using System.Configuration;
using System.Configuration.Install;

using System.Xml;

using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller
{
    class ConfigFileUtility 
    {
        public ConfigFileUtility()
        {

        }

        /// <summary>
        /// Set application configuration
        /// </summary>
        public void SetApplicationConfig()
        {
            try
            {
                XmlDocument xdEnvConfig = new XmlDocument();
                XmlDocument xdWebConfig = new XmlDocument();
                // With no resolver set, external resources that either file refers to, such as
                // DTDs, are not fetched during loading.
                xdEnvConfig.XmlResolver = null;
                xdWebConfig.XmlResolver = null;

                // The install path is joined straight to the file name, with no separator added.
                string fileWebConfig = string.Format(@"{0}web.config", InstallerProperties.InstallPath);
                string fileEnvConfig = string.Format(@"{0}bin\Config_{1}.xml", InstallerProperties.InstallPath, InstallerProperties.Parameters["ENVIRONMENT"]);

                xdWebConfig.Load(fileWebConfig);
                xdEnvConfig.Load(fileEnvConfig);

                XmlNodeList xnlEnvConfig = xdEnvConfig.SelectNodes("/configuration/*");
                if (xnlEnvConfig == null)
                {
                    LogUtility.WriteErrorEventLog("Environment Configuration", string.Format("Environment config file {0} invalid.", fileEnvConfig));
                }

                foreach (XmlNode xn in xnlEnvConfig)
                {
                    // Only the first web.config element at that path is overwritten. Environment
                    // entries with no counterpart are ignored, and entries with repeated names
                    // overwrite the same element in turn, so the last one wins.
                    if (xn.Name != "configuration" && xdWebConfig.SelectSingleNode(GetNodePath(xn)) != null)
                    {
                        xdWebConfig.SelectSingleNode(GetNodePath(xn)).InnerXml = xn.InnerXml;
                    }

                }
                xdWebConfig.Save(fileWebConfig);
                LogUtility.WriteInformationEventLog("ConfigFile Save", "done");
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("SetApplicationConfig", ex.Message);
                // The new exception carries the original message and stack trace only as text, not
                // the original exception type.
                throw new Exception(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// Gets the path of the node.
        /// </summary>
        private static string GetNodePath(XmlNode node)
        {
            StringBuilder strb = new StringBuilder();
            // LocalName drops any namespace prefix, so appSettings under configuration yields
            // "/configuration/appSettings".
            while (node.LocalName != "#document")
            {
                strb.Insert(0, "/" + node.LocalName);
                node = node.ParentNode;
            }

            return strb.ToString();
        }
    }
}
