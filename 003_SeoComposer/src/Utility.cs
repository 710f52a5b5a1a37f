/*
 * Static helpers with no shared state, used by analysis and output. Text helpers count keywords
 * and pull a charset name from a meta line. Byte helpers turn streams and images into byte arrays
 * or PNG streams, and one draws a three-step ring chart as PNG bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

namespace SeoComposer
{
    /// <summary>
    /// 解析・表示・PDF出力で共通に使う処理
    /// </summary>
    static class Utility
    {
        /// <summary>
        /// text の中で keyword が重ならずに現れる回数。空のキーワードは0回
        /// </summary>
        public static int SearchKeywordNumber(string keyword, string text, bool ignoreCase)
        {
            if (keyword.Length == 0)
            {
                return 0;
            }

            // Ordinal compares code units with no culture folding; OrdinalIgnoreCase folds case
            // only.
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            int count = 0;
            // Each search resumes after the whole match, so matches never overlap: "aa" in "aaaa"
            // counts 2, not 3.
            for (int index = text.IndexOf(keyword, comparison); index >= 0; index = text.IndexOf(keyword, index + keyword.Length, comparison))
            {
                count++;
            }
            return count;
        }

        // ストリームの全バイトを読む
        public static byte[] ReadBytes(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// 大文字にしたmetaタグの行から文字コード名を取り出す(CHARSET="UTF-8" → UTF-8)
        /// </summary>
        public static string GetCharset(string line)
        {
            // The pattern is case-sensitive, so the line must already be uppercase. With no
            // CHARSET, group 1 is empty and "" is returned; only the first match is used.
            return Regex.Match(line, "CHARSET\\s*=\\s*[\"']?([\\w\\-]+)").Groups[1].Value;
        }

        // アイコン画像をPNGのストリームにする
        public static Stream ToStream(Image icon)
        {
            MemoryStream stream = new MemoryStream();
            icon.Save(stream, ImageFormat.Png);
            // Rewound so the reader starts at the PNG header; the caller owns and disposes the
            // stream.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// 円グラフ(160x160のPNG)。ステップ毎に項目数分の弧を描き、対策済の分をステップの色、残りを灰色にする
        /// </summary>
        public static byte[] geCircleGraphImage(int step1Best, int step1Count, int step2Best, int step2Count, int step3Best, int step3Count)
        {
            int[] best = { step1Best, step2Best, step3Best };
            int[] count = { step1Count, step2Count, step3Count };
            Color[] colors = { ColorTranslator.FromHtml("#3399FF"), ColorTranslator.FromHtml("#99FF66"), ColorTranslator.FromHtml("#FFCCFF") };
            // total is a float so the sweep division below keeps fractions.
            float total = step1Count + step2Count + step3Count;

            using (Bitmap bitmap = new Bitmap(160, 160))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen grayPen = new Pen(Color.LightGray, 16))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Rectangle ring = new Rectangle(10, 10, 140, 140);
                // -90 starts at twelve o'clock, because GDI+ angles run clockwise from three
                // o'clock.
                float angle = -90;
                // When all counts are zero, the loop body never runs and no arcs are drawn.
                for (int i = 0; i < count.Length && total > 0; i++)
                {
                    // Example: counts 5, 3 and 2 give a total of 10, so step 1 spans 180 degrees;
                    // with best 4 of 5 its colored part is 144 degrees and the gray rest is 36.
                    float sweep = 360 * count[i] / total;
                    // A zero count gets no colored arc and avoids dividing by zero.
                    float bestSweep = count[i] == 0 ? 0 : sweep * best[i] / count[i];
                    using (Pen stepPen = new Pen(colors[i], 16))
                    {
                        graphics.DrawArc(stepPen, ring, angle, bestSweep);
                    }
                    graphics.DrawArc(grayPen, ring, angle + bestSweep, sweep - bestSweep);
                    angle += sweep;
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
