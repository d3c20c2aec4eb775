using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace MultiMonitor2022.Common
{
    //====================================================================================================================================
    /// <summary>
    /// A message box titled with the caption, holding the instruction above the text.
    /// </summary>
    public static class MyMessageBox
    {
        public static void Show(string instruction, string caption, string text, TaskDialogStandardIcon icon = TaskDialogStandardIcon.None, TaskDialogStandardButtons buttons = TaskDialogStandardButtons.None)
        {
            MessageBox.Show(instruction + "\n\n" + text, caption);
        }
    }
}
