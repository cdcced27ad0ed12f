/*
 * Shows a fixed request for a donation in a label; choosing OK closes the form, and no settings or
 * numbers are read or written.
 */
using System;
using System.Windows.Forms;

namespace PocketCallBouncer
{
    /// <summary>
    /// Asks the user for a donation.
    /// </summary>
    public class frmDonate : Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.Label lblDonate;

        public frmDonate()
        {
            InitializeComponent();
        }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.lblDonate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuOK);
            // 
            // mnuOK
            // 
            this.mnuOK.Text = "OK";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
            // 
            // lblDonate
            // 
            this.lblDonate.Location = new System.Drawing.Point(8, 8);
            this.lblDonate.Name = "lblDonate";
            this.lblDonate.Size = new System.Drawing.Size(224, 100);
            this.lblDonate.Text = "If Pocket Call Bouncer keeps unwanted calls away, please consider a donation to its developers. Thank you!";
            // 
            // frmDonate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblDonate);
            this.Menu = this.mainMenu1;
            this.Name = "frmDonate";
            this.Text = "Donate";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
