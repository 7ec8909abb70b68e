/*
 * Hosts the task grid of the window. Lines with no comma are kept aside as headers, and each other
 * line is split on commas into one grid row. Saving writes the headers back first and then one
 * comma-joined line per row, so headers that sat between device lines end up at the top. Run saves
 * to the same file and starts the engine's Start on a worker thread. A half-second timer then
 * copies the engine's progress and summary files into the text box until that task ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTP_FileExtractionTool;

namespace DradeLin
{
    /// <summary>
    /// The task grid: one row a device line of the task file, its columns the line's fields in
    /// order; the file's header lines are kept as they are.
    /// </summary>
    public class UserControl1 : UserControl
    {
        /// <summary>
        /// Rows are filled by position, so this order must match a device line's field order; the
        /// engine reads index 0 as the type and writes index 9 back.
        /// </summary>
        private static readonly string[] fields = { "Type", "IP", "Port", "Time Code", "Station", "Device", "Company", "Output Path",
            "Remote Paths", "Date/Time", "Extensions", "Rename", "Collect", "User", "Password", "Node Driver" };

        public DataGridView dataGridView1 = new DataGridView { Dock = DockStyle.Fill };
        public TextBox Progress = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 120, ScrollBars = ScrollBars.Vertical };
        private readonly Timer progressTimer = new Timer { Interval = 500 };
        private List<string> headers = new List<string>();
        private string taskFile;
        /// <summary>
        /// The run last started; ShowProgress reads it, which is why RunTask sets it before
        /// starting the timer.
        /// </summary>
        private Task<int> run;

        public UserControl1()
        {
            // Column names drop the spaces of the header text, e.g. "Time Code" becomes
            // "TimeCode".
            foreach (string field in fields)
                dataGridView1.Columns.Add(field.Replace(" ", ""), field);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            buttons.Controls.Add(Button("Open", (s, e) => { using (var d = new OpenFileDialog()) if (d.ShowDialog() == DialogResult.OK) OpenTaskFile(d.FileName); }));
            // Save writes back to the file last opened, never to a new path.
            buttons.Controls.Add(Button("Save", (s, e) => SaveTaskFile(taskFile)));
            buttons.Controls.Add(Button("Search and Replace", (s, e) => new SearchandReplace(this, dataGridView1.SelectedRows).ShowDialog(this)));
            buttons.Controls.Add(Button("Run", (s, e) => RunTask()));
            Controls.Add(dataGridView1);
            Controls.Add(Progress);
            Controls.Add(buttons);
            progressTimer.Tick += (s, e) => ShowProgress();
        }

        private static Button Button(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        public void OpenTaskFile(string path)
        {
            // Kept as a full path, so Save and Run still reach the same file if the working folder
            // changes.
            taskFile = Path.GetFullPath(path);
            string[] lines = File.ReadAllLines(taskFile);
            // A line counts as a header only by having no comma, so a header whose value holds a
            // comma is loaded as a device row.
            headers = lines.Where(l => !l.Contains(',')).ToList();
            dataGridView1.Rows.Clear();
            foreach (string line in lines.Where(l => l.Contains(',')))
                dataGridView1.Rows.Add(line.Split(',').Cast<object>().ToArray());
            MaintainLogs.AddToLog("Opened " + taskFile, Program.WindowLog);
        }

        public void SaveTaskFile(string path)
        {
            // The grid's empty new-row placeholder is skipped, and an empty cell becomes an empty
            // field because Convert.ToString gives "" for null.
            var rows = dataGridView1.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))));
            File.WriteAllLines(path, headers.Concat(rows));
            MaintainLogs.AddToLog("Saved " + path, Program.WindowLog);
        }

        /// <summary>
        /// Saves the grid and runs the engine on it in the background, behind its activation check.
        /// </summary>
        public Task<int> RunTask()
        {
            // The engine works from the file, not the grid, so saving first makes it run what the
            // grid shows.
            SaveTaskFile(taskFile);
            Progress.Text = "Running " + taskFile + Environment.NewLine;
            // Copied to a local so the worker keeps this file even if another one is opened while
            // it runs.
            string file = taskFile;
            run = Task.Run(() => BaseClass.Start(file, 0));
            progressTimer.Start();
            return run;
        }

        private void ShowProgress()
        {
            List<string> lines = new List<string> { "Running " + taskFile };
            // The progress lines are shown only when CheckProgressFile answers 1.
            if (GetProgress.CheckProgressFile() == 1)
                lines.AddRange(GetProgress.GetProgressTracker());
            if (run.IsCompleted)
            {
                progressTimer.Stop();
                // Start returns 1 when the activation code does not match, and the task summary is
                // shown only otherwise.
                if (run.Result == 1)
                    lines.Add(BaseClass.NotActivated);
                else if (GetProgress.CheckTaskSummary() == 1)
                    lines.AddRange(GetProgress.GetTaskSummary());
                MaintainLogs.AddToLog("Run ended: " + lines.Last(), Program.WindowLog);
            }
            // The whole text is replaced on each tick, not appended to.
            Progress.Lines = lines.ToArray();
        }
    }
}
