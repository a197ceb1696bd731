using System;
using System.Xml;
using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller.Generic
{
    public sealed class XMLElementEditor
    {
        /// <summary>
        /// Updates the XML element value of a specified node.
        /// </summary>
        /// <param name="file">Name of the config.xml file to be updated.</param>
        /// <param name="elementXPath">Element path in the config.xml file that has to be updated.</param>
        /// <param name="value">Value for update.</param>
        /// <remarks>
        /// Uses the System.XML.XMLDocument class to manipulate the XML files.
        /// </remarks>
        public static void EditNodeValue(string file, string elementXPath, string value)
        {
            try
            {
                // Initialize and load the configuration that has to be updated.
                XmlDocument xmlConfig = new XmlDocument();
                xmlConfig.XmlResolver = null;
                xmlConfig.Load(file);

                XmlNode rtNode = xmlConfig.SelectSingleNode(elementXPath);

                // An XPath that matches nothing is reported below as an editing error.
                if (rtNode == null)
                {
                    throw new Exception("Cannot find the specified element in the configuration file.");
                }
                else
                {
                    // The whole content is replaced by one <value> element holding the value as
                    // text, so characters such as < or & are escaped.
                    rtNode.InnerXml = "<value>" + System.Security.SecurityElement.Escape(value) + "</value>";
                }
                xmlConfig.Save(file);
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("XMLElementEditor-EditNodeValue", ex.Message);
                // The rethrown exception drops the original; the cause is written only to the
                // event log.
                throw new Exception(string.Format("Error editing node in file {0}.", file));
            }
        }

        /// <summary>
        /// Updates the XML attribute value of a specified node.
        /// </summary>
        /// <param name="file">Name of the config.xml file to be updated.</param>
        /// <param name="elementXPath">Element path in the config.xml file that has to be updated.</param>
        /// <param name="attributeName">Attribute that has to be updated.</param>
        /// <param name="value">Value for update.</param>
        /// <remarks>
        /// Uses the System.XML.XMLDocument class to manipulate the XML files.
        /// </remarks>
        public static void EditAttributeValue(string file, string elementXPath, string attributeName, string value)
        {
            try
            {
                // Initialize and load the configuration that has to be updated.
                XmlDocument xmlConfig = new XmlDocument();
                xmlConfig.XmlResolver = null;
                xmlConfig.Load(file);

                // Set the pointer in the configuration file to the String path passed in.
                XmlNode rtNode = xmlConfig.SelectSingleNode(elementXPath);

                // A missing node or attribute causes a NullReferenceException, which is reported
                // as the generic error below.
                rtNode.Attributes[attributeName].Value = value;

                // Save the document to the same path with the entries replaced
                xmlConfig.Save(file);
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("XMLElementEditor-EditAttributeValue", ex.Message);
                throw new Exception(string.Format("Error editing attribute {0} in file {1}.", attributeName, file));
            }
        }
    }
}
