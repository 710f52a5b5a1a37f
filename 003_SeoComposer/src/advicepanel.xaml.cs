/*
 * A user control whose button click passes adviceURL to Process.Start, so the system opens it with
 * its default handler. StepNo starts at 1.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace SeoComposer
{
    /// <summary>
    /// AdvicePanel.xaml の相互作用ロジック
    /// </summary>
    public partial class AdvicePanel : UserControl
    {
        public string adviceURL = "";
        public int StepNo = 1;

        public AdvicePanel()
        {
            InitializeComponent();
        }

        private void FixPointMoreButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(adviceURL);
        }

    }
}
