/*
 * Defines a WPF user control whose constructor only builds its XAML-declared content.
 */
namespace SeoComposer
{
    public partial class GMBBrowserWindow : System.Windows.Controls.UserControl
    {
        public GMBBrowserWindow()
        {
            // Named XAML elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
