/*
 * Startup handler that stores the string "false" under the HpbRunFlag key of the application-wide
 * Properties dictionary.
 */
using System.Windows;

namespace SeoComposer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        // MainWindowより先に走る。起動引数は読まず、常に通常モードで起動する
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Application.Current.Properties["HpbRunFlag"] = "false";
        }
    }
}
