using System.Windows.Controls;

namespace SeoComposer
{
    /// <summary>
    /// Interaction logic for Block.xaml
    /// </summary>
    public partial class Block : UserControl
    {
        public Block()
        {
            // Builds the 10x10 ellipse; LoadingAnimation rings eighteen of these.
            InitializeComponent() ;
        }
    }
}
