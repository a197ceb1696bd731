/*
 * These tests cover IIS virtual directory and application pool handling against an XML metabase
 * rather than a live server. The constructor copies the metabase.xml shipped beside the test
 * assembly into the test's folder and points IIS_METABASE at that copy. The tests then check the
 * copy after calling IISConfigurator directly or through its dialog. VirtualDirectory reloads the
 * file on each call, so every check sees what was saved. Dialog tests queue OnDialog handlers
 * before Install, and AnswerMessageBoxes chains one handler per message box expected while the
 * dialog works.
 */
using System;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TalleVo.CustomInstaller;
using TalleVo.CustomInstaller.Utilities;
using Xunit;

namespace Tests
{
    public class IISConfiguratorTests : InstallerTests
    {
        private readonly string metabase;

        public IISConfiguratorTests()
        {
            // Each test works on its own copy of the shipped metabase.
            metabase = Path.Combine(root, "metabase.xml");
            // BaseDirectory is where the test assembly runs, so metabase.xml must be copied there
            // with the build.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "metabase.xml"), metabase);
            Environment.SetEnvironmentVariable("IIS_METABASE", metabase);
            // A new dictionary replaces the static one, so parameters from another test don't leak
            // in.
            InstallerProperties.Parameters = new StringDictionary();
            InstallerProperties.Parameters["TARGETDIR"] = root + "/";
        }

        private XmlElement VirtualDirectory(string name)
        {
            XmlDocument document = new XmlDocument();
            document.Load(metabase);
            // Looks only under the Root directory of Default Web Site. SelectSingleNode returns
            // null when no child has that name, which the tests use to show something is absent.
            return (XmlElement)document.SelectSingleNode(string.Format(
                "//IIsWebServer[@ServerComment='Default Web Site']/IIsWebVirtualDir[@Name='Root']/IIsWebVirtualDir[@Name='{0}']", name));
        }

        [Fact]
        public void ConfigureVirtualDirectoryCreatesItFromTheDialog()
        {
            OnDialog<frmIISConfigurator>(form =>
            {
                Assert.Equal("Default Web Site", Control<ComboBox>(form, "cmbIISWebs").Text);
                Assert.Equal("DefaultAppPool", Control<ComboBox>(form, "cmbAppPoolList").Text);
                Control<Button>(form, "btnCreate").PerformClick();
                Control<Button>(form, "btnNext").PerformClick();
            });
            Install("actionType=ConfigureVirtualDirectory", "VirtualDirectoryName=TalleVoWeb", "TARGETDIR=" + root + "/");

            XmlElement directory = VirtualDirectory("TalleVoWeb");
            // TARGETDIR was given with a trailing "/", and the stored Path must be root without
            // it.
            Assert.Equal(root, directory.GetAttribute("Path"));
            Assert.Equal("DefaultAppPool", directory.GetAttribute("AppPoolId"));
        }

        /// <summary>Answers the message boxes as they open, in turn: true clicks Yes or OK, false No.</summary>
        private static void AnswerMessageBoxes(params bool[] answers)
        {
            // An empty array ends the recursion, so no handler is left waiting.
            if (answers.Length > 0)
            {
                // Mono shows a message box as a form of this type; one already answered may still be open.
                OnDialog<Form>(box =>
                {
                    // The handler for the next answer is queued before this box is clicked, so a
                    // box that the click opens is caught on a later idle. For (false, true) the
                    // first box gets No and the second OK or Yes.
                    AnswerMessageBoxes(answers.Skip(1).ToArray());
                    (answers[0] ? box.AcceptButton : box.CancelButton).PerformClick();
                }, form => form.GetType().Name == "MessageBoxForm" && form.DialogResult == DialogResult.None);
            }
        }

