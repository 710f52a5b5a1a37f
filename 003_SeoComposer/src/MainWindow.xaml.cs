/*
 * Drives the main window of a desktop SEO analysis tool that also hosts a business-listing web
 * console. The constructor loads registry settings into Application.Current.Properties, checks for
 * updates against those values, then validates the serial key before picking a start screen;
 * static fields carry the user agent, proxy and flags between these steps. UpdateStackPanel turns
 * an analysis model into scored advice panels, a pie chart and a hidden-browser thumbnail. Two
 * side-by-side browsers steer each other through load handlers, a 200 ms timer and a downloaded
 * rule list, and custom buttons, a message hook and a style change replace the standard window
 * chrome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using mshtml;
using Microsoft.Win32;
using Updater;


namespace SeoComposer
{

    public partial class MainWindow : Window
    {

        private readonly string[] GMB_COLORS = {"#FF0033", "#FFFF66", "#FFCCFF", "#3399FF", "#99FF66", "#99FF66", "#00FF66"};

        // GMB
        private static List<AnalyticsModel> dataList;

        private static bool clickOnceGMBOpen = true;

        private static string loadingOuterText = "";
        /// <summary>
        /// Title of the working browser's page as last seen by Timer1_Tick. A difference from the
        /// current title is what triggers the rule-based navigation of the description pane, and
        /// because it is stored after handling, each new title is acted on once.
        /// </summary>
        private static string gmbLoadedTitle = "";
        /// <summary>
        /// Address of the last page loaded in the working browser, updated by both of its load
        /// handlers. It starts at the sign-in chooser, so the information-editing case in
        /// gmbDescriptWebBrowser_LoadCompleted sends the working browser to the locations list when
        /// nothing else has loaded yet.
        /// </summary>
        private static string loadingWebURL = URL_GOOGLE_ACCOUNT_STRING;
        /// <summary>
        /// Address of the last page loaded in the description pane; Timer1_Tick reads it to allow
        /// the dashboard title rule only while an account page is showing on the left.
        /// </summary>
        private static string loadingDescriptWebURL = URL_TOP_STRING;
        private static int loadingCounter = 0;
        private static string locationNumber = "";
        private static bool firstLoadFlg = true;
        /// <summary>
        /// Snapshot of the working browser's body text. Timer1_Tick compares it on each tick so
        /// that it re-hooks page buttons and rewrites icon elements only when the page content has
        /// changed.
        /// </summary>
        private static string gmbLoadingString = "";
        private static string gmbLoadingTitleString = "";
        /// <summary>
        /// Rules parsed by Init from the downloaded switch list, each a split line whose first item
        /// is a match key and second item the address to open. The Right list maps a
        /// description-pane address to a working-browser page, the Left list maps a working-browser
        /// address or exact title to a description page, and the Left2 list matches titles by
        /// substring.
        /// </summary>
        private static List<Array> gmbReloadToRightList;
        private static List<Array> gmbReloadToLeftList;
        private static List<Array> gmbReloadToLeftList2;
        /// <summary>
        /// Shared user-agent string: set in Init from UA.txt or an OS-based default, sent with the
        /// license and HTML requests, and replaced by the working browser's load handlers on OS
        /// major version 6 or lower.
        /// </summary>
        private static string UserAgent = "";
        /// <summary>
        /// Installation directory read from the registry. File names are appended to it directly,
        /// so thumbnails and the temp folder land inside it only when the stored value ends with a
        /// path separator.
        /// </summary>
        private static string installDir = "";
        /// <summary>
        /// True when the HpbRunFlag property parses as true; this mode hides the new-report area,
        /// the URL box and the new menu, and opens straight into the keyword change screen.
        /// </summary>
        private bool hpbAnalyticsFlag = false;

        /// <summary>
        /// Proxy set on the most recent checkLicense or requestReplaceHtml attempt, published for
        /// other code; it is null after an attempt made in the direct-connection round.
        /// </summary>
        public static IWebProxy lProxy;
        public static IHTMLDocument2 mshtml;

        /// <summary>
        /// Level icons for the advice messages, loaded in Init from pack resources; they stay null
        /// if Init returns early because the settings key is missing.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage goodImage;
        private System.Windows.Media.Imaging.BitmapImage normalImage;
        private System.Windows.Media.Imaging.BitmapImage badImage;

        /// <summary>
        /// Windows Forms browser captured by drawFormBitmap into thumbnail1.bmp, or into
        /// thumbnail2.bmp when the first save throws.
        /// </summary>
        public System.Windows.Forms.WebBrowser webf = new System.Windows.Forms.WebBrowser();
        public System.Windows.Controls.WebBrowser webb = new System.Windows.Controls.WebBrowser();

        //  サムネイル生成用の非表示ブラウザ
        private System.Windows.Forms.WebBrowser hiddenBrowser;

        /// <summary>
        /// Session setter from urlmon. Called with URLMON_OPTION_USERAGENT it changes the user
        /// agent sent by the browser controls hosted in this process, which is why the handlers
        /// call it again whenever they change UserAgent.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

        //  生成したBitmapの一時保存先
        public System.IO.MemoryStream thumbStream;

        private const Int32 URLMON_OPTION_USERAGENT = 0x10000001;
        /// <summary>
        /// Window size recorded by ButtonMaxWindow. Both stay zero until the first maximize through
        /// that button, and MainSizeChanged skips its maximize logic while either is zero.
        /// </summary>
        private static double maxWindowHeight = 0;
        private static double maxWindowWidth = 0;

        private const string URL_GMB_STRIING = "https://business.google.com/";

        /// <summary>
        /// Addresses used by the two browsers. The sign-in, locations, dashboard and support
        /// constants identify pages of the listing service in the working browser; the 00 and 90
        /// pairs are description-pane pages and their redirect stubs, and callers derive sibling
        /// pages by replacing '00.php' with '01.php', '02.php' or '10.php'.
        /// </summary>
        private const string URL_GOOGLE_ACCOUNT_STRING = "https://accounts.google.com/ServiceLogin/signinchooser?service=lbc&continue=https%3A%2F%2Fbusiness.google.com%2Flocations%3Fhl%3Dja&followup=https%3A%2F%2Fbusiness.google.com%2Flocations%3Fhl%3Dja&hl=ja&flowName=GlifWebSignIn&flowEntry=ServiceLoginhl=ja";
        private const string URL_GOOGLE_DIRECT_CREATE_ACCOUNT_STRING = "https://accounts.google.com/signup/v2/webcreateaccount?service=lbc&continue=https%3A%2F%2Fbusiness.google.com%2Flocations%3Fhl%3Dja&hl=ja&dsh=S-452620054%3A1580540394108994&gmb=exp&biz=true&flowName=GlifWebSignIn&flowEntry=SignUp&nogm=true";
        private const string URL_GOOGLE_ACCOUNT_REDIRECT_STRING = "https://accounts.google.com/ServiceLogin?continue";
        private const string URL_GOOGLE_ACCOUNT_REDIRECT2_STRING = "https://accounts.google.com/ServiceLogin";
        private const string URL_GOOGLE_REGIST_STRING = "https://business.google.com/locations?hl=ja?ppsrc=GPDA2";
        private const string URL_GOOGLE_DIRECT_REGIST_STRING = "https://business.google.com/create?hl=ja&gmbsrc=jp-ja-z-z-z-gmb-s-119-u~mhp-ns_hom_2-u";
        private const string URL_GOOGLE_SUPPORT_STRING = "https://support.google.com/business/answer/";
        private const string URL_GOOGLE_LOCATIONS_STRING = "https://business.google.com/locations?hl=ja&pli=1";
        private const string URL_GOOGLE_DASHBOARD_STRING = "https://business.google.com/dashboard/l";
        private const string URL_IMAGE_DIR_STRING = "http://api.analyzer-service.example/gmb/image/";
        private const string URL_TOP_STRING = "http://api.analyzer-service.example/gmb/top00.php";
        private const string URL_TOP_REDIRECT_STRING = "http://api.analyzer-service.example/gmb/top90.php";
        private const string URL_INFO_STRING = "http://api.analyzer-service.example/gmb/info00.php";
        private const string URL_INFO_REDIRECT_STRING = "http://api.analyzer-service.example/gmb/info90.php";
        private const string URL_ACCOUNT_STRING = "http://api.analyzer-service.example/gmb/account00.php";
        private const string URL_ACCOUNT_REDIRECT_STRING = "http://api.analyzer-service.example/gmb/account90.php";
        private const string URL_REGIST_STRING = "http://api.analyzer-service.example/gmb/regist00.php";
        private const string URL_REGIST_REDIRECT_STRING = "http://api.analyzer-service.example/gmb/regist90.php";
        private const string URL_POST_STRING = "http://api.analyzer-service.example/gmb/post00.php";

        /// <summary>
        /// Cleared on every working-browser load and set only when that load is the direct
        /// registration page.
        /// </summary>
        private static bool gmbRegistURLFlg = false;

        public MainWindow()
        {
            InitializeComponent();

            // 初期化処理
            Init();

            // アップデートをチェック
            Update isUpdate = checkUpdate();
            // Init must run first because checkUpdate compares the server dates with the update
            // and forceUpdate values Init copies from the registry. A Yes answer launches
            // Updater.exe from the installation directory, hidden, and closes this window; Force
            // does the same without asking; None and Error fall through to the license check.
            if (isUpdate == Update.Update)
            {
                //メッセージボックスでダイアログ表示
                ButtonTextCustomizableMessageBox btcmb = new ButtonTextCustomizableMessageBox();
                btcmb.ButtonText.Yes = "はい";
                btcmb.ButtonText.No = "いいえ";
                if (btcmb.Show("最新版があります。アップデートしますか？", "アップデート",
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question).
                    Equals(System.Windows.Forms.DialogResult.Yes))
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = (string)System.Windows.Application.Current.Properties["InstallationDirectory"] + "\\Updater.exe";
                    psi.CreateNoWindow = true;
                    psi.UseShellExecute = false;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    System.Diagnostics.Process.Start(psi);
                    this.Close();
                }
            } else if (isUpdate == Update.Force) {
                //強制アップデート
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = (string)System.Windows.Application.Current.Properties["InstallationDirectory"] + "\\Updater.exe";
                psi.CreateNoWindow = true;
                psi.UseShellExecute = false;
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                System.Diagnostics.Process.Start(psi);
                this.Close();
            }

            // The analytics list is static and shared by every instance, so it is created only
            // once per process.
            if (dataList == null)
            {
                dataList = new List<AnalyticsModel>();
            }

            // HpbRunFlag is read as a string; a missing value gives null, which bool.TryParse
            // rejects without throwing, leaving hpbAnalyticsFlag false.
            string tmpHpbRunFlag =  (string)System.Windows.Application.Current.Properties["HpbRunFlag"];
            try {
                bool.TryParse(tmpHpbRunFlag, out hpbAnalyticsFlag);
            } catch (Exception) {
                //  nothing to do
            }

            if (hpbAnalyticsFlag) {
                this.ReportAreaNewStackPanel.Visibility = Visibility.Hidden;
                this.ReportAreaMarginStackPanel.Visibility = Visibility.Visible;
                urlViewBox.Visibility = Visibility.Hidden;
                menu_new.Visibility = Visibility.Hidden;
            }

            // The controller receives the input, terms and license views before the license check,
            // because a failed check shows the terms view instead of the start screen.
            SeoComposerController.setView(this, _inputURLKWD, _terms, _license);
            // ライセンスチェック
            if (checkLicense() == false)
            {
                _terms.Visibility = Visibility.Visible;
                return;
            }

            showStartWindow();
        }

        // ライセンス確認後の画面
        public void showStartWindow()
        {
            // SCV is stored by Init as an int. Values above 1 unlock the menu with the
            // listing-service entry (or, in HPB mode, the keyword change screen); 1 or lower goes
            // straight to URL and keyword input with that entry hidden.
            if((int)System.Windows.Application.Current.Properties["SCV"] > 1) {
                if( hpbAnalyticsFlag ) {
                    DockAnalytics.Visibility = Visibility.Visible;
                    DockSelectMenu.Visibility = Visibility.Hidden;
                    menu_gmb.Visibility = Visibility.Visible;
                    showURLKWDChangeInput();
                } else {
                    showMenuWindow();
                }
            } else {
                showURLKWDInput();
                DockAnalytics.Visibility = Visibility.Visible;
                DockSelectMenu.Visibility = Visibility.Hidden;
                menu_gmb.Visibility = Visibility.Hidden;
            }
        }

        // 終了時
        ~MainWindow()
        {
            // Runs on the finalizer thread when the window is collected. It drops the thumbnail
            // references, deletes tempthumbnail.bmp and the temp folder under installDir, and
            // swallows every exception because an exception escaping a finalizer ends the process.
            try
            {
                if (SeoComposerController.mainView != null && SeoComposerController.mainView.thumb != null)
                {
                    SeoComposerController.mainView.thumb = null;
                    SeoComposerController.mainView.thumbStream = null;
                }                
                if (System.IO.File.Exists(installDir + "tempthumbnail.bmp"))
                {
                    System.IO.File.Delete(installDir + "tempthumbnail.bmp");
                }                
                if (System.IO.Directory.Exists(installDir + "temp"))
                {
                    System.IO.Directory.Delete(installDir + "temp", true);
                }                
            }
            catch (Exception)
            {

            }
        }

        // url・キーワード入力画面
        private void showURLKWDInput()
        {
            // KwdChangeFlg false puts the shared input view in new-entry mode;
            // showURLKWDChangeInput sets it true for editing the current URL and keywords.
            _inputURLKWD.KwdChangeFlg = false;
            _inputURLKWD.Visibility = Visibility.Visible;
        }

        // メニュー画面
        private void showMenuWindow()
        {
            DockAnalytics.Visibility = Visibility.Collapsed;
            menu_gmb.Visibility = Visibility.Visible;
        }

        // url・キーワード変更画面
        private void showURLKWDChangeInput()
        {
            _inputURLKWD.KwdChangeFlg = true;
            _inputURLKWD.Visibility = Visibility.Visible;
        }

        //  一時的にコールバック関数的に使用
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            //  解析画面
            _inputURLKWD.Visibility = Visibility.Visible;
        }

        // 初期化
        private void Init()
        {
            // The hook is subscribed here, before the native handle exists, so
            // CannotChangeWindowSize_SourceInitialized can install WndProc as soon as it does. The
            // working browser starts loading the sign-in chooser right away.
            this.SourceInitialized += new EventHandler(CannotChangeWindowSize_SourceInitialized);
            gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);

            // for GMB reload time
            gmbWebTimer = new System.Windows.Forms.Timer();
            // The timer is created before InitializeTimer, which returns without effect on a null
            // timer and otherwise wires Timer1_Tick and starts the 200 ms poll.
            this.InitializeTimer();
            RegistryKey rkData;
            // On 32-bit Windows the settings key is read directly; on 64-bit the WOW6432Node view
            // is used and, when the browser emulation key exists, the executable's value is
            // written as 11001 only if none is present, so an existing value is left alone.
            if (!Environment.Is64BitOperatingSystem)
            {
                //x86
                rkData = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ValtaFen\\SEOComposer", false);
            }
            else
            { 
                //x64
                rkData = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\ValtaFen\\SEOComposer", false);

                RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", true);
                if (rk != null)
                {
                    if (rk.GetValue("SeoComposer.exe") == null)
                    {
                        rk.SetValue("SeoComposer.exe", 11001); 
                    }
                }
            }

            // Without the settings key the window closes and none of the Properties below are set.
            if (rkData == null)
            {
                this.Close();
            }
            else
            {
                Application.Current.Properties["update"] = (string)rkData.GetValue("update");
                Application.Current.Properties["forceUpdate"] = (string)rkData.GetValue("forceUpdate");
                Application.Current.Properties["skey"] = (string)rkData.GetValue("skey");
                Application.Current.Properties["version"] = (string)rkData.GetValue("version");
                Application.Current.Properties["InstallationDirectory"] = (string)rkData.GetValue("InstallationDirectory");
                // didRegist becomes true only when regist is the integer 1 and the serial key is
                // not the string '0'; checkLicense requires it. The int cast expects regist stored
                // as a DWORD.
                if (rkData.GetValue("regist") != null && (int)rkData.GetValue("regist") == 1 && !Application.Current.Properties["skey"].Equals("0"))
                {
                    didRegist = true;
                }
                installDir = Application.Current.Properties["InstallationDirectory"].ToString();
                // SCV must be stored as a DWORD because it is unboxed to int here and again in
                // showStartWindow; any other stored type throws.
                Application.Current.Properties["SCV"] = (int)rkData.GetValue("SCV");

                //  .NET Framework4.5以下・以上のバージョンを調べる
                try
                {
                    RegistryKey net45Key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full", false);
                    // A Release value below 379893 stores 'false' under DotNet4.5, otherwise
                    // 'true'. A missing key makes net45Key null, the call throws, and the catch
                    // stores 'false'. Only 'true' lets the request loops assign each protocol in
                    // turn.
                    if (Int32.Parse(net45Key.GetValue("Release").ToString()) < 379893)
                    {
                        //  4.5以下
                        Application.Current.Properties["DotNet4.5"] = "false";
                    }
                    else
                    {
                        //  4.5以上
                        Application.Current.Properties["DotNet4.5"] = "true";
                    }
                }
                catch (Exception)
                {
                    //  .NET FRAMEWORK 4.0
                    Application.Current.Properties["DotNet4.5"] = "false";
                }

                goodImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/image/icn_good.png", UriKind.Absolute));
                normalImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/image/icn_normal.png", UriKind.Absolute));
                badImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/image/icn_bad.png", UriKind.Absolute));

                // 標準アイコンを隠す
                button_normal_window.Visibility = Visibility.Hidden;

                // OS情報取得
                OperatingSystem os = Environment.OSVersion;

                // UserAgent情報の読み込み
                String uaInstallDir = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\UA.txt";
                String tmpUa = "";
                // UA.txt is read whole as Shift_JIS, and its content, as read, replaces the
                // built-in agent whenever it is non-empty.
                if (File.Exists(uaInstallDir))
                {
                    // ファイルが存在する場合のみ読み込み
                    System.IO.StreamReader srBasicAuth = new System.IO.StreamReader(uaInstallDir, System.Text.Encoding.GetEncoding("Shift_JIS"));
                    tmpUa = srBasicAuth.ReadToEnd();
                    srBasicAuth.Close();
                }

                // Major version above 6 picks the desktop agent string and 6 or lower picks the
                // legacy one; either default is used only when UA.txt was absent or empty.
                if (os.Version.Major > 6)
                {
                    //  Windows8.1以上
                    if (tmpUa != "")
                    {
                        UserAgent = tmpUa;
                    }
                    else
                    {
                        UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; ServiceUI 11) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/58.0.3029.110 Safari/537.36 Edge/16.16299";
                    }
                }
                else
                {
                    //  WindowsVista/7/8
                    if (tmpUa != "")
                    {
                        UserAgent = tmpUa;
                    }
                    else
                    {
                        UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64; Trident/7.0; Touch; .NET4.0E; .NET4.0C; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; Tablet PC 2.0; rv:11.0) like Gecko";
                    }
                }

                if (UserAgent != "")
                {
                    // The length argument is the character count, which matches the ANSI
                    // marshalling of the string parameter.
                    UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, UserAgent, UserAgent.Length, 0);
                }

                //  GMBの画面読み込み制御
                try
                {
                    // サーバアクセス
                    WebClient wcswitch = new WebClient();
                    // NoCacheNoStore makes every start fetch a fresh copy of the rule list instead
                    // of a cached one.
                    wcswitch.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

                    // The lists are created before the download starts, so a failed request leaves
                    // them empty rather than null.
                    gmbReloadToLeftList = new List<Array>();
                    gmbReloadToLeftList2 = new List<Array>();
                    gmbReloadToRightList = new List<Array>();

                    int userHostLiContentFlg = 0;
                    System.IO.Stream stscontent = wcswitch.OpenRead("http://api.analyzer-service.example/gmb/switch.txt");
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stscontent))
                    {
                        // Each line is comma-split, and each '-' line advances the section
                        // counter: section 1 fills the Left list, section 2 the Left2 list, and
                        // section 0 or 3 and above the Right list. For 'a,b', '-', 'c,d', '-',
                        // 'e,f' the Right list gets [a,b], Left gets [c,d] and Left2 gets [e,f].
                        while (reader.Peek() >= 0)
                        {
                            string line = reader.ReadLine();

                            if (line.Equals("-"))
                            {
                                userHostLiContentFlg++;
                                continue;
                            }

                            Array st = line.Split(',');
                            if (userHostLiContentFlg == 1)
                            {
                                gmbReloadToLeftList.Add(st);
                            }
                            else if (userHostLiContentFlg == 2)
                            {
                                gmbReloadToLeftList2.Add(st);
                            }
                            else
                            {
                                gmbReloadToRightList.Add(st);
                            }
                        }
                    }
                    stscontent.Close();
                }
                catch (Exception exce)
                {
                    // A download or read failure is only logged; lines parsed before it stay in
                    // the lists.
                    System.Console.WriteLine("エラーが発生しました\r\n\r\n" + exce.ToString());
                }
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
        }

        // ライセンスチェック
        public bool checkLicense()
        {
            // The server check runs only when skey exists, is not '0' and didRegist is set;
            // otherwise false is returned and the constructor shows the terms view.
            bool hasSkey = false;
            foreach (string key in Application.Current.Properties.Keys)
            {
                if (key.Equals("skey"))
                {
                    hasSkey = true;
                    break;
                }
            }

            if (!(hasSkey && !Application.Current.Properties["skey"].Equals("0") && didRegist))
            {
                return false;
            }

            string serialKey = Application.Current.Properties["skey"].ToString();
            System.IO.StreamReader sr = null;
            System.IO.Stream st = null;
            String content = "-";

            //  TLS対応処理の追加
            List<SecurityProtocolType> SecurityProtocolTypeList = new List<SecurityProtocolType>();
            // Protocols are tried from newest to oldest, but ServicePointManager.SecurityProtocol
            // is assigned only when DotNet4.5 is 'true'; otherwise each inner pass repeats the
            // same request with the default protocol.
            SecurityProtocolTypeList.Add(SecurityProtocolType.Tls12);
            SecurityProtocolTypeList.Add(SecurityProtocolType.Tls11);
            SecurityProtocolTypeList.Add(SecurityProtocolType.Tls);
            SecurityProtocolTypeList.Add(SecurityProtocolType.Ssl3);

            String warningMsg = "";
            bool isOk = false;

            // ファイルが存在する場合のみ読み込み
            String httpBasicAuth = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\basic.txt";
            // basic.txt holds 'user,password'. Without a comma both parts stay empty and no
            // credentials are attached to the request.
            String[] bdata = { "", "" };
            if (File.Exists(httpBasicAuth))
            {
                System.IO.StreamReader srBasicAuth = new System.IO.StreamReader(httpBasicAuth, System.Text.Encoding.GetEncoding("Shift_JIS"));
                String tmp = srBasicAuth.ReadToEnd();
                if (tmp.Length > 0 && tmp.Contains(','))
                {
                    bdata = tmp.Split(',');
                }
                srBasicAuth.Close();
            }

            // ファイルが存在する場合のみ読み込み
            String proxyData = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\proxy.txt";
            // proxy.txt holds 'address,user,password'. Line breaks and spaces are removed before
            // splitting, so 'host:8080, user, pass' gives ['host:8080', 'user', 'pass']. The proxy
            // is used only when the address is non-empty, and credentials only when both user and
            // password are.
            String[] pdata = { "", "", "" };
            if (File.Exists(proxyData))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(proxyData, System.Text.Encoding.GetEncoding("Shift_JIS"));
                String tmp = reader.ReadToEnd();
                if (tmp.Length > 0 && tmp.Contains(','))
                {
                    pdata = tmp.Replace(Environment.NewLine, "").Replace(" ", "").Split(',');
                }
                reader.Close();
            }

            // Round 0 uses the configured or system proxy and round 1 connects directly, while the
            // inner loop walks the four protocols. The first full response ends both loops, so
            // there are at most eight attempts, each with a 5000 ms timeout.
            for (int i = 0; i < 2 && !isOk; i++)
            {
                int j = 0;
                while (SecurityProtocolTypeList.Count > j && !isOk)
                {
                    try
                    {
                        //  TLS1.2に対応しているマシンならTLS1.2を使うように
                        if (Application.Current.Properties["DotNet4.5"].ToString().Equals("true"))
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolTypeList[j];
                        }

                        string pcid = SeoComposerController.GetPCID();
                        // Expect100Continue false sends the form body at once instead of waiting
                        // for a 100-continue reply first.
                        ServicePointManager.Expect100Continue = false;
                        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://api.analyzer-service.example/serialcode.php");
                        webRequest.Method = "POST";
                        if (i == 0)
                        {
                            if (pdata[0] != "")
                            {
                                System.Net.IWebProxy proxy = new System.Net.WebProxy(pdata[0]);
                                if (pdata[1] != "" && pdata[2] != "") { proxy.Credentials = new System.Net.NetworkCredential(pdata[1], pdata[2]); }
                                webRequest.Proxy = proxy;
                            }
                            else
                            {
                                webRequest.Proxy = WebRequest.GetSystemWebProxy();
                            }
                        }
                        else
                        {
                            webRequest.Proxy = null;
                        }
                        // The proxy of this attempt is published through the static lProxy; in
                        // round 1 it is null.
                        MainWindow.lProxy = webRequest.Proxy;

                        if (bdata[0] != "" && bdata[1] != "") { webRequest.Credentials = new System.Net.NetworkCredential(bdata[0], bdata[1]); }

                        webRequest.UserAgent = UserAgent;
                        webRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                        webRequest.Timeout = 5000;
                        webRequest.ContentType = "application/x-www-form-urlencoded";

                        //POST
                        string postData = "&id=" + pcid + "&serial=" + serialKey + "&start=1";

                        // The body is '&id=' plus the PC identifier, '&serial=' plus the stored
                        // key and '&start=1', written as given.
                        Stream sendStream = webRequest.GetRequestStream();
                        StreamWriter sw = new StreamWriter(sendStream);
                        sw.Write(postData);
                        sw.Close();

                        // GetResponse throws WebException on a timeout or error status, which
                        // records the network message and moves on to the next protocol or round.
                        WebResponse response = webRequest.GetResponse();

                        //ストリームを取得する。
                        st = response.GetResponseStream();
                        sr = new System.IO.StreamReader(st, System.Text.Encoding.GetEncoding("SHIFT-JIS"));
                        content = sr.ReadToEnd();
                        // isOk is set only after the whole body has been read, so a failure while
                        // reading counts as a failed attempt.
                        isOk = true;
                    }
                    catch (System.Net.WebException)
                    {
                        warningMsg = "ネットワーク接続エラー。セキュリティーソフトやネットワーク状況を確認してください。";
                    }
                    catch (Exception)
                    {
                        warningMsg = "システムエラー。お手数ですが弊社までお問い合わせください。";
                    }
                    finally
                    {
                        // sr and st live outside the loop and are not reset, so later passes may
                        // close readers already closed earlier; closing these streams again has no
                        // effect.
                        if (sr != null) sr.Close();
                        if (st != null) st.Close();
                    }
                    j++;
                }
            }

            // After all attempts fail, the last recorded message is shown and the window closes.
            // With a response, only 'true' passes; 'false' shows the invalid-serial message, and
            // any other text, including an empty body, shows the network message.
            if (!isOk)
            {
                System.Windows.MessageBox.Show(warningMsg);
                this.Close();
                return false;
            }
            else if (content.Equals("true"))
            {
                return true;
            }
            else if (content.Equals("-") || !content.Equals("false"))
            {
                System.Windows.MessageBox.Show("ネットワーク接続エラー。セキュリティーソフトやネットワーク状況を確認してください。");
                return false;
            }
            else
            {
                System.Windows.MessageBox.Show("シリアルキー情報[" + Application.Current.Properties["skey"].ToString() + "]が正しくありません。再度設定してください。" + System.Environment.NewLine + "※1つのシリアルに対して1PCのみ動作します。PCを替えて起動する場合にはお問い合わせください。");
                return false;
            }
        }

        // リサイズ時
        private void MainSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Working browser width is window width minus the description pane width minus 8, and
            // its height is window height minus the dock's top margin plus 10: a 1280 by 800
            // window with a 400 wide pane and a 120 top margin gives 872 by 690. The description
            // pane copies the height.
            gmbWebBrowser.Width =  (int)this.Width - (int)gmbDescriptWebBrowser.Width - 8;
            gmbWebBrowser.Height =  (int)this.Height - (int)DockGMBWebBrowser.Margin.Top + 10;
            gmbDescriptWebBrowser.Height = gmbWebBrowser.Height;

            // Once a maximize has been recorded, a window smaller than that size in either
            // dimension shows the maximize button; otherwise both browsers are sized from the
            // recorded values.
            if(maxWindowWidth > 0 && maxWindowHeight > 0)
            {
                if (this.Width < maxWindowWidth || this.Height < maxWindowHeight)
                {
                    // 標準アイコンを隠す
                    button_normal_window.Visibility = Visibility.Hidden;
                    button_max_window.Visibility = Visibility.Visible;
                }
                else
                {
                    gmbWebBrowser.Height = ((int)maxWindowHeight - (int)DockGMBWebBrowser.Margin.Top);
                    gmbDescriptWebBrowser.Height = gmbWebBrowser.Height;
                    gmbWebBrowser.Width = (int)maxWindowWidth - (int)gmbDescriptWebBrowser.Width - 8;
                }
            }
        }

        // 閉じるボタン
        private void ButtonClose(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("SEO Composerを終了してもよろしいでしょうか？", "終了", MessageBoxButton.OKCancel, MessageBoxImage.None).Equals(MessageBoxResult.OK))
            {
                this.Close();
            }
        }

        // 標準ボタン
        private void ButtonNormalWindow(object sender, RoutedEventArgs e)
        { 
            // 標準アイコンを隠す
            this.WindowState = WindowState.Normal;
            button_normal_window.Visibility = Visibility.Hidden;
            button_max_window.Visibility = Visibility.Visible;

            gmbWebBrowser.Width = (int)this.Width - (int)gmbDescriptWebBrowser.Width - 8;
            // Same sizing as MainSizeChanged: width minus the pane and 8, height plus 10 minus the
            // top margin.
            gmbWebBrowser.Height = (int)this.Height + 10 - (int)DockGMBWebBrowser.Margin.Top;
            gmbDescriptWebBrowser.Height = gmbWebBrowser.Height;
        }

        // 最大化ボタン
        private void ButtonMaxWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
            // The size read right after the state change is kept as the maximized size used later
            // by MainSizeChanged and Timer1_Tick.
            maxWindowWidth = this.Width;
            maxWindowHeight = this.Height;
            // 最大化アイコンを隠す
            button_normal_window.Visibility = Visibility.Visible;
            button_max_window.Visibility = Visibility.Hidden;

            gmbWebBrowser.Height = ((int)maxWindowHeight - (int)DockGMBWebBrowser.Margin.Top);
            gmbDescriptWebBrowser.Height = gmbWebBrowser.Height;
            // The maximized width subtracts 14 rather than the 8 used in the normal state.
            gmbWebBrowser.Width =  (int)maxWindowWidth - (int)gmbDescriptWebBrowser.Width - 14;
        }

        // 最小化ボタン
        private void ButtonMinWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
            // 標準アイコンを隠す
            button_normal_window.Visibility = Visibility.Hidden;
            button_max_window.Visibility = Visibility.Visible;
        }

        // 新規解析
        private void ButtonNewAnalyze(object sender, RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Visible;
            DockGMBWebBrowser.Visibility = Visibility.Hidden;

            showURLKWDInput();
        }

        private void ButtonKwdChange(object sender, RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Visible;
            DockGMBWebBrowser.Visibility = Visibility.Hidden;

            // An empty input_url means no analysis target has been entered, so new-entry mode
            // opens; otherwise change mode opens with the current values.
            if(_inputURLKWD.input_url.Equals(""))
            {
                showURLKWDInput();
            }
            else
            {
                showURLKWDChangeInput();
            }
        }

        //  「GMB Account Create」の「Create an account」ボタン押下
        private void ButtonCreateAccount(object sender, RoutedEventArgs e)
        {
            // When this description page loads, gmbDescriptWebBrowser_LoadCompleted sends the
            // working browser to the account creation page, so the sign-in navigation on the next
            // line can be replaced shortly after.
            gmbDescriptWebBrowser.Navigate(URL_ACCOUNT_STRING);
            gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);
        
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Hidden;
            DockGMBWebBrowser.Visibility = Visibility.Visible;
        }

        //  「Google My Business」の「Go to registration page」
        private void ButtonRegistGMB(object sender, RoutedEventArgs e)
        {
            // Same two-pane start as ButtonCreateAccount; when the registration description loads,
            // its handler opens the direct registration page in the working browser.
            gmbDescriptWebBrowser.Navigate(URL_REGIST_STRING);
            gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);

            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Hidden;
            DockGMBWebBrowser.Visibility = Visibility.Visible;
        }

        //  「Google My Business」の「Information editing」
        private void ButtonEditGMB(object sender, RoutedEventArgs e)
        {
            // When the information description loads, its handler opens the locations list unless
            // the working browser already shows the dashboard or the locations page.
            gmbDescriptWebBrowser.Navigate(URL_INFO_STRING);
            gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);

            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Hidden;
            DockGMBWebBrowser.Visibility = Visibility.Visible;
        }

        // 解析画面
        private void ButtonOpenAnalyze(object sender, RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Visible;
            DockGMBWebBrowser.Visibility = Visibility.Hidden;
        }

        // メニュー画面
        private void ButtonOpenMenu(object sender, RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Visible;
            DockAnalytics.Visibility = Visibility.Hidden;
            DockGMBWebBrowser.Visibility = Visibility.Hidden;

            // Returning to the menu also resets both panes to the top description and the service
            // home page.
            gmbDescriptWebBrowser.Navigate(URL_TOP_STRING);
            gmbWebBrowser.Navigate(URL_GMB_STRIING);
        }

        // GMB操作画面
        private void ButtonOpenGMBWebBrowser(object sender, RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Hidden;
            DockGMBWebBrowser.Visibility = Visibility.Visible;

            gmbDescriptWebBrowser.Navigate(URL_TOP_STRING);

            gmbWebBrowser.Navigate(URL_GMB_STRIING);
        }

        //                  レポートエクスポート
        private void btn_exportReport_Click(object sender, RoutedEventArgs e)
        {
            // PDFタイトル取得
            string[] pdfTitle = { "", "" };
            // OverwritePrompt is off because an existing file is confirmed by the custom prompt
            // below, whose Cancel skips the export.
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.OverwritePrompt = false;
            sfd.FileName = "export";
            sfd.FilterIndex = 1;
            sfd.Filter = "PDF(.pdf)|*.pdf";

            bool? result = sfd.ShowDialog();

            if (true == result)
            {
                bool selectOk = true;

                var filePath = sfd.FileName;
                if (System.IO.File.Exists(filePath))
                {
                    // 同名ファイルが存在していたら、上書きするかどうか尋ねる
                    if (System.Windows.MessageBox.Show(string.Format("ファイル名「{0}」は既に存在します。上書きしますか？", filePath), "", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                    {
                        selectOk = true;
                    } else {
                        selectOk = false;
                    }
                }

                if (selectOk)
                {
                    // Export needs a finished analysis; the three step panels are rendered into
                    // the PDF together with two empty title strings.
                    if(SeoComposerAnalyze.Model != null && SeoComposerAnalyze.Model.Result != null) 
                    {
                        //  全体PDFを出力
                        SeoComposerEntity.OutPDFFile(filePath, pdfTitle, Step1AnalyzeStackPanel, Step2AnalyzeStackPanel, Step3AnalyzeStackPanel, null);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("解析を行ってからのみPDFを出力できます。");
                    }
                }
            }
        }

        // update
        private Update checkUpdate()
        {
            // Posts an empty form to the update endpoint, first through the proxy round and then
            // directly, keeping the first response body. A WebException only moves on to the
            // direct round; any other exception ends both rounds through the outer catch, leaving
            // content empty.
            System.IO.Stream st = null;
            System.IO.StreamReader sr = null;
            String content = "";
            try
            {
                // ファイルが存在する場合のみ読み込み
                String httpBasicAuth = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\basic.txt";
                String[] bdata = { "", "" };
                if (File.Exists(httpBasicAuth))
                {
                    String tmp = "";
                    System.IO.StreamReader srBasicAuth = new System.IO.StreamReader(httpBasicAuth, System.Text.Encoding.GetEncoding("Shift_JIS"));
                    tmp = srBasicAuth.ReadToEnd();

                    if (tmp.Length > 0 && tmp.Contains(','))
                    {
                        bdata = tmp.Split(',');
                    }
                    srBasicAuth.Close();
                }

                // ファイルが存在する場合のみ読み込み
                String proxyData = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\proxy.txt";
                String[] pdata = { "", "", "" };
                if (File.Exists(proxyData))
                {
                    String tmp = "";
                    System.IO.StreamReader reader = new System.IO.StreamReader(proxyData, System.Text.Encoding.GetEncoding("Shift_JIS"));
                    tmp = reader.ReadToEnd();
                    if (tmp.Length > 0 && tmp.Contains(','))
                    {
                        pdata = tmp.Replace(Environment.NewLine, "").Replace(" ", "").Split(',');
                    }
                    reader.Close();
                }

                bool isOk = false;
                for (int i = 0; i < 2 && !isOk; i++)
                {
                    //リクエスト
                    ServicePointManager.Expect100Continue = false;
                    WebRequest webRequest = WebRequest.Create("http://api.analyzer-service.example/update.php");
                    webRequest.Method = "POST";

                    if (i == 0)
                    {
                        if (pdata[0] != "")
                        {
                            // リクエストを作成する。
                            System.Net.IWebProxy proxy = new System.Net.WebProxy(pdata[0]);
                            if (pdata[1] != "" && pdata[2] != "") { proxy.Credentials = new System.Net.NetworkCredential(pdata[1], pdata[2]); }
                            webRequest.Proxy = proxy;
                        }
                        else
                        {
                            webRequest.Proxy = WebRequest.GetSystemWebProxy();
                        }
                    }
                    else
                    {
                        webRequest.Proxy = null;
                    }

                    if (bdata[0] != "" && bdata[1] != "") { webRequest.Credentials = new System.Net.NetworkCredential(bdata[0], bdata[1]); }

                    try
                    {
                        webRequest.Timeout = 5000;
                        webRequest.ContentType = "application/x-www-form-urlencoded";

                        string postData = "";

                        Stream sendStream = webRequest.GetRequestStream();
                        StreamWriter sw = new StreamWriter(sendStream);
                        sw.Write(postData);
                        sw.Close();

                        WebResponse res = webRequest.GetResponse();

                        //ストリームを取得する。
                        st = res.GetResponseStream();

                        //オブジェクト
                        sr = new System.IO.StreamReader(st, System.Text.Encoding.GetEncoding("SHIFT-JIS"));

                        //ストリームを出力する。
                        content = sr.ReadToEnd();
                        isOk = true;
                    }
                    catch (System.Net.WebException e)
                    {
                        System.Console.WriteLine(e.Message);
                    }
                }
            }
            catch (Exception e1)
            {
                System.Console.WriteLine(e1.Message);
            }
            finally
            {
                if (sr != null) sr.Close();
                if (st != null) st.Close();
            }

            try
            {
                //Json で受け取ったデータをデシリアライズ
                System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(UpdateData));
                //ストリームに変換する
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(content);
                System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);

                UpdateData obj = (UpdateData)ds.ReadObject(stream);

                // Server and local values are each six slash-separated integers read as year,
                // month, day, hour, minute and second; fewer parts, a non-number or an
                // out-of-range part throws into the Error result.
                String[] obj_forceUpdate = obj.forceUpdate.Split('/');
                String[] obj_update = obj.update.Split('/');

                String[] cur_forceUpdate = ((String)Application.Current.Properties["forceUpdate"]).Split('/');
                String[] cur_update = ((String)Application.Current.Properties["update"]).Split('/');

                // 更新データ年月日チェック
                DateTime obj_date_1 = new DateTime(Convert.ToInt32(obj_forceUpdate[0]), Convert.ToInt32(obj_forceUpdate[1]), Convert.ToInt32(obj_forceUpdate[2]), Convert.ToInt32(obj_forceUpdate[3]), Convert.ToInt32(obj_forceUpdate[4]), Convert.ToInt32(obj_forceUpdate[5]));
                DateTime obj_date_2 = new DateTime(Convert.ToInt32(obj_update[0]), Convert.ToInt32(obj_update[1]), Convert.ToInt32(obj_update[2]), Convert.ToInt32(obj_update[3]), Convert.ToInt32(obj_update[4]), Convert.ToInt32(obj_update[5]));

                // 現在のバージョン年月日チェック
                DateTime cur_date_1 = new DateTime(Convert.ToInt32(cur_forceUpdate[0]), Convert.ToInt32(cur_forceUpdate[1]), Convert.ToInt32(cur_forceUpdate[2]), Convert.ToInt32(cur_forceUpdate[3]), Convert.ToInt32(cur_forceUpdate[4]), Convert.ToInt32(cur_forceUpdate[5]));
                DateTime cur_date_2 = new DateTime(Convert.ToInt32(cur_update[0]), Convert.ToInt32(cur_update[1]), Convert.ToInt32(cur_update[2]), Convert.ToInt32(cur_update[3]), Convert.ToInt32(cur_update[4]), Convert.ToInt32(cur_update[5]));

                // A newer server forceUpdate stamp than the local one is checked first and returns
                // Force; otherwise a newer update stamp returns Update; equal or older stamps fall
                // through to None.
                if (cur_date_1.CompareTo(obj_date_1) < 0)
                {
                    // 強制アップデート
                    return Update.Force;
                }
                else if (cur_date_2.CompareTo(obj_date_2) < 0)
                {
                    // 通常アップデート
                    return Update.Update;
                }
            }
            catch (Exception)
            {
                System.Console.WriteLine("Update parse error");
                return Update.Error;
            }

            // エラー無し/アップデート無し
            return Update.None;
        }

        //ＵＩスレッドの処理を待つ
        private void DoEvents()
        {
            //新しいフレームを作る
            System.Windows.Threading.DispatcherFrame frame =
                new System.Windows.Threading.DispatcherFrame();
            //Dispatcher.CurrentDispatcher.BeginInvokeで優先度Backgroundで
            //フレームに処理を戻すことを指示する
            System.Windows.Threading.DispatcherOperationCallback exitFrameCallback = new System.Windows.Threading.DispatcherOperationCallback(
                delegate(object obj)
                {
                    ((System.Windows.Threading.DispatcherFrame)obj).Continue = false;
                    return false;
                });
            // The callback, queued at Background priority, runs only after higher-priority work
            // such as input and rendering has been processed, and it ends the nested frame pushed
            // below, so PushFrame returns once the queue has drained to that level.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                exitFrameCallback, frame);
            //フレームの処理を開始する
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        private void AdvicePanel_Loaded(object sender, RoutedEventArgs e)
        {

        }

        // サムネイル用の非表示ブラウザで解析対象ページを開く
        private void settingWebBrowser()
        {
            string url = SeoComposerAnalyze.Model.URL;
            if (url.IndexOf("http") != 0) { url = "http://" + url; }

            // Each analysis disposes the previous hidden browser before creating a new 1300 by 720
            // one with script errors suppressed.
            if (hiddenBrowser != null)
            {
                hiddenBrowser.Dispose();
            }
            hiddenBrowser = new System.Windows.Forms.WebBrowser();
            hiddenBrowser.Width = 1300;
            hiddenBrowser.Height = 720;
            hiddenBrowser.ScriptErrorsSuppressed = true;
            hiddenBrowser.Visible = false;
            // Navigate returns before the page loads, so subscribing to DocumentCompleted
            // afterwards still catches the event raised later on the UI thread; a fresh
            // MemoryStream receives the capture.
            hiddenBrowser.Navigate(url, false);

            thumbStream = new System.IO.MemoryStream();
            hiddenBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(hiddenBrowser_DocumentCompleted);
        }

        // 読み込み完了時にサムネイルを生成
        private void hiddenBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                System.Windows.Forms.WebBrowser browser = (System.Windows.Forms.WebBrowser)sender;
                browser.ScriptErrorsSuppressed = true;

                // The capture width is the page's scroll width, falling back to 1300 when that is
                // zero or negative; the height is fixed at 720, so only the top of the page is
                // captured.
                int width = browser.Document.Body.ScrollRectangle.Width;
                if (width <= 0)
                {
                    width = 1300;
                }
                int height = 720;

                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
                browser.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, width, height));
                // The bitmap is written into thumbStream and rewound so BitmapFrame reads it from
                // the start; OnLoad caching decodes it immediately.
                bitmap.Save(thumbStream, System.Drawing.Imaging.ImageFormat.Bmp);
                bitmap.Dispose();
                thumbStream.Seek(0, System.IO.SeekOrigin.Begin);

                thumb.Source = System.Windows.Media.Imaging.BitmapFrame.Create(thumbStream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The main view is re-enabled in every outcome, including capture failures, which
                // are ignored.
                SeoComposerController.mainView.IsEnabled = true;
            }
        }

        public void drawFormBitmap(object sender, System.EventArgs e)
        {
            try
            {
                // A failing first capture is retried into thumbnail2.bmp; an exception from that
                // second call leaves the handler.
                this.SaveAsBitmap(webf, "thumbnail1.bmp");
            }
            catch (Exception)
            {
                this.SaveAsBitmap(webf, "thumbnail2.bmp");
            }
        }

        public void SaveAsBitmap(System.Windows.Forms.Control control, string fileName)
        {
            System.Drawing.Graphics cg = control.CreateGraphics();
            // The control is captured at its current on-screen size before scaling.
            System.Drawing.Bitmap tmpImg = new System.Drawing.Bitmap(control.Width, control.Height);
            control.DrawToBitmap(tmpImg, new System.Drawing.Rectangle(0, 0, control.Width, control.Height));

            //キャプチャ画像を幅1300に合わせて縮小する
            int thumbWidth = 1300;
            // The capture is scaled to 1300 pixels wide keeping its aspect ratio: a 1000 by 600
            // control gives 600 × 1.3 = 780 pixels high.
            int thumbHeight = (int)(tmpImg.Height * ((double)thumbWidth / (double)tmpImg.Width));

            // リサイズした画像を格納するBitmapオブジェクト
            System.Drawing.Bitmap resizeImage = new System.Drawing.Bitmap(thumbWidth, thumbHeight);

            // 画像のリサイズ
            System.Drawing.Graphics gra = System.Drawing.Graphics.FromImage(resizeImage);
            // High-quality bicubic interpolation is used for the scale; the graphics objects and
            // the full-size capture are released before the scaled image is saved.
            gra.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gra.DrawImage(tmpImg, 0, 0, thumbWidth, thumbHeight);
            // Graphicsオブジェクトのリソースを解放
            gra.Dispose();
            cg.Dispose();
            tmpImg.Dispose();

            try
            {
                // The scaled image is saved into installDir and shown through a BitmapImage that
                // points at the saved file; any failure is rethrown to the caller.
                resizeImage.Save(installDir + fileName);
                resizeImage.Dispose();

                System.Windows.Media.Imaging.BitmapImage src = new System.Windows.Media.Imaging.BitmapImage();
                src.BeginInit();

                string imgSourcePath = installDir + fileName;
                src.UriSource = new Uri(imgSourcePath, UriKind.RelativeOrAbsolute);

                src.EndInit();
                thumb.Source = src;
                thumb.UpdateLayout();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Set by Init from the registry; checkLicense does not contact the server while it is
        /// false.
        /// </summary>
        public static bool didRegist = false;

        // 解析結果の表示
        public void UpdateStackPanel(SeoComposerModel model)
        {
            // The thumbnail load starts first and proceeds asynchronously while the panels are
            // rebuilt; the three step containers are cleared so results do not accumulate across
            // analyses.
            settingWebBrowser();

            Step1AnalyzeStackPanel.Children.Clear();
            Step2AnalyzeStackPanel.Children.Clear();
            Step3AnalyzeStackPanel.Children.Clear();

            InputURL.TextWrapping = TextWrapping.Wrap;
            InputURL.Text = model.URL;
            InputKeyword.TextWrapping = TextWrapping.Wrap;

            string keywords = "";
            // Keywords are joined with a space after each one, so ['a','b'] shows as 'a b '.
            foreach (string keyword in model.Keywords)
            {
                keywords = keywords + keyword + " ";
            }
            InputKeyword.Text = keywords;

            StackPanel step1Panel = new StackPanel();
            step1Panel.Orientation = Orientation.Vertical;
            StackPanel step2Panel = new StackPanel();
            step2Panel.Orientation = Orientation.Vertical;
            StackPanel step3Panel = new StackPanel();
            step3Panel.Orientation = Orientation.Vertical;

            int step1Best = 0;
            int step1Count = 0;
            int step2Best = 0;
            int step2Count = 0;
            int step3Best = 0;
            int step3Count = 0;

            foreach (AnalyzeMessages result in model.Result)
            {
                int bestCount = 0;
                int messageCount = 0;
                // 242 gives the light grey behind each category's detail row.
                byte gray = 242;
                AdvicePanel advicePanel = new AdvicePanel();
                string detail = "";
                string charCount = "";

                // The detail text and optional character count depend on the category; Social and
                // Other leave both empty, so no detail row is added for them.
                switch (result.Index)
                {
                    case Index.Title:
                        detail = model.Title;
                        if (detail == null) { detail = ""; }
                        // The count is the title length in UTF-16 characters, so a 30 character
                        // title shows '(30文字)'; a null title counts as empty and shows '(0文字)'.
                        charCount = string.Format("({0}文字)", detail.Length);
                        break;

                    case Index.Meta:
                        detail = model.MetaDescription;
                        if (detail == null) { detail = ""; }
                        charCount = string.Format("({0}文字)", detail.Length);
                        break;

                    case Index.Heading:
                        // Headings are numbered per level and joined by new lines: H1 list
                        // ['A','B'] and H2 list ['C'] give three lines, H1 numbers 1 and 2
                        // followed by H2 number 1.
                        int h1Number = 1;
                        int h2Number = 1;
                        foreach (string heading in model.Heading1List)
                        {
                            if (!detail.Equals("")) { detail += System.Environment.NewLine; }
                            detail = string.Format("{0}見出し(H1:{1}番目):{2}", detail, h1Number++, heading);
                        }
                        foreach (string heading in model.Heading2List)
                        {
                            if (!detail.Equals("")) { detail += System.Environment.NewLine; }
                            detail = string.Format("{0}見出し(H2:{1}番目):{2}", detail, h2Number++, heading);
                        }
                        break;

                    case Index.Body:
                        detail = "(省略しています)";
                        if (model.MainBody != null)
                        {
                            // The body text itself is not shown; the count comes from
                            // MainCharacterNum and appears only when MainBody is set.
                            charCount = string.Format("({0}文字)", model.MainCharacterNum);
                        }
                        break;

                    case Index.Link:
                        detail = string.Format("内部リンク{0}件設定済" + System.Environment.NewLine + "外部リンク{1}件設定済", model.LinkInList.Count(), model.LinkOutList.Count());
                        break;

                    case Index.Social:
                        break;

                    case Index.Image:
                        string[] urlParts = model.URL.Replace("\\", "/").Split('/');
                        // The first line states the image total and how many images have alt text.
                        detail = string.Format("画像{1}件中、alt属性は{2}件設定済", urlParts[urlParts.Length - 1], model.MainImageNum, model.MainImageAltNum);
                        int rowCount = 0;
                        if (model.MainImageRowData != null)
                        {
                            foreach (string[] row in model.MainImageRowData)
                            {
                                // At most five missing-alt rows are listed, each as its line
                                // number and image file name (the last '/' segment of row[1]).
                                // With eight rows, five lines are followed by one saying three
                                // more are unset; exactly five rows list all five with no extra
                                // line.
                                if (rowCount >= 5 && model.MainImageRowData.Count > 5)
                                {
                                    detail += string.Format("{0}その他、{1}件未設定", System.Environment.NewLine, model.MainImageRowData.Count - 5);
                                    break;
                                }
                                string[] imageParts = row[1].Split('/');
                                detail += string.Format("{0}○{1}行目 画像[{2}]にalt属性が未設定です。", System.Environment.NewLine, row[0], imageParts[imageParts.Length - 1]);
                                rowCount++;
                            }
                        }
                        break;

                    case Index.SearchEngine:
                        // Search-engine and index categories show the model's ready-made titles as
                        // they are.
                        detail = model.ExistsRobotTxtTitle;
                        break;

                    case Index.IndexNum:
                        detail = model.IndexNumTitle;
                        break;

                    case Index.Other:
                        break;
                }

                advicePanel.CategoryTextBlock.Text = result.Title;
                advicePanel.TitleTextBoxStackPanel.Orientation = Orientation.Horizontal;
                advicePanel.TitleTextBoxStackPanel.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(gray, gray, gray));
                advicePanel.TitleTextBoxStackPanel.Margin = new Thickness(10, 10, 10, 10);

                // A detail row is added only when there is detail text or a count; the count block
                // sits to the right of the detail text.
                if (!detail.Equals("") || !charCount.Equals(""))
                {
                    TextBlock detailText = new TextBlock();
                    detailText.FontSize = 15;
                    detailText.MaxWidth = 550;
                    detailText.TextWrapping = TextWrapping.Wrap;
                    detailText.Margin = new Thickness(10, 5, 5, 5);
                    detailText.VerticalAlignment = VerticalAlignment.Center;
                    detailText.HorizontalAlignment = HorizontalAlignment.Left;
                    detailText.Text = detail;
                    advicePanel.TitleTextBoxStackPanel.Children.Add(detailText);

                    if (!charCount.Equals(""))
                    {
                        TextBlock countText = new TextBlock();
                        countText.FontSize = 12;
                        countText.TextWrapping = TextWrapping.Wrap;
                        countText.Margin = new Thickness(0, 8, 0, 5);
                        countText.VerticalAlignment = VerticalAlignment.Center;
                        countText.Text = charCount;
                        countText.HorizontalAlignment = HorizontalAlignment.Left;
                        advicePanel.TitleTextBoxStackPanel.Children.Add(countText);
                    }
                }

                advicePanel.adviceURL = result.FixURL;
                advicePanel.FixPointTextBox.Text = result.FixPoint;
                advicePanel.FixPointTextBox.Margin = new Thickness(0, 0, 10, 0);

                foreach (Message message in result.Messages)
                {
                    StackPanel messagePanel = new StackPanel();
                    messagePanel.VerticalAlignment = VerticalAlignment.Stretch;
                    messagePanel.Orientation = Orientation.Horizontal;
                    messagePanel.Margin = new Thickness(0, 0, 0, 5);

                    System.Windows.Controls.Image levelImage = new System.Windows.Controls.Image();
                    levelImage.Height = 20;
                    levelImage.Width = 20;
                    levelImage.Margin = new Thickness(0, 0, 8, 0);

                    // Every message counts toward its step total and only Best adds to the best
                    // count; any level other than Best or Better shows the bad icon with bold red
                    // text.
                    messageCount++;
                    bool isBad = false;
                    if (message.ALevel == Level.Best)
                    {
                        levelImage.Source = goodImage;
                        bestCount++;
                    }
                    else if (message.ALevel == Level.Better)
                    {
                        levelImage.Source = normalImage;
                    }
                    else
                    {
                        levelImage.Source = badImage;
                        isBad = true;
                    }
                    messagePanel.Children.Add(levelImage);

                    TextBlock messageText = new TextBlock();
                    messageText.FontSize = 13;
                    messageText.Text = message.AMessage;
                    if (isBad)
                    {
                        messageText.FontWeight = FontWeights.Bold;
                        messageText.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                    }
                    messagePanel.Children.Add(messageText);

                    advicePanel.AMessageStackPanel.Children.Add(messagePanel);
                }

                // Results not in Step1 or Step2 are counted and placed under step 3, and each
                // step's panels take the background of that step's category border.
                if (result.Step == Step.Step1)
                {
                    step1Count += messageCount;
                    step1Best += bestCount;
                    advicePanel.CategoryStackPanel.Background = CategoryBorder1.Background;
                    step1Panel.Children.Add(advicePanel);
                }
                else if (result.Step == Step.Step2)
                {
                    step2Count += messageCount;
                    step2Best += bestCount;
                    advicePanel.CategoryStackPanel.Background = CategoryBorder2.Background;
                    step2Panel.Children.Add(advicePanel);
                }
                else
                {
                    step3Count += messageCount;
                    step3Best += bestCount;
                    advicePanel.CategoryStackPanel.Background = CategoryBorder3.Background;
                    step3Panel.Children.Add(advicePanel);
                }

                // The verdict is rewritten after every result from the running totals, so only the
                // state after the last one remains: step 1 best of 7 or fewer gives the step 1
                // warning, else step 2 best of 3 or fewer gives the keep-going message, else the
                // optimised message. With no results it is left unchanged.
                if (step1Best <= 7)
                {
                    _AnalyzeResult.Text = "STEP1の対策が不十分です。ウェブサイトに継続的な集客を行うためにも、まずSTEP1の項目をすべて対策してください。";
                }
                else if (step2Best <= 3)
                {
                    _AnalyzeResult.Text = "基本的な対策は行われていますので、STEP2およびSTEP3を時間はかかりますが継続的に対策していきましょう。";
                }
                else
                {
                    _AnalyzeResult.Text = "このページはSEOの最適化が行われています。残りの項目を対策するほかに、別のページに対して対策を進めてください。";
                }
            }

            // Totals show best against all messages: steps scoring 8/10, 3/5 and 1/4 give a score
            // of 12 out of 19.
            totalMax.Text = string.Format("{0}", step1Count + step2Count + step3Count);
            totalScore.Text = string.Format("{0}", step1Best + step2Best + step3Best);
            step1Score.Text = string.Format("Step1 {0}/{1} 対策済", step1Best, step1Count);
            step2Score.Text = string.Format("Step2 {0}/{1} 対策済", step2Best, step2Count);
            step3Score.Text = string.Format("Step3 {0}/{1} 対策済", step3Best, step3Count);

            Step1AnalyzeStackPanel.Children.Add(step1Panel);
            Step2AnalyzeStackPanel.Children.Add(step2Panel);
            Step3AnalyzeStackPanel.Children.Add(step3Panel);

            // 円グラフ
            System.IO.MemoryStream graphStream = new System.IO.MemoryStream(Utility.geCircleGraphImage(step1Best, step1Count, step2Best, step2Count, step3Best, step3Count));
            System.Windows.Media.Imaging.BitmapImage graphImage = new System.Windows.Media.Imaging.BitmapImage();
            graphImage.BeginInit();
            graphImage.StreamSource = graphStream;
            graphImage.EndInit();
            circleGraph.Source = graphImage;
        }

        // ヘルプ
        private void Button_Click_Help(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.analyzer-service.example/help-guide/");
        }

        // 利用規約
        private void Button_Click_Resist(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor-corp.example/entry/kiyaku.php");
        }

        private void Button_Click_EditGMB(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.analyzer-service.example/help-guide/");
        }

        private void Button_Click_HelpGMB(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.analyzer-service.example/help-guide/");
        }

        // 製品について
        private void Button_Click_Version(object sender, RoutedEventArgs e)
        {
            // The version comes from the registry value copied into Properties by Init.
            System.Windows.MessageBox.Show(string.Format("SEO Composer : version {0}{1}{1}{2}", Application.Current.Properties["version"], System.Environment.NewLine, "Copyright 2015 ValtaFen Inc. All Rights Reserved."), "製品について", MessageBoxButton.OK);
        }

        private string getReplaceHTML()
        {
            string html = "";
            return html;
        }

        public System.Uri orgImage
        {
            get;
            set;
        }
        
#region Event
        // GMB「ステップ１」ボタン
        private void btn_opengmbbrowser_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Hidden;
            DockGMBWebBrowser.Visibility = Visibility.Visible;

            gmbDescriptWebBrowser.Navigate(URL_TOP_STRING);
            gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);
        }

        //  判定分析ボタン押下（分析画面表示）
        private void btn_analyze1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DockSelectMenu.Visibility = Visibility.Hidden;
            DockAnalytics.Visibility = Visibility.Visible;
            DockGMBWebBrowser.Visibility = Visibility.Hidden;

            showURLKWDInput();
        }

        //  更新ボタン
        private void refleshButton_Click(object sender, RoutedEventArgs e)
        {
            // ブラウザの再読み込み
            this.gmbWebBrowser.Refresh();
        }
#endregion

        /// <summary>
        /// descriptURLの変更
        /// </summary>
        private void gmbDescriptWebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Stores the pane's address for the timer's dashboard rule, then reacts to fixed
            // pages. The 90 redirect pages map back: account restarts the account page, regist
            // restarts registration in both panes, top shows the menu. The 00 pages drive the
            // working browser: information opens locations unless the dashboard or locations is
            // loaded, account opens account creation, regist opens direct registration.
            loadingDescriptWebURL = e.Uri.ToString();

            // ブラウザのリロード
            switch (loadingDescriptWebURL)
            {
                case URL_ACCOUNT_REDIRECT_STRING:
#region   リダイレクト 「GMB Account Create」起動時
                    gmbDescriptWebBrowser.Navigate(URL_ACCOUNT_STRING);
#endregion
                break;
                    
                case URL_REGIST_REDIRECT_STRING:
#region   リダイレクト 「Google My Business」起動時
                    gmbDescriptWebBrowser.Navigate(URL_REGIST_STRING);
                    gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);
#endregion
                break;
                    
                case URL_TOP_REDIRECT_STRING:
#region   リダイレクト 「Home」ボタン押下
                    DockSelectMenu.Visibility = Visibility.Visible;
                    DockAnalytics.Visibility = Visibility.Hidden;
                    DockGMBWebBrowser.Visibility = Visibility.Hidden;
#endregion
                break;
                    
                case URL_INFO_STRING:
#region   情報編集 起動時
                    if (loadingWebURL.Contains(URL_GOOGLE_DASHBOARD_STRING) || loadingWebURL.Contains(URL_GOOGLE_LOCATIONS_STRING)) {
                        // nothing to do
                    } else {
                        // 場所一覧ページへ
                        gmbWebBrowser.Navigate(URL_GOOGLE_LOCATIONS_STRING);
                    }
#endregion
                break;

                case URL_ACCOUNT_STRING:
#region  アカウント作成
                    gmbWebBrowser.Navigate(URL_GOOGLE_DIRECT_CREATE_ACCOUNT_STRING);
#endregion
                break;

                case URL_REGIST_STRING:
#region   登録
                    gmbWebBrowser.Navigate(URL_GOOGLE_DIRECT_REGIST_STRING);
#endregion
                break;

                default:
                break;
            }


            // After the fixed cases, the first Right rule whose key equals the full address sends
            // the working browser to its target, so a fixed case and a rule can both fire on one
            // load.
            if(gmbReloadToRightList != null)
            {
                foreach (String[] tmpContent in gmbReloadToRightList)
                {
                    if (e.Uri.ToString().Equals(tmpContent[0]))
                    {
                        gmbWebBrowser.Navigate(tmpContent[1]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// WebURLの変更
        /// </summary>
        private void gmbWebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // UA情報の取得・初期値の格納
            System.OperatingSystem os = System.Environment.OSVersion;
            // loadingWebURL is refreshed first so gmbDescriptWebBrowser_LoadCompleted sees the
            // latest working page.
            loadingWebURL = e.Uri.ToString();
            gmbRegistURLFlg = false;

            // On OS major version 6 or lower every load resets the session user agent to the
            // legacy string, and sign-in redirect pages switch it to the desktop string further
            // down.
            if (os.Version.Major <= 6)
            {
                UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64; Trident/7.0; Touch; .NET4.0E; .NET4.0C; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; Tablet PC 2.0; rv:11.0) (KHTML, like Gecko) AppleWebKit/537.36 Chrome/58.0.3029.110 Safari/537.36 Edge/16.16299";
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, UserAgent, UserAgent.Length, 0);
            }

            //  404・自動リダイレクト系はログイン画面へ戻す
            if (e.Uri.ToString().Contains(URL_GOOGLE_SUPPORT_STRING) || e.Uri.ToString().Equals("about:blank"))
            {
                // Support pages and about:blank send the working browser back to the sign-in
                // chooser.
                gmbWebBrowser.Navigate(URL_GOOGLE_ACCOUNT_STRING);
            }
            else
            {
                // 操作ブラウザを表示
                gmbWebBrowser.Visible = true;

                //  ログイン・ログイン転送時にはUAを変更させる
                if (e.Uri.ToString().Contains(URL_GOOGLE_ACCOUNT_REDIRECT_STRING))
                {
                    gmbWebBrowser.Visible = true;
                    if (os.Version.Major <= 6)
                    {
                        UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; ServiceUI 11) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/58.0.3029.110 Safari/537.36 Edge/16.16299";
                        UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, UserAgent, UserAgent.Length, 0);
                        System.Windows.Controls.WebBrowser webBrowser3 = new System.Windows.Controls.WebBrowser();
                    }
                }
                else
                {
                    if (e.Uri.ToString().Equals(URL_GOOGLE_LOCATIONS_STRING))
                    {
                        //  場所一覧の場合
                    }
                    else
                    {
                        // ダッシュボードページへ
                        if (e.Uri.ToString().Contains(URL_GOOGLE_DASHBOARD_STRING))
                        {
                            // A dashboard load shows the information redirect page on the left and
                            // saves the address and its location number in settings: the dashboard
                            // prefix plus '/123?hl=ja' leaves '123'.
                            gmbDescriptWebBrowser.Navigate(URL_INFO_REDIRECT_STRING);

                            SeoComposer.Properties.Settings.Default.locationUrl = e.Uri.ToString();
                            SeoComposer.Properties.Settings.Default.locationNumber = e.Uri.ToString().Replace(URL_GOOGLE_DASHBOARD_STRING + "/", "").Replace("?hl=ja", "").Replace("?hl=en", "");
                        }
                        else if (e.Uri.ToString().Equals(URL_GOOGLE_DIRECT_REGIST_STRING))
                        {
                            //  初回登録の場合のみURLを表示させる
                            gmbRegistURLFlg = true;
                        }
                    }
                }
            }

            // The first Left rule whose key equals the loaded address sends the description pane
            // to its target; this runs on every load, including those already handled above.
            if (gmbReloadToLeftList != null)
            {
                foreach (String[] tmpContent in gmbReloadToLeftList)
                {
                    if (e.Uri.ToString().Equals(tmpContent[0]))
                    {
                        gmbDescriptWebBrowser.Navigate(tmpContent[1]); 
                        break;
                    }
                }
            }
        }

        // 基本画面
        private void gotoMainButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets both panes to the service home page and the top description.
            gmbWebBrowser.Navigate(URL_GMB_STRIING);
            gmbDescriptWebBrowser.Navigate(URL_TOP_STRING);
        }

        private void DockGMBWebBrowser_Loaded(object sender, RoutedEventArgs e)
        {
        }

        // 書き換え用HTMLコード取得
        private string requestReplaceHtml(string htmlCode, string url, string target) { 
            // Posts url, htmlCode and target as form fields to the replace endpoint using the same
            // proxy rounds, protocol loop and basic credentials as checkLicense, and returns the
            // first response body read as Shift_JIS.
            System.IO.StreamReader sr = null;
            System.IO.Stream st = null;
            String content = "";

            //  TLS対応処理の追加
            List<SecurityProtocolType> SecurityProtocolTypeList = new List<SecurityProtocolType>();
            SecurityProtocolTypeList.Add(SecurityProtocolType.Tls12);
            SecurityProtocolTypeList.Add(SecurityProtocolType.Tls11);
            SecurityProtocolTypeList.Add(SecurityProtocolType.Tls);
            SecurityProtocolTypeList.Add(SecurityProtocolType.Ssl3);

            // ファイルが存在する場合のみ読み込み
            String httpBasicAuth = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\basic.txt";
            String[] bdata = { "", "" };
            if (File.Exists(httpBasicAuth))
            {
                String tmp = "";
                System.IO.StreamReader srBasicAuth = new System.IO.StreamReader(httpBasicAuth, System.Text.Encoding.GetEncoding("Shift_JIS"));
                tmp = srBasicAuth.ReadToEnd();

                if (tmp.Length > 0 && tmp.Contains(','))
                {
                    bdata = tmp.Split(',');
                }
                srBasicAuth.Close();
            }

            // ファイルが存在する場合のみ読み込み
            String proxyData = "C:\\Program Files (x86)\\ValtaFen Inc\\SEO Composer\\proxy.txt";
            String[] pdata = { "", "", "" };
            if (File.Exists(proxyData))
            {
                String tmp = "";
                System.IO.StreamReader reader = new System.IO.StreamReader(proxyData, System.Text.Encoding.GetEncoding("Shift_JIS"));
                tmp = reader.ReadToEnd();
                if (tmp.Length > 0 && tmp.Contains(','))
                {
                    pdata = tmp.Replace(Environment.NewLine, "").Replace(" ", "").Split(',');
                }
                reader.Close();
            }

            bool isOk = false;
            String warningMsg = "";
            for (int i = 0; i < 2 && !isOk; i++)
            {
                int j = 0;
                while (SecurityProtocolTypeList.Count > j && !isOk)
                {
                    try
                    {
                        //  TLS1.2に対応しているマシンならTLS1.2を使うように
                        if (Application.Current.Properties["DotNet4.5"].ToString().Equals("true"))
                        {
                            ServicePointManager.SecurityProtocol = SecurityProtocolTypeList[j];
                        }

                        ServicePointManager.Expect100Continue = false;
                        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://api.analyzer-service.example/replaceHtml.php");

                        webRequest.Method = "POST";
                        if (i == 0)
                        {
                            if (pdata[0] != "")
                            {
                                // リクエストを作成する。
                                System.Net.IWebProxy proxy = new System.Net.WebProxy(pdata[0]);
                                if (pdata[1] != "" && pdata[2] != "") { proxy.Credentials = new System.Net.NetworkCredential(pdata[1], pdata[2]); }
                                webRequest.Proxy = proxy;
                            }
                            else
                            {
                                webRequest.Proxy = WebRequest.GetSystemWebProxy();
                            }
                        }
                        else
                        {
                            webRequest.Proxy = null;
                        }
                        MainWindow.lProxy = webRequest.Proxy;

                        if (bdata[0] != "" && bdata[1] != "") { webRequest.Credentials = new System.Net.NetworkCredential(bdata[0], bdata[1]); }

                        webRequest.UserAgent = UserAgent;
                        webRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                        webRequest.Timeout = 5000;
                        webRequest.ContentType = "application/x-www-form-urlencoded";

                        //POST
                        string postData = "&url=" + url + "&htmlcode=" + htmlCode + "&target=" + target;

                        Stream sendStream = webRequest.GetRequestStream();
                        StreamWriter sw = new StreamWriter(sendStream);
                        sw.Write(postData);
                        sw.Close();

                        WebResponse response = webRequest.GetResponse();

                        //ストリームを取得する。
                        st = response.GetResponseStream();

                        //オブジェクト
                        sr = new System.IO.StreamReader(st, System.Text.Encoding.GetEncoding("SHIFT-JIS"));

                        //ストリームを出力する。
                        content = sr.ReadToEnd();
                        isOk = true;
                    }
                    catch (System.Net.WebException e)
                    {
                        // The failure messages carry the exception message and stack trace for
                        // display.
                        warningMsg = "ネットワーク接続エラー。ネットワーク状況を確認してください。ERROR[" + e.Message + "] TRACE[" + e.StackTrace + "]";
                    }
                    catch (Exception e)
                    {
                        warningMsg = "システムエラー。お手数ですが弊社までお問い合わせください。ERROR[" + e.Message + "] TRACE[" + e.StackTrace + "]";
                    }
                    finally
                    {
                        if (sr != null) sr.Close();
                        if (st != null) st.Close();
                    }
                    j++;
                }
            }

            // When every attempt fails, the last message is shown, the window closes and an empty
            // string is returned.
            if (!isOk)
            {
                System.Windows.MessageBox.Show(warningMsg);
                this.Close();
                return "";
            }
            return content;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
        }
        
        // GMB画面読み込み完了時
        private void gmbWebBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Runs for each completed document of the working browser; a page without a body is
            // skipped.
            var document = gmbWebBrowser.Document;
            if (document == null || document.Body == null)
            {
                return;
            }
            // The body text is stored before the next timer tick, so Timer1_Tick does not treat
            // this freshly loaded content as a change.
            gmbLoadingString = document.Body.OuterText;
            this.addButtonEventList();

            // Every element whose whole inner text equals the label gets a blue double border;
            // because document.All lists ancestors too, any wrapper whose text is exactly that
            // label is bordered as well.
            for (int i = 0; i < document.All.Count; i++)
            {
                String tmp = document.All[i].InnerText;
                if (tmp != null && tmp.Equals("ビジネス情報を管理"))
                {
                    document.All[i].SetAttribute("style", "border: double 10px #0000ff;");
                }
            }
            // UA情報の取得・初期値の格納
            System.OperatingSystem os = System.Environment.OSVersion;
            // From here the handler follows gmbWebBrowser_LoadCompleted, except that support pages
            // and about:blank are ignored instead of redirected, sign-in pages return early, and
            // no Left rule is applied.
            loadingWebURL = e.Url.ToString();
            gmbRegistURLFlg = false;

            if (os.Version.Major <= 6)
            {
                UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64; Trident/7.0; Touch; .NET4.0E; .NET4.0C; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; Tablet PC 2.0; rv:11.0) (KHTML, like Gecko) AppleWebKit/537.36 Chrome/58.0.3029.110 Safari/537.36 Edge/16.16299";
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, UserAgent, UserAgent.Length, 0);
            }

            //  404・自動リダイレクト系は無視
            if (loadingWebURL.Contains(URL_GOOGLE_SUPPORT_STRING) || loadingWebURL.Equals("about:blank"))
            {
                return;
            }

            // 操作ブラウザを表示
            gmbWebBrowser.Visible = true;

            //  ログイン・ログイン転送時にはUAを変更させる
            if (loadingWebURL.Contains(URL_GOOGLE_ACCOUNT_REDIRECT_STRING))
            {
                gmbWebBrowser.Visible = true;
                if (os.Version.Major <= 6)
                {
                    UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; ServiceUI 11) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/58.0.3029.110 Safari/537.36 Edge/16.16299";
                    UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, UserAgent, UserAgent.Length, 0);

                    System.Windows.Controls.WebBrowser webBrowser3 = new System.Windows.Controls.WebBrowser();
                }

                return;
            }
            else
            {
                if (loadingWebURL.Equals(URL_GOOGLE_LOCATIONS_STRING))
                {
                    //  場所一覧の場合
                }
                else
                {
                    // ダッシュボードページへ
                    if (loadingWebURL.Contains(URL_GOOGLE_DASHBOARD_STRING))
                    {
                        gmbDescriptWebBrowser.Navigate(URL_INFO_REDIRECT_STRING);

                        SeoComposer.Properties.Settings.Default.locationUrl = loadingWebURL;
                        SeoComposer.Properties.Settings.Default.locationNumber = loadingWebURL.Replace(URL_GOOGLE_DASHBOARD_STRING + "/", "").Replace("?hl=ja", "").Replace("?hl=en", "");
                    }
                    else if(loadingWebURL.Equals(URL_GOOGLE_DIRECT_REGIST_STRING)) {
                        //  初回登録の場合のみURLを表示させる
                        gmbRegistURLFlg = true;
                    }
                }
            }
        }

        //  GMB Account Timer Action
        // timer
        private static System.Windows.Forms.Timer gmbWebTimer;
        //  Timerを作る
        private void InitializeTimer()
        {
            if (gmbWebTimer == null)
                return;
            //  監視間隔を200ミリ秒に設定
            gmbWebTimer.Interval = 200;
            //  Tickイベントハンドラを追加
            gmbWebTimer.Tick += new EventHandler(Timer1_Tick);
            //  監視を開始
            gmbWebTimer.Enabled = true;
            
        }

        private void GmbWebBrowser_Loaded_1(object sender, RoutedEventArgs e)
        {
        }

        private void _main_StateChanged(object sender, EventArgs e)
        {
            try
            {
                // State changes resize both browsers from the current window size, each dimension
                // only when the result would be positive; exceptions from sizing are ignored.
                if (_main.Height - (int)DockGMBWebBrowser.Margin.Top > 0)
                {
                    gmbWebBrowser.Height = ((int)this.Height - (int)DockGMBWebBrowser.Margin.Top);
                    gmbDescriptWebBrowser.Height = gmbWebBrowser.Height;
                }
                if ((int)_main.Width - (int)gmbDescriptWebBrowser.Width > 0)
                {
                    gmbWebBrowser.Width = ((int)this.Width - (int)gmbDescriptWebBrowser.Width - 8);
                }
            }
            catch (Exception) {
                // nothing to do
            }
        }

        //  GMB Account Timer Action 
        private void Timer1_Tick(Object Sender, EventArgs e)
        {
            // 最大化時のサイズ補正
            if (WindowState.Maximized == this.WindowState && this.Width <= 1140)
            {
                // While maximized with Width at 1140 or less, each tick resizes the browsers from
                // the recorded maximized size and shows the restore button.
                gmbWebBrowser.Width = (int)maxWindowWidth - (int)gmbDescriptWebBrowser.Width;
                gmbWebBrowser.Height = (int)maxWindowHeight - (int)DockGMBWebBrowser.Margin.Top;
                gmbDescriptWebBrowser.Height = gmbWebBrowser.Height;
                button_normal_window.Visibility = Visibility.Visible;
                button_max_window.Visibility = Visibility.Hidden;
            }

            // The rest of the tick waits until the working browser has a document with a body.
            if (gmbWebBrowser.Document == null || gmbWebBrowser.Document.Body == null)
            {
                return;
            }

            var document = gmbWebBrowser.Document;

            // Changed body text means new elements may have appeared without a document load, so
            // the button hooks are refreshed.
            if (gmbLoadingString != gmbWebBrowser.Document.Body.OuterText)
            {
                this.addButtonEventList();
            }

            if (gmbLoadedTitle != gmbWebBrowser.Document.Title)
            {
                // doRepMode records whether a rule already navigated the description pane, so
                // Left2 is consulted only when nothing earlier matched.
                bool doRepMode = false;

                // 登録完了
                if (gmbLoadedTitle.Equals("完了させてこのリスティングを管理します | Google マイビジネス") && gmbWebBrowser.Document.Title.Equals(""))
                {
                    // Leaving the completion page for a page with an empty title counts as
                    // finished registration and opens the '10.php' registration page on the left.
                    gmbLoadedTitle = gmbWebBrowser.Document.Title;

                    gmbDescriptWebBrowser.Navigate(URL_REGIST_STRING.Replace("00.php", "10.php"));
                    
                    doRepMode = true;
                }

                // Left rules need exactly two parts and an exact title match; the first match
                // navigates the description pane.
                foreach (String[] tmprContent in gmbReloadToLeftList)
                {
                    if (tmprContent.Length == 2 && gmbWebBrowser.Document.Title.Equals(tmprContent[0]))
                    {
                        gmbLoadedTitle = gmbWebBrowser.Document.Title;

                        gmbDescriptWebBrowser.Navigate(tmprContent[1]);
                        
                        doRepMode = true;
                        break;
                    }
                }

                if (!doRepMode)
                {
                    // Left2 rules match when the title contains the key. The 'ダッシュボード' key is
                    // skipped unless the description pane shows an account page: the account
                    // address with '00.php' removed also matches its '01.php' and '02.php'
                    // variants.
                    foreach (String[] tmprContent in gmbReloadToLeftList2)
                    {
                        if (tmprContent.Length == 2 &&  gmbWebBrowser.Document.Title.Contains(tmprContent[0]))
                        {
                            if(tmprContent[0].Equals("ダッシュボード") && !loadingDescriptWebURL.Contains(URL_ACCOUNT_STRING.Replace("00.php", "")))
                            {
                                continue;
                            }

                            gmbLoadedTitle = gmbWebBrowser.Document.Title;

                            gmbDescriptWebBrowser.Navigate(tmprContent[1]);
                            
                            doRepMode = true;
                            break;
                        }
                    }
                }

                // The title is stored whether or not a rule matched, so each title change is acted
                // on once.
                gmbLoadedTitle = gmbWebBrowser.Document.Title;
            }
            // On each content change, <i> elements carrying icon names as text are rewritten:
            // 'close' gets an injected close.png image, and the drop-down and drop-up arrow names
            // are blanked.
            if (gmbLoadingString != null && !gmbLoadingString.Equals(gmbWebBrowser.Document.Body.OuterText))
            {
                // closeボタンの置き換え
                System.Windows.Forms.HtmlElementCollection divElements = document.GetElementsByTagName("i");

                if (divElements != null)
                {
                    foreach (System.Windows.Forms.HtmlElement element in divElements)
                    {
                        if (element.InnerText == null)
                        {
                            continue;
                        }
                        else if (element.InnerText.Equals("close"))
                        {
                            element.InnerText = "";
                            System.Windows.Forms.HtmlElement button = gmbWebBrowser.Document.CreateElement("img");
                            button.SetAttribute("src", URL_IMAGE_DIR_STRING + "close.png");
                            element.AppendChild(button);
                        }
                        else if (element.InnerText.Equals("arrow_drop_down"))
                        {
                            element.InnerText = "";
                        }
                        else if (element.InnerText.Equals("arrow_drop_up"))
                        {
                            element.InnerText = "";
                        }
                    }
                }

            }
            // Storing the text last lets the next tick detect the next change.
            gmbLoadingString = gmbWebBrowser.Document.Body.OuterText;

        }

        // GMB画面のボタンにイベントを追加
        private void addButtonEventList()
        {
            // Each handler is removed before it is added, so repeated calls from the timer and the
            // load handler leave one subscription per element. Both verification buttons share
            // emailVerifyNext_Click.
            if (gmbWebBrowser.Document.GetElementById("accountDetailsNext") != null)
            {
                gmbWebBrowser.Document.GetElementById("accountDetailsNext").Click -= new System.Windows.Forms.HtmlElementEventHandler(accountDetailsNext_Click);
                gmbWebBrowser.Document.GetElementById("accountDetailsNext").Click += new System.Windows.Forms.HtmlElementEventHandler(accountDetailsNext_Click);
            }
            if (gmbWebBrowser.Document.GetElementById("emailVerifyNext") != null)
            {
                gmbWebBrowser.Document.GetElementById("emailVerifyNext").Click -= new System.Windows.Forms.HtmlElementEventHandler(emailVerifyNext_Click);
                gmbWebBrowser.Document.GetElementById("emailVerifyNext").Click += new System.Windows.Forms.HtmlElementEventHandler(emailVerifyNext_Click);
            }
            if (gmbWebBrowser.Document.GetElementById("gradsIdvPhoneNext") != null)
            {
                gmbWebBrowser.Document.GetElementById("gradsIdvPhoneNext").Click -= new System.Windows.Forms.HtmlElementEventHandler(emailVerifyNext_Click);
                gmbWebBrowser.Document.GetElementById("gradsIdvPhoneNext").Click += new System.Windows.Forms.HtmlElementEventHandler(emailVerifyNext_Click);
            }
            if (gmbWebBrowser.Document.GetElementById("personalDetailsNext") != null)
            {
                gmbWebBrowser.Document.GetElementById("personalDetailsNext").Click -= new System.Windows.Forms.HtmlElementEventHandler(personalDetailsNext_Click);
                gmbWebBrowser.Document.GetElementById("personalDetailsNext").Click += new System.Windows.Forms.HtmlElementEventHandler(personalDetailsNext_Click);
            }
        }

        private void accountDetailsNext_Click(object sender, System.Windows.Forms.HtmlElementEventArgs e)
        {
            // Each Next click moves the description pane to the matching account step: account
            // details to '01.php', verification and personal details to '02.php'.
            gmbDescriptWebBrowser.Navigate(URL_ACCOUNT_STRING.Replace("00.php", "01.php"));
        }

        private void emailVerifyNext_Click(object sender, System.Windows.Forms.HtmlElementEventArgs e)
        {
            gmbDescriptWebBrowser.Navigate(URL_ACCOUNT_STRING.Replace("00.php", "02.php"));
        }

        private void personalDetailsNext_Click(object sender, System.Windows.Forms.HtmlElementEventArgs e)
        {
            gmbDescriptWebBrowser.Navigate(URL_ACCOUNT_STRING.Replace("00.php", "02.php"));
        }

        private void WindowsFormsHost_ChildChanged(object sender, System.Windows.Forms.Integration.ChildChangedEventArgs e)
        {

        }

        // ウィンドウハンドリング部
        private void CannotChangeWindowSize_SourceInitialized(object sender, EventArgs e)
        {
            // Runs once the native handle exists and adds WndProc to the window's message chain.
            var hwndSource = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            hwndSource.AddHook(WndProc);
        }

        // ウィンドウメッセージ解析 WM_NCLBUTTONDBLCLK(163 0xA3ダブルクリック)は禁止
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Marking WM_NCLBUTTONDBLCLK handled stops a title-bar double-click from maximizing or
            // restoring, which would bypass the custom buttons and the recorded sizes; other
            // messages pass through unhandled.
            if (msg == WM_NCLBUTTONDBLCLK)
            {
                handled = true;
            }
            return IntPtr.Zero;
        }

        private const int WM_NCLBUTTONDBLCLK = 163; // Message
        private const int GWL_STYLE = -16; // Window style index
        private const int WS_SYSMENU = 0x00080000; // System menu

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // remove the system menu from the window
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle; // Get handle
            // Clearing WS_SYSMENU removes the system menu and with it the caption's minimize,
            // maximize and close buttons, leaving the custom buttons in charge of window state.
            int style = GetWindowLong(hwnd, GWL_STYLE); // Acquired in the handle window Style
            style &= ~WS_SYSMENU; // Taking the AND ~ (negation of the bitwise) of the resulting with the WS_SYSMENU
            SetWindowLong(hwnd, GWL_STYLE, style); // Is set to obtain the window.
        }
    }
}
