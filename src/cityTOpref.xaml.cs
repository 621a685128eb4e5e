/*
 * Runs one timed question: a random city name is shown and the player picks, from four buttons, a
 * prefecture it belongs to. The constructor builds the question and starts a 0.1 s DispatcherTimer
 * whose ticks call repeat, which refreshes level, coins, streak and countdown and answers by
 * itself when time runs out. Every answer goes through MatchingAnswer, which stops the timer,
 * stores the outcome in the static answerxaml.answer and navigates to the result page. The paid
 * hints change the fields and buttons that later ticks and the answer check read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;



using System.Windows.Threading;


namespace ウソ地名_WPF__20190905__
{
    /// <summary>
    /// cityTOpref.xaml の相互作用ロジック
    /// </summary>
    public partial class cityTOpref : Page
    {
        /// <summary>
        /// Created in CreateQuiz, so it stays null until the constructor has run PushBeginButton.
        /// </summary>
        DispatcherTimer timer = null;
        /// <summary>
        /// Remaining time is recomputed each tick as timer_starttime plus timer_secondmax minus
        /// now, so raising timer_secondmax moves the deadline without restarting the timer.
        /// </summary>
        private DateTime timer_starttime = new DateTime();
        private double timer_secondmax = 0;
        

        public cityTOpref()
        {
            InitializeComponent();
            PushBeginButton();
            // Pages left with the window's Back or Forward are not reused, so their timer stops.
            Unloaded += (s, e) => timer.Stop();
        }

        async void PushBeginButton()
        {
            CreateQuiz();
        }

        async private void CreateQuiz()
        {
            string filepath = IN_GENERIC.CENTRAL();
            // Shuffling the whole list with random Guid keys and taking the first item picks one
            // city at random.
            string Answercity = TSUBOSSIE_WPF.WPF_CHIMEI.citylist(filepath).ToArray().OrderBy(i => Guid.NewGuid()).ToList()[0];
            cityname.Text = Answercity;


            List<string> List_Choice = new List<string>();
            // A city name can map to several prefectures; MatchingAnswer accepts any of them, but
            // only one, picked after shuffling, is shown.
            List<string> List_Answer_pref = TSUBOSSIE_WPF.WPF_CHIMEI.cityTOpref(filepath)[Answercity];
            List_Answer_pref = List_Answer_pref.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
            List_Choice.Add(List_Answer_pref[0]);
            // A drawn prefecture is kept only if it is none of the city's prefectures and not
            // already a choice, so the loop ends only once three such prefectures exist.
            while (List_Choice.Count != 4)
            {

                List<string> List_FraudPref = TSUBOSSIE_WPF.WPF_CHIMEI.preflist(filepath).ToArray().OrderBy(i => Guid.NewGuid()).ToList();


                if ((!List_Answer_pref.Contains(List_FraudPref[0])) && (!List_Choice.Contains(List_FraudPref[0])))
                {
                    List_Choice.Add(List_FraudPref[0]);
                }
            }

            // Shuffled again so the correct prefecture is not always on button1.
            List_Choice = List_Choice.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
            button1.Content = List_Choice[0];
            button2.Content = List_Choice[1];
            button3.Content = List_Choice[2];
            button4.Content = List_Choice[3];

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(0.1);
            timer.Tick += timer_tick;
            // Here the limit is a fixed 30 seconds.
            timer_starttime = DateTime.Now;
            timer_secondmax = 30;
            timer.Start();


        }

        private void repeat()
        {
            nowlevel.Text = IN_GENERIC.GAME.nowlevel().ToString();
            nowCoin.Text = IN_GENERIC.GAME.nowcoin().ToString()+"枚";

            int Rensyou_Next = IN_GENERIC.GAME.RenzokuSeikai(IN_GENERIC.GAME.nowlevel());
            int Nowcount = IN_GENERIC.GAME.nowRenzokuSeikai();

            //連勝が足りたら、レベルアップ
            if (Rensyou_Next <= Nowcount)
            {
                // After a level-up the streak is reset and repeat calls itself, so the display
                // shows the new level; the recursion stops once the new level's target exceeds the
                // streak.
                IN_GENERIC.GAME.nowlevel(1);
                IN_GENERIC.GAME.nowRenzokuSeikai(0, true);
                repeat();
                return;
            }
            string NokoriCount = Nowcount + "/" + Rensyou_Next + "回連続正解";
            nextlevel.Text = NokoriCount;


            DateTime nowtime = DateTime.Now;
            // Example: 12.34 s after the start, diff is 17.66 s and 17.7 is shown; after one
            // Plus10sec it would show 27.7.
            var diff = timer_starttime.AddSeconds(timer_secondmax) - nowtime;
            NokoriSecondShow.Text = Math.Round(diff.TotalSeconds, 1).ToString();
            if (diff.TotalSeconds <= 0)
            {
                // On timeout the value notHASstring derives from the four joined labels is judged
                // like a clicked label.
                var char_HSanswer = TSUBOSSIE_NETstandard.GENERIC.STRING.notHASstring(button1.Content.ToString() + button2.Content.ToString() + button3.Content.ToString() + button4.Content.ToString());
                MatchingAnswer(char_HSanswer.ToString());
            }
        }

        private void MatchingAnswer(string HSanswer)
        {
            string filepath = IN_GENERIC.CENTRAL();


            timer.Stop();
            List<string> List_Answer_pref = TSUBOSSIE_WPF.WPF_CHIMEI.cityTOpref(filepath)[cityname.Text];
            if (List_Answer_pref.Contains(HSanswer))
            {
                // Set before Navigate because answerxaml reads this static flag in its constructor
                // to pick the result and award the coin.
                answerxaml.answer = true;
            }
            else
            {
                answerxaml.answer = false;
            }
            NavigationService.Navigate(new Uri("answerxaml.xaml", UriKind.Relative));
        }

        private void timer_tick(object sender, object e)
        {
            repeat();
        }

        private void Button3_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button3.Content.ToString());
        }

        private void Button4_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button4.Content.ToString());
        }

        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button2.Content.ToString());
        }



        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button1.Content.ToString());
        }

        private void Plus10sec_Click(object sender, RoutedEventArgs e)
        {
            // Both paid hints are refused once licence_finishday(0) lies in the past, before coins
            // are checked.
            if (IN_GENERIC.licence_finishday(0) < DateTime.Now)
            {
                MessageBox.Show("本機能は、体験版では使用できません","",MessageBoxButton.OK,MessageBoxImage.Warning);
                return;
            }
            if (IN_GENERIC.GAME.nowcoin() < 10)
            {
                MessageBox.Show("このヒントを使うためには、コインが" + 10 + "枚必要です", "コインが足りません。", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Adds 10 s for 10 coins and can be repeated while coins last.
            timer_secondmax = timer_secondmax + 10;
            IN_GENERIC.GAME.nowcoin(-10);
        }

        private void Hint_5050_Click(object sender, RoutedEventArgs e)
        {
            string filepath = IN_GENERIC.CENTRAL();

            if (IN_GENERIC.licence_finishday(0) < DateTime.Now)
            {
                MessageBox.Show("本機能は、体験版では使用できません", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (IN_GENERIC.GAME.nowcoin() < 5)
            {
                MessageBox.Show("このヒントを使うためには、コインが" + 5 + "枚必要です", "コインが足りません。", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            string Answercity = cityname.Text;
            List<string> List_Answer = TSUBOSSIE_WPF.WPF_CHIMEI.cityTOpref(filepath)[Answercity];

            List<string> List_Choice = new List<string>();
            List_Choice.Add(button1.Content.ToString());
            List_Choice.Add(button2.Content.ToString());
            List_Choice.Add(button3.Content.ToString());
            List_Choice.Add(button4.Content.ToString());
            // Each pass shuffles and drops the head if it is not one of the city's prefectures;
            // with one correct label among four this leaves it plus one random decoy.
            while (List_Choice.Count != 2)
            {
                List_Choice = List_Choice.ToArray().OrderBy(i => Guid.NewGuid()).ToList();

                if (!List_Answer.Contains(List_Choice[0]))
                {
                    List_Choice.RemoveAt(0);
                }
            }

            // Dropped labels are disabled, not hidden, so button positions stay the same.
            if (!List_Choice.Contains(button1.Content.ToString()))
            {
                button1.IsEnabled = false;
            }

            if (!List_Choice.Contains(button2.Content.ToString()))
            {
                button2.IsEnabled = false;
            }

            if (!List_Choice.Contains(button3.Content.ToString()))
            {
                button3.IsEnabled = false;
            }

            if (!List_Choice.Contains(button4.Content.ToString()))
            {
                button4.IsEnabled = false;
            }

            IN_GENERIC.GAME.nowcoin(-5);
            // Disabling the hint button limits the 50:50 hint to one use on this page.
            hint_5050.IsEnabled = false;


        }

        private void Goback_Click(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            NavigationService.GoBack();
        }
    }

    
}
