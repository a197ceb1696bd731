/*
 * Runs one installer custom action, chosen by the "actionType" parameter. Install first calls the
 * base installer, then publishes Context.Parameters through InstallerProperties.Parameters, which
 * the IIS dialog and the config parser read. It then dispatches to one of four actions: a web
 * service config edit, an event source dialog, the IIS virtual directory dialog or an environment
 * config merge. Any failure, including an unknown action, is written to the event log and rethrown
 * as one generic exception. Uninstall, Commit and Rollback only defer to the base class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;
using TalleVo.CustomInstaller.Generic;
using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller
{
    [RunInstallerAttribute(true)]
    public partial class CustomInstaller : Installer
    {
        public CustomInstaller()
        {
            InitializeComponent();
        }

        #region Installer Overridden Methods
        public override void Install(IDictionary stateSaver)
        {
            try
            {
                base.Install(stateSaver);

                // This assignment must come before the switch, because the actions below read
                // their inputs from InstallerProperties.Parameters rather than from Context.
                InstallerProperties.Parameters = Context.Parameters;

                // A missing actionType gives null, which matches no case and falls to the default
                // branch.
                string actionType = InstallerProperties.Parameters["actionType"];

                switch (actionType)
                {
                    case "ConfigureWebService":
                        EditConfiguration wsConfig = new EditConfiguration();
                        wsConfig.Install();
                        break;
                    case "CreateEventSource":
                        frmCreateEventSource eventSourceForm = new frmCreateEventSource();
                        eventSourceForm.ShowDialog();
                        break;
                    case "ConfigureVirtualDirectory":
                        frmIISConfigurator vDirForm = new frmIISConfigurator();
                        // The dialog's result is not read, so closing it with either Next or
                        // Cancel lets Install continue and finish alike.
                        vDirForm.ShowDialog();
                        break;
                    case "EnvironmentConfiguration":
                        ConfigFileUtility rtEnvConfig = new ConfigFileUtility();
                        rtEnvConfig.SetApplicationConfig();
                        break;
                    default:
                        LogUtility.WriteErrorEventLog("InvalidOperationException",
                            string.Format("Invalid action ({0}) specified.", actionType));
                        // This exception is caught just below, so the installer only sees the
                        // generic message, and the action name survives only in the event log.
                        throw new Exception(string.Format("Custom action ('{0}') is invalid.", actionType));
                }
                
            }
            catch (Exception ex)
            {
                LogUtility.WriteErrorEventLog("Install", ex.Message);
                throw new Exception("Custom installation failed. Check Event log for more details.");
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
        }

        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }
        #endregion
    }
}
