/*
 * Serial-key panel. The key is placed in Application.Current.Properties["skey"],
 * MainWindow.didRegist is set, and MainWindow's checkLicense is run. Only when that returns true
 * are the key and regist=1 written under HKLM, after which the panel hides and the start window
 * appears.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace SeoComposer
{
    /// <summary>
    /// シリアルキー登録画面。利用規約に同意した後に表示される。
    /// </summary>
    public partial class LicenseWindow : UserControl
    {
        public LicenseWindow()
        {
            InitializeComponent();
        }

        // 登録ボタン: MainWindowのライセンスチェックを通ったキーだけを保存する
        private void ButtonRegist(object sender, RoutedEventArgs e)
        {
            string skey = text_skey.Text.Trim();
            if (skey.Equals(""))
            {
                MessageBox.Show("シリアルキーを入力してください。");
                return;
            }

            // Both of these are set before checkLicense runs and stay set when the check fails.
            Application.Current.Properties["skey"] = skey;
            MainWindow.didRegist = true;
            if (!SeoComposerController.mainView.checkLicense())
            {
                // メッセージはcheckLicenseが出している
                return;
            }

            // MainWindow.Initが読むキーに保存
            RegistryKey rkData = Registry.LocalMachine.CreateSubKey(Environment.Is64BitOperatingSystem ? "SOFTWARE\\WOW6432Node\\ValtaFen\\SEOComposer" : "SOFTWARE\\ValtaFen\\SEOComposer");
            // On a 64-bit OS the WOW6432Node path is named directly, so both bitnesses use the
            // same place.
            rkData.SetValue("skey", skey);
            rkData.SetValue("regist", 1);
            rkData.Close();

            this.Visibility = Visibility.Hidden;
            SeoComposerController.mainView.showStartWindow();
        }
    }
}
