using System;
using System.IO;
using System.Windows.Forms;

namespace DradeLin
{
    static class Program
    {
        /// <summary>
        /// The window's own log, in the working folder.
        /// </summary>
        internal static string WindowLog
        {
            get { return Directory.GetCurrentDirectory() + "\\WindowLog.txt"; }
        }

        /// <summary>
        /// DradeLin.exe [TASKFILE]: the main window, with the task file's rows when one is given.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            MaintainLogs.CreateLog(WindowLog);
            Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
        }
    }

    public class MainForm : Form
    {
        public readonly UserControl1 Tasks = new UserControl1 { Dock = DockStyle.Fill };

        public MainForm(string taskFile)
        {
            Text = "DradeLin";
            Size = new System.Drawing.Size(1200, 600);
            Controls.Add(Tasks);
            if (taskFile != null)
                Tasks.OpenTaskFile(taskFile);
        }
    }
}
