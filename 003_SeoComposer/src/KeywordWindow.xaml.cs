/*
 * Input panel that takes a URL and a keyword string and fetches the page through
 * SeoComposerEntity.SetHTML2XML. It runs SeoComposerAnalyze.Analyze on the returned text and hands
 * SeoComposerAnalyze.Model to SeoComposerController.UpdateMainStackPanel. While this runs, the
 * inputs are disabled and the loading indicator is shown. After a successful run the panel records
 * the URL and hides itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeoComposer
{
    /// <summary>
    /// URL・キーワード入力画面。解析はここからだけ始まる。
    /// </summary>
    public partial class KeywordWindow : UserControl
    {
        /// <summary>
        /// 最後に解析したURL。解析前は""
        /// </summary>
        public string input_url = "";

        private bool kwdChangeFlg = false;

        public KeywordWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// false: 新規解析(入力欄を空にする) / true: 変更(今のURLとキーワードを残す)
        /// </summary>
        public bool KwdChangeFlg
        {
            get { return kwdChangeFlg; }
            set
            {
                kwdChangeFlg = value;
                if (!kwdChangeFlg)
                {
                    text_url.Text = "";
                    text_keyword.Text = "";
                }
            }
        }

        // 解析中表示を止めて入力を戻す
        public void StopWait()
        {
            loading.Visibility = Visibility.Hidden;
            input_panel.IsEnabled = true;
        }

        // 解析ボタン
        private void ButtonAnalyze(object sender, RoutedEventArgs e)
        {
            string url = text_url.Text.Trim();
            string keyword = text_keyword.Text.Trim();
            // Both fields were trimmed first, so input made only of spaces counts as empty.
            if (url.Equals("") || keyword.Equals(""))
            {
                MessageBox.Show("URLとキーワードを入力してください。");
                return;
            }

            input_panel.IsEnabled = false;
            loading.Visibility = Visibility.Visible;
            SeoComposerController.Review();

            string html = SeoComposerEntity.SetHTML2XML(url, false);
            // An empty result marks a failed fetch: input_url keeps its earlier value and the
            // panel stays visible for another try.
            if (html.Equals(""))
            {
                // SetHTML2XMLが既にメッセージを出している
                StopWait();
                return;
            }

            SeoComposerAnalyze.Analyze(html, keyword, url);
            SeoComposerController.UpdateMainStackPanel(SeoComposerAnalyze.Model);
            // Set only after the model has been shown, so a run that stops above never changes it.
            input_url = url;
            StopWait();
            this.Visibility = Visibility.Hidden;
        }
    }
}
