/*
 * These tests run the custom installer the way its host would. Each parameter is a name=value
 * string: Install copies them into a fresh InstallContext and calls Install with an empty state
 * table. For actions that open a dialog, the test first queues an Application.Idle handler with
 * OnDialog, so the handler is already waiting when the installer's form becomes visible. The
 * handler reaches the form's private controls by reflection on their field names. Each test
 * instance works in its own folder under root, which Dispose deletes, while the event log folder
 * is shared by every test in the process.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TalleVo.CustomInstaller;
using TalleVo.CustomInstaller.Generic;
using TalleVo.CustomInstaller.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A folder of its own for each test, the event log store, and the installer run as its host runs it.
    /// </summary>
    public abstract class InstallerTests : IDisposable
    {
        /// <summary>
        /// Static, so the whole test run shares one event log store, and the Guid keeps it apart
        /// from other runs.
        /// </summary>
        private static readonly string EventLogFolder = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// An instance field, and xUnit creates a new instance for each test, so every test gets a
        /// folder of its own.
        /// </summary>
        protected readonly string root = Path.Combine(Path.GetTempPath(), "ci-" + Guid.NewGuid().ToString("N"));

        protected InstallerTests()
        {
            // Mono keeps a local event log store in this folder.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventLogFolder);
            Directory.CreateDirectory(root);
            // InstallPath is static, so it is reset here to keep a value from an earlier test in
            // the same process from carrying over.
            InstallerProperties.InstallPath = string.Empty;
        }

        public void Dispose()
        {
            // The delete is recursive, so every file a test wrote, including subfolders such as
            // bin, goes with the folder.
            Directory.Delete(root, true);
        }

        /// <summary>Runs the installer as its host does, with the given /name=value parameters.</summary>
        internal static void Install(params string[] parameters)
        {
            CustomInstaller installer = new CustomInstaller();
            installer.Context = new InstallContext();
            foreach (string parameter in parameters)
            {
                // A count of 2 keeps any later '=' inside the value: "a=b=c" gives name "a" and
                // value "b=c". A parameter with no '=' leaves only one element, so pair[1] throws.
                string[] pair = parameter.Split(new[] { '=' }, 2);
                installer.Context.Parameters[pair[0]] = pair[1];
            }
            installer.Install(new Hashtable());
        }

        /// <summary>On the next idle moment, hands the open dialog of type T, or the first that match takes, to drive.</summary>
        internal static void OnDialog<T>(Action<T> drive, Func<T, bool> match = null) where T : Form
        {
            // Set to null first so the anonymous method can refer to itself and unsubscribe.
            EventHandler handler = null;
            handler = delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(open => match == null || match(open));
                // A form can already be in OpenForms before it is shown, so the handler stays
                // subscribed until a visible match appears on a later idle.
                if (form != null && form.Visible)
                {
                    // The handler is removed before drive runs, so it acts once even if drive
                    // pumps messages and raises more idle events.
                    Application.Idle -= handler;
                    drive(form);
                }
            };
            Application.Idle += handler;
        }

        internal static TControl Control<TControl>(Form form, string name)
        {
            // Reads a non-public instance field of the form's runtime type. A misspelt name makes
            // GetField return null, so GetValue throws, and a field of another type fails the
            // cast.
            return (TControl)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }

    public class CustomInstallerTests : InstallerTests
    {
        /// <summary>
        /// web.config has appSettings Mode=Dev and a system.web section. The environment file has
        /// Mode=Prod plus a connectionStrings section that web.config lacks.
        /// </summary>
        private string MakeSite(string environmentFile)
        {
            File.WriteAllText(Path.Combine(root, "web.config"),
                "<configuration><appSettings><add key='Mode' value='Dev' /></appSettings>" +
                "<system.web><compilation debug='true' /></system.web></configuration>");
            // Creates the subfolder, such as bin, when environmentFile has one.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, environmentFile)));
            File.WriteAllText(Path.Combine(root, environmentFile),
                "<configuration><appSettings><add key='Mode' value='Prod' /></appSettings>" +
                "<connectionStrings><add name='Main' connectionString='Server=prod' /></connectionStrings></configuration>");
            // The host hands the target folder with one trailing character more.
            return "targetDirectory=" + root + "//";
        }

        /// <summary>
        /// Mode must become Prod, system.web must stay as it was, and connectionStrings must not be
        /// added. Together these show that only sections web.config already has are replaced.
        /// </summary>
        private void AssertSectionsReplaced()
        {
            XmlDocument webConfig = new XmlDocument();
            webConfig.Load(Path.Combine(root, "web.config"));
            Assert.Equal("Prod", webConfig.SelectSingleNode("/configuration/appSettings/add").Attributes["value"].Value);
            Assert.Equal("true", webConfig.SelectSingleNode("/configuration/system.web/compilation").Attributes["debug"].Value);
            Assert.Null(webConfig.SelectSingleNode("/configuration/connectionStrings"));
        }

        [Fact]
        public void EnvironmentConfigurationAppliesTheEnvironmentFileInBin()
        {
            Install("actionType=EnvironmentConfiguration", "ENVIRONMENT=PROD", MakeSite(Path.Combine("bin", "Config_PROD.xml")));
            AssertSectionsReplaced();
        }

        [Fact]
        public void ConfigureWebServiceAppliesTheEnvironmentFileBesideWebConfig()
        {
            Install("actionType=ConfigureWebService", "ENVIRONMENT=PROD", MakeSite("Config_PROD.xml"));
            AssertSectionsReplaced();
        }

        [Fact]
        public void CreateEventSourceCreatesTheSourceFromTheDialog()
        {
            // A fresh name each run, so SourceExists passes only if this install created the
            // source and not an earlier run.
            string source = "TalleVoTest" + Guid.NewGuid().ToString("N");
            OnDialog<frmCreateEventSource>(form =>
            {
                Control<Button>(form, "btnCreate").PerformClick();
                Control<Button>(form, "btnNext").PerformClick();
            });
            Install("actionType=CreateEventSource", "EventSourceName=" + source);
            Assert.True(EventLog.SourceExists(source));
        }

        [Fact]
        public void UnknownActionFailsAndLogsAnError()
        {
            // Assert.Throws matches the exact type, so a subclass of Exception would fail the
            // test.
            Exception failure = Assert.Throws<Exception>(() => Install("actionType=Unknown"));
            Assert.StartsWith("Custom installation failed", failure.Message);
            // Reads the Application log from the local store that the constructor pointed Mono at.
            Assert.Contains(new EventLog("Application").Entries.Cast<EventLogEntry>(), entry =>
                entry.EntryType == EventLogEntryType.Error && entry.Message.Contains("Invalid action (Unknown) specified."));
        }

        [Fact]
        public void XmlElementEditorWritesValuesAndReportsAMissingNode()
        {
            string file = Path.Combine(root, "config.xml");
            File.WriteAllText(file, "<configuration><mode>Dev</mode><service url='old' /></configuration>");

            XMLElementEditor.EditNodeValue(file, "/configuration/mode", "Prod");
            XMLElementEditor.EditAttributeValue(file, "/configuration/service", "url", "new");
            XmlDocument document = new XmlDocument();
            document.Load(file);
            // The new value is written wrapped in a value element, not as plain text.
            Assert.Equal("<value>Prod</value>", document.SelectSingleNode("/configuration/mode").InnerXml);
            Assert.Equal("new", document.SelectSingleNode("/configuration/service").Attributes["url"].Value);

            Assert.StartsWith("Error editing node", Assert.Throws<Exception>(() => XMLElementEditor.EditNodeValue(file, "/configuration/none", "x")).Message);
            Assert.StartsWith("Error editing attribute", Assert.Throws<Exception>(() => XMLElementEditor.EditAttributeValue(file, "/configuration/none", "url", "x")).Message);
        }

        /// <summary>
        /// Binding to port 0 lets the system choose a free port, which is read back and released.
        /// Another process could take it before the test uses it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void IsUrlValidOnlyForAnOkAnswer()
        {
            string prefix = string.Format("http://127.0.0.1:{0}/", FreePort());
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // Answers exactly four requests, one for each IsUrlValid call that reaches this
            // listener: three /ok and one /missing. /ok gets 200 and any other path 404.
            Thread server = new Thread(() =>
            {
                for (int i = 0; i < 4; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                    context.Response.Close();
                }
            });
            server.Start();
            try
            {
                // More checks than the two connections a host gets: each answer must be let go.
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(WebServiceUtility.IsUrlValid(prefix + "ok"));
                }
                Assert.False(WebServiceUtility.IsUrlValid(prefix + "missing"));
                // A second free port where nothing listens: the refused connection must count as
                // invalid rather than throw, and it never reaches the server loop.
                Assert.False(WebServiceUtility.IsUrlValid(string.Format("http://127.0.0.1:{0}/", FreePort())));
            }
            finally
            {
                // The timeout keeps a request that never came from hanging the test forever.
                server.Join(10000);
                listener.Close();
            }
        }
    }
}
