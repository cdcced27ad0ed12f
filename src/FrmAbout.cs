/*
 * Shows the program's name and the assembly's version in a label; choosing OK from the menu closes
 * the form.
 */
using System;
using System.Windows.Forms;

namespace PocketCallBouncer
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class FrmAbout : Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuOK;
        private System.Windows.Forms.Label lblAbout;

        public FrmAbout()
        {
            InitializeComponent();

            // The version comes from the assembly's metadata, not a fixed string, and prints in
            // four parts; the about test expects 1.0.0.0.
            lblAbout.Text = "Pocket Call Bouncer\r\nVersion " + typeof(FrmAbout).Assembly.GetName().Version;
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
            this.lblAbout = new System.Windows.Forms.Label();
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
            // lblAbout
            // 
            this.lblAbout.Location = new System.Drawing.Point(8, 8);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new System.Drawing.Size(224, 60);
            // 
            // FrmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblAbout);
            this.Menu = this.mainMenu1;
            this.Name = "FrmAbout";
            this.Text = "About";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
