/*
 * Edits the bounce list in the DataTable passed to the constructor, shown through a grid whose one
 * column greys cells that fail the numeric check. Add appends a row from the text box, and Delete
 * removes the row under the grid's cursor. Save commits any open cell edit, refuses the whole list
 * if any row is not numeric, writes the list file and raises Changed. Because the table is shared,
 * edits made before Cancel stay in the table passed in, although nothing is written.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace PocketCallBouncer
{
    /// <summary>
    /// Edits the bounce list: numbers are added from the text box, changed in the grid and
    /// deleted from the menu; Save writes them and raises Changed.
    /// </summary>
    public class frmEditNumbers : BaseClass
    {
        public delegate void CallBack();
        public event CallBack Changed;

        /// <summary>
        /// This is the constructor's DataTable object itself, not a copy; the grid binds to it and
        /// Save writes it.
        /// </summary>
        private DataTable numbers;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuSave;
        private System.Windows.Forms.MenuItem mnuMenu;
        private System.Windows.Forms.MenuItem mnuDelete;
        private System.Windows.Forms.MenuItem mnuCancel;
        private System.Windows.Forms.DataGrid dgNumbers;
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.Button btnAdd;

        public frmEditNumbers(DataTable phoneData)
        {
            InitializeComponent();

            numbers = phoneData;
            ShowData();
        }

        private void ShowData()
        {
            DataGridTableStyle ts1 = new DataGridTableStyle();
            // A table style applies only when its MappingName equals the bound table's name, so
            // the name is taken from the table itself.
            ts1.MappingName = numbers.TableName;

            // Cells that are not numbers are greyed.
            ColumnStyle col1 = new ColumnStyle(0);
            col1.MappingName = "PhoneNumber";
            col1.HeaderText = "Phone Number";
            col1.Width = dgNumbers.Width;
            col1.CheckNonInput += new CheckCellEventHandler(col1_CheckNonInput);
            ts1.GridColumnStyles.Add(col1);

            dgNumbers.TableStyles.Add(ts1);
            dgNumbers.DataSource = numbers;
        }

        /// <summary>
        /// MeetsCriteria set to true flags the cell. For example, with one row holding "", the
        /// count is 1: row 0 is tested and flagged, while row 1 fails the bound test and, because
        /// &amp;&amp; short-circuits, is never read from the grid.
        /// </summary>
        private void col1_CheckNonInput(object sender, DataGridEnableEventArgs e)
        {
            // The grid also paints its empty row for new entries, which holds no value yet.
            e.MeetsCriteria = e.Row < numbers.DefaultView.Count
                && !Utilities.IsNumericDecimalAndHasData(dgNumbers[e.Row, e.Column].ToString());
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The text goes in unchecked; an empty or non-numeric entry is only greyed in the grid
            // and is refused later by Save.
            numbers.Rows.Add(txtNumber.Text);
            txtNumber.Text = "";
        }

        private void mnuDelete_Click(object sender, EventArgs e)
        {
            // CurrentRowIndex can point at the new-entry row past the last real row, or be
            // negative, so both ends are checked before indexing the view.
            if (dgNumbers.CurrentRowIndex >= 0 && dgNumbers.CurrentRowIndex < numbers.DefaultView.Count)
            {
                // Deleting through DefaultView removes the row at the position the grid shows;
                // Select() in Save then no longer returns it.
                numbers.DefaultView[dgNumbers.CurrentRowIndex].Delete();
            }
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            // Takes in a change still being typed in the grid.
            dgNumbers.EndEdit(dgNumbers.TableStyles[0].GridColumnStyles[0], dgNumbers.CurrentRowIndex, false);

            // Select() with no filter returns only rows that are not deleted, so removed numbers
            // are neither checked nor saved.
            foreach (DataRow row in numbers.Select())
            {
                if (!Utilities.IsNumericDecimalAndHasData(row["PhoneNumber"].ToString()))
                {
                    MessageBox.Show("Phone numbers must be entered as digits only.", "Pocket Call Bouncer");
                    // Returning here skips the write and leaves the form open, so the user can
                    // correct the entry.
                    return;
                }
            }

            // The file is written before Changed fires, so a subscriber that reloads the list
            // reads the saved numbers.
            SaveBouncerList(numbers);
            if (Changed != null)
            {
                Changed();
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
            this.mnuMenu = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.mnuCancel = new System.Windows.Forms.MenuItem();
            this.dgNumbers = new System.Windows.Forms.DataGrid();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuSave);
            this.mainMenu1.MenuItems.Add(this.mnuMenu);
            // 
            // mnuSave
            // 
            this.mnuSave.Text = "Save";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuMenu
            // 
            this.mnuMenu.MenuItems.Add(this.mnuDelete);
            this.mnuMenu.MenuItems.Add(this.mnuCancel);
            this.mnuMenu.Text = "Menu";
            // 
            // mnuDelete
            // 
            this.mnuDelete.Text = "Delete Number";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // mnuCancel
            // 
            this.mnuCancel.Text = "Cancel";
            this.mnuCancel.Click += new System.EventHandler(this.mnuCancel_Click);
            // 
            // dgNumbers
            // 
            this.dgNumbers.Location = new System.Drawing.Point(4, 4);
            this.dgNumbers.Name = "dgNumbers";
            this.dgNumbers.Size = new System.Drawing.Size(232, 160);
            this.dgNumbers.TabIndex = 0;
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(4, 172);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(150, 21);
            this.txtNumber.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(160, 170);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(76, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // frmEditNumbers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.txtNumber);
            this.Controls.Add(this.dgNumbers);
            this.Menu = this.mainMenu1;
            this.Name = "frmEditNumbers";
            this.Text = "Edit Phone Numbers";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
