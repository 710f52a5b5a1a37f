// Stand-in for the ReadJEnc library, which can't be had here: only the members that
// SeoComposerAnalyze.GetLinkList calls. The detection is handed to UTF.Unknown, and UTF-8 is taken
// when it detects nothing.
using System.IO;
using System.Text;
using UtfUnknown;

namespace ReadJEnc
{
    public class FileReader
    {
        public FileReader(FileInfo file)
        {
        }

        public CharCode Read(FileInfo file)
        {
            DetectionDetail detected = CharsetDetector.DetectFromFile(file).Detected;
            return new CharCode(detected != null && detected.Encoding != null ? detected.Encoding : Encoding.UTF8);
        }
    }

    public class CharCode
    {
        private readonly Encoding encoding;

        public CharCode(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public Encoding GetEncoding()
        {
            return encoding;
        }
    }
}
