/*
 * Shows the About window, and clicking its image hands a web address to the operating system to
 * open.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace KMDLineEditor
{
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://www.modding-portal.example");
        }
    }
}
