/*
 * Runs IN_GENERIC against the live store and checks only what each call returns. Keys are removed
 * or overwritten by the tests that write them, so a rerun meets the same cases.
 */
using System;
using Xunit;
using ウソ地名_WPF__20190905__;

namespace ChimeiQuiz.Tests {
	/// <summary>
	/// These run on the current user's settings store, one at a time within this class, and read
	/// the state they start from instead of assuming it.
	/// </summary>
	public class IN_GENERICTests {
		[Fact]
		public void SettingReadsBackWhatWasAddedAndErrOnceRemoved( ) {
			IN_GENERIC.SETTING.add ( "テスト|ChimeiQuiz.Tests" ,"値" );
			Assert.True ( IN_GENERIC.SETTING.containskey ( "テスト|ChimeiQuiz.Tests" ) );
			Assert.Equal ( "値" ,IN_GENERIC.SETTING.item ( "テスト|ChimeiQuiz.Tests" ,"err" ) );
			IN_GENERIC.SETTING.remove ( "テスト|ChimeiQuiz.Tests" );
			Assert.False ( IN_GENERIC.SETTING.containskey ( "テスト|ChimeiQuiz.Tests" ) );
			Assert.Equal ( "err" ,IN_GENERIC.SETTING.item ( "テスト|ChimeiQuiz.Tests" ,"err" ) );
		}

		[Fact]
		public void CoinsAreAddedAndNeverStoredBelowZero( ) {
			int start = IN_GENERIC.GAME.nowcoin ( );
			Assert.Equal ( start + 3 ,IN_GENERIC.GAME.nowcoin ( 3 ) );
			// With start 5, the first call gives 8. Adding -9 would leave -1, so the total is
			// expected to stay at 8.
			Assert.Equal ( start + 3 ,IN_GENERIC.GAME.nowcoin ( -( start + 4 ) ) );
			Assert.Equal ( start + 3 ,IN_GENERIC.GAME.nowcoin ( ) );
		}

		[Fact]
		public void LevelUpResetsTheStreak( ) {
			int level = IN_GENERIC.GAME.nowlevel ( );
			int streak = IN_GENERIC.GAME.nowRenzokuSeikai ( );
			// The streak must be raised before the level, because the level-up is expected to
			// clear it back to 0.
			Assert.Equal ( streak + 1 ,IN_GENERIC.GAME.nowRenzokuSeikai ( 1 ) );
			Assert.Equal ( level + 1 ,IN_GENERIC.GAME.nowlevel ( 1 ) );
			Assert.Equal ( 0 ,IN_GENERIC.GAME.nowRenzokuSeikai ( ) );
		}

		[Fact]
		public void TrialEndsYesterdayWithNothingStoredAndAGarbledDateThrows( ) {
			IN_GENERIC.SETTING.add ( "ライセンス有効期限|Qjhrszlbne;omcbh;tpj" ,"garbled" );
			// A stored value that is not a date must make the call throw, not fall back to a
			// default.
			Assert.ThrowsAny<FormatException> ( ( ) => IN_GENERIC.licence_finishday ( 0 ) );

			DateTime yesterday = DateTime.Today.AddDays ( -1 ).AddHours ( 23 ).AddMinutes ( 59 ).AddSeconds ( 59 );
			// The end date is expected at 23:59:59 on the day before today, and the plain call
			// that follows must agree.
			Assert.Equal ( yesterday ,IN_GENERIC.licence_finishday ( 0 ,true ) );
			Assert.Equal ( yesterday ,IN_GENERIC.licence_finishday ( 0 ) );
		}

		[Fact]
		public void LicenceKeyHistoryKeepsOrderAndATamperedHashClearsIt( ) {
			// PCname runs first because its value forms part of the history key written below.
			IN_GENERIC.PCname ( true ,"" );
			IN_GENERIC.licencekey_history ( "A" ,null );
			Assert.Equal ( new[] { "A" ,"B" } ,IN_GENERIC.licencekey_history ( "B" ,null ) );

			IN_GENERIC.SETTING.add ( "ライセンスキー入力履歴|L+Njqtdxgn" + IN_GENERIC.PCname ( false ,"" ) ,"tampered" );
			// Any stored value that fails the check is expected to make the history read back
			// empty.
			Assert.Empty ( IN_GENERIC.licencekey_history ( null ,null ) );
		}
	}
}
