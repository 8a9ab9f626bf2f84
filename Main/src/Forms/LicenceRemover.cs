/*
 * Lets the user pick sector and SDO licences on the selected controller and remove them.
 * LoadLicencesTreeView must run first: it checks the UDP and controller connection, stores
 * connection settings in LicenseDownloadSector, reads the SDO licence slots and builds a checkable
 * tree with the sector root at index 0 and the SDO root at index 1. The delete button collects
 * checked nodes under those roots and, after confirmation, runs the sector removal and then the
 * SDO removal, stopping at the first failure; the form closes only when every chosen removal
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Common.ProductLicence;
using telvedor.sql;

namespace Main.Forms
{
    public partial class LicenceRemover : Form
    {
        /// <summary>
        /// Indexes of the two root nodes, matching the order in which LoadLicencesTreeView adds
        /// them; the delete handler relies on both existing.
        /// </summary>
        private const int SectorRootNodeNumber = 0;
        private const int SdoRootNodeNumber = 1;

        private readonly FrmApp parentApp;
        private readonly SettingsHandler settingsHandler;
        private readonly Mk5UdpSender udpSender;
        private readonly ClsCores cores;
        private readonly CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Filled by LoadLicencesTreeView with every non-empty licence and checksum pair read; only
        /// its count is shown in the tree.
        /// </summary>
        private List<SdoLicenceModelBase> allSdoLicencesPresentInController;

        public LicenceRemover(FrmApp parentApp, SettingsHandler settingsHandler, Mk5UdpSender udpSender, ClsCores cores, CancellationTokenSource cancellationTokenSource)
        {
            InitializeComponent();

            this.parentApp = parentApp;
            this.settingsHandler = settingsHandler;
            this.udpSender = udpSender;
            this.cores = cores;
            this.cancellationTokenSource = cancellationTokenSource;
            
        }
        /// <summary>
        /// Returns false without touching the tree when either connection check fails, and false
        /// after an error box if a read returns null; a read whose records are not usable just ends
        /// the scan and the method still returns true.
        /// </summary>
        public async Task<bool> LoadLicencesTreeView()
        {
            if (!parentApp.TryToConnectUDP())
            {
                return false;
            }

            // Shared static settings; RemoveAllSdoLicencesAsync reads the controller and card
            // addresses back from here for its own connection check.
            LicenseDownloadSector.ConnectionSettings = new ClsConnSetts
            {
                CardName = settingsHandler.ExtraSettings.CardName,
                CardIp = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName).ToString(),
                ControllerIp = parentApp.GetSelectedController
            };

            if (!FrmConnectingController.CheckConnection(this, LicenseDownloadSector.ConnectionSettings.ControllerIp, LicenseDownloadSector.ConnectionSettings.CardIp))
            {
                return false;
            }

            tvLicences.BeginUpdate();
            tvLicences.Nodes.Clear();

            // The sector root always gets a single child, so checking it is what selects sector
            // removal.
            tvLicences.Nodes.Add("Sector Licences (.lic files, with startdate)");
            tvLicences.Nodes[SectorRootNodeNumber].Nodes.Add("Clear sector licence block");

            allSdoLicencesPresentInController = new List<SdoLicenceModelBase>();

            // Slots are read as pairs of sub-indices of 12800: the odd one holds the licence and
            // the next even one its checksum. The byte counter runs 1, 3, ..., 249, giving 125
            // pairs; after 249 it becomes 251, which ends the loop without overflowing the byte.
            for (byte licenceCounter = 1; licenceCounter <= 250; licenceCounter += 2)
            {
                var udpAnswerLicence = await udpSender.ReadSubIndexAsync(12800, licenceCounter);

                var udpAnswerCheckSum = await udpSender.ReadSubIndexAsync(12800, (byte)(licenceCounter + 1));

                if (udpAnswerLicence == null || udpAnswerCheckSum == null)
                {
                    MessageBox.Show(
                        "An error occured during the retrieval of the licence.\nPlease check the mode of the controller.",
                        "Could not load Sdo licences", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (!udpAnswerLicence.RecordsAreUsable || !udpAnswerCheckSum.RecordsAreUsable)
                {
                    break;
                }

                // The byte order of both values is reversed before storing.
                var licenceValues = udpAnswerLicence.Records[0].byteValues.Reverse().ToArray();
                var checkSumValues = udpAnswerCheckSum.Records[0].byteValues.Reverse().ToArray();

                // A pair that is entirely zero counts as an empty slot and is skipped, but later
                // slots are still read.
                if (licenceValues.All(element => element == 0) &&
                    checkSumValues.All(element => element == 0))
                {
                    continue;
                }

                var loadedSdoLicence = new SdoLicenceModelBase
                {
                    Licence = licenceValues,
                    CheckSum = checkSumValues,
                    MacAddressString = LicenseDownloadSector.GetMacAddressFromController()
                };
                allSdoLicencesPresentInController.Add(loadedSdoLicence);
            }

            tvLicences.Nodes.Add("SDO Licences (.xlic files, with expirationdate)");
            // With licences found the SDO root gets one summary child; otherwise it has no
            // children and so can never yield checked nodes for deletion.
            if (allSdoLicencesPresentInController.Any())
            {
                tvLicences.Nodes[SdoRootNodeNumber].Nodes.Add($"{allSdoLicencesPresentInController.Count()} sdo licence(s) present in controller");
            }
            else
            {
                tvLicences.Nodes[SdoRootNodeNumber].Text = @"No sdo (.xlic) nodes found";
            }


            tvLicences.ExpandAll();
            tvLicences.EndUpdate();

            return true;
        }

        /// <summary>
        /// Checks only the root nodes; the AfterCheck handler then carries the check down to their
        /// children.
        /// </summary>
        private void btnSelectAllLicences_Click(object sender, EventArgs e)
        {
            foreach (TreeNode sectorNode in tvLicences.Nodes)
            {
                sectorNode.Checked = true;
            }
        }

        private void tvLicences_AfterCheck(object sender, TreeViewEventArgs e)
        {
            var currentNode = e.Node;

            // Setting Checked on a child raises AfterCheck again for that child, so the new state
            // spreads through the whole subtree.
            foreach (TreeNode childNode in currentNode.Nodes)
            {
                childNode.Checked = e.Node.Checked;
            }
        }

        /// <summary>
        /// Depth-first, parent before children; unchecked nodes are still descended into, so a
        /// checked child under an unchecked parent is found. The sequence is lazy and walks the
        /// tree anew each time it is enumerated.
        /// </summary>
        private IEnumerable<TreeNode> GetAllCheckedDescendantNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    yield return node;
                }

                foreach (var child in GetAllCheckedDescendantNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        private async void btnDeleteLicences_Click(object sender, EventArgs e)
        {
            // Only the children of each root are searched, so a root's own check state is not
            // counted. Both sequences are lazy, so each Any() below reflects the check marks at
            // that moment.
            IEnumerable<TreeNode> allCheckedSdoNodes = GetAllCheckedDescendantNodes(tvLicences.Nodes[SdoRootNodeNumber].Nodes);
            IEnumerable<TreeNode> checkedSectorNode = GetAllCheckedDescendantNodes(tvLicences.Nodes[SectorRootNodeNumber].Nodes);

            if (!allCheckedSdoNodes.Any() && !checkedSectorNode.Any())
            {
                MessageBox.Show("No licence selected. Please select any licence you want to delete.",
                    "No licences selected", MessageBoxButtons.OK);
                return;
            }

            var dialogResult = MessageBox.Show("Are you sure you wish to remove licences?", "Confirmation...",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult != DialogResult.Yes)
            {
                return;
            }

            // The main window stays disabled and the busy form open while removals run; the
            // finally block restores both even when a removal fails or throws.
            parentApp.SetControlMainEnabled(false);
            FrmBusy fBusy = new FrmBusy("Remove Licence", "Checking machine...");
            fBusy.TopMost = false;
            fBusy.Show(this);
            
            try
            {
                // Sector removal runs before SDO removal; a sector failure returns before the SDO
                // part is tried and leaves this form open.
                if (checkedSectorNode.Any())
                {
                    var removeSectorLicenceSuccess = await RemoveSectorLicenceAsync();

                    if (!removeSectorLicenceSuccess)
                    {
                        MessageBox.Show("Something went wrong during the removal of the sector licence.",
                            "Something went wrong!",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                if (allCheckedSdoNodes.Any())
                {
                    var removeAllSdoLicencesSuccess = await RemoveAllSdoLicencesAsync();

                    if (!removeAllSdoLicencesSuccess)
                    {
                        MessageBox.Show("Something went wrong during the removal of the sdo licence(s).",
                            "Something went wrong!",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            finally
            {
                parentApp.SetControlMainEnabled(true);
                fBusy.Close();
            }

            // Reached only when every selected removal reported success.
            Close();
            MessageBox.Show("Licence(s) removed!", "Removal completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Rechecks the UDP link, the controller connection, its responsiveness and its download
        /// mode, then the passport brand; each failed check shows its own warning and returns
        /// false. Only when all pass are the SDO licence slots overwritten with zeros through the
        /// UDP sender, using the cancellation token passed to the constructor.
        /// </summary>
        private async Task<bool> RemoveAllSdoLicencesAsync()
        {
            if (!parentApp.TryToConnectUDP())
            {
                MessageBox.Show("Could not connect the selected controller via UDP", "No connection",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (!FrmConnectingController.CheckConnection(this, LicenseDownloadSector.ConnectionSettings.ControllerIp, LicenseDownloadSector.ConnectionSettings.CardIp))
            {
                MessageBox.Show("Could not connect the selected controller", "No connection",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (!await LicenseDownloadSector.IsControllerResponsiveAsync())
            {
                MessageBox.Show("Could not connect the selected controller", "No connection",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (!await LicenseDownloadSector.IsControllerDownloadableAsync())
            {
                MessageBox.Show("Selected controller is not downloadable (Controller Command Mode is Remote Control or LAN Control)", "Remove License", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            // Removal is refused unless the passport brand name equals one of two accepted names,
            // compared case-insensitively; the passport is fetched again for the second
            // comparison.
            if (!string.Equals(LicenseDownloadSector.GetPassport().BrandName, "atlas brabetra", StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(LicenseDownloadSector.GetPassport().BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
            {
                parentApp.SetControlMainEnabled(true);
                MessageBox.Show("You are not allowed to edit other brand machines!", "Restricted",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Once this write completes the method reports success.
            await LicenseDownloadSDO.WriteAllZerosToSdoLicence(udpSender, cancellationTokenSource.Token);

            return true;
        }

        /// <summary>
        /// Removes the sector licence and records the removal in the passport. For controllers that
        /// CheckIfVersionIsHighEnough rejects, the controller is set inoperative before removal and
        /// operative afterwards; failing to set it operative again only warns and still returns
        /// true, since the licence is already removed.
        /// </summary>
        private async Task<bool> RemoveSectorLicenceAsync()
        {
            // if controller version is not SDO compatible: set controller inoperative
            var isVersionHighEnough = CheckIfVersionIsHighEnough();
            if (!isVersionHighEnough
                && !await LicenseDownloadSector.SetControllerInoperativeAsync())
            {
                MessageBox.Show("Couldn't set the conrtoller inoperative.", "Not inoperative", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            if (!LicenseDownloadSector.RemoveLicense(cores.Dc5))
            {
                MessageBox.Show("Couldn't remove the licence.", "Not removable", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }


            // update passport
            if (!LicenseDownloadSector.UpdatePassport($"Licence Removed", ePasspProgram.LicenceDownloadTool, Application.ProductVersion, string.Empty, cores.Dc5, cores.Tc5))
            {
                MessageBox.Show("Couldn't update the passport.", "Passport update failed", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            // if controller version is not SDO compatible: set controller operative again

            if (!isVersionHighEnough
                && !await LicenseDownloadSector.SetControllerOperativeAsync())
            {
                MessageBox.Show("The licence was removed, but the controller couldn't be set operative", "licence removed", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return true;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the controller passport's application version is 2.118 or 2.119 with
        /// build at least 1, any 2.122 build, or major at least 2 with minor at least 126; a
        /// missing passport gives false. For example 2.118.0 gives false and 2.126.0 and 3.130.4
        /// give true, while 3.5.0 gives false because the minor check applies whatever the major
        /// is.
        /// </summary>
        private bool CheckIfVersionIsHighEnough()
        {
            Mk5Passport passport = Mk5FtpSender.GetPassport(cores.Tc5);

            if (passport == null)
            {
                return false;
            }

            const int SDOCompatibleVersion1191 = 119;
            const int SDOCompatibleVersion1181 = 118;
            const int SDOCompatibleVersion122 = 122;
            const int SDOCompatibleMinVersionHighest = 126;

            if (passport.AppVersion.Major == 2 && passport.AppVersion.Minor == SDOCompatibleVersion1181
                && passport.AppVersion.Build >= 1)
            {
                return true;
            }

            if (passport.AppVersion.Major == 2 && passport.AppVersion.Minor == SDOCompatibleVersion1191
                && passport.AppVersion.Build >= 1)
            {
                return true;
            }

            if (passport.AppVersion.Major == 2 && passport.AppVersion.Minor == SDOCompatibleVersion122)
            {
                return true;
            }

            if (passport.AppVersion.Major >= 2 && passport.AppVersion.Minor >= SDOCompatibleMinVersionHighest)
            {
                return true;
            }

            return false;
        }
    }
}
