// Stand-in for the Windows API Code Pack's dialogs (Microsoft.WindowsAPICodePack.Dialogs), with
// only the members that MultiMonitor2022 uses. The folder picker hands on to WinForms'
// FolderBrowserDialog.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public enum TaskDialogStandardIcon
    {
        None
    }

    public enum TaskDialogStandardButtons
    {
        None
    }

    public class CommonOpenFileDialog : IDisposable
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog { UseDescriptionForTitle = true };

        public CommonOpenFileDialog(string title)
        {
            dialog.Description = title;
        }

        public bool IsFolderPicker { get; set; }

        public string InitialDirectory
        {
            get => dialog.InitialDirectory;
            set => dialog.InitialDirectory = value;
        }

        public string FileName => dialog.SelectedPath;

        public CommonFileDialogResult ShowDialog() => dialog.ShowDialog() == DialogResult.OK ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;

        public void Dispose() => dialog.Dispose();
    }
}
