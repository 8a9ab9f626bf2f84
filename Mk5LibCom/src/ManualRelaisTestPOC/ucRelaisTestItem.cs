using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ManualRelaisTestPOC
{
    /// <summary>
    /// One output in the manual relay test: its name and the button of the step it is in (start,
    /// confirm, OK / not OK, redo). The confirm and OK / not OK buttons are enabled once the
    /// output's test time has run out.
    /// </summary>
    public class ucRelaisTestItem : UserControl
    {
        private readonly int testTime;
        private readonly Label lblName = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };
        private readonly ProgressBar progressBar = new ProgressBar { Width = 80, Visible = false };
        private readonly Button btnStart = new Button { Text = "Start", Visible = false };
        private readonly Button btnConfirm = new Button { Text = "Confirm", Visible = false };
        private readonly Button btnOk = new Button { Text = "OK", Visible = false };
        private readonly Button btnNok = new Button { Text = "Not OK", Visible = false };
        private readonly Button btnRedo = new Button { Text = "Redo", Visible = false };

        public event Func<Task> StartButtonClickAsync;
        public event Func<Task> ConfirmButtonClickAsync;
        public event Func<ucRelaisTestItem, Task> OkButtonClickAsync;
        public event Func<ucRelaisTestItem, Task> NokButtonClickAsync;
        public event EventHandler RedoButtonClick;

        /// <param name="testTime">Milliseconds the output is to be watched before it is judged.</param>
        public ucRelaisTestItem(string name, int testTime)
        {
            this.testTime = testTime;
            lblName.Text = name;
            Height = 32;
            buttons.Controls.AddRange(new Control[] { progressBar, btnStart, btnConfirm, btnOk, btnNok, btnRedo });
            Controls.Add(buttons);
            Controls.Add(lblName);

            btnStart.Click += async (s, e) => { if (StartButtonClickAsync != null) await StartButtonClickAsync(); };
            btnConfirm.Click += async (s, e) => { if (ConfirmButtonClickAsync != null) await ConfirmButtonClickAsync(); };
            btnOk.Click += async (s, e) => { if (OkButtonClickAsync != null) await OkButtonClickAsync(this); };
            btnNok.Click += async (s, e) => { if (NokButtonClickAsync != null) await NokButtonClickAsync(this); };
            btnRedo.Click += (s, e) => RedoButtonClick?.Invoke(this, e);
        }

        public void ShowStart() => Show(btnStart);

        public Task ShowConfirm() => ShowAfterTestTimeAsync(btnConfirm);

        public Task ShowOkAsync() => ShowAfterTestTimeAsync(btnOk, btnNok);

        public void ShowRedo() => Show(btnRedo);

        /// <summary>The output is no longer switched: no step is shown.</summary>
        public void StopTest() => Show();

        private void Show(params Button[] shown)
        {
            foreach (Control control in buttons.Controls)
            {
                control.Visible = Array.IndexOf(shown, control) >= 0;
            }
        }

        private async Task ShowAfterTestTimeAsync(params Button[] shown)
        {
            Show(shown);
            foreach (Button button in shown)
            {
                button.Enabled = false;
            }
            progressBar.Visible = true;
            const int steps = 10;
            for (int i = 1; i <= steps; i++)
            {
                await Task.Delay(testTime / steps);
                progressBar.Value = i * progressBar.Maximum / steps;
            }
            progressBar.Visible = false;
            foreach (Button button in shown)
            {
                button.Enabled = true;
            }
        }
    }
}
