/*
 * Each icon property decodes a new Bitmap from the WPF pack resource image/<name>.png on every
 * read, so every access returns a separate object.
 */
using System;
using System.Drawing;
using System.Windows;

namespace SeoComposer.Properties
{
    /// <summary>
    /// 評価アイコン。画面と同じ image/*.png (WPFのリソース) を読む
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap icn_good
        {
            get { return Load("icn_good"); }
        }

        internal static Bitmap icn_normal
        {
            get { return Load("icn_normal"); }
        }

        internal static Bitmap icn_bad
        {
            get { return Load("icn_bad"); }
        }

        private static Bitmap Load(string name)
        {
            // The resource stream is left open because a GDI+ Bitmap built from a stream needs
            // that stream for its lifetime.
            return new Bitmap(Application.GetResourceStream(new Uri("pack://application:,,,/image/" + name + ".png", UriKind.Absolute)).Stream);
        }
    }
}
