/*
 * Copies the non-blank fields of this form into fixed columns of the grid held by userControl1.
 * Save writes them to every row when the selection it was given is empty, or only to the selected
 * rows otherwise, and a blank field leaves its cell as it is. After writing, Save sizes each
 * column to fit its contents, locks that width and closes the form. Browse fills the output path
 * from a folder picker, and Close shuts the form without writing anything. The grid is the only
 * state shared with the caller, so every write lands directly in the caller's table.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Windows.Forms;

namespace DradeLin
{
    public partial class SearchandReplace : Form
    {
        /// <summary>
        /// Caller's control, whose dataGridView1 is written in place by Save, so no copy of the
        /// grid exists here.
        /// </summary>
        private UserControl1 userControl1;
        /// <summary>
        /// Rows selected when the form was opened; a count of zero means Save applies to all rows.
        /// </summary>
        private System.Windows.Forms.DataGridViewSelectedRowCollection selectedRows;

        /// <summary>
        /// InitializeComponent runs first so the controls and the Load and Click handlers exist
        /// before the caller's control and selection are stored.
        /// </summary>
        public SearchandReplace(UserControl1 userControl1, System.Windows.Forms.DataGridViewSelectedRowCollection rowSelected)
        {
            InitializeComponent();
            this.userControl1 = userControl1;
            this.selectedRows = rowSelected;
        }

        /// <summary>
        /// Gives each input and its label the same hint, so hovering over either one shows it.
        /// </summary>
        private void SearchandReplace_Load(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(this.cmbConnectionTypeForm3, "Choose connection type");
            toolTip1.SetToolTip(this.txtIPForm3, "Enter device IP address");
            toolTip1.SetToolTip(this.txtPortForm3, "Enter port number");
            toolTip1.SetToolTip(this.txtTimeCodeForm3, "Enter time code for COMNAME compliance");
            toolTip1.SetToolTip(this.txtStationNameForm3, "Enter station name for COMNAME compliance");
            toolTip1.SetToolTip(this.txtDeviceNameForm3, "Enter device name for COMNAME compliance");
            toolTip1.SetToolTip(this.txtCompanyNameForm3, "Enter company name for COMNAME compliance");
            toolTip1.SetToolTip(this.cmbRenameForm3, "Choose file rename option");
            toolTip1.SetToolTip(this.txtOutputForm3, "Enter output path, all downloaded files will be saved here");
            toolTip1.SetToolTip(this.txtRemoteForm3, "Enter remote paths to download from, separate paths with pipes '|'");
            toolTip1.SetToolTip(this.txtExtensionsForm3, "Enter file extensions to download, separate paths with pipes '|'");
            toolTip1.SetToolTip(this.txtDateForm3, "Enter date/time, all files older then this will not be downloaded");
            toolTip1.SetToolTip(this.cmbCollectOption, "Select the collection date and time option");
            toolTip1.SetToolTip(this.lblConnection, "Choose connection type");
            toolTip1.SetToolTip(this.lblIP, "Enter device IP address");
            toolTip1.SetToolTip(this.lblPort, "Enter port number");
            toolTip1.SetToolTip(this.lblTimeCode, "Enter time code for COMNAME compliance");
            toolTip1.SetToolTip(this.lblStation, "Enter station name for COMNAME compliance");
            toolTip1.SetToolTip(this.lblDevice, "Enter device name for COMNAME compliance");
            toolTip1.SetToolTip(this.lblCompany, "Enter company name for COMNAME compliance");
            toolTip1.SetToolTip(this.lblRename, "Choose file rename option");
            toolTip1.SetToolTip(this.lblOutput, "Enter output path, all downloaded files will be saved here");
            toolTip1.SetToolTip(this.lblRemote, "Enter remote paths to download from, separate paths with pipes '|'");
            toolTip1.SetToolTip(this.lblExtensions, "Enter file extensions to download, separate paths with pipes '|'");
            toolTip1.SetToolTip(this.lblDate, "Enter date/time, all files older then this will not be downloaded");
            toolTip1.SetToolTip(this.lblCollectOption, "Select the collection date and time option");
        }

        /// <summary>
        /// Leaves the grid untouched, because edits reach it only through Save.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // An empty selection is treated as "edit everything" rather than "edit nothing".
            if (selectedRows.Count == 0)
            {
                // Stops one short of Rows.Count, so the grid's last row is never written; with 5
                // rows, rows 0 to 3 change.
                for (int i = 0; i < userControl1.dataGridView1.Rows.Count - 1; i++)
                {                    
                    // Each field maps to a fixed column (connection 0, IP 1, port 2 through
                    // collect type 12), and the Length check keeps blank fields from clearing
                    // cells.
                    if(cmbConnectionTypeForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[0].Value = this.cmbConnectionTypeForm3.Text;
                    }
                    if(txtIPForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[1].Value = this.txtIPForm3.Text;
                    }
                    if (txtPortForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[2].Value = this.txtPortForm3.Text;
                    }
                    if(txtTimeCodeForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[3].Value = this.txtTimeCodeForm3.Text;
                    }
                    if (txtStationNameForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[4].Value = this.txtStationNameForm3.Text;
                    }
                    if(txtDeviceNameForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[5].Value = this.txtDeviceNameForm3.Text;
                    }
                    if(txtCompanyNameForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[6].Value = this.txtCompanyNameForm3.Text;
                    }
                    if(txtOutputForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[7].Value = this.txtOutputForm3.Text;
                    }
                    if(txtRemoteForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[8].Value = this.txtRemoteForm3.Text;
                    }
                    if(txtDateForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[9].Value = this.txtDateForm3.Text;
                    }
                    if(txtExtensionsForm3.Text.Length > 0)
                    {
                        userControl1.dataGridView1.Rows[i].Cells[10].Value = this.txtExtensionsForm3.Text;
                    }
                    // The combo uses the default drop-down style, so text can also be typed; only
                    // the codes IEEE or CLNS are stored, text containing neither writes nothing,
                    // and text containing both ends as CLNS because that check runs second.
                    if(cmbRenameForm3.Text.Length > 0)
                    {
                        if (cmbRenameForm3.Text.Contains("IEEE"))
                        {
                            userControl1.dataGridView1.Rows[i].Cells[11].Value = "IEEE";
                        }
                        if (cmbRenameForm3.Text.Contains("CLNS"))
                        {
                            userControl1.dataGridView1.Rows[i].Cells[11].Value = "CLNS";
                        }
                    }
                    // Stores TRIG or SAVE instead of the long list text; as with the rename
                    // option, text matching neither leaves the cell alone and text matching both
                    // ends as SAVE.
                    if(cmbCollectOption.Text.Length > 0)
                    {
                        if (cmbCollectOption.Text.Contains("Trigger"))
                        {
                            userControl1.dataGridView1.Rows[i].Cells[12].Value = "TRIG";
                        }
                        if (cmbCollectOption.Text.Contains("Save"))
                        {
                            userControl1.dataGridView1.Rows[i].Cells[12].Value = "SAVE";
                        }
                    }
                }
            }
            else
            {
                // Each selected row's grid index; its ToString text ("DataGridViewRow { Index=3 }"
                // on Windows) is not the same under Mono.
                int[] selectedIndexes = new int[selectedRows.Count];
                // Copies each selected row's Index into a plain array before any cell is written.
                for (int i = 0; i < selectedRows.Count; i++)
                {
                    selectedIndexes[i] = selectedRows[i].Index;
                }

                // For every selected index, the grid is scanned and only the row whose position
                // matches is written. A selected index equal to Rows.Count - 1 is never reached,
                // so with 6 rows and a selection of {2, 5}, only row 2 changes. A duplicate index
                // simply writes the same values twice.
                for (int i = 0; i < selectedIndexes.Length; i++)
                {
                    for(int j = 0; j < userControl1.dataGridView1.Rows.Count - 1; j++)
                    {
                        if(j == selectedIndexes[i])
                        {
                            if (cmbConnectionTypeForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[0].Value = this.cmbConnectionTypeForm3.Text;
                            }
                            if (txtIPForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[1].Value = this.txtIPForm3.Text;
                            }
                            if (txtPortForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[2].Value = this.txtPortForm3.Text;
                            }
                            if (txtTimeCodeForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[3].Value = this.txtTimeCodeForm3.Text;
                            }
                            if (txtStationNameForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[4].Value = this.txtStationNameForm3.Text;
                            }
                            if (txtDeviceNameForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[5].Value = this.txtDeviceNameForm3.Text;
                            }
                            if (txtCompanyNameForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[6].Value = this.txtCompanyNameForm3.Text;
                            }
                            if (txtOutputForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[7].Value = this.txtOutputForm3.Text;
                            }
                            if (txtRemoteForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[8].Value = this.txtRemoteForm3.Text;
                            }
                            if (txtDateForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[9].Value = this.txtDateForm3.Text;
                            }
                            if (txtExtensionsForm3.Text.Length > 0)
                            {
                                userControl1.dataGridView1.Rows[j].Cells[10].Value = this.txtExtensionsForm3.Text;
                            }
                            if (cmbRenameForm3.Text.Length > 0)
                            {
                                if (cmbRenameForm3.Text.Contains("IEEE"))
                                {
                                    userControl1.dataGridView1.Rows[j].Cells[11].Value = "IEEE";
                                }
                                if (cmbRenameForm3.Text.Contains("CLNS"))
                                {
                                    userControl1.dataGridView1.Rows[j].Cells[11].Value = "CLNS";
                                }
                            }
                            if (cmbCollectOption.Text.Length > 0)
                            {
                                if (cmbCollectOption.Text.Contains("Trigger"))
                                {
                                    userControl1.dataGridView1.Rows[j].Cells[12].Value = "TRIG";
                                }
                                if (cmbCollectOption.Text.Contains("Save"))
                                {
                                    userControl1.dataGridView1.Rows[j].Cells[12].Value = "SAVE";
                                }
                            }
                        }
                    }
                }
            }
            // AllCells mode makes each column as wide as its widest cell, header included, now
            // that new values are in place.
            for (int i = 0; i < userControl1.dataGridView1.Columns.Count; ++i)
            {
                userControl1.dataGridView1.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
            // Reads the width that auto-sizing produced, switches the column to None and sets that
            // width back, so the column keeps its fitted size but no longer resizes itself and can
            // be resized by hand.
            for (int i = 0; i < userControl1.dataGridView1.Columns.Count; ++i) //This is to fix headers staying bigger
            {
                int colw = userControl1.dataGridView1.Columns[i].Width;
                userControl1.dataGridView1.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                userControl1.dataGridView1.Columns[i].Width = colw;
            }
            // Closes only after all writes and column sizing are done.
            Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Uses the Windows API Code Pack dialog because it can act as a folder picker.
            var ofd = new CommonOpenFileDialog();
            ofd.InitialDirectory = @"C:\";
            // In folder-picker mode, FileName returns the chosen folder's path rather than a file.
            ofd.IsFolderPicker = true;

            // Passing this form's Handle makes the dialog modal to it; cancelling leaves the
            // existing output path as it was.
            if (ofd.ShowDialog(this.Handle) == CommonFileDialogResult.Ok)
            {
                txtOutputForm3.Text = ofd.FileName;
            }
            // Releases the dialog whether or not a folder was chosen.
            ofd.Dispose();
        }
    }
}
