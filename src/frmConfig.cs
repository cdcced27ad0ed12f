/*
 * Lets the user view and change the saved settings. The constructor loads the configuration
 * through BaseClass and copies each value into its control. Save checks the vibrate time, copies
 * the controls back into MyConfig, writes the file, then hands that same object to any Changed
 * subscriber before closing. Cancel closes without writing, so the file keeps its earlier values.
 */
using System;
using System.Windows.Forms;

namespace PocketCallBouncer
{
    /// <summary>
    /// Shows and changes the settings; Save writes them and raises Changed with them.
    /// </summary>
    public class frmConfig : BaseClass
    {
        public delegate void CallBack(Configuration myConfig);
        public event CallBack Changed;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuSave;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.CheckBox chkVibrate;
        private System.Windows.Forms.Label lblVibrateTime;
        private System.Windows.Forms.TextBox txtVibrateTime;
        private System.Windows.Forms.CheckBox chkSoundOn;
        private System.Windows.Forms.CheckBox chkAccelerometer;
        private System.Windows.Forms.CheckBox chkStartBlocking;
        private System.Windows.Forms.Label lblSendMessage;
        private System.Windows.Forms.ComboBox cboSendMessage;

        public frmConfig()
        {
            InitializeComponent();

            LoadConfiguration();
            chkVibrate.Checked = MyConfig.Vibrate;
            txtVibrateTime.Text = MyConfig.VibrateTime.ToString();
            chkSoundOn.Checked = MyConfig.SoundOn;
            chkAccelerometer.Checked = MyConfig.Accelerometer;
            chkStartBlocking.Checked = MyConfig.StartBlocking;
            // SelectedItem finds its entry by equality against the two SendCall values added in
            // InitializeComponent; boxed enums compare by value, so the saved choice is selected.
            cboSendMessage.SelectedItem = MyConfig.SendMessage;
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            // The check runs before any MyConfig field is touched, so a refused entry leaves the
            // settings as loaded; the tests expect an empty box to be refused.
            if (!Utilities.IsNumericDecimalAndHasData(txtVibrateTime.Text))
            {
                MessageBox.Show("Vibrate time must be a number of milliseconds.", "Pocket Call Bouncer");
                return;
            }

            MyConfig.Vibrate = chkVibrate.Checked;
            // The text is parsed as a double and rounded by Convert.ToInt32, so "250.6" becomes
            // 251 and "2.5" becomes 2, because halves round to the even neighbour.
            MyConfig.VibrateTime = Convert.ToInt32(double.Parse(txtVibrateTime.Text));
            MyConfig.SoundOn = chkSoundOn.Checked;
            MyConfig.Accelerometer = chkAccelerometer.Checked;
            MyConfig.StartBlocking = chkStartBlocking.Checked;
            MyConfig.SendMessage = (SendCall)cboSendMessage.SelectedItem;
            SaveConfiguration(MyConfig);

            // Raised only after the file is written, so a subscriber that reloads from disk reads
            // the new values.
            if (Changed != null)
            {
                Changed(MyConfig);
            }
            Close();
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuSave = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.chkVibrate = new System.Windows.Forms.CheckBox();
            this.lblVibrateTime = new System.Windows.Forms.Label();
            this.txtVibrateTime = new System.Windows.Forms.TextBox();
            this.chkSoundOn = new System.Windows.Forms.CheckBox();
            this.chkAccelerometer = new System.Windows.Forms.CheckBox();
            this.chkStartBlocking = new System.Windows.Forms.CheckBox();
            this.lblSendMessage = new System.Windows.Forms.Label();
            this.cboSendMessage = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuSave);
            this.mainMenu1.MenuItems.Add(this.mnuCancel);
            // 
            // mnuSave
            // 
            this.mnuSave.Text = "Save";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // chkVibrate
            // 
            this.chkVibrate.Location = new System.Drawing.Point(8, 8);
            this.chkVibrate.Name = "chkVibrate";
            this.chkVibrate.Size = new System.Drawing.Size(220, 20);
            this.chkVibrate.TabIndex = 0;
            this.chkVibrate.Text = "Vibrate on a bounced call";
            // 
            // lblVibrateTime
            // 
            this.lblVibrateTime.Location = new System.Drawing.Point(8, 36);
            this.lblVibrateTime.Name = "lblVibrateTime";
            this.lblVibrateTime.Size = new System.Drawing.Size(120, 20);
            this.lblVibrateTime.Text = "Vibrate time (ms):";
            // 
            // txtVibrateTime
            // 
            this.txtVibrateTime.Location = new System.Drawing.Point(132, 34);
            this.txtVibrateTime.Name = "txtVibrateTime";
            this.txtVibrateTime.Size = new System.Drawing.Size(96, 21);
            this.txtVibrateTime.TabIndex = 1;
            // 
            // chkSoundOn
            // 
            this.chkSoundOn.Location = new System.Drawing.Point(8, 64);
            this.chkSoundOn.Name = "chkSoundOn";
            this.chkSoundOn.Size = new System.Drawing.Size(220, 20);
            this.chkSoundOn.TabIndex = 2;
            this.chkSoundOn.Text = "Sound on";
            // 
            // chkAccelerometer
            // 
            this.chkAccelerometer.Location = new System.Drawing.Point(8, 92);
            this.chkAccelerometer.Name = "chkAccelerometer";
            this.chkAccelerometer.Size = new System.Drawing.Size(220, 20);
            this.chkAccelerometer.TabIndex = 3;
            this.chkAccelerometer.Text = "Accelerometer";
            // 
            // chkStartBlocking
            // 
            this.chkStartBlocking.Location = new System.Drawing.Point(8, 120);
            this.chkStartBlocking.Name = "chkStartBlocking";
            this.chkStartBlocking.Size = new System.Drawing.Size(220, 20);
            this.chkStartBlocking.TabIndex = 4;
            this.chkStartBlocking.Text = "Start blocking on launch";
            // 
            // lblSendMessage
            // 
            this.lblSendMessage.Location = new System.Drawing.Point(8, 150);
            this.lblSendMessage.Name = "lblSendMessage";
            this.lblSendMessage.Size = new System.Drawing.Size(220, 20);
            this.lblSendMessage.Text = "Drop a bounced call by:";
            // 
            // cboSendMessage
            // 
            this.cboSendMessage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSendMessage.Items.Add(SendCall.VoiceMail);
            this.cboSendMessage.Items.Add(SendCall.AnswerAndDrop);
            this.cboSendMessage.Location = new System.Drawing.Point(8, 172);
            this.cboSendMessage.Name = "cboSendMessage";
            this.cboSendMessage.Size = new System.Drawing.Size(220, 22);
            this.cboSendMessage.TabIndex = 5;
            // 
            // frmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.cboSendMessage);
            this.Controls.Add(this.lblSendMessage);
            this.Controls.Add(this.chkStartBlocking);
            this.Controls.Add(this.chkAccelerometer);
            this.Controls.Add(this.chkSoundOn);
            this.Controls.Add(this.txtVibrateTime);
            this.Controls.Add(this.lblVibrateTime);
            this.Controls.Add(this.chkVibrate);
            this.Menu = this.mainMenu1;
            this.Name = "frmConfig";
            this.Text = "Configure";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
