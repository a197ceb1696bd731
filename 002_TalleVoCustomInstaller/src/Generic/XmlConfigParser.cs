/*
 * Merges an environment-specific XML file into the installed web.config. Both paths are built from
 * InstallerProperties: the install folder plus either "Config_<ENVIRONMENT>.xml" or "web.config".
 * EditConfigFile loads both files into the shared static documents and, for each web.config
 * section with a same-named counterpart under the environment file's root, replaces that section's
 * inner XML. It then saves web.config. Errors are logged but not rethrown.
 */
using System;
using System.Xml;
using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller.Generic
{
    public sealed class XmlConfigParser
    {
        /// <summary>
        /// Both documents are shared by all calls and reloaded by each Load. A null XmlResolver
        /// keeps external DTDs and entities from being fetched.
        /// </summary>
        static XmlDocument EnvironmentFile = new XmlDocument() { XmlResolver = null };
        static XmlDocument ConfigFile = new XmlDocument() { XmlResolver = null };

        private XmlConfigParser()
        {
        }

        #region Environment Public Properties

        public static string EnvironmentConfigFile
        {
            get
            {
                LogUtility.WriteInformationEventLog("Environment", InstallerProperties.Parameters["ENVIRONMENT"]);                
                LogUtility.WriteInformationEventLog("EnvironmentConfigFile", string.Format("{0}/Config_{1}.xml", InstallerProperties.InstallPath, InstallerProperties.Parameters["ENVIRONMENT"]));
                // InstallPath is joined without a separator, so it must already end with one:
                // "C:\Site\" and ENVIRONMENT "QA" give "C:\Site\Config_QA.xml".
                return string.Format("{0}Config_{1}.xml", InstallerProperties.InstallPath, InstallerProperties.Parameters["ENVIRONMENT"]);
            }
        }

        public static string ApplicationConfigFile
        {
            get
            {
                LogUtility.WriteInformationEventLog("ApplicationConfigFile", string.Format("{0}web.config", InstallerProperties.InstallPath));
                LogUtility.WriteInformationEventLog("App Environment", InstallerProperties.Parameters["ENVIRONMENT"]);
                return string.Format("{0}web.config", InstallerProperties.InstallPath);
            }
        }
        #endregion

        /// <summary>
        /// This loads into the same shared EnvironmentFile that EditConfigFile reloads, so calls to
        /// the two methods do not interfere.
        /// </summary>
        public static XmlNodeList GetConfigurationNodes()
        {
            EnvironmentFile.Load(EnvironmentConfigFile);
            return EnvironmentFile.DocumentElement.ChildNodes;
        }

        public static void EditConfigFile()
        {
            try
            {
                ConfigFile.Load(ApplicationConfigFile);
                EnvironmentFile.Load(EnvironmentConfigFile);
                // The sections under the environment file's configuration element.
                XmlNodeList environmentNodes = EnvironmentFile.DocumentElement.ChildNodes;

                // Parse through the list of nodes in the Environment Configuration file. 
                foreach (XmlNode cfgNode in environmentNodes)
                {
                    // Only sections already present in web.config are replaced; an environment
                    // section with no match is skipped, never added. For example, an <appSettings>
                    // child maps to "configuration/appSettings".
                    if (!cfgNode.Name.Equals("configuration") && ConfigFile.SelectSingleNode(GetNodePath(cfgNode.LocalName)) != null)
                    {
                        // Replace the corresponding sections of the existing web.config file with the ones in the Environment configuration file.
                        ConfigFile.SelectSingleNode(GetNodePath(cfgNode.LocalName)).InnerXml = cfgNode.InnerXml;
                    }
                }
                // The save is reached only if every replacement succeeded, so a failure part-way
                // leaves the file on disk unchanged.
                ConfigFile.Save(ApplicationConfigFile);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so a caller cannot tell a failed merge from a
                // successful one except through the event log.
                LogUtility.WriteErrorEventLog("EditConfigFile", ex.Message);
            }
        }

        private static string GetNodePath(string nodeName)
        {
            return string.Format("configuration/{0}", nodeName);
        }
    }
}
