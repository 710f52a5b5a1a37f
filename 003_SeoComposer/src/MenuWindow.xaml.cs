/*
 * Code-behind for a menu user control whose constructor builds its XAML-defined layout, with two
 * private click handlers for menu choices.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeoComposer
{
	/// <summary>
	/// Interaction logic for MenuWindow.xaml
	/// </summary>
	public partial class MenuWindow : UserControl
	{
		public MenuWindow()
		{
			// Loads the XAML markup; named elements and markup-wired events exist only after this
			// call.
			InitializeComponent() ;
		}
		
		//
		// ----------------------------- PRIVATE METHODS ------------------------------
		//
		#region PRIVATE METHODS
		
		void ClickSelectSEOComposer( object sender, RoutedEventArgs e)
		{
		}
		
		void ClickSelectGMBMenu( object sender, RoutedEventArgs e)
		{
		}
		
		#endregion
	}
}
