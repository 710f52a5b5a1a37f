/*
 * Unit tests for the analysis code. A fixed HTML page is parsed with HtmlAgilityPack, and the same
 * node selections as the analyzer are handed to SeoComposerModel to check its counts and lists.
 * Other tests check that dropping an AnalyzeMessages leaves the caller's list intact. They also
 * follow a Shift_JIS page and its stylesheet in GetLinkList, skip optional gzip header fields, and
 * check CSV quoting.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using HtmlAgilityPack;
using SeoComposer;
using Xunit;

namespace Tests
{
    public class SeoComposerTests
    {
        /// <summary>
        /// The page mixes "SEO" and "seo", puts SEO in a script and a comment, and has images with,
        /// without and with an empty alt. It also has internal, external, mailto and fragment
        /// links, share markup and an hpb-sp-top body class.
        /// </summary>
        private const string Page = @"<html>
<head>
<title>SEOの基本とseoの応用</title>
<meta name=""description"" content=""SEOの基本を学ぶページです。"">
</head>
<body class=""page hpb-sp-top"">
<h1>SEO入門</h1>
<h2>基本の設定</h2><h2>seoとSEO</h2>
<script>var seo = ""SEO"";</script><!-- SEOメモ -->
<img src=""img/logo.png"" alt=""ロゴ""><img src=""img/photo.png""><img alt="""">
<a href=""http://www.example.com/about.html"">会社</a><a href=""/contact.html"">連絡</a><a href=""https://other.example/"">外部</a><a href=""mailto:info@example.com"">メール</a><a href=""#top"">上へ</a>
<a class=""twitter-share-button"" href=""https://twitter.com/intent/tweet"">ツイート</a>
<div class=""fb-like""></div><iframe src=""https://www.facebook.com/plugins/like.php""></iframe>
</body>
</html>";

        // The node selections SeoComposerAnalyze.Analyze hands to the model.
        private static SeoComposerModel Model(string html, string keyword, string url)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            HtmlNode root = doc.DocumentNode;
            // The last six arguments are constants that no assertion below reads.
            return new SeoComposerModel(html, keyword, url, doc, root.SelectNodes("//title"), root.SelectNodes("//meta[@name='description']"),
                root.SelectNodes("//body"), root.SelectNodes("//img"), root.SelectNodes("//h1"), root.SelectNodes("//h2"),
                root.SelectNodes("//a[@href]"), root.SelectNodes("//iframe[@src]"), root.SelectNodes("//div[@class]"),
                3, "robots", "robots title", 2, "index", "index title");
        }

        [Fact]
        public void ModelCountsThePageForTheKeywords()
        {
            SeoComposerModel model = Model(Page, "SEO 基本", "www.example.com/index.html");

            Assert.Equal(new[] { "SEO", "基本" }, model.Keywords);
            Assert.Equal("http://www.example.com/index.html", model.URL);
            Assert.Equal("SEOの基本とseoの応用", model.Title);
            // Thirteen characters: S, E, O, の, 基, 本, と, s, e, o, の, 応, 用.
            Assert.Equal(13, model.TitleCharacterNum);
            // Two, although the title has one "SEO" and one "seo", so the title count ignores
            // case.
            Assert.Equal(2, model.TitleKeywordNum["SEO"]);
            Assert.Equal(1, model.TitleKeywordNum["基本"]);
            Assert.Equal("SEOの基本を学ぶページです。", model.MetaDescription);
            Assert.Equal(1, model.MetaKeywordNum["SEO"]);
            Assert.Equal(32, model.MainCharacterNum);
            Assert.Equal(3, model.MainKeywordNum["SEO"]);
            Assert.Equal(3, model.MainImageNum);
            // Only the img with a non-empty alt counts here; alt="" does not.
            Assert.Equal(1, model.MainImageAltNum);
            // Only the image with a src and no alt attribute is listed; the img with alt="" and no
            // src is absent.
            Assert.Equal(new[] { new[] { "10", "img/photo.png" } }, model.MainImageRowData);
            Assert.Equal(new[] { "SEO入門" }, model.Heading1List);
            Assert.Equal(new[] { "基本の設定", "seoとSEO" }, model.Heading2List);
            // One h1 plus two h2.
            Assert.Equal(3, model.HeadingTagNum);
            // The h1 gives 1 and "seoとSEO" gives 2, case ignored, for 3.
            Assert.Equal(3, model.HeadingKeywordNum["SEO"]);
            // The absolute link on the page's own host and the root-relative link count as
            // internal; mailto and #top are in neither list.
            Assert.Equal(new[] { "http://www.example.com/about.html", "/contact.html" }, model.LinkInList);
            Assert.Equal(new[] { "https://other.example/", "https://twitter.com/intent/tweet" }, model.LinkOutList);
            Assert.Equal(2, model.HaveTwitter);
            Assert.Equal(2, model.HaveFB);
            Assert.Equal(0, model.HaveHatena);
            // SP is expected for this page, whose body carries the hpb-sp-top class.
            Assert.Equal(AnalyzeType.SP, model.AType);
        }

        [Fact]
        public void DoubledSpacesGiveNoEmptyKeyword()
        {
            // The two spaces must not produce an empty third keyword; the heading count stays as
            // in the test above.
            SeoComposerModel model = Model(Page, "SEO  基本", "www.example.com");

            Assert.Equal(new[] { "SEO", "基本" }, model.Keywords);
            Assert.Equal(3, model.HeadingKeywordNum["SEO"]);
        }

        /// <summary>
        /// No inlining keeps the AnalyzeMessages object confined to this frame, so it is
        /// unreachable once the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DropAGroup(List<Message> messages)
        {
            // The object is created and dropped at once, with the caller's list passed in.
            new AnalyzeMessages(Index.Title, "タイトル", messages, "", Step.Step1, "");
        }

        [Fact]
        public void ADroppedGroupLeavesTheCallersListAsItWas()
        {
            List<Message> messages = new List<Message> { new Message(Level.Best, "タイトルがあります。") };

            DropAGroup(messages);
            // A full collection followed by waiting for finalizers runs any cleanup of the dropped
            // object before the list is checked.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            Assert.Single(messages);
        }

        [Fact]
        public void LinkListFollowsStylesheetsAndReadsShiftJis()
        {
            string dir = Run.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "css"));
            Directory.CreateDirectory(Path.Combine(dir, "画像"));
            // Empty files so that every path GetLinkList returns exists on disk.
            foreach (string file in new[] { "画像/ロゴ.png", "画像/背景.png", "画像/見出し.png", "css/style.css" })
            {
                File.WriteAllText(Path.Combine(dir, file), "");
            }
            // The stylesheet refers to two images through url(), one unquoted and one in double
            // quotes, both relative to the css folder.
            File.WriteAllText(Path.Combine(dir, "css/style.css"), "body {" + System.Environment.NewLine + "  background: url(../画像/背景.png);" + System.Environment.NewLine + "}" + System.Environment.NewLine + "h1 { background: url(\"../画像/見出し.png\"); }");
            // Saved as Shift_JIS, so the Japanese file names resolve only if the encoding is
            // detected.
            File.WriteAllText(Path.Combine(dir, "index.html"),
                "<html><head><title>日本語のページです。文字コードはシフトJISで書かれています。</title><link rel=\"stylesheet\" href=\"css/style.css\"></head>" +
                "<body><p>このページには画像とスタイルシートがあり、外部へのリンクは数えません。</p><img src=\"画像/ロゴ.png\"><a href=\"http://www.example.com/\">外部</a></body></html>",
                Encoding.GetEncoding("shift_jis"));

            List<string> links = null;
            // links goes in as null; the assertion reads the list GetLinkList assigned to it.
            SeoComposerAnalyze.GetLinkList(Path.Combine(dir, "index.html"), ref links);

            // Expected order: the img, the stylesheet, then the stylesheet's url() images in file
            // order, all joined to the page folder; the external link is left out.
            Assert.Equal(new[] { "画像/ロゴ.png", "css/style.css", "画像/背景.png", "画像/見出し.png" }.Select(f => Path.Combine(dir, f)), links);
        }

        [Theory]
        [InlineData(0x08)]
        [InlineData(0x04 | 0x08 | 0x10 | 0x02)]
        public void GzipHeaderFieldsAreSkippedBeforeInflating(byte flags)
        {
            byte[] text = Encoding.UTF8.GetBytes("SEO Composerの解析結果");
            MemoryStream gzip = new MemoryStream();
            // Ten-byte gzip header: magic 1f 8b, method 8 for deflate, the flag byte, four mtime
            // bytes, extra flags and OS 3.
            gzip.Write(new byte[] { 0x1f, 0x8b, 8, flags, 0, 0, 0, 0, 0, 3 }, 0, 10);
            if ((flags & 0x04) != 0)
            {
                // FEXTRA is a two-byte little-endian length of 3 followed by three bytes.
                gzip.Write(new byte[] { 3, 0, 1, 2, 3 }, 0, 5);
            }
            // FNAME is written in both cases, matching 0x08, as a zero-terminated name.
            gzip.Write(Encoding.ASCII.GetBytes("page.html\0"), 0, 10);
            if ((flags & 0x10) != 0)
            {
                gzip.Write(Encoding.ASCII.GetBytes("note\0"), 0, 5);
            }
            if ((flags & 0x02) != 0)
            {
                // FHCRC is two bytes, left as zero here.
                gzip.Write(new byte[2], 0, 2);
            }
            // leaveOpen keeps the gzip stream usable after disposal flushes the raw deflate data
            // into it.
            using (DeflateStream deflate = new DeflateStream(gzip, CompressionMode.Compress, true))
            {
                deflate.Write(text, 0, text.Length);
            }
            // The CRC32 and length trailer is zero-filled, so the expected result requires
            // Decompress to accept it unchanged.
            gzip.Write(new byte[8], 0, 8);

            Assert.Equal(text, Util.GZIP.Decompress(gzip.ToArray()));
        }

        [Fact]
        public void CsvQuotesCommasDoubleQuotesAndLineBreaks()
        {
            string path = Path.Combine(Run.TempDir(), "out.csv");
            using (CsvWriter csv = new CsvWriter(path, Encoding.UTF8))
            {
                // The break inside the last field uses the writer's own NewLine; the expected text
                // takes it to equal Environment.NewLine.
                csv.Write(new List<List<string>> { new List<string> { "plain", "a,b", "say \"hi\"", "two" + csv.NewLine + "lines" } });
            }

            // Fields with a comma, a quote or a line break are quoted with inner quotes doubled;
            // each record ends in a newline.
            Assert.Equal("plain,\"a,b\",\"say \"\"hi\"\"\",\"two" + System.Environment.NewLine + "lines\"" + System.Environment.NewLine, File.ReadAllText(path));
        }
    }
}
