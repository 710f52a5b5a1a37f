/*
 * Captures a web page as an image. A hidden WebBrowser loads the page and is resized to the
 * document's full scroll size. It is then drawn through OleDraw into a bitmap, which is saved as a
 * JPEG named after the current time.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace SeoComposer
{
    public class WebThumbnail : Form
    {
        // OleDraw 固定
        private const int DVASPECT_CONTENT = 1;
        /// <summary>
        /// OleDraw asks the browser's COM object to paint itself into a device context within the
        /// given bounds.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int OleDraw(IntPtr pUnk, int dwAspect, IntPtr hdcDraw, ref System.Drawing.Rectangle lprcBounds);

        public WebBrowser webBrowser1 = new WebBrowser();
        /// <summary>
        /// Runs the whole capture on the calling thread. The file name is the local time to the
        /// second plus _WebPage.jpg, written relative to the current directory.
        /// </summary>
        private void create(object sender, EventArgs e)
        {
            // WebBrowserコンポーネント関連設定
            this.webBrowser1.Visible = false;                          // 非表示
            this.webBrowser1.Dock = DockStyle.None;                    // 固定
            this.webBrowser1.ScrollBarsEnabled = false;                // スクロールバー：なし

            // 指定URLを開く
            this.webBrowser1.Navigate("http://www.yahoo.co.jp");
            // 読込完了まで100秒ループ、その間は制御をOSに渡す
            for (int i = 1; i <= 100; i++)
            {
                // Polls at most 100 times with a one-second sleep between polls, so the wait is
                // capped at about 100 seconds. DoEvents lets the browser keep processing messages
                // while it loads.
                if (this.webBrowser1.IsBusy == false)
                {   // 読込完了
                    break;
                }

                // 読込中は 1000 ミリ秒間処理を止める
                System.Threading.Thread.Sleep(1000);
                //制御をOSに渡す
                Application.DoEvents();
            }

            // 読込完了後に、文書スクロールサイズ取得
            this.webBrowser1.Width = this.webBrowser1.Document.Body.ScrollRectangle.Width;
            // Sizing the control to the body's scroll rectangle captures the whole page, not only
            // a window-sized area.
            this.webBrowser1.Height = this.webBrowser1.Document.Body.ScrollRectangle.Height;

            // スクロールサイズと同一サイズのビットマップを作成
            Bitmap bp = new Bitmap(this.webBrowser1.Width, this.webBrowser1.Height);

            // ビットマップからGraphicsオブジェクトを作成
            Graphics g = Graphics.FromImage(bp);

            // ビットマップのHDCを取得
            IntPtr hdc = g.GetHdc();

            // WebBrowserから、Webページを描画するためのインターフェイスを取得
            IntPtr pUnk = Marshal.GetIUnknownForObject(this.webBrowser1.ActiveXInstance);

            // Webページ表示領域の座標
            System.Drawing.Rectangle rect = new Rectangle(0, 0, bp.Width, bp.Height);    // 描画領域

            // WebページをビットマップのHDCに描画する
            OleDraw(pUnk, DVASPECT_CONTENT, hdc, ref rect);

            // COMによるWebBrowserアクセスの解除
            System.Runtime.InteropServices.Marshal.Release(pUnk);

            // 生成途中のGDIリソースを解放する
            g.Dispose();

            //画像ファイルの保存
            bp.Save(DateTime.Now.ToString("yyyyMMddHHmmss") + "_WebPage.jpg", ImageFormat.Jpeg);
            bp.Dispose();

        }

    }
}
