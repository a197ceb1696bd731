/*
 * A modal dialog for creating an IIS virtual directory during installation. On load it fills in
 * the name from the "VirtualDirectoryName" parameter, and fills the site list with site display
 * names and the pool list with pool names, all through IISConfigurator. Create first makes sure
 * the chosen pool exists, offering to create it, and only then creates the virtual directory. The
 * jobDone flag carries the outcome into the message and the button states. Next and Cancel only
 * set DialogResult, which closes the dialog.
 */
using System;
using System.DirectoryServices;
using System.Windows.Forms;
using TalleVo.CustomInstaller.Utilities;

namespace TalleVo.CustomInstaller
{
    public partial class frmIISConfigurator : Form
    {
        /// <summary>
        /// Set by HandleApplicationPool and HandleVirtualDirectory, cleared when either throws,
        /// and read in the finally block to choose between the success message and the retry
        /// state; it stays false until a pool step succeeds.
        /// </summary>
        private bool jobDone;

        public frmIISConfigurator()
        {
            InitializeComponent();
        }

        private void frmIISConfigurator_Load(object sender, EventArgs e)
        {
            lblInfo.Text = "Enter virtual directory name, select the web site and application pool. Click on 'Create' to create the virtual directory." + Environment.NewLine +
                "Click 'Next' to continue.";
            // Next and Cancel stay disabled until a Create attempt ends or a list fails to load,
            // and the form shows no control box.
            btnNext.Enabled = false;
            btnCancel.Enabled = false;

            txtVirtualDirectory.Text = InstallerProperties.Parameters["VirtualDirectoryName"];
            LoadIISWebSites();
            LoadApplicationPools();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // An empty name only shows the prompt through the Leave handler, and nothing is
            // created.
            if (string.IsNullOrEmpty(txtVirtualDirectory.Text))
            {
                txtVirtualDirectory_Leave(sender, e);
                return;
            }
            try
            {
                // The inputs are locked while IIS is being changed. On failure only Create and
                // Cancel are re-enabled, so a retry reuses the same name, site and pool.
                txtVirtualDirectory.Enabled = false;
                cmbAppPoolList.Enabled = false;
                cmbIISWebs.Enabled = false;
                btnCreate.Enabled = false;

                HandleApplicationPool();
                // The virtual directory is attempted only when the pool step reported success.
                if (jobDone)
                    HandleVirtualDirectory();
            }
            catch (Exception ex)
            {
                btnCancel.Enabled = true;
                // A step that throws counts as failed, so the finally block offers a retry.
                jobDone = false;
                LogUtility.WriteErrorEventLog("btnCreate_Click", ex.Message);
            }
            finally
            {
                if (jobDone)
                {
                    lblmessage.Text = string.Format("Virtual directory '{0}' created successfully.{1}Click 'Next' to continue.",
                        txtVirtualDirectory.Text, Environment.NewLine);
                    btnNext.Enabled = true;
                }
                else
                {
                    btnCancel.Enabled = true;
                    btnCreate.Enabled = true;
                    lblmessage.Text = "Operation failed. To try again click 'Create'." + Environment.NewLine +
                        "Click 'Cancel' to manually configure.";
                }
            }
        }

        private void txtVirtualDirectory_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtVirtualDirectory.Text))
            {
                lblmessage.Text = "Enter a valid 'Virtual Directory' name.";
                // Focus returns to the text box, and Create refuses an empty name.
                txtVirtualDirectory.Focus();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and makes ShowDialog return this
            // value.
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void LoadIISWebSites()
        {
            try
            {
                // The list is cleared first so that reloading does not duplicate entries, and the
                // first site is preselected when any exist.
                if (cmbIISWebs.Items.Count > 0)
                    cmbIISWebs.Items.Clear();
                DirectoryEntries wsCollection = IISConfigurator.GetIISRootWebsList();
                foreach (DirectoryEntry dir in wsCollection)
                {
                    if (dir.SchemaClassName.Equals("IIsWebServer"))
                        cmbIISWebs.Items.Add(dir.Properties["ServerComment"].Value.ToString());
                }
                if (cmbIISWebs.Items.Count > 0)
                    cmbIISWebs.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                txtVirtualDirectory.Enabled = false;
                cmbAppPoolList.Enabled = false;
                cmbIISWebs.Enabled = false;
                btnCreate.Enabled = false;
                // If the site list cannot be read, creation is disabled and Next is enabled so the
                // install can go on with manual setup.
                btnNext.Enabled = true;

                lblmessage.Text = "Error: Cannot load web site list. Configure manually.";
                LogUtility.WriteErrorEventLog("LoadIISWebSites", ex.Message);
            }
        }

        private void LoadApplicationPools()
        {
            try
            {
                if (cmbAppPoolList.Items.Count > 0)
                    cmbAppPoolList.Items.Clear();
                DirectoryEntries poolCollection = IISConfigurator.GetApplicationPoolList();
                foreach (DirectoryEntry dir in poolCollection)
                {
                    // The list holds the names of the pools that exist when the form loads; pools
                    // added later by Create are not added to it.
                    cmbAppPoolList.Items.Add(dir.Name);
                }
                if (cmbAppPoolList.Items.Count > 0)
                    cmbAppPoolList.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                txtVirtualDirectory.Enabled = false;
                cmbAppPoolList.Enabled = false;
                cmbIISWebs.Enabled = false;
                btnCreate.Enabled = false;
                btnNext.Enabled = true;

                lblmessage.Text = "Error: Cannot load application pool list. Configure manually.";
                LogUtility.WriteErrorEventLog("LoadApplicationPools", ex.Message);
            }
        }

        private void HandleVirtualDirectory()
        {
            // The combo boxes' Text is used, so a typed pool name that is not in the list reaches
            // CreateVirtualDirectory as it is.
            jobDone = IISConfigurator.CreateVirtualDirectory(
                txtVirtualDirectory.Text, cmbIISWebs.Text, cmbAppPoolList.Text);
        }

        /// <summary>
        /// Sets jobDone to true if the typed pool name is already listed; otherwise jobDone takes
        /// the result of creating a pool. If the user declines, the first listed pool is selected
        /// and its name is passed to CreateApplicationPool. With an empty list, setting
        /// SelectedIndex throws, and Create then reports failure.
        /// </summary>
        private void HandleApplicationPool()
        {
            // FindStringExact matches the whole pool name, ignoring case.
            if (ApplicationPoolExists(cmbAppPoolList.Text))
            {
                jobDone = true;
                return;
            }
            else
            {
                DialogResult result = MessageBox.Show(string.Format("Application pool '{0}' does not exist, Do you want to create the pool?", cmbAppPoolList.Text),
                    "IIS Web Configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result.Equals(DialogResult.Yes))
                { jobDone = IISConfigurator.CreateApplicationPool(cmbAppPoolList.Text); }
                else
                {
                    MessageBox.Show("'Default Application Pool' will be selected.");
                    cmbAppPoolList.SelectedIndex = 0;
                    jobDone = IISConfigurator.CreateApplicationPool(cmbAppPoolList.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// True when some list item matches the name, since FindStringExact returns -1 when none
        /// does.
        /// </summary>
        private bool ApplicationPoolExists(string poolName)
        {
            if (cmbAppPoolList.FindStringExact(poolName) >= 0)
                return true;
            return false;
        }

    }
}
