using System.Windows;

namespace KMDLineEditor
{
    public partial class App : Application
    {
    }
}
