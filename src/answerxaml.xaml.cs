using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;




namespace ウソ地名_WPF__20190905__
{
    /// <summary>
    /// answerxaml.xaml の相互作用ロジック
    /// </summary>
    public partial class answerxaml : Page
    {
        /// <summary>
        /// Set by the quiz pages just before they navigate here, and read once when the page is
        /// built. A stale true from an earlier question would award a coin again, so each quiz page
        /// must assign it on every path.
        /// </summary>
        public static bool answer=false;

        public answerxaml()
        {
            InitializeComponent();
            ShowResult();
        }

        void ShowResult()
        {
            if(answer==true)
            {
                showOK.Visibility = Visibility.Visible;
                showNG.Visibility = Visibility.Hidden;

                // The coin and the streak step are applied in the constructor, so each new
                // instance of this page awards them once more. KeepAlive in the XAML keeps the
                // journal from building a new one when the window goes forward to this page.
                IN_GENERIC.GAME.nowcoin(1);
                MessageBox.Show("コインを1枚獲得しました", "");
                IN_GENERIC.GAME.nowRenzokuSeikai(1);
            }
            else
            {
                showOK.Visibility = Visibility.Hidden;
                showNG.Visibility = Visibility.Visible;
                IN_GENERIC.GAME.nowRenzokuSeikai(0, true);
            }

        }

        private void NextQuiz_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void CoinPlus_Click(object sender, RoutedEventArgs e)
        {
            // The trial check passes only while the date from licence_finishday(0) is not earlier
            // than now.
            if(IN_GENERIC.licence_finishday(0)< DateTime.Now)
            {
                MessageBox.Show("体験版ではコインの追加はできません", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            IN_GENERIC.GAME.nowcoin(20);
            MessageBox.Show("コインが20枚追加されました", "");
        }
    }
}
