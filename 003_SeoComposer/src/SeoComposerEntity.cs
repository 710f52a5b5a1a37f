/*
 * Turns the results of an SEO analysis into a PDF report and a CSV file, and fetches remote
 * content over HTTP for that analysis. The PDF path runs in three stages: OutPDFFile finds a font
 * and opens the output file, write2PDF stamps pages of an embedded template PDF and lays result
 * tables over them, and moveDownTable, getBody and getPDFPage supply spacer rows, per-item text
 * and extra template page ranges. Both exports read shared state that must already be filled:
 * SeoComposerAnalyze.Model for URL, keywords and results, SeoComposerController.mainView for score
 * text, and Application.Current.Properties for mode flags. Page fetching, the remote check calls
 * and the self-download read optional credential and proxy text files at fixed paths. They also
 * change process-wide ServicePointManager settings that later requests inherit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Net;
using System.Windows.Threading;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Reflection;
using System.Windows.Media.Imaging;
using HtmlAgilityPack;
using System.Diagnostics;
using System.Threading;

namespace SeoComposer
{
    /// <summary>
    /// Holds no fields, so every method works only from its arguments and the shared model, view
    /// and application properties named in each method.
    /// </summary>
    internal static class SeoComposerEntity
    {
        #region 「PDF&CSVボタン」表記
        /// <summary>
        /// PDFを出力する
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="param"></param>
        /// <param name="font"></param>
        public static void OutPDFFile(string filePath, string[] param, DockPanel dp1, DockPanel dp2, DockPanel dp3, Font font = null)
        {
            // bf1 is the base font handed to write2PDF. It is only assigned when this method has
            // to look up a font itself, so a caller that supplies a font leaves it null.
            BaseFont bf1 = null;
            BaseFont bf2 = null;
            // doc and fs are declared outside the try so that the finally block can reach fs. If
            // an early return or exception happens before the FileStream is created, fs is still
            // null, and the empty catch around fs.Close swallows the resulting exception.
            Document doc = null;
            FileStream fs = null;

            try
            {
                // Font discovery runs only when no font was passed in. Any failure inside it ends
                // the export with a message before an output file is created.
                if (font == null)
                {
                    String FONTPATH = "";
                    String fontFilePath = "";
                    // Candidates are compared against lowercased file names, so each entry must
                    // itself be lowercase to match.
                    string[] clist = { "メイリオ.ttc", "meiryo.ttc" };
                    //ドライブ名取得から追加
                    string[] drivelist = Environment.GetLogicalDrives();

                    // The loop does not stop at the first hit, so the last drive in
                    // GetLogicalDrives order that has a Windows\Fonts folder wins. For example, if
                    // both C:\ and D:\ have one, the path becomes D:\Windows\Fonts\. If no drive
                    // has one, FONTPATH stays empty, GetFiles throws, and the font-missing message
                    // is shown.
                    foreach (string driveName in drivelist)
                    {
                        if (Directory.Exists(string.Format("{0}{1}", driveName, @"Windows\Fonts")))
                        {
                            FONTPATH = string.Format("{0}{1}", driveName, @"Windows\Fonts\");
                        }
                    }

                    try
                    {
                        // GetFiles lists only the top level of the fonts folder, without
                        // subfolders, in whatever order the file system returns.
                        string[] fileList = System.IO.Directory.GetFiles(FONTPATH);
                        foreach (string fileName in fileList)
                        {
                            // The full path is split on backslashes and the last segment is taken
                            // as the file name. For example, D:\Windows\Fonts\MEIRYO.TTC yields
                            // MEIRYO.TTC, which lowercases to a match.
                            string[] wPath = fileName.Split('\\');
                            if (wPath[wPath.Count() - 1].ToLower().Equals(clist[0]))
                            {
                                fontFilePath = fileName;
                                break;
                            }
                            else if (wPath[wPath.Count() - 1].ToLower().Equals(clist[1]))
                            {
                                fontFilePath = fileName;
                                break;
                            }
                        }

                        // When no candidate name matched, fontFilePath is still unset and the else
                        // branch is taken.
                        if (File.Exists(fontFilePath))
                        {
                            // The ",0" and ",3" suffixes pick face indexes inside the TrueType
                            // collection file. IDENTITY_H selects horizontal Unicode glyph
                            // encoding, and NOT_EMBEDDED keeps the font data out of the PDF, so a
                            // viewer must find the font on its own system.
                            bf1 = BaseFont.CreateFont(fontFilePath + ",0", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                            bf2 = BaseFont.CreateFont(fontFilePath + ",3", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                            font = new Font(bf1, 12.0f);
                        }
                        else
                        {
                            font = new Font(BaseFont.CreateFont(fileList[0] + @"\,0", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED), 12.0f);
                            // Throwing here sends the missing-font case into the same catch as
                            // directory errors. The user sees the font message, and the method
                            // returns before the output file is opened.
                            throw new Exception("not Exist Font file");
                        }

                    }
                    catch (Exception)
                    {
                        MessageBox.Show("フォントが存在しません。お手数ですが、管理者にお問い合わせください。");
                        return;
                    }

                }

                //生成先のFileStreamを作成
                PdfReader reader = null;
                try
                {
                    // The resource name is the namespace-qualified manifest name of the embedded
                    // template. A failure to load it is rethrown and lands in the outer catch,
                    // which shows the generic export-failed message.
                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    Stream myStream =
                        myAssembly.GetManifestResourceStream("SeoComposer.template.outputTemplate.pdf");
                    reader = new PdfReader(myStream);
                }
                catch (Exception ex)
                {
                    System.Console.Write("Error in loadpdf");
                    throw (ex);
                }

                //PDFを分割して生成する
                doc = new Document();
                // FileMode.Create truncates an existing file of the same name. If another program
                // holds that file open, the constructor throws, which is the situation the outer
                // error message tells the user about.
                fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
                // The writer must be bound to the document and stream before the document is
                // opened, or the writer would not receive the page content.
                PdfWriter pw = PdfWriter.GetInstance(doc, fs);

                // The Document was just created and is still closed here. The IsOpen guard means
                // write2PDF can also call Open without opening twice.
                if (!doc.IsOpen())
                {
                    doc.Open();

                }

                //PDFのページ追加
                write2PDF(pw, doc, bf1);

                // Closing the document finalizes the PDF structure. This has to happen before the
                // finally block closes the file stream, or the file is left incomplete.
                if (doc != null && doc.IsOpen())
                {
                    doc.Close();
                }
            }
            catch (Exception)
            {
                // Any exception during template loading, file creation or page writing ends here.
                // The completion dialog below is then never shown.
                MessageBox.Show("PDFを出力できませんでした。同名のPDFが開かれている場合には閉じてから実行してください。");    
                return;
            }
            finally
            {
                //最低限の生成が終わったら先にファイルストリームを閉じる
                try { fs.Close(); }
                catch (Exception) { }
            }

            // The viewer launch is in its own try so that export failures and launch failures are
            // handled separately. Process.Start with a file path opens it through the shell's
            // associated application, and an exception from that shows the same message text as a
            // failed export.
            try
            {
                //完了ダイアログ
                if (MessageBox.Show("PDFの出力が正常に終了しました。表示しますか？", 
                    "正常終了", MessageBoxButton.YesNo)
                    .Equals(MessageBoxResult.Yes))
                {
                    System.Diagnostics.Process.Start(filePath); ;
                }
            }
            catch
            {
                MessageBox.Show("PDFを出力できませんでした。同名のPDFが開かれている場合には閉じてから実行してください。");
            }
        }

        /// <summary>
        /// CSVを出力する
        /// </summary>
        /// <param name="csvFileName"></param>
        public static void OutCSVFile(string csvFileName)
        {
            // Each inner list is one CSV row and each string is one cell. The rows are handed to
            // CsvWriter all at once at the end.
            List<List<string>> body = new List<List<string>>();
            // A row with a single empty cell serves as a blank separator line. The same instance
            // is added several times and is never modified.
            List<string> bodyNull = new List<string>();
            bodyNull.Add("");
            List<string> headerFileName = new List<string>();

            // The flag is stored as a string, so it is compared to "true" as text. The property
            // must be set before this runs, because ToString on a missing entry throws.
            if (Application.Current.Properties["HpbRunFlag"].ToString().Equals("true"))
            {
                headerFileName.Add("PATH");
                // In this mode only the last path segment is shown, after backslashes are
                // normalized to slashes. For example, C:\site\index.html becomes index.html.
                string[] pathParts = SeoComposerAnalyze.Model.URL.Replace(@"\", "/").Split(new char[] { '/' });
                headerFileName.Add(pathParts[pathParts.Length - 1]);
            }
            else
            {
                headerFileName.Add("URL");
                headerFileName.Add(SeoComposerAnalyze.Model.URL);
            }
            body.Add(headerFileName);

            List<string> keywordString = new List<string>();
            keywordString.Add("キーワード");
            // All keywords go on one row after the label, one cell each.
            foreach (string value in SeoComposerAnalyze.Model.Keywords)
            {
                keywordString.Add(value);
            }
            body.Add(keywordString);

            List<string> tempString = null;
            tempString = new List<string>();
            tempString.Add("Step1");
            // Scores are read from the text currently shown on the main view, not recomputed, so
            // the CSV matches what the user sees.
            tempString.Add(SeoComposerController.mainView.step1Score.Text);
            body.Add(tempString);

            tempString = new List<string>();
            tempString.Add("Step2");
            tempString.Add(SeoComposerController.mainView.step2Score.Text);
            body.Add(tempString);

            tempString = new List<string>();
            tempString.Add("Step3");
            tempString.Add(SeoComposerController.mainView.step3Score.Text);
            body.Add(tempString);

            body.Add(bodyNull);

            // Results are bucketed by step in one pass and then written in Step1, Step2, Step3
            // order, so rows are grouped by step whatever order Model.Result is in.
            List<List<string>> step1 = new List<List<string>>();
            List<List<string>> step2 = new List<List<string>>();
            List<List<string>> step3 = new List<List<string>>();

            foreach (AnalyzeMessages analyzeMessages in SeoComposerAnalyze.Model.Result)
            {
                // stepList is pointed at the step's own bucket below, so rows added to it go
                // straight into step1, step2 or step3.
                List<List<string>> stepList = new List<List<string>>();

                switch (analyzeMessages.Step)
                {
                    case Step.Step1:
                        stepList = step1;
                        break;
                    case Step.Step2:
                        stepList = step2;
                        break;
                    case Step.Step3:
                        stepList = step3;
                        break;
                    // Results whose Step is not one of the three steps are skipped entirely and
                    // produce no CSV rows.
                    default:
                        continue;
                }

                List<string> appendString = new List<string>();
                appendString.Add(analyzeMessages.Title);
                // allShow is true here, so the image section's body lists every image without alt
                // text instead of stopping after ten.
                appendString.Add(getBody(analyzeMessages, true));
                stepList.Add(appendString);
                foreach (Message message in analyzeMessages.Messages)
                {
                    appendString = new List<string>();
                    // Each message row starts with an empty cell so the mark and text sit one
                    // column to the right of the result title. A level outside the three cases
                    // adds no mark cell, so that message lands one column further left.
                    appendString.Add("");
                    switch (message.ALevel)
                    {
                        case Level.Best:
                            appendString.Add("○");
                            break;
                        case Level.Better:
                            appendString.Add("△");
                            break;
                        case Level.Warning:
                            appendString.Add("×");
                            break;
                    }
                    appendString.Add(message.AMessage);
                    stepList.Add(appendString);
                }
                switch (analyzeMessages.Step)
                {
                    case Step.Step1:
                        step1 = stepList;
                        break;
                    case Step.Step2:
                        step2 = stepList;
                        break;
                    case Step.Step3:
                        step3 = stepList;
                        break;
                }
            }

            // Each step section is a header row, then its result and message rows, then a blank
            // row. A step with no results still gets its header and blank row.
            tempString = new List<string>();
            tempString.Add("Step1");
            body.Add(tempString);

            foreach (List<string> a in step1)
            {
                body.Add(a);
            }

            body.Add(bodyNull);
            tempString = new List<string>();
            tempString.Add("Step2");
            body.Add(tempString);

            foreach (List<string> a in step2)
            {
                body.Add(a);
            }

            body.Add(bodyNull);
            tempString = new List<string>();
            tempString.Add("Step3");
            body.Add(tempString);

            foreach (List<string> a in step3)
            {
                body.Add(a);
            }

            body.Add(bodyNull);

            // The using block disposes the writer even if Write throws, which releases the file
            // handle.
            using (CsvWriter csv = new CsvWriter(csvFileName))
            {
                csv.Write(body);
            }
        }
        #endregion

        /// <summary>
        /// StackPanelを画面サイズで画像に落とし込む
        /// </summary>
        /// <param name="sp">画像に落とす対象のStackPanel</param>
        /// <param name="step">ステップ</param>
        /// <returns></returns>
        private static List<string> getImages(StackPanel sp, Step step)
        {
            // Renders a stack of AdvicePanel children to one PNG at 96 dpi and slices it into one
            // image per child. It returns the paths of the slices in child order.
            List<string> paths = new List<string>();

            //StackPanelの子要素の高さを取得
            List<int> heightList = new List<int>();
            // The foreach casts every child to AdvicePanel, so a child of any other type throws
            // InvalidCastException. Each slice height is the child's ActualHeight truncated to an
            // int plus 30 pixels of allowance.
            foreach (AdvicePanel ap in sp.Children)
            {
                heightList.Add((int)ap.ActualHeight + 30);
            }

            //ステップ毎に画像をクロップして保存
            CroppedBitmap cb;
            RenderTargetBitmap bmp;
            PngBitmapEncoder enc;

            //画像の取得
            cb = new CroppedBitmap();
            // The bitmap size comes from the panel's laid-out ActualWidth and ActualHeight, so the
            // panel must already have been measured and arranged. Otherwise the size is zero and
            // nothing usable is rendered.
            bmp = new RenderTargetBitmap((int)sp.ActualWidth, (int)sp.ActualHeight, 96.0, 96.0, PixelFormats.Pbgra32);
            bmp.Render(sp);
            BitmapFrame frame = BitmapFrame.Create(bmp);
            enc = new PngBitmapEncoder();

            //フレームにビットマップを追加
            enc.Frames.Add(frame);

            //ローカルに保存
            string saveDirectory = Application.Current.Properties["InstallationDirectory"].ToString() + "temp";
            // The installation directory string is joined to "temp" with no separator added, so
            // the stored value is expected to end with one.
            if (!Directory.Exists(saveDirectory))
            {
                Directory.CreateDirectory(saveDirectory);
            }

            //tempファイルを一時フォルダに保存
            string filename = "temp" + step.ToString() + ".png";

            // The file name includes the step name, so different steps use separate files, while a
            // later call for the same step overwrites the earlier render.
            using (FileStream fs = File.Open(Path.Combine(saveDirectory, filename), FileMode.Create))
            {
                enc.Save(fs);
            }

            //一時保存したファイルを指定のサイズ・数にクロップして保存
            int tempHeight = 0;
            // Slices are taken top to bottom at running offsets. For example, children with
            // heights 100 and 200 give crop bands 0 to 130 and 130 to 360. Each band must lie
            // inside the rendered bitmap, which Clone requires.
            for (int i = 0; i < heightList.Count; i++)
            {
                string path = saveDirectory + "\\" + filename;

                // The PNG is reopened from disk on every iteration and disposed at the end of it,
                // so the file lock is released between slices.
                System.Drawing.Bitmap bmpImage = new System.Drawing.Bitmap(path);
                System.Drawing.Rectangle cropArea = new System.Drawing.Rectangle(0, tempHeight, (int)sp.ActualWidth, heightList[i]);
                tempHeight += heightList[i];
                System.Drawing.Bitmap bmpCrop = bmpImage.Clone(cropArea, bmpImage.PixelFormat);

                // Slices are named with their index in front of the base name, such as
                // 0tempStep1.png, and are encoded as GIF.
                string tempPath = saveDirectory + "\\" + i + filename;
                bmpCrop.Save(tempPath, System.Drawing.Imaging.ImageFormat.Gif);

                bmpImage.Dispose();
                bmpCrop.Dispose();

                paths.Add(tempPath);
            }
            heightList.Clear();
            return paths;
        }

        /// <summary>
        /// 指定されたURLのHTMLを取得して文字列で返す
        /// </summary>
        /// <param name="path">URLまたはファイルパス</param>
        /// <returns></returns>
        public static string SetHTML2XML(string path, bool _hpbRunFlg)
        {
            // output stays empty on every early return and error path, so callers get an empty
            // string both for empty input and for any failure.
            string output = "";
            try
            {
                Encoding enc = Encoding.UTF8;
                byte[] pagebuffer = null;   // Getしたページのバイナリ化したデータ格納場所

                StreamReader str;           // ストリームリーダー
                Stream s;                   // レスポンスストリーム格納場所

                string haveURL = "";        // pathのチェックを踏まえた後の格納場所

                // Null or empty input returns before any file or network access.
                if (path == null || path.Equals(""))
                {
                    return "";
                }

                if (!path.Contains("http://") && !path.Contains("https://"))
                {
                    path = "http://" + path;    // https://の可能性もあるの
                }


                HttpWebRequest request;
                WebResponse response;
                // The Uri is built once and used only for the Referer authority. A malformed URL
                // throws here and is reported by the general catch at the end.
                var uri = new Uri(path);

                // Protocols are tried from newest to oldest. The next one is tried only after a
                // secure-channel failure with the previous one.
                List<SecurityProtocolType> securityList = new List<SecurityProtocolType>();
                securityList.Add(SecurityProtocolType.Tls12);
                securityList.Add(SecurityProtocolType.Tls11);
                securityList.Add(SecurityProtocolType.Tls);
                securityList.Add(SecurityProtocolType.Ssl3);
                // Set once a response body has been read. It ends both the protocol loop and the
                // proxy loop.
                bool httpChack = false;   // httpがイレギュラーならhttpsで受けとめる処理を追加

                // The account file is read as Shift_JIS and split on commas into user and
                // password. If it is missing or has no comma, both stay empty and no credentials
                // are sent. Line breaks are not stripped from this file, unlike the proxy file.
                string[] accountInfo = { "", "" };
                string accountPath = "C:\\Program Files (x86)\\Sample Vendor Ltd\\SEO Composer\\basic.txt";
                if (System.IO.File.Exists(accountPath))
                {
                    System.IO.StreamReader file = new System.IO.StreamReader(accountPath, System.Text.Encoding.GetEncoding("Shift_JIS"));
                    string accountData = file.ReadToEnd();
                    if (accountData.Length > 0 && accountData.Contains(','))
                    {
                        accountInfo = accountData.Split(',');
                    }
                    file.Close();
                }

                // The proxy file is expected to hold address, user and password separated by
                // commas. Line breaks and spaces are removed before splitting.
                string[] proxyInfo = { "", "", "" };
                string wPath = "C:\\Program Files (x86)\\Sample Vendor Ltd\\SEO Composer\\proxy.txt";
                if (System.IO.File.Exists(wPath))
                {
                    System.IO.StreamReader file = new System.IO.StreamReader(wPath, System.Text.Encoding.GetEncoding("Shift_JIS"));
                    string proxyData = file.ReadToEnd();
                    if (proxyData.Length > 0 && proxyData.Contains(','))
                    {
                        proxyInfo = proxyData.Replace(System.Environment.NewLine, "").Replace(" ", "").Split(',');
                    }
                    file.Close();
                }

                // Pass 0 uses the configured proxy, or the system proxy if none is configured, and
                // pass 1 sends requests directly without a proxy. Because only secure-channel
                // failures are caught inside, the direct pass runs only after all four protocols
                // failed that way on pass 0.
                for (int j = 0; j < 2 && !httpChack; j++)
                {
                    int i = 0;
                    // Steps through the protocol list. A successful read breaks out, and a
                    // secure-channel failure falls through to the next protocol.
                    while (securityList.Count > i && !httpChack)
                    {
                        try
                        {

                            //認証周りの処理
                            if (Application.Current.Properties["DotNet4.5"].ToString().Equals("true"))
                            {
                                ServicePointManager.SecurityProtocol = securityList[i];
                            }
                            // Turning off Expect: 100-continue is also process-wide and stays in
                            // effect after this method returns.
                            ServicePointManager.Expect100Continue = false;

                            request = (HttpWebRequest)WebRequest.Create(path);
                            request.UserAgent = @"Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
                            request.Method = "GET";
                            request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";

                            // Only the first pass assigns a proxy. Setting Proxy to null on the
                            // second pass forces a direct connection.
                            if (j == 0)
                            {
                                if (proxyInfo[0] != "")
                                {
                                    IWebProxy proxy = new WebProxy(proxyInfo[0]);
                                    if (proxyInfo[1] != "" && proxyInfo[2] != "")
                                    {
                                        proxy.Credentials = new NetworkCredential(proxyInfo[1], proxyInfo[2]);
                                    }
                                    request.Proxy = proxy;
                                }
                                else
                                {
                                    request.Proxy = WebRequest.GetSystemWebProxy();
                                }
                            }
                            else
                            {
                                request.Proxy = null;
                            }

                            // Credentials are attached only when both fields from the account file
                            // are non-empty.
                            if (accountInfo[0] != "" && accountInfo[1] != "")
                            {
                                request.Credentials = new NetworkCredential(accountInfo[0], accountInfo[1]);
                            }

                            request.AllowAutoRedirect = true;
                            // The Referer is only the authority part of the URI, such as host or
                            // host:port, not the full page URL.
                            request.Referer = uri.Authority;
                            response = request.GetResponse();
                            s = response.GetResponseStream();

                            // The whole body is read into pagebuffer and decoded as UTF-8 only
                            // provisionally. That text is used to check for an html tag and to
                            // find the meta charset. The bytes are decoded again later.
                            pagebuffer = Utility.ReadBytes(s);
                            str = new StreamReader(s);
                            Encoding utf8 = System.Text.Encoding.GetEncoding("utf-8");
                            haveURL = utf8.GetString(pagebuffer);

                            // Logs which protocol index succeeded.
                            Console.WriteLine("count:" + i);
                            httpChack = true;
                            break;
                        }
                        catch (WebException ex)
                        {
                            // Only a secure-channel failure moves on to the next protocol. Any
                            // other WebException, including HTTP error statuses reported as
                            // ProtocolError, leaves both loops and reaches the WebException
                            // handler at the end of the method.
                            if (ex.Status != WebExceptionStatus.SecureChannelFailure)
                            {
                                throw ex;
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        i++;
                    }
                }

                // A second, different request is made when the provisional text has no html tag,
                // or when no attempt succeeded at all. This request advertises gzip and deflate,
                // keeps cookies, and decompresses the body itself.
                if (haveURL == null || haveURL == "" || !haveURL.ToLower().Contains("<html"))
                {
                    try
                    {
                        //https対応
                        ServicePointManager.Expect100Continue = false;
                        // The cookie container lets cookies set during the automatic redirect
                        // chain of this request be sent on the follow-up requests.
                        CookieContainer container = new CookieContainer();
                        HttpWebRequest request2 = (HttpWebRequest)WebRequest.Create(path);
                        request2.UserAgent = @"Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
                        request2.Method = "GET";
                        request2.KeepAlive = true;
                        request2.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                        request2.Headers.Add("Accept-Encoding", "gzip,deflate");
                        request2.Referer = uri.Authority;
                        request2.CookieContainer = container;

                        HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse();
                        // The decoding stream is chosen from the Content-Encoding header. The
                        // 10000 ms read timeout applies only when the body is not compressed.
                        using (Stream sr = GetStreamForResponse(response2, 10000))
                        {
                            try
                            {
                                // The body is read in 1024-byte chunks, each trimmed to the bytes
                                // actually read, and then concatenated. For example, a 2500-byte
                                // body gives chunks of 1024, 1024 and 452 bytes and a 2500-byte
                                // pagebuffer. Short reads in the middle are handled the same way.
                                List<byte[]> bList = new List<byte[]>();
                                int rl = 0;
                                byte[] rb = new byte[1024];

                                while ((rl = sr.Read(rb, 0, rb.Length)) > 0)
                                {
                                    bList.Add(rb.Take(rl).ToArray());
                                    rb = new byte[1024];
                                }
                                pagebuffer = new byte[bList.Sum(b => b.Length)];
                                int count = 0;
                                foreach (byte[] b in bList)
                                {
                                    foreach (var pageByte in b)
                                    {
                                        pagebuffer[count] = pageByte;
                                        count += 1;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // A decompression error is only logged. pagebuffer then keeps its
                                // earlier value, and if that is null, the decoding below throws
                                // and the outer catch shows the not-found message.
                                System.Console.WriteLine("展開中にエラーが発生しました。");
                            }

                        }

                        // Every installed encoding is tried in the order GetEncodings returns them
                        // until the decoded text contains an html tag. Any encoding that leaves
                        // ASCII markup unchanged passes this test, so the chosen one is not
                        // necessarily the page's real encoding. The meta charset scan below
                        // re-decodes the bytes.
                        foreach (EncodingInfo ei in Encoding.GetEncodings())
                        {
                            Encoding e = ei.GetEncoding();
                            haveURL = e.GetString(pagebuffer);
                            if (haveURL.ToLower().Contains("<html"))
                            {
                                break;
                            }
                        }

                        // If no encoding produced an html tag, the user is told and an empty
                        // string is returned.
                        if (haveURL == null || haveURL == "" || !haveURL.ToLower().Contains("<html"))
                        {
                            MessageBox.Show("指定されたURLが存在しないか、アップロードされたファイルが正しくありません。" + Environment.NewLine + "お手数ですが、確認・アップロードしなおしてください。");
                            return output;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("指定されたURLが存在しないか、アップロードされたファイルが正しくありません。" + Environment.NewLine + "お手数ですが、確認・アップロードしなおしてください。");
                        return output;
                    }
                }


                /*                 * <meta http-equiv="Content-Type" content="text/html; charset=UTF-8">
                 * <meta charset="UTF-8"/>
                 * <meta charset="utf-8">
                 * <meta charset="euc-jp">
                 * <meta charset="UTF-8">
                 * <meta charset='utf-8'>
                 * <meta charset="Shift_JIS" />
                 * <meta http-equiv="Content-Type" content="text/html; charset=euc-jp">
                 * */
                //サイトの文字コード取得
                string[] tempStr = haveURL.Split('\n');
                // Scans the text line by line for the first line that has both a META tag and
                // CHARSET, compared in uppercase. This only finds the declaration when the whole
                // meta tag is on one line.
                foreach (string line in tempStr)
                {
                    string upperLine = line.ToUpper();
                    if (upperLine.IndexOf("<META") != -1 && upperLine.IndexOf("CHARSET") != -1)
                    {
                        // For the http-equiv form, the line is cut to start at CHARSET so that
                        // only the charset part is parsed. For example, a Content-Type meta line
                        // with CHARSET=EUC-JP inside its content attribute is reduced to
                        // CHARSET=EUC-JP followed by the closing quote and bracket.
                        if (upperLine.Contains("HTTP-EQUIV"))
                        {
                            int start = upperLine.IndexOf("CHARSET");
                            upperLine = upperLine.Substring(start, upperLine.Length - start);
                        }

                        string charset = Utility.GetCharset(upperLine);

                        try
                        {

                            // The original bytes in pagebuffer are decoded, not the provisional
                            // string, so the page text comes out in the declared charset.
                            enc = Encoding.GetEncoding(charset);
                            output = enc.GetString(pagebuffer); // 取得したデータを指定の文字コードで文字列に変換
                        }
                        //for eucが少しおかしいのでその対処
                        catch (Exception)
                        {
                            // An EUC-JP name that GetEncoding rejects falls back to code page
                            // 20932. Both cases are checked because charset comes from the
                            // uppercased line.
                            if (charset.Equals("euc-jp") || charset.Equals("EUC-JP"))
                            {
                                enc = Encoding.GetEncoding(20932);
                                output = enc.GetString(pagebuffer); // 取得したデータを指定の文字コードで文字列に変換
                            }
                            else
                            {
                                try
                                {
                                    // Another unrecognized name is retried in lowercase. If that
                                    // also fails, scanning continues with the next meta line
                                    // instead of giving up.
                                    enc = Encoding.GetEncoding(charset.ToLower());
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                output = enc.GetString(pagebuffer); // 取得したデータを指定の文字コードで文字列に変換
                            }
                        }
                        // Scanning stops at the first meta line whose charset produced a decoding.
                        break;
                    }
                }
                // Without a usable charset declaration, the provisional text is returned as is.
                // That is the UTF-8 decoding from the first request, or the encoding found by the
                // scan on the second.
                if (output == "")
                {
                    output = haveURL;
                }
            }
            catch (WebException e)
            {
                // ProtocolError means the server answered with an HTTP error status, so that
                // status code is shown to the user.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse wResponse = (HttpWebResponse)e.Response;
                    MessageBox.Show(@"解析できません。URLを確認した後、再度入力してください。" + Environment.NewLine + "Status:" + wResponse.StatusCode);
                }
                else if (Application.Current.Properties["DotNet4.5"].ToString().Equals("false"))
                {
                    // When the flag says the newer framework is not available, the message
                    // suggests upgrading it, since the protocol list could not be applied in that
                    // case.
                    MessageBox.Show(@"解析できません。もし解析先のサイトがTLS1.1以上をお使いの場合、.NetFramework4.5以上にアップデートした後、再度入力してください。");
                }
                else
                {
                    MessageBox.Show(@"解析できません。URLを確認した後、再度入力してください。また、プロキシファイルが正しいか確認してください。");
                }
            }
            catch (Exception)
            {
                //Exceptionはhpbから起動しているかしてないかで見分ける
                if (_hpbRunFlg)
                {
                    MessageBox.Show(@"解析ファイルが存在しません。ファイルを保存した後、再度解析を行ってください。");
                }
                else
                {
                    MessageBox.Show(@"解析できません。URLを確認した後、再度入力してください。");
                }
                SeoComposerController.keywordView.StopWait();
            }

            return output;
        }

        /// <summary>
        /// Wraps the response stream in a decompressor matching the Content-Encoding header,
        /// compared case-insensitively. An empty or unknown encoding uses the raw stream.
        /// </summary>
        private static Stream GetStreamForResponse(HttpWebResponse webResponse, int readTimeOut)
        {
            Stream stream;
            switch (webResponse.ContentEncoding.ToUpperInvariant())
            {
                case "GZIP":
                    stream = new System.IO.Compression.GZipStream(webResponse.GetResponseStream(), System.IO.Compression.CompressionMode.Decompress);
                    break;
                case "DEFLATE":
                    stream = new System.IO.Compression.DeflateStream(webResponse.GetResponseStream(), System.IO.Compression.CompressionMode.Decompress);
                    break;

                default:
                    stream = webResponse.GetResponseStream();
                    // The read timeout is set only on the raw response stream. The decompression
                    // wrappers do not support setting one, so compressed bodies rely on the
                    // underlying stream's default timeout.
                    stream.ReadTimeout = readTimeOut;
                    break;
            }
            return stream;
        }

        /// <summary>HTTPでファイルをアップロードする</summary>
        /// <remarks>パラメータfilepathに指定したファイルをアップロードする。
        /// </remarks>
        /// <param name="filepath">アップロードするファイルのパス</param>
        /// <param name="url">アップロード先のURL</param>
        public static string UploadFile(string filepath, string url)
        {
            // Builds a single-part multipart/form-data POST by hand and returns the response body
            // as UTF-8 text. Any failure returns whatever res holds at that point, normally an
            // empty string.
            string res = "";
            // The part's filename is the path with the temp directory prefix removed. For example,
            // a file directly in the temp directory yields just its name, while a file elsewhere
            // keeps its full path.
            string name = filepath.Replace(Path.GetTempPath(), "");
            // The boundary is the current millisecond tick count as text. The header and footer
            // below must use exactly the same string.
            string boundary = System.Environment.TickCount.ToString();
            Encoding _enc = Encoding.GetEncoding("utf-8");

            try
            {
                ServicePointManager.Expect100Continue = false;
                //HttpWebRequestの作成
                HttpWebRequest webreq = (HttpWebRequest)System.Net.WebRequest.Create(url);
                // The timeout of 1,200,000 ms is twenty minutes, which gives room for large
                // uploads.
                webreq.Timeout = 1200000;
                webreq.Method = "POST";
                // Uses the proxy shared through MainWindow rather than reading the proxy file.
                webreq.Proxy = MainWindow.lProxy;
                webreq.ContentType = "multipart/form-data; boundary=" + boundary;

                //ヘッダの作成
                string header = "";
                // The part header opens with the boundary and ends with a blank line. The raw file
                // bytes follow it directly.
                header = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + name + "\"\r\nContent-Type: application/octet-stream\r\nContent-Transfer-Encoding: binary\r\n\r\n";

                byte[] hbuffer = _enc.GetBytes(header);
                //フィールドとデータの境界作成
                string footer = "";
                footer = "\r\n--" + boundary + "--\r\n";
                // The footer closes the multipart body. ContentLength is set to header bytes plus
                // file length plus footer bytes, so all three must be exactly what gets written.
                // For example, a 200-byte header, a 5000-byte file and a 20-byte footer give 5220.
                byte[] fbuffer = _enc.GetBytes(footer);

                //ファイルを開く
                System.IO.FileStream fs = new System.IO.FileStream(filepath,
                                                System.IO.FileMode.Open,
                                                System.IO.FileAccess.Read);

                //PostデータのContentLengthを求める
                webreq.ContentLength = hbuffer.Length + fbuffer.Length + fs.Length;

                //Requestに書き込み
                System.IO.Stream newStream = webreq.GetRequestStream();
                //ヘッダー書き込み
                newStream.Write(hbuffer, 0, hbuffer.Length);

                //ファイルデータ書き込み
                byte[] readBuf = new byte[4096];
                // The file is copied in 4096-byte reads. sumSize counts the bytes sent, and i
                // tracks 100000-byte steps for the progress callback.
                int readSize = 0;
                int sumSize = 0;
                int i = 1;

                while (true)
                {
                    readSize = fs.Read(readBuf, 0, readBuf.Length);
                    // A read of zero bytes marks the end of the file.
                    if (readSize == 0) break;
                    sumSize += readSize;

                    newStream.Write(readBuf, 0, readSize);
                    // Once more than 100000 bytes have been sent, SeoComposerController.Review is
                    // invoked from inside the copy loop, with i recomputed from sumSize.
                    if (sumSize > 100000 * i)
                    {
                        i = sumSize / 100000;
                        SeoComposerController.Review();
                    }
                }
                // The file is closed before the footer is written. Closing newStream after the
                // footer completes the request body, and GetResponse then sends it.
                fs.Close();
                //フッタ書き込み
                newStream.Write(fbuffer, 0, fbuffer.Length);

                //閉じる
                newStream.Close();

                //response
                HttpWebResponse webres = (HttpWebResponse)webreq.GetResponse();

                //ストリームを取得
                Stream resStream = webres.GetResponseStream();
                //XMLを読み込み
                StreamReader sr = new StreamReader(resStream, _enc);
                // The server's reply is read as UTF-8 text and returned unparsed.
                res = sr.ReadToEnd();
                sr.Close();

                return res;
            }
            catch (Exception)
            {
                // Errors are not reported, so callers cannot tell a failed upload from an empty
                // reply.
                return res;
            }
        }

        #region CsvToPDF

        /// <summary>
        /// レポートを作成して保存する
        /// </summary>
        /// <param name="pw">PdfWriter</param>
        /// <param name="doc">Document</param>
        /// <param name="bf">フォント情報</param>
        /// <param name="test">フォント変更の場合必須</param>
        private static void write2PDF(PdfWriter pw, Document doc, BaseFont bf, string test)
        {
            //表の列幅
            float[] widths = { 35f, 240f, 1205f };
            // The ten relative column widths of the step tables. Header, body and message rows
            // elsewhere fill them as spacer cells plus spans that add up to ten.
            float[] setsubmenu = { 35f, 30f, 15f, 30f, 30f, 640f, 30f, 210f, 30f, 410f };

            //PdfReaderでPdfファイルを開く
            PdfReader reader = null;
            // This variant loads a different embedded template. A load failure is rethrown to the
            // caller.
            try
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Stream myStream =
                    myAssembly.GetManifestResourceStream("SeoComposer.template.report_template20150924_4.pdf");
                reader = new PdfReader(myStream);
            }
            catch (Exception ex)
            {
                System.Console.Write("Error in loadpdf");
                throw (ex);
            }

            if (!doc.IsOpen())
            {
                doc.Open();
            }

            //表紙開始
            PdfImportedPage ipi = pw.GetImportedPage(reader, (int)Step.Title);
            // The template page is drawn at the origin on the writer's direct content of the
            // current page. This method then closes the document itself.
            PdfContentByte directContent = pw.DirectContent;

            //コピーしたページ番号を1ページ目に表示
            directContent.AddTemplate(ipi, 0, 0);

            doc.Close();
        }

        /// <summary>
        /// PDFの出力
        /// </summary>
        /// <param name="pw"></param>
        /// <param name="doc"></param>
        /// <param name="bf"></param>
        private static void write2PDF(PdfWriter pw, Document doc, BaseFont bf = null)
        {
            // The cover table's widths add up to 1480, the width of pdfSize, so each column gets
            // exactly its listed width in points. The step table widths add up to 1460, which
            // SetWidthPercentage turns into about 98.6 percent of that width.
            float[] widths = { 35f, 240f, 1205f };
            float[] setsubmenu = { 35f, 30f, 15f, 30f, 30f, 640f, 30f, 210f, 30f, 410f };

            // Each call opens its own reader on the embedded template. The pages it imports are
            // the backgrounds for everything written below.
            PdfReader reader = null;

            try
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Stream myStream =
                    myAssembly.GetManifestResourceStream("SeoComposer.template.outputTemplate.pdf");
                reader = new PdfReader(myStream);
            }
            catch (Exception ex)
            {
                System.Console.Write("Error in loadpdf");
                throw (ex);
            }

            if (!doc.IsOpen())
            {
                doc.Open();
            }

            Rectangle pageSize = reader.GetPageSize(1);

            // plinef and plinef2 are 2 and 1 point fonts for thin colored strip rows, and pfont is
            // used for small gaps. font is the body text, font2 the bold labels, font3 red text
            // for warnings, and font8 white bold text on the orange result headers.
            Font plinef = new Font(bf, 2.0f, iTextSharp.text.Font.NORMAL);
            Font plinef2 = new Font(bf, 1.0f, iTextSharp.text.Font.NORMAL);
            Font pfont = new Font(bf, 8.0f, iTextSharp.text.Font.NORMAL);
            Font font = new Font(bf, 14.0f, iTextSharp.text.Font.NORMAL);
            Font font2 = new Font(bf, 14.0f, iTextSharp.text.Font.BOLD);
            Font font3 = new Font(bf, 14.0f, iTextSharp.text.Font.NORMAL);
            font3.Color = BaseColor.Red;
            Font font4 = new Font(bf, 20.0f, iTextSharp.text.Font.NORMAL);
            Font font5 = new Font(bf, 20.0f, iTextSharp.text.Font.BOLD);
            Font font6 = new Font(bf, 18.0f, iTextSharp.text.Font.NORMAL);
            Font font7 = new Font(bf, 18.0f, iTextSharp.text.Font.BOLD);
            Font font8 = new Font(bf, 18.0f, iTextSharp.text.Font.BOLD);
            font8.Color = BaseColor.White;


            //PDFのサイズ
            Rectangle pdfSize = new Rectangle(0, 0, 1480, 1000);
            //テーブルのインスタンス
            PdfPTable table = new PdfPTable(widths);
            // pdfSize is used only to work out the table width percentage. The document's actual
            // page size is set where the Document is created.
            table.SetWidthPercentage(widths, pdfSize);

            //表の開始位置。左揃え
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            //空白Cellの作成
            PdfPCell nullCell = new PdfPCell(new iTextSharp.text.Paragraph(" ", font));
            // Borderless one-space cells used as filler. Every table row here must have all of its
            // columns filled before the next row starts.
            PdfPCell nullCell2 = new PdfPCell(new iTextSharp.text.Paragraph(" ", font4));
            PdfPCell nullCell3 = new PdfPCell(new iTextSharp.text.Paragraph(" ", font6));
            nullCell.Border = PdfPCell.NO_BORDER;
            nullCell2.Border = PdfPCell.NO_BORDER;
            nullCell3.Border = PdfPCell.NO_BORDER;


            #region 表紙
            System.Drawing.Point titleSpace = new System.Drawing.Point(48, 648);

            //表紙開始
            PdfImportedPage ipi = pw.GetImportedPage(reader, 39);
            // The template page imported at index 39 becomes the cover background, drawn on the
            // current first page. Table content added to the document then flows over it.
            PdfContentByte directContent = pw.DirectContent;

            //コピーしたページ番号を1ページ目に表示
            directContent.AddTemplate(ipi, 0, 0);

            //一式Space分開けて記載
            moveDownTable(ref table, 28, font, null, 0, 0);

            // Each cover row has three cells: an empty first column, a label and a value.
            // Twenty-eight blank rows are added first, which pushes the first row down the page.
            string urlLabel = "";
            string urlText = "";
            PdfPCell trueCell;
            // The URL row appears only when the flag is "false". In the other mode the report
            // starts with the keyword row.
            if (Application.Current.Properties["HpbRunFlag"].ToString().Equals("false"))
            {
                trueCell = new PdfPCell(new iTextSharp.text.Paragraph("", font2));
                trueCell.Border = PdfPCell.NO_BORDER;
                table.AddCell(trueCell);
                urlLabel = "U　R　L　:";
                urlText = SeoComposerAnalyze.Model.URL;
                trueCell = new PdfPCell(new iTextSharp.text.Paragraph(urlLabel, font2));
                trueCell.Border = PdfPCell.NO_BORDER;
                table.AddCell(trueCell);
                trueCell = new PdfPCell(new iTextSharp.text.Paragraph(urlText, font));
                trueCell.Border = PdfPCell.NO_BORDER;
                table.AddCell(trueCell);
            }

            string keyword = "";
            // Keywords are joined with a trailing space after each. For example, "a" and "b"
            // become "a b ".
            foreach (var item in SeoComposerAnalyze.Model.Keywords)
            {
                keyword += item + " ";
            }
            moveDownTable(ref table, 1, font, null, 0, 0);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph("", font2));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph("キーワード:", font2));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph(keyword, font));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);

            moveDownTable(ref table, 1, font, null, 0, 0);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph("", font2));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph("　結　果　:", font2));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph(SeoComposerController.mainView.step1Score.Text, font));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);

            // A blank cell spanning two columns puts the second and third scores under the value
            // column of the result row.
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph("", font2));
            trueCell.Border = PdfPCell.NO_BORDER;
            trueCell.Colspan = 2;
            table.AddCell(trueCell);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph(SeoComposerController.mainView.step2Score.Text, font));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);

            trueCell = new PdfPCell(new iTextSharp.text.Paragraph("", font2));
            trueCell.Border = PdfPCell.NO_BORDER;
            trueCell.Colspan = 2;
            table.AddCell(trueCell);
            trueCell = new PdfPCell(new iTextSharp.text.Paragraph(SeoComposerController.mainView.step3Score.Text, font));
            trueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(trueCell);
            
            // The whole cover table is added at once, after all its rows are built.
            doc.Add(table);
            #endregion

            #region ステップページ
            // Steps are always written in this fixed order. For each step, Model.Result is scanned
            // again and only results of that step are used.
            List<Step> listStep = new List<Step>();
            listStep.Add(Step.Step1);
            listStep.Add(Step.Step2);
            listStep.Add(Step.Step3);
            // Ends the cover page so the first result starts on a new page.
            doc.NewPage();
            foreach (Step step in listStep)
            {
                // The first result of each step gets the step's own background page, at template
                // index (int)step plus 39, and four extra blank rows. Later results of the same
                // step use template page 43.
                bool firstCheck = true;
                foreach (AnalyzeMessages analyzeMessages in SeoComposerAnalyze.Model.Result)
                {
                    if (analyzeMessages.Step == step)
                    {
                        // Each result gets its own ten-column table and, through the NewPage at
                        // the end of the loop, its own page.
                        PdfPTable setsub = new PdfPTable(setsubmenu);
                        setsub.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                        setsub.SetWidthPercentage(setsubmenu, pdfSize);

                        //一式Space分開けて記載
                        moveDownTable(ref setsub, 3, font, null, 0, 0);

                        if (firstCheck)
                        {
                            ipi = pw.GetImportedPage(reader, (int)step + 39);
                            directContent = pw.DirectContent;

                            //コピーしたページ番号を1ページ目に表示
                            directContent.AddTemplate(ipi, 0, 0);
                            moveDownTable(ref setsub, 4, font, null, 0, 0);
                            firstCheck = false;
                        }
                        else
                        {
                            ipi = pw.GetImportedPage(reader, 43);
                            directContent = pw.DirectContent;

                            //コピーしたページ番号を1ページ目に表示
                            directContent.AddTemplate(ipi, 0, 0);
                        }

                        // Header row: one spacer cell plus the title spanning nine columns makes
                        // ten.
                        setsub.AddCell(nullCell);
                        trueCell = new PdfPCell(new Phrase(analyzeMessages.Title, font8));
                        trueCell.Border = PdfPCell.NO_BORDER;
                        BaseColor headerColor = new BaseColor(255, 144, 64);
                        trueCell.BackgroundColor = headerColor;
                        trueCell.Colspan = 9;
                        trueCell.Border = PdfPCell.NO_BORDER;
                        setsub.AddCell(trueCell);
                        // This draws a thin orange strip under the header. With start 2 and end
                        // 11, moveDownTable colors cells 1 through 9, so the strip lines up with
                        // the title span and leaves the first column plain.
                        moveDownTable(ref setsub, 1, plinef, headerColor, 2, 11);

                        moveDownTable(ref setsub, 1, pfont, null, 0, 0);
                        trueCell.BackgroundColor = BaseColor.White;

                        // getBody is called without allShow, so the image section lists at most
                        // ten missing-alt entries in the PDF.
                        string bodyMessage = getBody(analyzeMessages);
                        // Sections with empty body text, such as Social and Other, skip the grey
                        // block entirely.
                        if (bodyMessage.Length > 0)
                        {
                            setsub.AddCell(nullCell);
                            setsub.AddCell(nullCell);
                            // Body row: two spacer cells plus a cell spanning eight makes ten. The
                            // strip that follows, with start 3 and end 10, colors cells 2 through
                            // 9 to match that span.
                            trueCell = new PdfPCell(new Phrase(bodyMessage, font));
                            trueCell.Border = PdfPCell.NO_BORDER;
                            BaseColor bodyColor = new BaseColor(224, 224, 224);
                            trueCell.BackgroundColor = bodyColor;
                            trueCell.Colspan = 8;
                            trueCell.Border = PdfPCell.NO_BORDER;
                            setsub.AddCell(trueCell);
                            moveDownTable(ref setsub, 1, plinef2, bodyColor, 3, 10);
                        }
                        moveDownTable(ref setsub, 1, pfont, null, 0, 0);

                        Stream ST = null;
                        int maxCount = 0;
                        // Message row: two spacer cells, a two-column icon cell and a six-column
                        // text cell make ten. Warning messages use the red font.
                        foreach (var msg in analyzeMessages.Messages)
                        {
                            bool wChack = false;
                            switch (msg.ALevel)
                            {
                                case Level.Best:
                                    ST = Utility.ToStream(SeoComposer.Properties.Resources.icn_good);
                                    break;
                                case Level.Better:
                                    ST = Utility.ToStream(SeoComposer.Properties.Resources.icn_normal);
                                    break;
                                case Level.Warning:
                                    ST = Utility.ToStream(SeoComposer.Properties.Resources.icn_bad);
                                    wChack = true;
                                    break;                            
                            }

                            setsub.AddCell(nullCell);
                            setsub.AddCell(nullCell);

                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(ST);
                            // Icons are scaled to 12 by 12 points no matter what size the image
                            // resource is.
                            image.ScaleAbsolute(12, 12);
                            image.Alignment = Element.ALIGN_MIDDLE;
                            trueCell = new PdfPCell(image);
                            trueCell.Border = PdfPCell.NO_BORDER;
                            trueCell.Colspan = 2;
                            trueCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            trueCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                            setsub.AddCell(trueCell);

                            if (wChack)
                            {
                                trueCell = new PdfPCell(new iTextSharp.text.Paragraph(msg.AMessage, font3));
                            }
                            else
                            {
                                trueCell = new PdfPCell(new iTextSharp.text.Paragraph(msg.AMessage, font));
                            }
                            trueCell.Border = PdfPCell.NO_BORDER;
                            trueCell.Colspan = 6;
                            setsub.AddCell(trueCell);
                            maxCount += 1;
                        }
                        moveDownTable(ref setsub, 1, font6, null, 0, 0);

                        // Adds the result block to the current page, over the background stamped
                        // earlier.
                        doc.Add(setsub);

                        if (!doc.IsOpen())
                        {
                            doc.Open();
                        }

                        try
                        {
                            // getPDFPage returns the first template page and a page count. For
                            // example, Title with ClassicWP returns 5 and 2, so template pages 5
                            // and 6 are added after the result, each with a small spacer table.
                            int[] templatePages = getPDFPage(analyzeMessages.Index, SeoComposerAnalyze.Model.AType);
                            // A first page of 0 means the item has no extra explanation pages.
                            if (templatePages[0] > 0)
                            {
                                for (int i = 0; i < templatePages[1]; i++)
                                {
                                    doc.NewPage();
                                    setsub = new PdfPTable(setsubmenu);
                                    setsub.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                                    setsub.SetWidthPercentage(setsubmenu, pdfSize);

                                    ipi = pw.GetImportedPage(reader, templatePages[0] + i);
                                    directContent = pw.DirectContent;
                                    directContent.AddTemplate(ipi, 0, 0);
                                    moveDownTable(ref setsub, 3, font, null, 0, 0);
                                    doc.Add(setsub);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure while adding extra pages is only logged, so the report
                            // goes on to the next result.
                            Console.WriteLine(e.Message);
                        }
                        // Starts a new page so the next result begins on a fresh page with its own
                        // background.
                        doc.NewPage();
                    }
                }
            }
            #endregion
        }

        #endregion

        /// <summary>
        /// PDF上の値を指定行数分下げる
        /// </summary>
        /// <param name="tbl">PDFのTable</param>
        private static void moveDownTable(ref PdfPTable tbl, int downNum, Font font, BaseColor bgc = null, int start = 0, int end = 0)
        {
            //空白Cellの作成
            PdfPCell spaceCell = new PdfPCell(new iTextSharp.text.Paragraph(" ", font));
            // Adds downNum full rows of blank cells, NumberOfColumns cells per row. One cell
            // object is reused, and its background is changed before each AddCell.
            spaceCell.Border = PdfPCell.NO_BORDER;
            for (var i = 0; i < tbl.NumberOfColumns * downNum; i++)
            {
                // i counts cells across all added rows. Cells from index start-1 through end-1 get
                // the color. For example, with ten columns, one row, start 2 and end 11, cells 1
                // to 9 are colored and cell 0 is not. With the defaults and no color, every cell
                // is plain.
                if ((bgc != null) && ((start - 1) <= i && !(i > (end - 1))))
                {
                    spaceCell.BackgroundColor = bgc;
                }
                else
                {
                    spaceCell.BackgroundColor = null;
                }
                tbl.AddCell(spaceCell);
            }
        }
      
        /// <summary>
        /// ロボット.txtだけを取得
        /// </summary>
        /// <dic "level" >ロボット.txtがあるかないか、解析失敗があるか</dic>
        /// <dic "message">見解と改善策</dic>
        /// <dic "title">解析のタイトル</dic>
        public static Dictionary<string, string> GetHaveRobotTxt(string url)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }

            // The same account file as the page fetch supplies credentials for the check request.
            // If the file is missing or malformed, none are sent.
            string[] accountInfo = { "", "" };
            string accountPath = "C:\\Program Files (x86)\\Sample Vendor Ltd\\SEO Composer\\basic.txt";
            if (System.IO.File.Exists(accountPath))
            {
                System.IO.StreamReader file = new System.IO.StreamReader(accountPath, System.Text.Encoding.GetEncoding("Shift_JIS"));
                string accountData = file.ReadToEnd();
                if (accountData.Length > 0 && accountData.Contains(','))
                {
                    accountInfo = accountData.Split(',');
                }
                file.Close();
            }


            Dictionary<string, string> returnData = new Dictionary<string, string>();

            WebRequest request;
            WebResponse response;

            System.Net.ServicePointManager.Expect100Continue = false;
                        
            
            // The target URL is escaped and sent as a query parameter to the remote check service,
            // with type selecting the robots.txt check.
            request = WebRequest.Create(string.Format("http://api.seo-composer.example/check.php?url={0}&type=robotstxt", Uri.EscapeDataString(url)));
            // Requests time out after 30 seconds. The proxy shared through MainWindow is used.
            request.Timeout = 30000;
            request.Proxy = MainWindow.lProxy;

            if (accountInfo[0] != "" && accountInfo[1] != "")
            {
                request.Credentials = new NetworkCredential(accountInfo[0], accountInfo[1]);
            }

            // Exceptions from GetResponse are not caught here, so callers must handle network and
            // HTTP errors.
            response = request.GetResponse();
            if (response == null)
            {
                returnData.Add("level", "1");
                returnData.Add("message", "解析できませんでした。");
                returnData.Add("title", "解析失敗");
                return returnData;
            }
            Stream s = response.GetResponseStream();

            // The reply is read in full and decoded as UTF-8 text.
            byte[] pagebuffer = Utility.ReadBytes(s);
            Encoding utf8 = System.Text.Encoding.GetEncoding("utf-8");
            string haveURL = utf8.GetString(pagebuffer);
            // The reply must have exactly three comma-separated fields: level, message and title.
            // For example, a reply of 0,text,title gives level "0". A message that itself contains
            // a comma gives more than three fields and takes the failure branch.
            string[] str = haveURL.Split(',');
            if (str.Length == 3)
            {
                returnData.Add("level", str[0]);
                returnData.Add("message", str[1]);
                returnData.Add("title", str[2]);
            }
            else
            {
                // Failure is reported as level "1" with fixed message and title strings, the same
                // as when there is no response.
                returnData.Add("level", "1");
                returnData.Add("message", "解析できませんでした。");
                returnData.Add("title", "解析失敗");
            }
            
            return returnData;
        }

        /// <summary>
        /// サイトローカル内のインデックス数だけを取得
        /// </summary>
        /// <dic "level" >Googleのインデックス数が取得されているか否か、解析失敗があるか</dic>
        /// <dic "message">見解と改善策</dic>
        /// <dic "title">解析のタイトル</dic>
        public static Dictionary<string, string> GetHaveIndex(string url)
        {
            // Same scheme normalization as the robots.txt check. No account credentials are read
            // for this request.
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }


            Dictionary<string, string> returnData = new Dictionary<string, string>();

            WebRequest request;
            WebResponse response;

            // The same check service is called with type index, using the same 30-second timeout
            // and shared proxy.
            request = WebRequest.Create(string.Format("http://api.seo-composer.example/check.php?url={0}&type=index", Uri.EscapeDataString(url)));
            request.Timeout = 30000;
            request.Proxy = MainWindow.lProxy;
            response = request.GetResponse();
            if (response == null)
            {
                returnData.Add("level", "1");
                returnData.Add("message", "解析できませんでした。");
                returnData.Add("title", "解析失敗");
                return returnData;
            }
            Stream s = response.GetResponseStream();

            byte[] pagebuffer = Utility.ReadBytes(s);
            Encoding utf8 = System.Text.Encoding.GetEncoding("utf-8");
            string haveURL = utf8.GetString(pagebuffer);
            // Parses the same three-field reply. Here the third field is a count that is put into
            // the title sentence. For example, 2,text,120 gives a title stating 120 indexed pages.
            string[] str = haveURL.Split(',');
            if (str.Length == 3)
            {
                returnData.Add("level", str[0]);
                returnData.Add("message", str[1]);
                returnData.Add("title", string.Format("サイト内のインデックス数は{0}件です", str[2]));
            }
            else
            {
                returnData.Add("level", "1");
                returnData.Add("message", "解析できませんでした。");
                returnData.Add("title", "解析失敗");
            }

            return returnData;
        }

        /// <summary>
        /// パラメータ「AnalyzeMessages」から出力したいエリアの文章を抽出する。
        /// </summary>
        /// <param name="aMessages">AnalyzeMessages</param>
        /// <returns></returns>
        private static string getBody(AnalyzeMessages aMessages, bool allShow = false)
        {
            // Builds the section text shown under a result title from model values for that
            // section. Sections without a case here return an empty string.
            string bodyString = "";
            switch (aMessages.Index)
            {
                case Index.Title:
                    // Text followed by its length in UTF-16 characters. For example, Home becomes
                    // Home(4文字).
                    bodyString = string.Format("{0}({1}文字)", SeoComposerAnalyze.Model.Title, SeoComposerAnalyze.Model.Title.Length);
                    break;
                case Index.Meta:
                    bodyString = string.Format("{0}({1}文字)", SeoComposerAnalyze.Model.MetaDescription, SeoComposerAnalyze.Model.MetaDescription.Length);
                    break;
                case Index.Heading:
                    int cnt1 = 1;
                    int cnt2 = 1;
                    // One line per heading, H1 entries first and then H2, each numbered from 1
                    // within its level and ending with a line break.
                    foreach (var value in SeoComposerAnalyze.Model.Heading1List )
                    {
                        bodyString = string.Format("{0}見出し(H1:{1}番目):{2}{3}", bodyString, cnt1++, value, Environment.NewLine);
                    }
                    foreach (var value in SeoComposerAnalyze.Model.Heading2List)
                    {
                        bodyString = string.Format("{0}見出し(H2:{1}番目):{2}{3}", bodyString, cnt2++, value, Environment.NewLine);
                    }
                    break;
                case Index.Body:
                    // The body text is not shown. The character count is added only when MainBody
                    // is set.
                    bodyString = "(省略しています)";
                    if (SeoComposerAnalyze.Model.MainBody != null)
                    {
                        bodyString = string.Format("{0}({1}文字)", bodyString, SeoComposerAnalyze.Model.MainCharacterNum);
                    }
                    break;
                case Index.Image:
                    string[] pathParts = SeoComposerAnalyze.Model.URL.Replace(@"\", "/").Split(new char[] { '/' });
                    bodyString = string.Format("画像{1}件中、alt属性は{2}件設定済", pathParts[pathParts.Length - 1], SeoComposerAnalyze.Model.MainImageNum, SeoComposerAnalyze.Model.MainImageAltNum);
                    int count = 0;
                    // Each row-data entry holds a line number and an image source. The source is
                    // reduced to its last slash-separated segment.
                    if (SeoComposerAnalyze.Model.MainImageRowData != null)
                    {
                        foreach (var value in SeoComposerAnalyze.Model.MainImageRowData)
                        {
                            // Without allShow, only the first ten entries are listed and the
                            // remainder is summarized. For example, with 13 entries the text lists
                            // ten and then reports 3 more. With exactly ten entries, all ten are
                            // listed.
                            if (count >= 10 && SeoComposerAnalyze.Model.MainImageRowData.Count > 10 && !allShow)
                            {
                                bodyString = string.Format("{0}{1}その他、{2}件未設定", bodyString, Environment.NewLine, SeoComposerAnalyze.Model.MainImageRowData.Count - 10);
                                break;
                            }
                            var srcParts = value[1].Split(new char[] { '/' });
                            bodyString = string.Format("{0}{1}○{2}行目 画像[{3}]にalt属性が未設定です。", bodyString, Environment.NewLine, value[0], srcParts[srcParts.Length - 1]);
                            count++;
                        }
                    }
                    
                    break;
                case Index.Link:
                    // Link counts come from the sizes of the internal and external link lists.
                    bodyString = string.Format("内部リンク{0}件設定済　外部リンク{1}件設定済", SeoComposerAnalyze.Model.LinkInList.Count(), SeoComposerAnalyze.Model.LinkOutList.Count());
                    break;
                case Index.Social:
                    break;
                case Index.SearchEngine:
                    // The search-engine and index sections reuse title strings already stored on
                    // the model.
                    bodyString = SeoComposerAnalyze.Model.ExistsRobotTxtTitle;
                    break;
                case Index.IndexNum:
                    bodyString = SeoComposerAnalyze.Model.IndexNumTitle;
                    break;
                case Index.Other:

                    break;
            }
            return bodyString;
        }


        /// <summary>
        /// テンプレートpdfから出力したい場所
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private static int[] getPDFPage(Index index, AnalyzeType type)
        {
            // The returned pair is the first template page number passed to GetImportedPage and
            // the number of consecutive pages to add. Index values with no case here, such as
            // Other, return 0 and 0, and no pages are added.
            int[] returnInt = new int[2];
            
            // Each case branches on SeoComposerAnalyze.Model.AType. Types not listed take the
            // final else, and each analysis type uses its own page numbers within the template.
            switch (index)
            {
                // Title is the only section that spans two template pages for some analysis types.
                // For every other section the count is one.
                case Index.Title:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 1;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 5;
                        returnInt[1] = 2;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 3;
                        returnInt[1] = 2;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 5;
                        returnInt[1] = 2;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 5;
                        returnInt[1] = 2;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 3;
                        returnInt[1] = 2;
                    }
                    else
                    {
                        returnInt[0] = 2;
                        returnInt[1] = 1;
                    }
                    break;
                // Each section's pages are separate per analysis type. Changing the template PDF
                // means updating every matching branch here.
                case Index.Meta:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 7;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 10;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 9;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 10;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 10;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 9;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 8;
                        returnInt[1] = 1;
                    }
                    break;
                case Index.Heading:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 11;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 14;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 13;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 14;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 11;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 14;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 12;
                        returnInt[1] = 1;
                    }
                    break;
                case Index.Body:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 19;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 22;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 21;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 22;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 19;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 21;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 20;
                        returnInt[1] = 1;
                    }
                    break;
                case Index.Link:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 23;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 26;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 25;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 26;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 23;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 25;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 24;
                        returnInt[1] = 1;
                    }
                    break;
                case Index.Social:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 31;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 34;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 33;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 34;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 31;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 33;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 32;
                        returnInt[1] = 1;
                    }
                    break;
                // The Image pages sit between Heading and Body in the template, even though the
                // switch lists Image after Social.
                case Index.Image:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 15;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 18;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 17;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 18;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 15;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 17;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 16;
                        returnInt[1] = 1;
                    }
                    break;
                case Index.SearchEngine:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 27;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 30;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 29;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 30;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 27;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 29;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 28;
                        returnInt[1] = 1;
                    }
                    break;
                // The index-count section uses the highest page numbers in this table.
                case Index.IndexNum:
                    if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.Classic))
                    {
                        returnInt[0] = 35;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicWP))
                    {
                        returnInt[0] = 38;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SP))
                    {
                        returnInt[0] = 37;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPWP))
                    {
                        returnInt[0] = 38;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.ClassicV21))
                    {
                        returnInt[0] = 35;
                        returnInt[1] = 1;
                    }
                    else if (SeoComposerAnalyze.Model.AType.Equals(AnalyzeType.SPV21))
                    {
                        returnInt[0] = 37;
                        returnInt[1] = 1;
                    }
                    else
                    {
                        returnInt[0] = 36;
                        returnInt[1] = 1;
                    }
                    break;
            }
            return returnInt;
        }

        #region アップデート

        public static void UpdateUpdater()
        {
            // Only proxy settings are read here: address, user and password, with line breaks and
            // spaces removed.
            string accountPath = "C:\\Program Files (x86)\\Sample Vendor Ltd\\SEO Composer\\proxy.txt";
            string[] proxyInfo = { "", "", "" };

            if (System.IO.File.Exists(accountPath))
            {
                System.IO.StreamReader file = new System.IO.StreamReader(accountPath, System.Text.Encoding.GetEncoding("Shift_JIS"));
                string accountData = file.ReadToEnd();
                if (accountData.Length > 0 && accountData.Contains(','))
                {
                    proxyInfo = accountData.Replace(System.Environment.NewLine, "").Replace(" ", "").Split(',');
                }
                file.Close();
            }

            ServicePointManager.Expect100Continue = false;


            // A separator is inserted before the file name here, so the download overwrites
            // Updater.exe inside the installation directory.
            string savePath = Application.Current.Properties["InstallationDirectory"].ToString() + @"\Updater.exe";
            // The first try uses the configured proxy, or the system proxy if none is configured.
            // The second try leaves Proxy unset, so the request uses WebRequest's default proxy.
            for (int i = 0; i < 2; i++)
            {
                try
                {
                    WebRequest request = WebRequest.Create("https://api.seo-composer.example/updater/SeoComposer.exe");
                    if (i == 0)
                    {
                        if (proxyInfo[0] != "")
                        {
                            IWebProxy proxy = new WebProxy(proxyInfo[0]);
                            if (proxyInfo[1] != "" && proxyInfo[2] != "")
                            {
                                proxy.Credentials = new NetworkCredential(proxyInfo[1], proxyInfo[2]);
                            }
                            request.Proxy = proxy;
                        }
                        else
                        {
                            request.Proxy = WebRequest.GetSystemWebProxy();
                        }
                    }
                    DownloadFileTo(request, savePath);

                }
                catch (Exception ex)
                {
                    // Any failure on the first try moves on to the second. A failure on the second
                    // try is rethrown to the caller.
                    if (i == 0)
                    {
                        continue;
                    }
                    else
                    {
                        //失敗として出す
                        throw ex;
                    }
                }
                // A successful download leaves the loop, so the second try never runs.
                break;
            }
        }

        /// <summary>指定したファイルにダウンロードします。</summary>
        /// <param name="request">取得に使う<see cref="WebRequest" />オブジェクト。</param>
        /// <param name="fileName">ダウンロードしたファイルを保存する場所のパス。</param>
        private static void DownloadFileTo(this WebRequest request, string fileName)
        {
            // The response, source stream and file are disposed in reverse order even if the copy
            // throws. A failure partway through leaves the partly written file at the target path.
            using (var response = request.GetResponse())
            using (var src = response.GetResponseStream())
            using (var dest = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                // The body is copied in 1024-byte reads until Read returns zero. FileMode.Create
                // truncates any earlier file first.
                const int SIZE = 1024;
                var buf = new byte[SIZE];
                int readBytes;
                while ((readBytes = src.Read(buf, 0, SIZE)) > 0)
                {
                    dest.Write(buf, 0, readBytes);
                }
            }
        }

        #endregion
    }
}
