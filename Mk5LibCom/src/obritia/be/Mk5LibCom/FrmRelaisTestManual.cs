/*
 * Runs a manual relay check. The constructor adds one ucRelaisTestItem per test to the unapproved
 * panel and tags each item with its test Id. Start walks through the tests, sending a start
 * command through ManualRelaisTestCommands for the first untested test whose Id is above the last
 * one started. Each item's Ok or Nok button stops the running test, moves the item to the matching
 * panel and starts the next test. currentTest, currentTestId and currentSubConfirmation are shared
 * across these steps, and a failed command shows an error icon and halts the chain. When no test
 * is left, the buttons reset, and the dialog returns OK only if the unapproved panel is empty.
 */
using ManualRelaisTestPOC;
using telvedor;
using telvedor.Helpers;
using telvedor.PF.Handlers.Sdo.ManualProductionOutpuTest;
using Mk5LibCom.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    public partial class FrmRelaisTestManual : Form
    {
        /// <summary>
        /// Both sequences are rebuilt from panel contents on each access, so a test counts as
        /// approved or not by which panel holds its item.
        /// </summary>
        private IEnumerable<ucRelaisTestItem> nokRelaisTestControls => flpNotOk.Controls.OfType<ucRelaisTestItem>();
        private IEnumerable<ucRelaisTestItem> okRelaisTestControls => flpOk.Controls.OfType <ucRelaisTestItem>();
        /// <summary>
        /// Searches only the unapproved panel, so it yields null once the current item has moved to
        /// the approved panel.
        /// </summary>
        private ucRelaisTestItem currentRelaisTestControl => GetNokRelaisTestControl(currentTest.Id);
        private IRelaisTest relaisTest = new ManualRelaisTest();
        private DigitalOutputTest currentTest = new DigitalOutputTest(0, "", 0, 1000);
        /// <summary>
        /// Counts confirmations for the running test and goes back to 0 after each successful stop
        /// command.
        /// </summary>
        private int currentSubConfirmation;
        /// <summary>
        /// Id of the last started test; StartNextTestAsync only picks higher Ids, so a single pass
        /// never goes back to an earlier test.
        /// </summary>
        private int currentTestId;
        private ManualRelaisTestCommands manualRelaisTestCommands;
        public FrmRelaisTestManual(IRelaisTest relaisTest, Mk5UdpSender udpSender)
        {
            InitializeComponent();
            manualRelaisTestCommands = new ManualRelaisTestCommands(udpSender);
            this.relaisTest = relaisTest;
            // With no relaisTest, no items are created and both panels stay empty.
            if (relaisTest is null)
            {
                return;
            }
            foreach (var test in relaisTest.Tests)
            {
                var ucRelaisTestItem = new ucRelaisTestItem(test.Name, test.TestTime);
                ucRelaisTestItem.OkButtonClickAsync += async (sender) => await HandleOkButtonClickAsync(sender);
                ucRelaisTestItem.ConfirmButtonClickAsync += async () => await ConfirmCurrentTestAsync();
                ucRelaisTestItem.NokButtonClickAsync += async (sender) => await HandleNokButtonClickAsync(sender);
                ucRelaisTestItem.RedoButtonClick += (sender, e) =>
                {
                    MoveRelaisTestToNokPanel((ucRelaisTestItem)sender);
                };
                // Restarts whichever test is held in currentTest rather than a test looked up from
                // this item's Tag.
                ucRelaisTestItem.StartButtonClickAsync += async () => await StartTestAsync(currentTest);
                ucRelaisTestItem.Width = flpNotOk.Width - 5;
                // The Tag holds the test Id, which drives control lookups and the ordering in the
                // unapproved panel.
                ucRelaisTestItem.Tag = test.Id;
                flpNotOk.Controls.Add(ucRelaisTestItem);
            }
        }

        private async Task<bool> HandleOkButtonClickAsync(ucRelaisTestItem sender)
        {
            // If the stop command fails, the item stays where it is and no next test starts.
            if (!await StopCurrentTestAsync())
            {
                return false;
            }
            MoveRelaisTestToOkPanel(sender);
            return await StartNextTestAsync();
        }

        private async Task<bool> HandleNokButtonClickAsync(ucRelaisTestItem sender)
        {
            if (!await StopCurrentTestAsync())
            {
                return false;
            }
            MoveRelaisTestToNokPanel(sender);
            return await StartNextTestAsync();
        }

        private void MoveRelaisTestToOkPanel(ucRelaisTestItem relaisTestControl)
        {
            if (relaisTestControl.Parent == flpOk)
            {
                return;
            }
            flpNotOk.Controls.Remove(relaisTestControl);
            flpOk.Controls.Add(relaisTestControl);
            // Marks currentTest as tested, not the test found from relaisTestControl.Tag, so
            // StartNextTestAsync will skip it.
            currentTest.IsTested = true;
            relaisTestControl.ShowRedo();
        }

        private void MoveRelaisTestToNokPanel(ucRelaisTestItem relaisTestControl)
        {
            if (relaisTestControl.Parent == flpNotOk)
            {
                return;
            }
            flpOk.Controls.Remove(relaisTestControl);
            flpNotOk.Controls.Add(relaisTestControl);
            // Restores ascending Id order. For Tags 3, 1, 2 the descending pass moves 3, then 2,
            // then 1 to index 0, which leaves 1, 2, 3.
            flpNotOk.Controls.Cast<ucRelaisTestItem>()
                .OrderByDescending(control => (int)control.Tag)
                .ToList()
                .ForEach(control => { flpNotOk.Controls.SetChildIndex(control, 0); });

            var digitalOutputTest = GetDigitalOutputTest((int)relaisTestControl.Tag);
            if (digitalOutputTest is not null)
            {
                // Clearing the flag lets the next Start pass pick this test again.
                digitalOutputTest.IsTested = false;
            }
        }

        private async Task<bool> StartNextTestAsync()
        {
            // For Ids 1, 2, 3 with 2 tested and currentTestId 1, this picks 3. When nothing is
            // left, currentTest becomes null, so StopAsync skips the stop command.
            currentTest = relaisTest.Tests.FirstOrDefault(test => !test.IsTested && test.Id > currentTestId);
            if (currentTest is null)
            {
                await StopAsync();
                return false;
            }
            currentTestId = currentTest.Id;
            return await StartTestAsync(currentTest);
        }

        private async Task<bool> StartTestAsync(DigitalOutputTest test)
        {
            if (currentTest is null)
            {
                return false;
            }
            var relaisTestControl = GetNokRelaisTestControl(test.Id);
            if (relaisTestControl is null)
            {
                return false;
            }
            //Start testen tip
            if (!await manualRelaisTestCommands.StartRelaisTest(test.Command))
            {
                await ShowNetworkErrorAsync();
                // Shows the start button again so the user can retry through
                // StartButtonClickAsync.
                relaisTestControl.ShowStart();
                return false;
            }
            // With 2 required confirmations and a count of 0 the item shows Confirm; with 0
            // required it goes straight to Ok.
            if (test.RequiredSubConfirmations != 0 && currentSubConfirmation < test.RequiredSubConfirmations)
            {
                await relaisTestControl.ShowConfirm();
            }
            else
            {
                await relaisTestControl.ShowOkAsync();
            }

            return true;
        }
        private async Task<bool> ConfirmCurrentTestAsync()
        {
            if(!await manualRelaisTestCommands.ConfirmRelaisTest())
            {
                await ShowNetworkErrorAsync();
                return false;
            }
            currentSubConfirmation++;
            // With 2 required, the first confirm sets the count to 1 and nothing changes; the
            // second reaches 2 and shows Ok.
            if (currentSubConfirmation >= currentTest.RequiredSubConfirmations)
            {
                await currentRelaisTestControl.ShowOkAsync();
            }
            return true;
        }

        private async Task<bool> StopCurrentTestAsync()
        {
            if (!await manualRelaisTestCommands.StopRelaisTest())
            {
                await ShowNetworkErrorAsync();
                return false;
            }
            currentSubConfirmation = 0;
            // The counter is reset before these checks, and a missing test or an item already in
            // the approved panel returns false, so the caller neither moves items nor advances.
            if(currentTest is null)
            {
                return false;
            }
            if(currentRelaisTestControl is null)
            {
                return false;
            }
            currentRelaisTestControl.StopTest();
            return true;
        }
        private async Task StopAsync()
        {
            //Stop testen tip
            if (currentTest is not null)
            {
                if (!await StopCurrentTestAsync())
                {
                    return;
                }
            }
            btnStart.Enabled = true;
            btnStop.Enabled = false;
            // Setting DialogResult to OK closes the dialog, but only once every item is approved.
            if (!nokRelaisTestControls.Any())
            {
                DialogResult = DialogResult.OK;
            }
        }
        private async Task ShowNetworkErrorAsync()
        {
            peNetworkError.Visible = true;
            // Awaiting the delay keeps the UI responsive while the icon stays visible for 1.5
            // seconds.
            await Task.Delay(1500);
            peNetworkError.Visible = false;
        }
        private DigitalOutputTest GetDigitalOutputTest(int id)
        {
            return relaisTest.Tests.FirstOrDefault(test => test.Id == id);
        }

        private ucRelaisTestItem GetNokRelaisTestControl(int id)
        {
            return nokRelaisTestControls.FirstOrDefault(control => (int)control.Tag == id);
        }


        private async void btnStart_ClickAsync(object sender, EventArgs e)
        {
            // Resetting the Id to 0 makes each pass start again from the lowest untested test.
            currentTestId = 0;
            btnStart.Enabled = false;
            btnStop.Enabled = true;
            await StartNextTestAsync();
        }

        private async void btnStop_ClickAsync(object sender, EventArgs e)
        {
            await StopAsync();
        }



        private void btAbort_Click(object sender, EventArgs e)
        {
            lblError.Text = "Aborting Checking Relays Test...";
            btAbort.Enabled = false;
            // Setting DialogResult closes the dialog with Abort.
            DialogResult = DialogResult.Abort;
        }

        private void FrmRelaisTestManual_Load(object sender, EventArgs e)
        {
            // Centres the arrow horizontally within the split container, on the splitter.
            pbRightArrow.Location = new System.Drawing.Point(scRelayPanels.Width / 2 - pbRightArrow.Width / 2, pbRightArrow.Location.Y);
        }

        private void FrmRelaisTestManual_Resize(object sender, EventArgs e)
        {
            pbRightArrow.Location = new System.Drawing.Point(scRelayPanels.Width / 2 - pbRightArrow.Width / 2, pbRightArrow.Location.Y);
            // The buttons sit at the panel's right edge, with the icon furthest left. For a panel
            // 390 wide and 35-wide controls: start at x 355, stop at 315, icon at 275.
            btnStart.Location = new System.Drawing.Point(flpNotOk.Width - btnStart.Width, btnStart.Location.Y);
            btnStop.Location = new System.Drawing.Point(flpNotOk.Width - btnStop.Width * 2 - 5, btnStop.Location.Y);
            peNetworkError.Location = new System.Drawing.Point(flpNotOk.Width - peNetworkError.Width * 3 - 10, peNetworkError.Location.Y);
            // Keeps every item 5 pixels narrower than its panel after a resize, matching the
            // constructor.
            for (int i = 0; i < flpNotOk.Controls.Count; i++)
            {
                flpNotOk.Controls[i].Width = flpNotOk.Width - 5;
            }
            for (int i = 0; i < flpOk.Controls.Count; i++)
            {
                flpOk.Controls[i].Width = flpOk.Width - 5;
            }
        }
    }
}
