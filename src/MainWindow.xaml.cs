/*
 * Creates the navigation window that hosts the app's pages.
 */
using System.Windows.Navigation;

namespace ウソ地名_WPF__20190905__ {
	public partial class MainWindow : NavigationWindow {
		public MainWindow( ) {
			InitializeComponent ( );
		}
		
	}
}
