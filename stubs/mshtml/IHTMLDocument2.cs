// Stand-in for the MSHTML interop assembly (Microsoft.mshtml), which can't be had here: only the
// interface that MainWindow keeps a field of. Nothing is called on it.
namespace mshtml
{
    public interface IHTMLDocument2
    {
    }
}
