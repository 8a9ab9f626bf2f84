/*
 * Sorts the given test inputs into four sensor lists by type, then, once the form is shown, keeps
 * polling the controller through the UDP sender for every list's values. After each pass it moves
 * each sensor's list item between the out-of-range and ok lists, and can slide a detail panel
 * across to show the sensor that changed. The polling loop ends when Abort is pressed or every
 * sensor reads ok; setting DialogResult then closes the modal dialog. Callers open the form
 * through StartAsync, which first checks that the controller is pre-operative.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using telvedor;

namespace obritia.be.Mk5LibCom
{
    public partial class FrmSensorTest : Form
    {
        Mk5UdpSender udpSender = null;
        bool abort = false;

        ClsSensorInTestList analogSensors = new ClsSensorInTestList(12290);
        ClsSensorInTestList digitalSensors = new ClsSensorInTestList(12291);
        ClsSensorInTestList spmSensors = new ClsSensorInTestList(12309);
        ClsSensorInTestList fitSensors = new ClsSensorInTestList(12554);
        /// <summary>
        /// Stays false until the first full polling pass ends, so the initial sorting of sensors
        /// does not pop up the detail panel.
        /// </summary>
        bool MayShowChanges = false;

        public FrmSensorTest(Mk5UdpSender udpSender, List<ClsTestInput> testIos)
        {
            InitializeComponent();
            this.udpSender = udpSender;
            foreach (ClsTestInput testIo in testIos)
                switch (testIo.Type)
                {
                    // Stepper motor inputs are skipped; any type not listed makes the constructor
                    // throw NotImplementedException.
                    case eTestInputType.StepperMotor: break;
                    case eTestInputType.Analog:
                        analogSensors.Add(new ClsSensorInTest(testIo));
                        break;
                    case eTestInputType.Digital:
                        digitalSensors.Add(new ClsSensorInTest(testIo));
                        break;
                    case eTestInputType.Fit:
                        fitSensors.Add(new ClsSensorInTest(testIo));
                        break;
                    case eTestInputType.Spm:
                        spmSensors.Add(new ClsSensorInTest(testIo));
                        break;
                    default: throw new NotImplementedException();
                }
        }

        public async Task<bool> StartAsync()
        {
            // Retry polls the status again; Cancel returns false without showing the form.
            while (await udpSender.GetStatusAsync() != eMk5MainLoop.PreOperative)
                if (MessageBox.Show("Controller is not pre-operative!\nSensortest failed!", "Sensortest", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                {
                    return false;
                }
            // Returns true only when the polling loop in the Shown handler sets DialogResult.OK.
            return ShowDialog() == DialogResult.OK;
        }

        private async void FrmSensorTest2_Shown(object sender, EventArgs e)
        {
            // Runs on the UI thread. Abort is rechecked after every await, so pressing Abort stops
            // the loop after at most one more retrieval.
            while (!abort)
            {
                Application.DoEvents();
                try
                {
                    if (abort) { DialogResult = DialogResult.Abort; break; }
                    // Communicating ends up true if any of the four retrievals returned true.
                    bool Communicating = await analogSensors.RetreiveSensorValuesAsync(udpSender);
                    if (abort) { DialogResult = DialogResult.Abort; break; }
                    Communicating |= await digitalSensors.RetreiveSensorValuesAsync(udpSender);
                    if (abort) { DialogResult = DialogResult.Abort; break; }
                    Communicating |= await spmSensors.RetreiveSensorValuesAsync(udpSender);
                    if (abort) { DialogResult = DialogResult.Abort; break; }
                    Communicating |= await fitSensors.RetreiveSensorValuesAsync(udpSender);
                    if (abort) { DialogResult = DialogResult.Abort; break; }

                    foreach (ClsSensorInTest S in analogSensors + digitalSensors + spmSensors + fitSensors)
                    {
                        // MoveBetweenLists does nothing when the item is already in the target
                        // list, so steady sensors cost no animation.
                        if (S.ValueOk) MoveBetweenLists(lvNotOk, lvOk, S);
                        else MoveBetweenLists(lvOk, lvNotOk, S);
                        if (S.Changed) ShowChanged(S, S.ValueOk ? lvOk : lvNotOk);
                    }

                    if (Communicating)
                    {
                        lblError.Text = string.Format("Last update = {0:hh:mm:ss:ff}", DateTime.Now);
                    }
                    else
                    {
                        lblError.Text = "Controller is not connected";
                    }

                    MayShowChanges = true;
                    // TrueForAll on an empty list is true, so with no sensors the dialog closes
                    // with OK after the first pass.
                    if ((analogSensors + digitalSensors + spmSensors + fitSensors).TrueForAll(S => S.ValueOk))
                    {
                        DialogResult = DialogResult.OK;
                        break;
                    }
                }
                catch (Exception E)
                {
                    lblError.Text = E.Message;
                    // Blocks the UI thread for one second before the next attempt, so a repeating
                    // error does not spin the loop.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Gives an x offset from the form's left edge, less 5, used to line the detail panel up
        /// with a list.
        /// </summary>
        private int GetControlLeft(Control c)
        { return c.PointToScreen(new Point(c.Left, 0)).X - this.Left - 5; }

        /// <summary>
        /// On the first pass an item is in neither list and is simply added. Otherwise the panel
        /// slides in 15 steps of about 10 ms each, from OldLeft at i = 0 to TargetLeft at i = 14;
        /// with OldLeft 0 and TargetLeft 400, step 7 gives 2800 / 14 = 200.
        /// </summary>
        private void MoveBetweenLists(ListView OldList, ListView NewList, ClsSensorInTest Sensor)
        {
            if (NewList.Items.Contains(Sensor.Lvi)) return;
            if (OldList.Items.Contains(Sensor.Lvi))
            {
                ShowChanged(Sensor, OldList);
                int TargetLeft = GetControlLeft(NewList), OldLeft = GetControlLeft(OldList);
                for (int i = 0; i < 15; ++i)
                {
                    Thread.Sleep(10);
                    Application.DoEvents();
                    pnlChangingSensor.Left = (TargetLeft * i + OldLeft * (14 - i)) / 14;
                }
                OldList.Items.Remove(Sensor.Lvi);
            }
            NewList.Items.Add(Sensor.Lvi);
        }

        private void ShowChanged(ClsSensorInTest Sensor, ListView InList)
        {
            // Suppressed until MayShowChanges is set at the end of the first pass.
            if (!MayShowChanges) return;
            pnlChangingSensor.Visible = true;
            pnlChangingSensor.Left = GetControlLeft(InList);
            lblChangingSensor.Text = Sensor.TestInput.Name;
            if (Sensor.TestInput.Type == eTestInputType.Analog)
            {
                graphSensor.Visible = true;
                graphSensor.Value = Sensor.SensorValue;
                // Test bounds are cast to int, so fractional limits are truncated.
                graphSensor.ValueMin = (int)Sensor.TestInput.TestMinimum;
                graphSensor.ValueMax = (int)Sensor.TestInput.TestMaximum;
                // The gauge scale is fixed to the signed 16-bit range, whatever the sensor's own
                // limits.
                graphSensor.ScaleMin = -32768;
                graphSensor.ScaleMax = 32767;
                lblChangingRange.Text = string.Format("Range [ {0} ; {1} ]", Sensor.TestInput.TestMinimum, Sensor.TestInput.TestMaximum);
            }
            else if (Sensor.TestInput.Type == eTestInputType.Spm || Sensor.TestInput.Type == eTestInputType.Fit)
            {
                graphSensor.Visible = false;
                lblChangingRange.Text = string.Empty;
            }
            else
            {
                graphSensor.Visible = false;
                // Digital inputs show their expected test state in place of a range.
                lblChangingRange.Text = Sensor.TestInput.TestState.ToString();
            }
            // Labels take the panel width less margins, plus the gauge width and 5 more when the
            // gauge is visible.
            lblChangingSensor.Width = lblChangingRange.Width = lblChangingValue.Width = pnlChangingSensor.Width - lblChangingSensor.Left - 5 - (graphSensor.Visible ? graphSensor.Width + 5 : 0);
            lblChangingValue.Text = Sensor.SensorValueString;
            lblChangingValue.ForeColor = Sensor.ValueOk ? Color.DarkGreen : Color.Red;
            pnlChangingSensor.Width = lvNotOk.Width;
            // Marks changed items in the analog, digital and spm lists yellow with blue text and
            // resets all other items to window colours.
            foreach (ClsSensorInTest S in analogSensors + digitalSensors + spmSensors)
            {
                S.Lvi.BackColor = S.Changed ? Color.Yellow : SystemColors.Window;
                S.Lvi.ForeColor = S.Changed ? Color.Blue : SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Only sets the flag; the polling loop sets DialogResult.Abort at its next check.
        /// </summary>
        private void btAbort_Click(object sender, EventArgs e)
        {
            lblError.Text = "Aborting Sensortest...";
            btAbort.Enabled = false;
            abort = true;
        }

        private void btCloseGraph_Click(object sender, EventArgs e)
        {
            pnlChangingSensor.Visible = false;
        }

        private void FrmSensorTest2_SizeChanged(object sender, EventArgs e)
        {
            // Keeps each list's single column 9 pixels narrower than the list itself.
            colNotOkName.Width = lvNotOk.Width - 9;
            colOkName.Width = lvOk.Width - 9;
        }

        private void FrmSensorTest_Load(object sender, EventArgs e)
        {
            ResizePictureBoxArrow();
        }

        private void FrmSensorTest_Resize(object sender, EventArgs e)
        {
            ResizePictureBoxArrow();
        }

        /// <summary>
        /// Centres the arrow horizontally over the split container and keeps its vertical position.
        /// </summary>
        private void ResizePictureBoxArrow()
            => pbRightArrow.Location = new Point(splitContainer1.Width / 2 - pbRightArrow.Width / 2, pbRightArrow.Location.Y);
    }
}
