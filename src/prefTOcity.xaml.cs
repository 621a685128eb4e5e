/*
 * Runs one prefecture-to-city quiz round: a random prefecture, one of its cities as the right
 * choice, and three cities from outside it, shuffled across four buttons. A DispatcherTimer calls
 * repeat every 0.1 seconds to refresh level, coins and streak and to count down a limit that
 * starts at 30 seconds. A button press, or running out of time, goes to MatchingAnswer, which
 * stops the timer, stores the result in answerxaml.answer and opens the answer page. Both hints
 * need an unexpired licence and cost coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TSUBOSSIE_WPF;

namespace ウソ地名_WPF__20190905__ {
	/// <summary>
	/// prefTOcity.xaml の相互作用ロジック
	/// </summary>
	public partial class prefTOcity:Page {
		DispatcherTimer timer;
		DateTime timer_starttime;
		double timer_secondmax;

		public prefTOcity() {
			this.InitializeComponent();
			// These async methods never await, so CreateQuiz finishes and timer is set before the
			// Unloaded handler can use it.
			this.PushBeginButton();
			// Pages left with the window's Back or Forward are not reused, so their timer stops.
			this.Unloaded += (s, e) => timer.Stop();
		}

		private async void PushBeginButton() {
			this.CreateQuiz();
		}

		private async void CreateQuiz() {
			string central = IN_GENERIC.CENTRAL(false);

			// Ordering by fresh GUIDs shuffles the list, so element 0 is a random pick. An empty
			// list throws here.
			string prefname = WPF_CHIMEI.preflist(central).ToArray().OrderBy(i => Guid.NewGuid()).ToList()[0];
			this.prefname.Text = prefname;

			List<string> answerlist = new List<string>();
			
			List<string> answercitylist = (WPF_CHIMEI.prefTOcity(central)[prefname]);
			answercitylist = answercitylist.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
			answerlist.Add(answercitylist[0]);

			List<string> extra = WPF_CHIMEI.citylist(central);
			// Distractors must be outside the prefecture and not repeated, so the loop ends only
			// if at least three such cities exist.
			while(answerlist.Count != 4) {
				extra = extra.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
				if (!answercitylist.Contains(extra[0]) && !answerlist.Contains(extra[0])) {
					answerlist.Add(extra[0]);
				}
			}
			answerlist = answerlist.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
			
			this.button1.Content = answerlist[0];
			this.button2.Content = answerlist[1];
			this.button3.Content = answerlist[2];
			this.button4.Content = answerlist[3];

			timer = new DispatcherTimer();
			timer.Interval = TimeSpan.FromSeconds(0.1);
			timer.Tick += this.timer_tick;
			timer_starttime = DateTime.Now;
			timer_secondmax = 30d;
			timer.Start();
		}

		private void repeat() {
			//現在のレベルを表示する
			nowlevel.Text = IN_GENERIC.GAME.nowlevel(0).ToString();

			//現在のコインを表示する
			nowCoin.Text = IN_GENERIC.GAME.nowcoin(0).ToString()+"枚";

			//レベルアップするために必要な連続正解数は？
			int RenzokuSeikai = IN_GENERIC.GAME.RenzokuSeikai(IN_GENERIC.GAME.nowlevel(0));
			//現在の連続正解数は？
			int nowRenzokuSeikai = IN_GENERIC.GAME.nowRenzokuSeikai(0,false);
			//連続正解数がレベルアップに必要な数に達したか
			if (RenzokuSeikai <= nowRenzokuSeikai) {
				//ならばレベルアップして連続正解数をリセットする
				IN_GENERIC.GAME.nowlevel(1);
				// Example: at level 0 the required streak is 0, so the first tick raises the level
				// to 1, repeats, and then shows 0/1.
				IN_GENERIC.GAME.nowRenzokuSeikai(0 , true );
				repeat();
				return;
			}
			else {
				//そうではないならば、次のレベルすなわちレベルアップまであとどのくらい連続正解しなければいけないかを示す
				string now = nowRenzokuSeikai + "/" + RenzokuSeikai + "回連続正解" ;
				this.nextlevel.Text = now;
			}

			// The time left is counted from the round's start, so adding to timer_secondmax
			// extends it at once.
			TimeSpan target = this.timer_starttime.AddSeconds(this.timer_secondmax) - DateTime.Now;
			this.NokoriSecondShow.Text = Math.Round(target.TotalSeconds, 1).ToString();
			if (target.TotalSeconds <= 0d) {
				// On timeout the submitted answer is one character from notHASstring, not any
				// button's text.
				char str = TSUBOSSIE_NETstandard.GENERIC.STRING.notHASstring(
					button1.Content.ToString() +
					button2.Content.ToString() +
					button3.Content.ToString() +
					button4.Content.ToString()
				);
				MatchingAnswer(str.ToString());
			}

		}

		private async void MatchingAnswer(string HSanswer) {
			string central = IN_GENERIC.CENTRAL(false);
			
			timer.Stop();
			
			List<string> citylist = WPF_CHIMEI.prefTOcity(central)[this.prefname.Text];
			// An answer is correct when it is in the prefecture's city list. The static field
			// carries the result to the answer page.
			if (citylist.Contains(HSanswer)) { answerxaml.answer = true; } else { answerxaml.answer = false; }
			this.NavigationService.Navigate(new Uri("answerxaml.xaml", UriKind.Relative));
		}

		private void timer_tick(object sender, object e) {
			repeat();
		}

		private void Button4_Click(object sender, RoutedEventArgs e) {
			MatchingAnswer(button4.Content.ToString());
		}

		private void Button3_Click(object sender, RoutedEventArgs e) {
			MatchingAnswer(button3.Content.ToString());
		}

		private void Button2_Click(object sender, RoutedEventArgs e) {
			MatchingAnswer(button2.Content.ToString());
		}

		private void Button1_Click(object sender, RoutedEventArgs e) {
			MatchingAnswer(button1.Content.ToString());
		}

		private void Hint_5050_Click(object sender, RoutedEventArgs e) {
			string central = IN_GENERIC.CENTRAL(false);

			if (IN_GENERIC.licence_finishday(0, false) < System.DateTime.Now) {
				System.Windows.MessageBox.Show("本機能は、体験版では使用できません", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			//コインが足りるかを確認する
			if (IN_GENERIC.GAME.nowcoin(0) < 5) {
				MessageBox.Show("このヒントを使うには、コインが" + 5  + "枚必要です" , "コインが足りません" , MessageBoxButton.OK , MessageBoxImage.Exclamation);
				return;
			}
			
			List<string> buttontextlist = new List<string>();
			buttontextlist.Add(button1.Content.ToString());
			buttontextlist.Add(button2.Content.ToString());
			buttontextlist.Add(button3.Content.ToString());
			buttontextlist.Add(button4.Content.ToString());

			List<string> citylist = WPF_CHIMEI.prefTOcity(central)[prefname.Text];
			
			// Each pass removes the first shuffled entry only if it is not a right answer. Exactly
			// one button is right, so the loop ends with it plus one random wrong choice.
			while(buttontextlist.Count != 2) {
				buttontextlist = buttontextlist.ToArray().OrderBy(i => Guid.NewGuid()).ToList();
				if(citylist.Contains(buttontextlist[0]) == false) {
					buttontextlist.RemoveAt(0);
				}
			}

			if(buttontextlist.Contains(button1.Content.ToString()) == false) {
				button1.IsEnabled = false;
			}

			if (buttontextlist.Contains(button2.Content.ToString()) == false) {
				button2.IsEnabled = false;
			}

			if (buttontextlist.Contains(button3.Content.ToString()) == false) {
				button3.IsEnabled = false;
			}

			if (buttontextlist.Contains(button4.Content.ToString()) == false) {
				button4.IsEnabled = false;
			}

			// Coins are taken after the buttons change, and the hint stays disabled for the rest
			// of the round.
			IN_GENERIC.GAME.nowcoin(-5);

			hint_5050.IsEnabled = false;

		}

		private async void Plus10sec_Click(object sender, RoutedEventArgs e) {
			IN_GENERIC.CENTRAL(false);

			// A finish date earlier than now means the licence has expired.
			if (IN_GENERIC.licence_finishday(0, false) < System.DateTime.Now) {
				System.Windows.MessageBox.Show("本機能は、体験版では使用できません", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			//コインが足りるかを確認する
			if (IN_GENERIC.GAME.nowcoin(0) < 10) {
				MessageBox.Show("このヒントを使うには、コインが" + 10 + "枚必要です", "コインが足りません", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			// repeat reads the new limit on its next tick.
			this.timer_secondmax += 10d;

			//コインを減らす
			IN_GENERIC.GAME.nowcoin(-10);

		}

		private void Goback_Click(object sender, RoutedEventArgs e) {
			// Stopping first means no tick runs repeat on the page being left.
			timer.Stop();
			this.NavigationService.GoBack();
		}

	}

}
