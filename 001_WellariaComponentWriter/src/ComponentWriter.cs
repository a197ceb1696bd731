/*
 * Builds a WiX fragment that lists every file under a source folder, then can raise the version
 * data in a second WiX file. Write copies the settings into static fields and calls
 * WriteComponents, which writes the source folder's own component and then calls
 * GetDirectoryStructure. That method walks the subfolders depth first and asks
 * GetWixFormattedFilesList for each folder's component. Two shared buffers fill during the walk
 * and are written out only after it ends: structure holds the nested Directory markup and feature
 * holds one ComponentRef per component. UpdateUpgradation then edits the Product and Upgrade
 * elements, and ClearStaticVariables empties every field last.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace Wellaria.ComponentWriter
{
    /// <summary>
    /// Every field is static, so all instances share one set of settings and buffers.
    /// </summary>
    class ComponentWriter
    {
        // private members

        private static string sourceDirectory = string.Empty;
        private static string componentFile = string.Empty;
        private static string upgradeFile = string.Empty;
        /// <summary>
        /// structure is also searched as plain text to detect repeated folder and file names.
        /// </summary>
        static StringBuilder structure = new StringBuilder(string.Empty);
        /// <summary>
        /// feature gets its opening tag in WriteComponents, gains a ComponentRef for each component
        /// created during the walk, and is closed last.
        /// </summary>
        static StringBuilder feature = new StringBuilder(string.Empty);

        // public function

        public bool Write(ComponentWriterConfig config)
        {
            sourceDirectory = config.SourceDirectory;
            componentFile = config.OutputFile;
            upgradeFile = config.UgradeFile;

            WriteComponents();
            // The upgrade file is edited unless the third setting is exactly -skip, compared
            // case-sensitively.
            if (!upgradeFile.Equals("-skip"))
            {
                UpdateUpgradation();
            }

            // This resets the buffers so that a later Write in the same process neither appends to
            // this run's markup nor matches names against it. It is reached only if nothing above
            // threw.
            ClearStaticVariables();
            // This is always true, because failures reach the caller as exceptions.
            return true;
        }

        // Private Implementation

        private void ClearStaticVariables()
        {
            sourceDirectory = string.Empty;
            componentFile = string.Empty;
            upgradeFile = string.Empty;
            structure = new StringBuilder();
            feature = new StringBuilder();
        }

        private static void ChangeVersion(ref string version)
        {
            if (!string.IsNullOrEmpty(version))
            {
                string[] arrayVersion = version.Split('.');
                arrayVersion[1] = Convert.ToInt32(arrayVersion[1]) == 9 ? "0" : Convert.ToString(Convert.ToInt32(arrayVersion[1]) + 1);
                // This tests the minor part after the update above, so a roll-over from 9 to 0 is
                // what raises the major part.
                arrayVersion[0] = Convert.ToInt32(arrayVersion[1]) == 0 ? Convert.ToString(Convert.ToInt32(arrayVersion[0]) + 1) : arrayVersion[0];

                version = arrayVersion[0] + "." + arrayVersion[1] + "." + arrayVersion[2] + ((arrayVersion.Length > 3) ? "." + arrayVersion[3] : "");
            }
        }

        private static string GetNewGUID()
        {
            return Guid.NewGuid().ToString().ToUpper();
        }

        /// <summary>
        /// Writes the whole output file in one pass: the header, TARGETDIR with the source folder's
        /// component, the nested subfolder markup, and then the Feature. The Feature is closed only
        /// after GetDirectoryStructure returns, because that walk adds ComponentRefs to it.
        /// </summary>
        private static void WriteComponents()
        {
            DirectoryInfo directory = new DirectoryInfo(sourceDirectory);
            FileInfo[] files = directory.GetFiles("*.*");
            FileInfo fileInfo = new FileInfo(componentFile);
            if (fileInfo.Exists)
            {
                // The read-only flag is cleared so the writer below can overwrite the output file.
                fileInfo.IsReadOnly = false;
            }

            StreamWriter writer = new StreamWriter(componentFile, false);
            // Markup is typed with single quotes, and Replace turns them into double quotes on
            // each line.
            writer.WriteLine(string.Format("<?xml version='1.0' encoding='utf-8'?>").Replace('\'', '"'));
            writer.WriteLine(string.Format("<Wix xmlns='http://schemas.microsoft.com/wix/2006/wi'>{0}<Fragment Id='ComponentFragment'>", Environment.NewLine).Replace('\'', '"'));
            writer.WriteLine(string.Format("<Directory Id='TARGETDIR' Name='SourceDir'>").Replace('\'', '"'));
            // Ids use the folder name with '-' changed to '_', so a source folder named my-app
            // gives C__my_app.
            writer.WriteLine(string.Format("<Component Id='C__{0}' Guid='{1}' >", directory.Name.Replace('-', '_'), GetNewGUID()).Replace('\'', '"'));
            feature.AppendLine(string.Format("<Feature Id='DefaultFeature' ConfigurableDirectory='TARGETDIR' Level='1'>").Replace('\'', '"'));
            feature.AppendLine(string.Format("<ComponentRef Id='C__{0}' />", directory.Name.Replace('-', '_')).Replace('\'', '"'));
            foreach (FileInfo file in files)
            {
                // Ids for root-level files keep their dots and change only '-', '#' and '~', so
                // a-b#1.txt gets the Id a_b_1.txt.
                writer.WriteLine(string.Format("<File Id='" + file.Name.Replace('-', '_').Replace('#', '_').Replace('~', '_') + "' Name='" + file.Name + "' Vital='yes' DiskId='1' Source='" + file.FullName + "' />").Replace('\'', '"'));
            }

            writer.WriteLine("</Component>");

            GetDirectoryStructure(directory);
            writer.WriteLine(structure.ToString().Trim());

            writer.WriteLine("</Directory>");

            feature.AppendLine("</Feature>");
            writer.WriteLine(feature.ToString().Trim());

            writer.WriteLine("</Fragment></Wix>");

            writer.Close();
        }

        /// <summary>
        /// For each immediate subfolder, opens a Directory, appends that folder's component,
        /// recurses into its children and then closes the Directory, so the markup nests like the
        /// folders. The id becomes parent_name when the name already occurs anywhere in structure,
        /// including in earlier Source paths. For example, in a\bin and then b\bin, the first
        /// folder is DIR__bin and the second is DIR__b_bin.
        /// </summary>
        private static void GetDirectoryStructure(DirectoryInfo parentDirectory)
        {
            DirectoryInfo[] subDirectories = parentDirectory.GetDirectories("*", SearchOption.TopDirectoryOnly);
            foreach (DirectoryInfo directory in subDirectories)
            {
                string directoryId = string.Empty;

                if (structure.ToString().Contains(directory.Name))
                {
                    directoryId = directory.Parent.Name + "_" + directory.Name;
                }
                else
                {
                    directoryId = directory.Name;
                }
                structure.AppendLine(string.Format("<Directory Id='DIR__{0}' Name='{1}'>", directoryId.Replace('-', '_'), directory.Name).Replace('\'', '"'));
                StringBuilder component;
                // The Directory tag above is already appended, so the callee finds this folder's
                // name in structure.
                GetWixFormattedFilesList(directory.GetFiles("*.*"), directory, out component);

                if (component.Length > 0)
                {
                    structure.Append(component.ToString().Trim());
                }

                if (directory.GetDirectories().Length > 0)
                {
                    GetDirectoryStructure(directory);
                    structure.Append("</Directory>");
                }
                else
                {
                    structure.Append("</Directory>");
                }
            }
        }

        /// <summary>
        /// Builds one shared Component for a folder's files, adds its ComponentRef to feature, and
        /// returns the text through wixFileList. In a folder named exactly bin, each file whose
        /// name contains Installer or Config_ gets its own Component in installerSections instead.
        /// A folder with no files produces no shared Component.
        /// </summary>
        private static void GetWixFormattedFilesList(FileInfo[] files, DirectoryInfo sourceDirectoryInfo, out StringBuilder wixFileList)
        {
            wixFileList = new StringBuilder(string.Empty);
            StringBuilder installerSections = new StringBuilder(string.Empty);
            if (files.Length > 0)
            {
                string sourceDirectoryId = string.Empty;
                string fileId = string.Empty;
                // GetDirectoryStructure has just appended this folder's name, so this test passes
                // on each of its calls and the id takes the parent prefix, as in C__Source_bin.
                if (structure.ToString().Contains(sourceDirectoryInfo.Name))
                {
                    // Hyphens are replaced with underscores to keep the component id usable.
                    sourceDirectoryId = sourceDirectoryInfo.Parent.Name.Replace('-', '_') + "_" + sourceDirectoryInfo.Name.Replace('-', '_');
                }
                else
                {
                    sourceDirectoryId = sourceDirectoryInfo.Name.Replace('-', '_');
                }
                wixFileList.AppendLine(string.Format("<Component Id='C__{0}' Guid='{1}' >", sourceDirectoryId, GetNewGUID()).Replace('\'', '"'));
                feature.AppendLine(string.Format("<ComponentRef Id='C__{0}' />", sourceDirectoryId).Replace('\'', '"'));
                foreach (FileInfo file in files)
                {
                    // A name already seen anywhere in structure gets the folder name in front, and
                    // its dots become underscores too. For example, readme.txt in folder b, after
                    // one in folder a, gets the Id b_readme_txt.
                    if (structure.ToString().Contains(file.Name))
                    {
                        fileId = file.Directory.Name + "_" + file.Name.Replace('-', '_').Replace('.', '_');
                    }
                    else
                    {
                        fileId = file.Name.Replace('-', '_').Replace('.', '_');
                    }
                    
                    // The name match is case-sensitive, and files outside a folder named bin fall
                    // through to the shared Component.
                    if (file.Name.Contains("Installer") || file.Name.Contains("Config_"))
                    {
                        if (sourceDirectoryInfo.Name == "bin")
                        {
                            // Like the other ids, this one takes the folder's name as a prefix on
                            // a repeated file name.
                            feature.AppendLine(string.Format("<ComponentRef Id='C__{0}' />", fileId));
                            
                            installerSections.AppendLine(string.Format("<Component Id='C__{0}' Guid='{1}' >",
                                fileId,
                                GetNewGUID()).Replace('\'', '"'));

                            installerSections.AppendLine(string.Format("<File Id='" + fileId + "' Name='" + file.Name +
                                "' Vital='yes' DiskId='1' Source='" + file.FullName + "' />").Replace('\'', '"'));

                            installerSections.AppendLine("</Component>");
                            // Skipping here keeps the file out of the shared Component, so it is
                            // listed only once.
                            continue;
                        }
                    }

                    // Only the Id has '-', '#' and '~' replaced; the file keeps its own name.
                    wixFileList.AppendLine(string.Format("<File Id='" + fileId.Replace('-', '_').Replace('#', '_').Replace('~', '_') + "' Name='" +
                        file.Name + "' Vital='yes' DiskId='1' Source='" + file.FullName + "' />").Replace('\'', '"'));
                }

                wixFileList.AppendLine("</Component>");
            }
            // The installer components come after the shared Component closes, inside the same
            // Directory.
            wixFileList.AppendLine(installerSections.ToString());
        }

        /// <summary>
        /// Gives the first Product under the WiX 2006 root a new Id and a raised Version, and sets
        /// its first Upgrade's Id. Each UpgradeVersion child has its Minimum and any Maximum raised
        /// by the same rule. For example, Version 1.3.0, Minimum 1.0.0 and Maximum 1.3.0 become
        /// 1.4.0, 1.1.0 and 1.4.0. A missing Product, Upgrade, Id, Version or Minimum throws.
        /// </summary>
        private static void UpdateUpgradation()
        {
            // The UpgradeCode stays from build to build and the Upgrade Id is set to it, so each
            // build finds and replaces the versions installed before it.
            if (!String.IsNullOrEmpty(upgradeFile))
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                document.XmlResolver = null;
                document.Load(upgradeFile);

                FileInfo fileInfo = new FileInfo(upgradeFile);
                if (fileInfo.Exists)
                {
                    fileInfo.IsReadOnly = false;
                }

                // The local-name and namespace-uri tests match the WiX elements without a
                // namespace manager.
                XmlNode product = document.SelectSingleNode("/*[local-name()='Wix' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi']" +
                    "/*[local-name()='Product' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi'][1]");
                product.Attributes["Id"].Value = GetNewGUID();

                string newVersion = product.Attributes["Version"].Value;
                ChangeVersion(ref newVersion);
                product.Attributes["Version"].Value = newVersion;

                XmlNode upgrade = document.SelectSingleNode("/*[local-name()='Wix' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi']" +
                    "/*[local-name()='Product' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi'][1]/*[local-name()='Upgrade' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi'][1]");
                upgrade.Attributes["Id"].Value = product.Attributes["UpgradeCode"].Value;

                foreach (XmlNode node in upgrade.ChildNodes)
                {
                    if (node.LocalName.Equals("UpgradeVersion"))
                    {
                        string minVersion = node.Attributes["Minimum"].Value;
                        string maxVersion = node.Attributes["Maximum"] == null ? string.Empty : node.Attributes["Maximum"].Value;
                        ChangeVersion(ref minVersion);
                        ChangeVersion(ref maxVersion);
                        node.Attributes["Minimum"].Value = minVersion;
                        if (node.Attributes["Maximum"] != null)
                        {
                            node.Attributes["Maximum"].Value = maxVersion;
                        }
                    }
                }

                document.SelectSingleNode("/*[local-name()='Wix' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi']" +
                    "/*[local-name()='Product' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi'][1]" +
                    "/*[local-name()='Upgrade' and namespace-uri()='http://schemas.microsoft.com/wix/2006/wi'][1]").InnerXml = upgrade.InnerXml;

                document.Save(upgradeFile);
            }
        }
    }
}
