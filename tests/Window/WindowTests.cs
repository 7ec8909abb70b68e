/*
 * Drives the WinForms task window. MainForm loads a task file into its Tasks grid, the
 * SearchandReplace dialog rewrites fields of the chosen rows, and SaveTaskFile writes the header
 * and rows back so they can be compared. Dialog controls are found by name and filled as a user
 * would: button1 applies the edit and disposes the dialog, and button2 closes it without changes.
 * The last test shows a run started from the window being refused, then calls the engine directly
 * and reads its output through GetProgress from the working folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradeLin;
using FTP_FileExtractionTool;
using Tests.Engine;
using Xunit;

namespace Tests.Window
{
    public class WindowTests
    {
        const string Header = "TimeCode=-5\nStation=ST1\n";
        /// <summary>
        /// The tests compare rows by field position: 7 is the output path, 9 the since time, 11 the
        /// naming option and 12 the collect option.
        /// </summary>
        static readonly string[] Lines = {
            "FTP,127.0.0.1,21,,,RELAY1,,out,/COMTRADE,1/1/2020 12:00:00 AM,CFG|DAT,IEEE,TRIG,user,pw,None",
            "SFTP,127.0.0.1,22,-4,ST2,RELAY2,ACME,out,/COMTRADE,1/1/2020 12:00:00 AM,*,IEEE,TRIG,user,pw,None",
            "MMS,127.0.0.1,102,,,RELAY3,,out,/COMTRADE,1/1/2020 12:00:00 AM,*,CLNS,SAVE,,,Test" };

        // The main window as Program starts it, with a task file of three rows.
        static (MainForm form, string taskFile) Open()
        {
            // Each call gets a fresh folder from Records.NewFolder.
            string taskFile = Path.Combine(Records.NewFolder(), "task.txt");
            File.WriteAllText(taskFile, Header + string.Join("\n", Lines) + "\n");
            var form = new MainForm(taskFile);
            form.Show();
            return (form, taskFile);
        }

        static void Edit(UserControl1 grid, Action<Func<string, Control>> fill)
        {
            // The dialog receives the grid and its current selection.
            var dialog = new SearchandReplace(grid, grid.dataGridView1.SelectedRows);
            dialog.Show();
            // The finder searches nested controls by name and requires exactly one match.
            fill(name => dialog.Controls.Find(name, true).Single());
            ((Button)dialog.Controls.Find("button1", true).Single()).PerformClick();
            Assert.True(dialog.IsDisposed);
        }

        static string[] Saved(UserControl1 grid, string taskFile)
        {
            // Reading the saved file back shows what the grid now holds.
            grid.SaveTaskFile(taskFile);
            return File.ReadAllLines(taskFile);
        }

        [Fact]
        public void Search_and_replace_without_a_selection_edits_every_row()
        {
            var (form, taskFile) = Open();
            using (form)
            {
                // With no rows selected, the edit reaches all three rows.
                form.Tasks.dataGridView1.ClearSelection();
                Edit(form.Tasks, find =>
                {
                    find("txtOutputForm3").Text = "/data/records";
                    // An empty port box leaves each row's port alone, as the check of fields 0 to
                    // 6 shows.
                    find("txtPortForm3").Text = "";
                    // Only the code before the dash lands in the row: CLNS here, and TRIG for the
                    // trigger option.
                    find("cmbRenameForm3").Text = "CLNS - Chilean Naming Standard";
                    find("cmbCollectOption").Text = "Trigger -  Collect COMTRADE records using the trigger time in the CFG file";
                });
                string[] after = Saved(form.Tasks, taskFile);
                Assert.Equal(new[] { "TimeCode=-5", "Station=ST1" }, after.Take(2));
                for (int i = 0; i < 3; i++)
                {
                    string[] before = Lines[i].Split(','), now = after[i + 2].Split(',');
                    Assert.Equal("/data/records", now[7]);
                    Assert.Equal("CLNS", now[11]);
                    Assert.Equal("TRIG", now[12]);
                    Assert.Equal(before.Take(7), now.Take(7));
                    // Fields 13 onward are untouched; fields 8 to 10 are not checked.
                    Assert.Equal(before.Skip(13), now.Skip(13));
                }
            }
        }

        [Fact]
        public void Search_and_replace_with_a_selection_edits_only_those_rows()
        {
            var (form, taskFile) = Open();
            using (form)
            {
                form.Tasks.dataGridView1.ClearSelection();
                // Only the second row, RELAY2, is selected.
                form.Tasks.dataGridView1.Rows[1].Selected = true;
                Edit(form.Tasks, find =>
                {
                    find("txtDeviceNameForm3").Text = "RELAY9";
                    find("cmbRenameForm3").Text = "IEEE - C37.232 COMNAME Standard";
                    find("cmbCollectOption").Text = "Save - Collect COMTRADE records using the file save date and time collected from the relay.";
                });
                string[] after = Saved(form.Tasks, taskFile);
                Assert.Equal(Lines[0], after[2]);
                // The IEEE choice matches the row's existing value, while Save turns TRIG into
                // SAVE.
                Assert.Equal(Lines[1].Replace("RELAY2", "RELAY9").Replace("IEEE,TRIG", "IEEE,SAVE"), after[3]);
                Assert.Equal(Lines[2], after[4]);

                // Close leaves the rows as they are.
                var dialog = new SearchandReplace(form.Tasks, form.Tasks.dataGridView1.SelectedRows);
                dialog.Show();
                dialog.Controls.Find("txtIPForm3", true).Single().Text = "127.0.0.2";
                ((Button)dialog.Controls.Find("button2", true).Single()).PerformClick();
                // button2 discards the typed IP, so the saved file matches the previous one.
                Assert.Equal(after, Saved(form.Tasks, taskFile));
            }
        }

        [Fact]
        public void A_run_from_the_window_is_refused_and_progress_is_read_from_the_working_folder()
        {
            string work = Records.NewFolder(), cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(work);
            try
            {
                Assert.Equal(0, GetProgress.CheckProgressFile());
                Assert.Equal(0, GetProgress.CheckTaskSummary());
                Assert.Empty(GetProgress.GetTaskSummary());
                Assert.Empty(GetProgress.GetProgressTracker());
                // In an empty folder the checks report 0 and the readers return nothing, and an
                // ErrorLog.txt is created there.
                Assert.True(File.Exists(Path.Combine(work, "ErrorLog.txt")));

                var (form, taskFile) = Open();
                using (form)
                {
                    var run = form.Tasks.RunTask();
                    // The returned task's result of 1 marks the refusal.
                    Assert.Equal(1, run.Result);
                    // The progress text arrives after RunTask returns, so messages are pumped for
                    // up to 100 rounds of 50 ms, about five seconds.
                    for (int i = 0; i < 100 && !form.Tasks.Progress.Text.Contains(BaseClass.NotActivated); i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    Assert.Contains(BaseClass.NotActivated, form.Tasks.Progress.Text);
                    // The refused run wrote no progress file.
                    Assert.Equal(0, GetProgress.CheckProgressFile());
                }

                // Behind the check the engine writes what the window reads.
                File.WriteAllText(Path.Combine(work, "task.txt"), $"FTP,127.0.0.1,{Records.ClosedPort()},,,RELAY1,,{work},/,1/1/2020 12:00:00 AM,*,IEEE,TRIG,u,p,None\n");
                // Called directly, RunTask runs even though the file holds no activation code.
                BaseClass.RunTask(Path.Combine(work, "task.txt"), 0);
                Assert.Equal(1, GetProgress.CheckProgressFile());
                // The connection fails, so the row ends Complete with N/A counts.
                Assert.Equal(new[] { "Complete,RELAY1,N/A,N/A" }, GetProgress.GetProgressTracker());
                Assert.Equal(1, GetProgress.CheckTaskSummary());
                // The last summary line gives the device, the protocol and the unchanged since
                // time.
                Assert.Equal("RELAY1,FTP,1/1/2020 12:00:00 AM", GetProgress.GetTaskSummary().Last());
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }
    }
}
