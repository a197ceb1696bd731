/*
 * Tests for the component writer. They drive its console Program.Main and its ComponentWriterTask,
 * then read back the WiX files written. Each test builds a small site tree with MakeFiles under
 * its own temporary folder, runs the writer with captured console output through Run, and queries
 * the result with XPath through LoadWix. Together they pin down the help and argument checks, the
 * folder and component layout, the Feature references, the version raising in a main .wxs file,
 * and how Ids are formed from names.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Wellaria.ComponentWriter;
using Xunit;

// ComponentWriter and the installer keep their state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ComponentWriterTests : IDisposable
    {
        private const string WixNamespace = "http://schemas.microsoft.com/wix/2006/wi";
        /// <summary>
        /// xUnit creates a new instance for each test, so the GUID gives every test a folder of its
        /// own; the "N" format has no dashes.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "cw-" + Guid.NewGuid().ToString("N"));

        public ComponentWriterTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            // The recursive delete also removes every .wxs file the test wrote under root.
            Directory.Delete(root, true);
        }

        private string MakeFiles(params string[] relativePaths)
        {
            // The top folder is always named Site, which is why the expected Ids start with
            // C__Site.
            string source = Path.Combine(root, "Site");
            foreach (string relativePath in relativePaths)
            {
                string file = Path.Combine(source, relativePath);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // The content is irrelevant; the tests check only names and layout.
                File.WriteAllText(file, "x");
            }
            return source;
        }

        /// <summary>
        /// Console.Out is swapped so the printed text can be asserted on. The finally block
        /// restores it even when Main throws, so later tests are not left writing into a dead
        /// StringWriter.
        /// </summary>
        private static string Run(params string[] args)
        {
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(args);
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }

        /// <summary>
        /// WiX elements live in the WiX namespace. An unprefixed XPath name matches only elements
        /// in no namespace, so every query uses the prefix w bound here.
        /// </summary>
        private static XmlDocument LoadWix(string file, out XmlNamespaceManager names)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("w", WixNamespace);
            return document;
        }

        [Fact]
        public void HelpIsShownWithoutArgumentsAndForEachHelpSwitch()
        {
            // Help shows with no arguments at all and for each of the four help switches.
            Assert.Contains("-- HELP --", Run());
            foreach (string helpSwitch in new[] { "/?", "?", "-?", "help" })
            {
                Assert.Contains("-- HELP --", Run(helpSwitch));
            }
        }

        [Fact]
        public void WrongNumberOfArgumentsPrintsTheErrorThenTheHelp()
        {
            // Two arguments are rejected; the working runs all pass three.
            string output = Run("a", "b");
            Assert.StartsWith("Error: Invalid no of arguments given.", output);
            Assert.Contains("-- HELP --", output);
        }

        [Fact]
        public void WriteWithSkipListsEveryFolderAndFeature()
        {
            // Three files at three depths give three folders, each expected to hold one component.
            string source = MakeFiles("index.aspx", Path.Combine("Content", "site.css"), Path.Combine("Content", "img", "logo.png"));
            string output = Path.Combine(root, "Component.wxs");

            // "-skip" sits where the main-file test passes the path of its .wxs file.
            Assert.Contains("Files written successfully.", Run(source, output, "-skip"));

            XmlNamespaceManager names;
            XmlDocument wix = LoadWix(output, out names);
            // The root folder's files go in component C__Site directly under TARGETDIR; each
            // subfolder becomes a nested Directory matched by its Name.
            XmlNode target = wix.SelectSingleNode("/w:Wix/w:Fragment/w:Directory[@Id='TARGETDIR']", names);
            Assert.Equal("index.aspx", target.SelectSingleNode("w:Component[@Id='C__Site']/w:File", names).Attributes["Name"].Value);
            XmlNode content = target.SelectSingleNode("w:Directory[@Name='Content']", names);
            Assert.Equal("site.css", content.SelectSingleNode("w:Component/w:File", names).Attributes["Name"].Value);
            XmlNode img = content.SelectSingleNode("w:Directory[@Name='img']", names);
            Assert.Equal("logo.png", img.SelectSingleNode("w:Component/w:File", names).Attributes["Name"].Value);

            XmlNodeList components = wix.SelectNodes("//w:Component", names);
            XmlNodeList references = wix.SelectNodes("/w:Wix/w:Fragment/w:Feature/w:ComponentRef", names);
            // Every Component must have a ComponentRef in the Feature, with the same Id and in the
            // same order.
            Assert.Equal(3, components.Count);
            Assert.Equal(components.Count, references.Count);
            for (int i = 0; i < components.Count; i++)
            {
                Assert.Equal(components[i].Attributes["Id"].Value, references[i].Attributes["Id"].Value);
            }
        }

        [Fact]
        public void WriteWithMainFileKeepsTheUpgradeCodeAndRaisesTheVersions()
        {
            string source = MakeFiles("index.aspx");
            string main = Path.Combine(root, "WixMain.wxs");
            // A minimal main file: Product at version 1.2.0, plus an Upgrade with one detect-only
            // row and one range from 1.0.0 to 1.2.0.
            File.WriteAllText(main, "<Wix xmlns='" + WixNamespace + "'>" +
                "<Product Id='11111111-1111-1111-1111-111111111111' Version='1.2.0' UpgradeCode='22222222-2222-2222-2222-222222222222'>" +
                "<Upgrade Id='22222222-2222-2222-2222-222222222222'>" +
                "<UpgradeVersion Minimum='1.2.0' OnlyDetect='yes' />" +
                "<UpgradeVersion Minimum='1.0.0' Maximum='1.2.0' />" +
                "</Upgrade></Product></Wix>");

            Assert.Contains("Files written successfully.", Run(source, Path.Combine(root, "Component.wxs"), main));

            XmlNamespaceManager names;
            XmlNode product = LoadWix(main, out names).SelectSingleNode("/w:Wix/w:Product", names);
            // The Product Id must be replaced by a new value.
            Assert.NotEqual("11111111-1111-1111-1111-111111111111", product.Attributes["Id"].Value);
            // Earlier builds are found through the UpgradeCode, so it stays.
            Assert.Equal("22222222-2222-2222-2222-222222222222", product.Attributes["UpgradeCode"].Value);
            Assert.Equal("22222222-2222-2222-2222-222222222222", product.SelectSingleNode("w:Upgrade", names).Attributes["Id"].Value);
            // Each version is raised by the same rule: 1.2.0 becomes 1.3.0 and 1.0.0 becomes
            // 1.1.0. The first row's Minimum is the new version with no Maximum, and the range row
            // becomes 1.1.0 up to 1.3.0.
            Assert.Equal("1.3.0", product.Attributes["Version"].Value);
            XmlNodeList versions = product.SelectNodes("w:Upgrade/w:UpgradeVersion", names);
            Assert.Equal("1.3.0", versions[0].Attributes["Minimum"].Value);
            Assert.Null(versions[0].Attributes["Maximum"]);
            Assert.Equal("1.1.0", versions[1].Attributes["Minimum"].Value);
            Assert.Equal("1.3.0", versions[1].Attributes["Maximum"].Value);
        }

        [Fact]
        public void TaskWritesTheFileAndFailsOnAnEmptyProperty()
        {
            string source = MakeFiles("index.aspx");
            string output = Path.Combine(root, "Component.wxs");

            // UgradeFile is the property's name as spelled on the task.
            ComponentWriterTask task = new ComponentWriterTask { SourceDirectory = source, OutputFile = output, UgradeFile = "-skip" };
            Assert.True(task.Execute());
            Assert.True(File.Exists(output));

            string other = Path.Combine(root, "Other.wxs");
            // An empty SourceDirectory makes Execute return false, and no output file may appear.
            task = new ComponentWriterTask { SourceDirectory = "", OutputFile = other, UgradeFile = "-skip" };
            Assert.False(task.Execute());
            Assert.False(File.Exists(other));
        }

        [Theory]
        [InlineData("1.2.3", "1.3.3")]
        [InlineData("1.9.3", "2.0.3")]
        [InlineData("1.2.3.4", "1.3.3.4")]
        public void VersionRaisesTheSecondPartAndWrapsNineIntoTheFirst(string version, string expected)
        {
            object[] args = { version };
            typeof(ComponentWriter).GetMethod("ChangeVersion", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            Assert.Equal(expected, args[0]);
        }

        [Fact]
        public void InstallerAndConfigFilesInBinGetComponentsOfTheirOwn()
        {
            // bin holds an ordinary dll, the installer dll and a Config_*.xml file; lib holds a
            // config file outside any folder named bin.
            string source = MakeFiles(Path.Combine("bin", "App.dll"), Path.Combine("bin", "TalleVo.CustomInstaller.dll"),
                Path.Combine("bin", "Config_PROD.xml"), Path.Combine("lib", "Config_TEST.xml"));
            string output = Path.Combine(root, "Component.wxs");
            Run(source, output, "-skip");

            XmlNamespaceManager names;
            XmlDocument wix = LoadWix(output, out names);
            XmlNode bin = wix.SelectSingleNode("//w:Directory[@Name='bin']", names);
            // bin's folder component C__Site_bin holds only App.dll. The installer dll and the
            // config file each get a component of their own, whose Id is the file name with dots
            // turned to underscores. The config component is also referenced from the Feature.
            Assert.Equal("App.dll", bin.SelectSingleNode("w:Component[@Id='C__Site_bin']/w:File", names).Attributes["Name"].Value);
            Assert.Equal(1, bin.SelectNodes("w:Component[@Id='C__Site_bin']/w:File", names).Count);
            Assert.NotNull(bin.SelectSingleNode("w:Component[@Id='C__TalleVo_CustomInstaller_dll']/w:File[@Name='TalleVo.CustomInstaller.dll']", names));
            Assert.NotNull(bin.SelectSingleNode("w:Component[@Id='C__Config_PROD_xml']/w:File[@Name='Config_PROD.xml']", names));
            Assert.NotNull(wix.SelectSingleNode("/w:Wix/w:Fragment/w:Feature/w:ComponentRef[@Id='C__Config_PROD_xml']", names));
            // Outside a folder named bin the file stays in its folder's component.
            Assert.NotNull(wix.SelectSingleNode("//w:Directory[@Name='lib']/w:Component[@Id='C__Site_lib']/w:File[@Name='Config_TEST.xml']", names));
        }

        [Fact]
        public void FilesKeepTheirNamesAndGetIdsWithoutDashHashOrTilde()
        {
            // The names contain a dash, a hash and a tilde, and the second file sits in a folder
            // whose name has a dash.
            string source = MakeFiles("my-page.aspx", Path.Combine("jquery-ui", "site-main#1~b.css"));
            string output = Path.Combine(root, "Component.wxs");
            Run(source, output, "-skip");

            XmlNamespaceManager names;
            XmlDocument wix = LoadWix(output, out names);
            // File and Directory Names keep the original text, while the Ids turn -, # and ~ into
            // underscores. Folder Ids get the DIR__ prefix. The expected Id of the nested file
            // also has its dot turned into an underscore.
            Assert.Equal("my_page.aspx", wix.SelectSingleNode("//w:File[@Name='my-page.aspx']", names).Attributes["Id"].Value);
            Assert.Equal("DIR__jquery_ui", wix.SelectSingleNode("//w:Directory[@Name='jquery-ui']", names).Attributes["Id"].Value);
            Assert.Equal("site_main_1_b_css", wix.SelectSingleNode("//w:File[@Name='site-main#1~b.css']", names).Attributes["Id"].Value);
        }
    }
}
