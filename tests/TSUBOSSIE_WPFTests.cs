/*
 * Reads place names from new temporary folders and checks that the licence RSA key stays the same
 * between calls.
 */
using System;
using System.IO;
using TSUBOSSIE_WPF;
using Xunit;
using ウソ地名_WPF__20190905__;

namespace ChimeiQuiz.Tests {
	public class TSUBOSSIE_WPFTests {
		private static string NewFolder( ) {
			// A GUID name gives each test a new, empty folder, so no chimei.csv is there unless
			// the test writes one.
			string folder = Path.Combine ( Path.GetTempPath ( ) ,Guid.NewGuid ( ).ToString ( ) );
			Directory.CreateDirectory ( folder );
			return folder;
		}

		[Fact]
		public void NewFolderGetsTheShippedFileAndReadsIt( ) {
			string folder = NewFolder ( );
			Assert.Equal ( 47 ,WPF_CHIMEI.preflist ( folder ).Count );
			Assert.True ( File.Exists ( Path.Combine ( folder ,"chimei.csv" ) ) );
			// 府中市 is listed under both prefectures. Grouping keeps file order, and Distinct in
			// citylist leaves one copy.
			Assert.Equal ( new[] { "東京都" ,"広島県" } ,WPF_CHIMEI.cityTOpref ( folder )["府中市"] );
			Assert.Single ( WPF_CHIMEI.citylist ( folder ) ,city => city == "府中市" );
			Assert.Contains ( "府中市" ,WPF_CHIMEI.prefTOcity ( folder )["広島県"] );
			Assert.Contains ( "東京都府中市" ,WPF_CHIMEI.prefcity ( folder ) );
		}

		[Fact]
		public void FolderWithItsOwnFileIsReadAsItIs( ) {
			string folder = NewFolder ( );
			File.WriteAllText ( Path.Combine ( folder ,"chimei.csv" ) ,"甲県,乙市,丙町\n丁県,乙市\n" );
			Assert.Equal ( new[] { "甲県" ,"丁県" } ,WPF_CHIMEI.preflist ( folder ) );
			// The split lines give 乙市, 丙町 and 乙市 again. Distinct keeps the order in which names
			// first appear, which gives 乙市 then 丙町.
			Assert.Equal ( new[] { "乙市" ,"丙町" } ,WPF_CHIMEI.citylist ( folder ) );
			Assert.Equal ( new[] { "甲県" ,"丁県" } ,WPF_CHIMEI.cityTOpref ( folder )["乙市"] );
		}

		[Fact]
		public void LicenceKeyIsKeptAndItsPublicPartHoldsNoPrivateKey( ) {
			string publickey = IN_GENERIC.RSAkey_forlicense ( true );
			Assert.Equal ( publickey ,IN_GENERIC.RSAkey_forlicense ( true ) );
			// The RSA XML element <D> holds the private exponent, so it must appear only in the
			// full key.
			Assert.DoesNotContain ( "<D>" ,publickey );
			Assert.Contains ( "<D>" ,IN_GENERIC.RSAkey_forlicense ( false ) );
		}
	}
}
