/*
 * Fills the start menu after CENTRAL has made sure a data folder exists, records each launch time,
 * and may call UWP_induction. Choosing an item runs Quiz when the licence date has passed, then
 * opens the matching quiz page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ウソ地名_WPF__20190905__ {
	/// <summary>
	/// MainPage.xaml の相互作用ロジック
	/// </summary>
	public partial class MainPage:Page {
		private static string FICTION_PREFCITY = "実在しない市区町村は？";
		private static string CITYtoPREF = "○○市がある都道府県は？";
		private static string PREFtoCITY = "○○県にある市区町村は？";

		public MainPage() {
			InitializeComponent();
			// CENTRAL may block on prompts before the menu is filled.
			this.Start();
		}

		private void Start() {
			IN_GENERIC.CENTRAL(false);

			select_menu.Items.Clear();
			// This blank item matches none of the three labels, so choosing it opens no page.
			select_menu.Items.Add("");
			select_menu.Items.Add(FICTION_PREFCITY);
			select_menu.Items.Add(CITYtoPREF);
			select_menu.Items.Add(PREFtoCITY);

			// The flag is written only when E_START returns true, so a false result asks again on
			// the next launch.
			if (IN_GENERIC.SETTING.containskey("E START|-Ouez;1n2e-") == false) {
				if (TSUBOSSIE_WPF.WPF_GENERIC.BOOL.E_START()) {
					IN_GENERIC.SETTING.add("E START|-Ouez;1n2e-", "E START|-Ouez;1n2e-");
				}
			}

			try {
				DateTime lastdate = DateTime.MinValue;
				try {
					lastdate = TSUBOSSIE_NETstandard.GENERIC.DATETIME.eightnumberTOdatetime(IN_GENERIC.SETTING.item("起動日時|WINPotchgo;y", ""));
				}
				catch {
				}
				try {
					// A missing or unreadable last launch leaves MinValue, which beats any
					// threshold. Otherwise the threshold is a random 100 to 5000 minutes.
					if (((TSUBOSSIE_NETstandard.GENERIC.DOUBLE.random0to1() * 4900d) + 100d) <= (DateTime.Now - lastdate).TotalMinutes) {
						TSUBOSSIE_WPF.WPF_GENERIC.VOID.UWP_induction("https://www.microsoft.com/store/productid/9NDT4ZF4WM4W");
					}
				}
				catch {
				}

				IN_GENERIC.SETTING.add("起動日時|WINPotchgo;y", DateTime.Now.ToString("yyyyMMddHHmmss"));
			}
			catch {
			}


		}

		private void Select_menu_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			string str = "";
			if (this.select_menu.SelectedIndex != -1) {
				str = this.select_menu.SelectedValue.ToString();
				// Clearing the selection lets the same item be chosen again. The SelectionChanged
				// this raises stops at the -1 check.
				this.select_menu.SelectedIndex = -1;
			}
			else {
				return;
			}

			bool islicensed = false;
			try {
				if (DateTime.Now <= IN_GENERIC.licence_finishday(0, false)) {
					islicensed = true;
				}
			}
			catch {
			}
			if (!islicensed) {
				TSUBOSSIE_WPF.WPF_GENERIC.VOID.Quiz();
			}


			if (str.Equals(FICTION_PREFCITY)) {
				this.NavigationService.Navigate(new Uri("fiction_prefcity.xaml", UriKind.Relative));
				return;
			} else if (str.Equals(CITYtoPREF)) {
				this.NavigationService.Navigate(new Uri("cityTOpref.xaml", UriKind.Relative));
				return;
			} else if (str.Equals(PREFtoCITY)) {
				this.NavigationService.Navigate(new Uri("prefTOcity.xaml", UriKind.Relative));
				return;
			}
		}
	}
}
