using System.Windows.Controls;
using System.Windows;

namespace SeoComposer
{
	/// <summary>
	/// Interaction logic for LoadingAnimation.xaml
	/// </summary>
	public partial class LoadingAnimation : UserControl
	{
		public LoadingAnimation()
		{
			// Once loaded, the ring turns fully every two seconds, forever.
			InitializeComponent() ;
		}
		
		public void GoNext()
		{
		}
	}
}
