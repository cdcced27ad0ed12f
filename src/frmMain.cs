/*
 * Main form of a call blocker: it shows the bounce list in a grid and, while blocking is on,
 * watches the cellular line through OpenNETCF telephony. Control runs from StartBlocking to the
 * line's NewCall event to each call's CallInfo handler, which matches the cleaned caller ID
 * against BounceNumbers and ends the call. The settings and number-editing dialogs stop blocking
 * first, then their Changed callbacks reload the configuration and list and restart blocking when
 * StartBlocking is set. tapiObj and m_line hold the live session, and StopBlocking shuts it down
 * and resets the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using OpenNETCF.Telephony;
using System.Collections.Generic;

namespace PocketCallBouncer
{
    public class frmMain : BaseClass
    {
        /// <summary>
        /// Created anew by each StartBlocking; null until blocking first starts, which is why the
        /// shutdown paths test it.
        /// </summary>
        private OpenNETCF.Telephony.Telephony tapiObj;
        private Line m_line;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.TextBox txtNumber5;
        private System.Windows.Forms.TextBox txtNumber4;
        private System.Windows.Forms.TextBox txtNumber3;
        private System.Windows.Forms.TextBox txtNumber2;
        private System.Windows.Forms.TextBox txtNumber1;
        private System.Windows.Forms.DataGrid dgBounceList;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// LoadDataGrid binds dgBounceList, so it has to run after InitializeComponent has created
        /// the grid.
        /// </summary>
        public frmMain()
        {
                        
            LoadConfiguration();

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            LoadDataGrid();
            
        }
        
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            //VGA, QVGA, 640 480, 320 240
            ScreenModifications();
            
            // A failed automatic start is caught so the form still opens; StopBlocking restores
            // the button state before the error is shown.
            if (MyConfig.StartBlocking)
            {
                try
                {
                    StartBlocking();
                }
                catch (Exception ex)
                {
                    StopBlocking();
                    MessageBox.Show("Sorry, your device may not be compatible with the Pocket Call Bouncer.  " + ex.ToString(), "An Error Occurred!");
                }
            }
        }

        /// <summary>
        /// Loads the list, then rebinds the grid; the same two steps as LoadBounceList.
        /// </summary>
        private void LoadDataGrid()
        {
            LoadBouncerList();
            ShowData();
        }

        #region ShowData
        private void ShowData()
        {
            DataView PD = PhoneDataTable.DefaultView;
            // DefaultView is a live view of PhoneDataTable, so rows changed in the table show up
            // in the grid in PhoneNumber order.
            PD.Sort = "PhoneNumber";

            // ShowData runs again after every list reload, so the old style is cleared before a
            // new one with the same MappingName is added.
            dgBounceList.TableStyles.Clear();
            // create a new DataGridTableStyle
            DataGridTableStyle ts1 = new DataGridTableStyle();
            // set the MappingName of the DataGridTableStyle to the DataTable's TableName
            ts1.MappingName = "tblPhoneData";
 
            // create new DataGrid columns
            DataGridColumnStyle col1 = new DataGridTextBoxColumn();
            col1.MappingName = "PhoneNumber";
            col1.HeaderText = "Phone Number";
            // The single column spans the full grid width; the style takes effect only if the
            // bound table's name is tblPhoneData.
            col1.Width = dgBounceList.Width;
 
            // add the new columns to the GridColumnsCollection
            ts1.GridColumnStyles.Add(col1);

            // add DataGridTableStyle object to the 
            // GridTableStylesCollection of the DataGrid
            dgBounceList.TableStyles.Add(ts1);

            // The sorted view is bound rather than the table, which keeps the PhoneNumber
            // ordering.
            dgBounceList.DataSource = PD;
            dgBounceList.Show();
        }
        #endregion

        #region ScreenModifications
        private void ScreenModifications()
        {
            // Square screens hide the fifth number box and the divider and move the buttons up to
            // that row; 320x320 moves the buttons to 180; the other sizes, and any value not
            // listed, keep the designer layout.
            switch(Utilities.GetCurrentScreenSize())
            {
                case ScreenResolution.R240x320:
                case ScreenResolution.R240x400:
                    //No Change
                    break;
                case ScreenResolution.R480x640:
                case ScreenResolution.R480x800:
                    //No Change
                    break;
                case ScreenResolution.R240x240:
                case ScreenResolution.R480x480:
                    btnEnd.Top = txtNumber5.Top;
                    btnStart.Top = txtNumber5.Top;
                    lblLine.Visible = false;
                    txtNumber5.Visible = false;
                    break;
                case ScreenResolution.R320x320:
                    btnEnd.Top = 180;
                    btnStart.Top = 180;
                    lblLine.Top = 175;
                    txtNumber5.Visible = false;
                    break;
            }
        }
        #endregion

        
        #region lineNewCall
        private void lineObj_NewCall(Call call)
        {
            // The caller ID is not part of this event, so the list check waits until CallInfo
            // fires for the call.
            call.CallInfo += new Call.CallInfoHandler(call_CallInfo);
        }
        #endregion

        public void ShowPhoneNumber(string sNum)
        {
            MessageBox.Show("Bounced a call from " + sNum + ".", "Pocket Call Bouncer");
        }

        private void call_CallInfo(Call call, CallInfoState infoState, CallInformation info)
        {
            // Runs for every CallInfo notification whatever infoState is; brackets, spaces and
            // dashes are stripped, so "(555) 123-4567" becomes "5551234567", while other
            // characters such as + stay, so list entries match only in that same form.
            string sPhoneNumber = info.CallerID.Replace("(","").Replace(")","").Replace(" ","").Replace("-","");

            if (IsOnBounceList(sPhoneNumber))
            {
                // VoiceMail hangs up without answering; any other setting answers, holds the line
                // for 500 ms on this callback's thread, then hangs up.
                if (MyConfig.SendMessage == SendCall.VoiceMail)
                {
                    call.Hangup();
                }
                else
                {
                    call.Answer();
                    System.Threading.Thread.Sleep(500);
                    call.Hangup();
                }

                if (MyConfig.Vibrate)
                {
                    vibrateMe();
                }

                
                
                // When the callback arrives off the UI thread, Invoke moves the message box onto
                // the form's thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new ShowPhoneData(delegate() { ShowPhoneNumber(sPhoneNumber); }));
                }
            }
            
        }

        private bool IsOnBounceList(string sPhoneNumber)
        {
            // Exact string match against BounceNumbers, not against PhoneDataTable.
            return BounceNumbers.Contains(sPhoneNumber);
        }

        private void HangEmUp(Call call)
        {
            call.Hangup();
        }

        #region OnMenus
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            // tapiObj is still null if blocking was never started.
            if (tapiObj != null)
            {
                tapiObj.Shutdown();
            }
            
            Close();
        }

        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            vibrateMe();
            FrmAbout myAbout = new FrmAbout();
            myAbout.ShowDialog();
        }

        #endregion

        private void btnStart_Click(object sender, System.EventArgs e)
        {
            try
            {
                StartBlocking();
            }
            catch (Exception ex)
            {
                StopBlocking();
                MessageBox.Show("Sorry, your device may not be compatible with the Pocket Call Bouncer.  " + ex.ToString(), "An Error Occurred!");
            }
        }

        /// <summary>
        /// Every caller wraps this in try/catch, then calls StopBlocking and shows the exception if
        /// initialisation or opening the line throws.
        /// </summary>
        private void StartBlocking()
        {
            if (HasNumbers())
            {
                tapiObj = new Telephony();
                tapiObj.Initialize();

                // Owner privilege lets the handler answer and hang up calls, Monitor lets it
                // observe them; the buttons switch only after the line has opened.
                m_line = tapiObj.CellularLine(MediaMode.InteractiveVoice, CallPrivilege.Owner | CallPrivilege.Monitor);
                m_line.NewCall += new Line.NewCallHandler(lineObj_NewCall);
                btnStart.Enabled = false;
                btnEnd.Enabled = true;
            }
            else
            {
                MessageBox.Show("No numbers to block.", "Pocket Call Bouncer");
            }
        }

        private bool HasNumbers()
        {
            // True if either source has entries, e.g. an empty BounceNumbers with three table rows
            // still counts.
            return (BounceNumbers.Count > 0 | PhoneDataTable.Rows.Count > 0);
        }

        private void btnEnd_Click(object sender, System.EventArgs e)
        {
            StopBlocking();
        }

        /// <summary>
        /// Shuts the session down if one was ever created, then re-enables Start and disables End.
        /// </summary>
        private void StopBlocking()
        {
            if (tapiObj != null)
            {
                tapiObj.Shutdown();
            }
            
            btnEnd.Enabled = false;
            btnStart.Enabled = true;
        }

        #region ChangeForm
        private void menuItem4_Click(object sender, System.EventArgs e)
        {
            // Blocking stops before the dialog opens, and c_Changed restarts it only if
            // StartBlocking is still set.
            StopBlocking();

            vibrateMe();

            frmConfig frmC = new frmConfig();
            frmC.Changed +=new frmConfig.CallBack(c_Changed);
            frmC.ShowDialog();
        }

        private void c_Changed(Configuration myConfig)
        {
            // The configuration is reloaded from LoadConfiguration, then the list and grid, before
            // deciding whether to restart blocking.
            LoadConfiguration();
            LoadBounceList();

            if (MyConfig.StartBlocking)
            {
                try
                {
                    StartBlocking();
                }
                catch (Exception exc)
                {
                    StopBlocking();
                    MessageBox.Show("Sorry, your device may not be compatible with the Pocket Call Bouncer.  " + exc.ToString(), "An Error Occurred!");
                }
            }
        }
        #endregion

        #region EditNumbers
        private void menuItem5_Click(object sender, System.EventArgs e)
        {
            StopBlocking();

            // The table is handed to the edit dialog; the list is reloaded after the dialog closes
            // whether or not Changed fired.
            frmEditNumbers frmE = new frmEditNumbers(PhoneDataTable);
            frmE.Changed += new frmEditNumbers.CallBack(edn_Changed);
            frmE.ShowDialog();
            LoadBounceList();
        }

        private void edn_Changed()
        {
            // Same reload-and-restart sequence as c_Changed, used when the numbers change.
            LoadConfiguration();
            LoadBounceList();

            if (MyConfig.StartBlocking)
            {
                try
                {
                    StartBlocking();
                }
                catch (Exception exc)
                {
                    StopBlocking();
                    MessageBox.Show("Sorry, your device may not be compatible with the Pocket Call Bouncer.  " + exc.ToString(), "An Error Occurred!");
                }
            }

        }
        #endregion


        /// <summary>
        /// Reloads the bounce list, then rebinds the grid so it shows the new rows.
        /// </summary>
        private void LoadBounceList()
        {
                LoadBouncerList();
                ShowData();

        }


        

        
        private void menuItem6_Click(object sender, EventArgs e)
        {
            frmDonate myForm = new frmDonate();
            myForm.ShowDialog();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Windows Form Designer generated code.
        /// This method should NOT be created with the code editor it
        /// has to be structured to work with the InitializeComponent method
        /// contained within the Windows Form Designer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.txtNumber5 = new System.Windows.Forms.TextBox();
            this.txtNumber4 = new System.Windows.Forms.TextBox();
            this.txtNumber3 = new System.Windows.Forms.TextBox();
            this.txtNumber2 = new System.Windows.Forms.TextBox();
            this.txtNumber1 = new System.Windows.Forms.TextBox();
            this.dgBounceList = new System.Windows.Forms.DataGrid();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem3);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItem5);
            this.menuItem1.MenuItems.Add(this.menuItem4);
            this.menuItem1.MenuItems.Add(this.menuItem6);
            this.menuItem1.MenuItems.Add(this.menuItem2);
            this.menuItem1.Text = "Menu";
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Edit Phone Numbers";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "Configure";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "Donate";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Close";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "About";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = (System.Drawing.Image)(resources.GetObject("pictureBox1.Image"));
            this.pictureBox1.Location = new System.Drawing.Point(17, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(85, 162);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(109, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Bounce List:";
            // 
            // lblLine
            // 
            this.lblLine.BackColor = System.Drawing.Color.Blue;
            this.lblLine.Location = new System.Drawing.Point(2, 175);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(219, 2);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(16, 204);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(95, 29);
            this.btnStart.TabIndex = 12;
            this.btnStart.Text = "Start Blocking";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnEnd
            // 
            this.btnEnd.Enabled = false;
            this.btnEnd.Location = new System.Drawing.Point(123, 204);
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.Size = new System.Drawing.Size(95, 29);
            this.btnEnd.TabIndex = 13;
            this.btnEnd.Text = "End Blocking";
            this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
            // 
            // txtNumber5
            // 
            this.txtNumber5.Location = new System.Drawing.Point(123, 136);
            this.txtNumber5.Name = "txtNumber5";
            this.txtNumber5.Size = new System.Drawing.Size(100, 21);
            this.txtNumber5.TabIndex = 7;
            this.txtNumber5.Text = "-=Empty=-";
            // 
            // txtNumber4
            // 
            this.txtNumber4.Location = new System.Drawing.Point(123, 109);
            this.txtNumber4.Name = "txtNumber4";
            this.txtNumber4.Size = new System.Drawing.Size(100, 21);
            this.txtNumber4.TabIndex = 6;
            this.txtNumber4.Text = "-=Empty=-";
            // 
            // txtNumber3
            // 
            this.txtNumber3.Location = new System.Drawing.Point(123, 82);
            this.txtNumber3.Name = "txtNumber3";
            this.txtNumber3.Size = new System.Drawing.Size(100, 21);
            this.txtNumber3.TabIndex = 5;
            this.txtNumber3.Text = "-=Empty=-";
            // 
            // txtNumber2
            // 
            this.txtNumber2.Location = new System.Drawing.Point(123, 55);
            this.txtNumber2.Name = "txtNumber2";
            this.txtNumber2.Size = new System.Drawing.Size(100, 21);
            this.txtNumber2.TabIndex = 4;
            this.txtNumber2.Text = "-=Empty=-";
            // 
            // txtNumber1
            // 
            this.txtNumber1.Location = new System.Drawing.Point(123, 28);
            this.txtNumber1.Name = "txtNumber1";
            this.txtNumber1.Size = new System.Drawing.Size(100, 21);
            this.txtNumber1.TabIndex = 3;
            this.txtNumber1.Text = "-=Empty=-";
            // 
            // dgBounceList
            // 
            this.dgBounceList.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
            this.dgBounceList.Location = new System.Drawing.Point(108, 22);
            this.dgBounceList.Name = "dgBounceList";
            this.dgBounceList.Size = new System.Drawing.Size(117, 150);
            this.dgBounceList.TabIndex = 17;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.dgBounceList);
            this.Controls.Add(this.btnEnd);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.txtNumber5);
            this.Controls.Add(this.txtNumber4);
            this.Controls.Add(this.txtNumber3);
            this.Controls.Add(this.txtNumber2);
            this.Controls.Add(this.txtNumber1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Menu = this.mainMenu1;
            this.Name = "frmMain";
            this.Text = "Pocket Call Bouncer";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Parameterless delegate that wraps the anonymous method passed to Invoke in
        /// call_CallInfo.
        /// </summary>
        public delegate void ShowPhoneData();

    }
}
