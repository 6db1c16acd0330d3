// Stands in for the WPFFolderBrowser package, which is not served here: only the members that
// MainWindow.SearchForGame calls, handed on to System.Windows.Forms.FolderBrowserDialog.
using System.Windows.Forms;

namespace WPFFolderBrowser
{
    public class WPFFolderBrowserDialog
    {
        private readonly string title;

        public WPFFolderBrowserDialog(string title)
        {
            this.title = title;
        }

        public string FileName { get; private set; }

        public bool? ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog {Description = title})
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