        /// <summary>
        /// Returns the status label read right after Create, and closes the form itself instead of
        /// pressing Next.
        /// </summary>
        private string CreateWithPool(string pool, params bool[] answers)
        {
            string message = null;
            OnDialog<frmIISConfigurator>(form =>
            {
                Control<ComboBox>(form, "cmbAppPoolList").Text = pool;
                Control<Button>(form, "btnCreate").PerformClick();
                message = Control<Label>(form, "lblmessage").Text;
                form.Close();
            });
            AnswerMessageBoxes(answers);
            Install("actionType=ConfigureVirtualDirectory", "VirtualDirectoryName=TalleVoWeb", "TARGETDIR=" + root + "/");
            return message;
        }

        [Fact]
        public void DialogAsksToCreateAPoolThatOnlyPrefixesAnotherAndReportsAFailedStep()
        {
            // "Default" is not DefaultAppPool: the dialog asks, and Yes creates it.
            Assert.StartsWith("Virtual directory 'TalleVoWeb' created successfully.", CreateWithPool("Default", true));
            Assert.Equal("Default", VirtualDirectory("TalleVoWeb").GetAttribute("AppPoolId"));

            // With no pool at all, No has no first pool to fall back on: the step fails on screen.
            XmlDocument empty = new XmlDocument();
            empty.Load(metabase);
            // Emptying IIsApplicationPools removes every pool, while the sites stay.
            empty.SelectSingleNode("//IIsApplicationPools").InnerXml = string.Empty;
            string noPools = Path.Combine(root, "nopools.xml");
            empty.Save(noPools);
            Environment.SetEnvironmentVariable("IIS_METABASE", noPools);
            // The first box is answered No, and true then answers the box that reports the
            // failure.
            Assert.StartsWith("Operation failed.", CreateWithPool("TalleVoPool", false, true));
        }

        [Fact]
        public void CreateApplicationPoolOnlyForANewPool()
        {
            Assert.True(IISConfigurator.CreateApplicationPool("TalleVoPool"));
            // An existing pool returns false.
            Assert.False(IISConfigurator.CreateApplicationPool("DefaultAppPool"));
            Assert.Contains("TalleVoPool", File.ReadAllText(metabase));
        }

        [Fact]
        public void CreateVirtualDirectoryFailsForAnUnknownSite()
        {
            // An unknown site returns false and must leave no directory behind.
            Assert.False(IISConfigurator.CreateVirtualDirectory("TalleVoWeb", "No Such Site", "DefaultAppPool"));
            Assert.Null(VirtualDirectory("TalleVoWeb"));
        }

        [Fact]
        public void VirtualDirectoryCanBeFoundMovedToAPoolAndDeleted()
        {
            Assert.False(IISConfigurator.VirtualDirectoryExists("TalleVoWeb", "Default Web Site"));
            Assert.Null(IISConfigurator.GetVirtualDirectory("TalleVoWeb", "Default Web Site"));
            // A null pool is accepted when creating the directory.
            Assert.True(IISConfigurator.CreateVirtualDirectory("TalleVoWeb", "Default Web Site", null));
            Assert.True(IISConfigurator.VirtualDirectoryExists("TalleVoWeb", "Default Web Site"));

            DirectoryEntry entry = IISConfigurator.GetVirtualDirectory("TalleVoWeb", "Default Web Site");
            Assert.Equal("TalleVoWeb", entry.Name);
            // The pool is created when it is missing.
            Assert.True(IISConfigurator.SetVirtualDirectoryToPool(entry, "TalleVoPool"));
            Assert.Equal("TalleVoPool", VirtualDirectory("TalleVoWeb").GetAttribute("AppPoolId"));
            Assert.Contains("TalleVoPool", File.ReadAllText(metabase));

            // Deleting through the same entry must remove it from the saved file, and then
            // VirtualDirectoryExists is false again.
            Assert.True(IISConfigurator.DeleteVirtualDirectory(entry));
            Assert.Null(VirtualDirectory("TalleVoWeb"));
            Assert.False(IISConfigurator.VirtualDirectoryExists("TalleVoWeb", "Default Web Site"));
        }
    }
}
