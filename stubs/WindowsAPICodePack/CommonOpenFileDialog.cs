// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog, which needs the Windows
// shell: only the members that the window calls, handing the folder pick on to Windows Forms'
// FolderBrowserDialog.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory })
            {
                if (dialog.ShowDialog(Control.FromHandle(ownerWindowHandle)) != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }

        public void Dispose()
        {
        }
    }
}
