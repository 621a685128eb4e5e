/*
 * Runs one timed question in which three of four "prefecture + city" labels are invented and the
 * player must find the one real pairing. The constructor shows level and streak once, builds the
 * question and starts a 0.1 s DispatcherTimer whose ticks call NokoriSecond to update the
 * countdown and coin count. A click, or the timeout, goes through MatchingAnswer, which stops the
 * timer, sets the static answerxaml.answer and navigates to the result page. The time limit
 * depends on the current level, and the paid hints read and change the same timer fields and
 * buttons.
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
    /// fiction_prefcity.xaml の相互作用ロジック
    /// </summary>
    public partial class fiction_prefcity : Page
    {

        DispatcherTimer timer = null;
        private DateTime timer_starttime = new DateTime();
        /// <summary>
        /// Seconds allowed for this question; the deadline is timer_starttime plus this value, so
        /// extending it needs no timer restart.
        /// </summary>
        private double timer_maxsecond = 0;

        public fiction_prefcity()
        {
            InitializeComponent();
            PushBeginButton();
            // Pages left with the window's Back or Forward are not reused, so their timer stops.
            Unloaded += (s, e) => timer.Stop();
        }

        void PushBeginButton()
        {
            ShowLevel();
            CreateQuiz();
        }

        private void ShowLevel()
        {
            // Unlike the per-tick refresh in cityTOpref, level and streak are shown only when the
            // page is built.
            int nowlevel = IN_GENERIC.GAME.nowlevel();
            this.nowlevel.Text = nowlevel.ToString();
            int Rensyou_Next = IN_GENERIC.GAME.RenzokuSeikai(nowlevel);
            int Nowcount = IN_GENERIC.GAME.nowRenzokuSeikai();
            string NokoriCount = Nowcount + "/" + Rensyou_Next + "問連続正解";
            nextlevel.Text = NokoriCount;

            // When the streak already meets the target, the level goes up and the display
            // refreshes recursively. nowlevel(1) also resets the streak.
            if (Rensyou_Next <= Nowcount)
            {
                IN_GENERIC.GAME.nowlevel(1);
                ShowLevel();
            }
        }

        async private void CreateQuiz()
        {
            string filepath = IN_GENERIC.CENTRAL();

            List<string> Choices = new List<string>();
            string preffin, cityfin;
            //適当に3つ選び出す
            while (Choices.Count != 3)
            {
                // Each pass pairs a random prefecture with a random city from the whole lists, so
                // most pairings are invented.
                List<string> preflist = TSUBOSSIE_WPF.WPF_CHIMEI.preflist(filepath).ToArray().OrderBy(i => Guid.NewGuid()).ToList();
                List<string> cityList = TSUBOSSIE_WPF.WPF_CHIMEI.citylist(filepath).ToArray().OrderBy(i => Guid.NewGuid()).ToList();
                // prefcity holds real pairings as single joined strings, which is why candidates
                // are compared as preffin + cityfin.
                List<string> prefcity = TSUBOSSIE_WPF.WPF_CHIMEI.prefcity(filepath);

                preffin = preflist[0];
                cityfin = cityList[0];

                // A candidate is kept only if it is not a real pairing and not already chosen, so
                // all three decoys are false and distinct.
                if ((!prefcity.Contains(preffin + cityfin)) && (!Choices.Contains(preffin + cityfin)))
                {
                    Choices.Add(preffin + cityfin);
                }
            }

            // The correct label is a random entry of that same list, so it cannot equal any decoy.
            List<string> Choices_Answer = TSUBOSSIE_WPF.WPF_CHIMEI.prefcity(filepath).ToArray().OrderBy(i => Guid.NewGuid()).ToList();
            string answer = Choices_Answer[0];

            Choices.Add(answer);
            Choices = Choices.ToArray().OrderBy(i => Guid.NewGuid()).ToList();

            //ボタンに乗せる
            button1.Content = Choices[0];
            button2.Content = Choices[1];
            button3.Content = Choices[2];
            button4.Content = Choices[3];

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(0.1);
            timer.Tick += timer_tick;
            // Starting before timer_starttime is set does no harm: ticks run on this thread's
            // dispatcher, so the first one comes only after this method returns.
            timer.Start();
            timer_starttime = DateTime.Now;
            // Limit taken from maxsecond for the current level.
            timer_maxsecond = IN_GENERIC.GAME.maxsecond(IN_GENERIC.GAME.nowlevel());


        }

        private void NokoriSecond()
        {
            DateTime nowtime = DateTime.Now;
            var diffsecond = timer_starttime.AddSeconds(timer_maxsecond) - nowtime;
            // Math.Max keeps the shown value at 0 when the last tick lands past the deadline.
            // Example: a 20 s limit with 7.96 s elapsed gives 12.04, shown as 12.
            NokoriSecondShow.Text = (Math.Max(0, Math.Round(diffsecond.TotalSeconds, 1))).ToString();

            if (diffsecond.TotalSeconds <= 0)
            {
                // Stopped before the MessageBox, whose modal loop would otherwise keep dispatching
                // ticks that reach this branch again.
                timer.Stop();
                MessageBox.Show("時間切れ！！", "");
                // The value notHASstring derives from the four joined labels is judged like a
                // clicked label.
                var char_HSanswer = TSUBOSSIE_NETstandard.GENERIC.STRING.notHASstring(button1.Content.ToString() + button2.Content.ToString() + button3.Content.ToString() + button4.Content.ToString());
                 MatchingAnswer(char_HSanswer.ToString());
            }

            // Refreshed every tick, so a hint's coin deduction shows within 0.1 s.
            nowCoin.Text = IN_GENERIC.GAME.nowcoin().ToString()+"枚";
        }

        private void MatchingAnswer(string HSanswer)
        {
            string filepath = IN_GENERIC.CENTRAL();


            timer.Stop();
            List<string> prefcity = TSUBOSSIE_WPF.WPF_CHIMEI.prefcity(filepath);
            // Correct exactly when the label is a real pairing, which by construction holds only
            // for the answer label.
            if (prefcity.Contains(HSanswer))
            {
                // Set before Navigate because answerxaml reads this static flag in its
                // constructor.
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
            NokoriSecond();
        }

        private void Goback_Click(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            NavigationService.GoBack();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button1.Content.ToString());
        }

        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button2.Content.ToString());
        }

        private void Button3_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button3.Content.ToString());
        }

        private void Button4_Click(object sender, RoutedEventArgs e)
        {
            MatchingAnswer(button4.Content.ToString());
        }

        private void Hint_5050_Click(object sender, RoutedEventArgs e)
        {
            string filepath = IN_GENERIC.CENTRAL();

            // Both paid hints are refused once licence_finishday(0) lies in the past, before coins
            // are checked.
            if (IN_GENERIC.licence_finishday(0) < DateTime.Now)
            {
                MessageBox.Show("本機能は、体験版では使用できません", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (IN_GENERIC.GAME.nowcoin() < 5)
            {
                MessageBox.Show("このヒントを使うには、コイン" + 5 + "枚が必要です", "コインの数がたりません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            List<string> prefcity = TSUBOSSIE_WPF.WPF_CHIMEI.prefcity(filepath);

            //user
            List<string> List_User_Choice = new List<string>();
            List_User_Choice.Add(button1.Content.ToString());
            List_User_Choice.Add(button2.Content.ToString());
            List_User_Choice.Add(button3.Content.ToString());
            List_User_Choice.Add(button4.Content.ToString());

            //正解インデックスの削除
            for (int i = 0; i <= List_User_Choice.Count - 1; i++)
            {
                // RemoveAt shifts later items left, so i is set to -1 and the loop restarts at
                // index 0; this removes every real pairing from the list.
                if (prefcity.Contains(List_User_Choice[i]))
                {
                    List_User_Choice.RemoveAt(i);
                    i = -1;
                }
            }
            // One decoy, dropped at random, stays enabled. Example: labels A (real), B, C, D leave
            // B, C, D; a shuffle to C, B, D removes C, so B and D are disabled while A and C
            // remain.
            List_User_Choice = List_User_Choice.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
            List_User_Choice.RemoveAt(0);


            if (List_User_Choice.Contains(button1.Content.ToString()))
            {
                button1.IsEnabled = false;
            }

            if (List_User_Choice.Contains(button2.Content.ToString()))
            {
                button2.IsEnabled = false;
            }

            if (List_User_Choice.Contains(button3.Content.ToString()))
            {
                button3.IsEnabled = false;
            }

            if (List_User_Choice.Contains(button4.Content.ToString()))
            {
                button4.IsEnabled = false;
            }

            IN_GENERIC.GAME.nowcoin(-5);
            // Disabling the hint button limits the 50:50 hint to one use on this page.
            hint_5050.IsEnabled = false;
        }

        async private void Plus10sec_Click(object sender, RoutedEventArgs e)
        {
            string filepath = IN_GENERIC.CENTRAL();

            if (IN_GENERIC.licence_finishday(0) < DateTime.Now)
            {
                MessageBox.Show("本機能は、体験版では使用できません", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (IN_GENERIC.GAME.nowcoin() < 10)
            {
                MessageBox.Show("このヒントを使うには、コイン" + 10 + "枚が必要です", "コインの数が足りません", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Adds 10 s for 10 coins and can be repeated while coins last.
            timer_maxsecond = timer_maxsecond + 10;
            IN_GENERIC.GAME.nowcoin(-10);
        }


    }
}
