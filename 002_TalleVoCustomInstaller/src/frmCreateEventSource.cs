/*
 * A dialog that creates an event source in the Application event log before the installation goes
 * on. On load it shows instructions, disables Next and fills the name box from the installer
 * parameter EventSourceName. Create checks the name and creates the source unless it already
 * exists; either outcome enables Next. Next and Cancel only set DialogResult, which closes the
 * form when it is shown modally, so the caller learns the choice from that result.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller
{
    public partial class frmCreateEventSource : Form
    {
        public frmCreateEventSource()
        {
            InitializeComponent();
        }

        private void frmCreateEventSource_Load(object sender, EventArgs e)
        {
            lblInfo.Text = "Enter the event source name. Click on 'Create' to create the event source in the Application log." + Environment.NewLine +
                "Click 'Next' to continue.";
            // Next stays disabled until the event source exists.
            btnNext.Enabled = false;

            txtEventSource.Text = InstallerProperties.Parameters["EventSourceName"];
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            string sourceName = txtEventSource.Text;
            // An empty name stops here with a prompt; a name of only spaces passes this check.
            if (string.IsNullOrEmpty(sourceName))
            {
                lblmessage.Text = "Enter a valid 'Event Source' name.";
                txtEventSource.Focus();
                return;
            }

            try
            {
                // An exception from either the existence check or the creation lands in the catch
                // below.
                if (!EventLog.SourceExists(sourceName))
                {
                    EventLog.CreateEventSource(sourceName, "Application");
                    lblmessage.Text = string.Format("Event source '{0}' created successfully.{1}Click 'Next' to continue.",
                        sourceName, Environment.NewLine);
                }
                else
                {
                    lblmessage.Text = string.Format("Event source '{0}' already exists.{1}Click 'Next' to continue.",
                        sourceName, Environment.NewLine);
                }
                // A source that already exists counts as success, so Next is enabled in both
                // branches.
                btnNext.Enabled = true;
            }
            catch (Exception ex)
            {
                // The catch leaves Next as it was, so after a failure on the first try the user
                // can only retry Create or Cancel.
                lblmessage.Text = "Operation failed. To try again click 'Create'." + Environment.NewLine +
                    "Click 'Cancel' to manually configure.";
                // The error goes out under LogUtility's own fixed source, not the name typed in
                // the box.
                LogUtility.WriteErrorEventLog("CreateEventSource", ex.Message);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
