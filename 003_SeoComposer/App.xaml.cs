using System.Windows;

namespace SeoComposer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        // MainWindowより先に走る。他のプログラムから引数付きで起動されることはない
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Application.Current.Properties["HpbRunFlag"] = "false";
        }
    }
}
