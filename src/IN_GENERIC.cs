/*
 * Keeps the game's lasting state in the current user's registry through SETTING, which hashes each
 * key name and encrypts each value with a password derived from that name. PCname makes a random
 * identifier for each install, and licencekey_history uses it both in its key names and as its
 * password. licence_finishday and the GAME counters follow one pattern: read a value with a
 * fallback, store any change, then call themselves with a zero change to return what was stored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace ウソ地名_WPF__20190905__ {
	public static class IN_GENERIC {
		/// <summary>
		/// The identifier is two GUIDs joined by a hyphen, made on the first call or when isreset
		/// is true; any exception returns err.
		/// </summary>
		public static string PCname(bool isreset , string err ) {
			try {
				if ((isreset  || !SETTING.containskey("PCname|。ふぇｂｈぬｆん３") ) ) {
					string guid = System.Guid.NewGuid().ToString( );
					guid += ( "-" + System.Guid.NewGuid().ToString( ) );
					SETTING.add ( "PCname|。ふぇｂｈぬｆん３",  guid );
				}
				return SETTING.item ( "PCname|。ふぇｂｈぬｆん３", err );
			}
			catch  { 
				return err; 
			}
		}

		public static System.DateTime licence_finishday(int plusdays ,bool reset = false ) {
			// The default is yesterday at 23:59:59, so with no stored date the licence reads as
			// expired. Example: on day D with nothing stored and plusdays 30, the stored result is
			// day D+29 at 23:59:59.
			System.DateTime now = System.DateTime.Now;
			now = now.AddDays ( -1);
			now = new System.DateTime ( now.Year ,now.Month ,now.Day ,23 ,59 ,59 );
			// Reset writes an empty string only if the entry exists, and the recursive call then
			// falls back to yesterday.
			if ((reset  && SETTING.containskey("ライセンス有効期限|Qjhrszlbne;omcbh;tpj") ) ) {
				SETTING.add ( "ライセンス有効期限|Qjhrszlbne;omcbh;tpj", "" );
				return licence_finishday ( plusdays ,false);
			}
			string str = SETTING.item ( "ライセンス有効期限|Qjhrszlbne;omcbh;tpj", "" );
			if (str == null || str.Equals ( ""))
				str = now.ToString ( "yyyyMMddHHmmss" );
			System.DateTime datetime = TSUBOSSIE_NETstandard.GENERIC.DATETIME.eightnumberTOdatetime( str );
			// The extension is added to the date just read, saved in the format parsed above, and
			// reread with plusdays 0.
			if (plusdays != 0) {
				datetime = datetime.AddDays ( plusdays );
				SETTING.add ( "ライセンス有効期限|Qjhrszlbne;omcbh;tpj", datetime.ToString ( "yyyyMMddHHmmss" ) );
				return licence_finishday(0 ,false);
			}
			return datetime;
		}

		public static List<string> licencekey_history(string HStext, List<string> err) {
			// Both names include PCname, so a new identifier starts an empty history. key2 holds
			// the hash of key1's encrypted text.
			string key1 = "ライセンスキー入力履歴|.,cbghalnq" + PCname(false,"");
			string key2 = "ライセンスキー入力履歴|L+Njqtdxgn" + PCname(false,"");
			
			try {
				string text1 = "";
				string text2 = "";

				// If only one of the pair exists, neither is read, so the checks below do not
				// fire.
				if (SETTING.containskey(key1) && SETTING.containskey(key2)) {
					text1 = SETTING.item(key1, "");
					text2 = SETTING.item(key2, "");
				}
				
				// Exactly one non-empty text, or a key2 that is not the hash of text1, clears the
				// licence date and both entries. The method then rereads with null, which returns
				// an empty list and drops the HStext passed in.
				if ((text1 != null && !text1.Equals ( "")) || (text2 != null && !text2.Equals( ""))) {
					if (text1 == null || text1.Equals ( "") || text2 == null || text2.Equals ( "")) {
						licence_finishday(0 ,true);
						SETTING.remove ( key1);
						SETTING.remove ( key2 );
						return licencekey_history(null, err);
					}
				}
				
				if ((text1 != null && !text1.Equals ( "")) && !TSUBOSSIE_NETstandard.GENERIC.STRING.textTOhash ( text1 ).Equals ( text2 )) {
					licence_finishday(0 ,true);
					SETTING.remove ( key1 );
					SETTING.remove ( key2 );
					return licencekey_history(null, err);
				}
				
				List<string> strlist = new List<string>();
				if ((!( string.IsNullOrEmpty(text1))))  {
					// The stored form is one separator character followed by the entries joined
					// with it, so the first character is used to split the rest.
					string decrypt_text = TSUBOSSIE_NETstandard.GENERIC.STRING.DecryptString ( text1 ,PCname(false,"") );
					string separate_text = decrypt_text.Substring(0 ,1);
					string[] cut_list = decrypt_text.Substring(1).Split ( separate_text.ToCharArray() );
					for(int i=0;i<=(cut_list.Length - 1);i++) {
						try {
							strlist.Add ( cut_list[i] );
						}
						catch  { }
					}
				}

				if ((HStext != null && !HStext.Equals ( ""))) {
					strlist.Add ( HStext );
				}

				// The separator comes from notHASstring over the joined entries, and the list is
				// encrypted with PCname. The method recurses with an empty HStext, so the list it
				// returns is the one decoded from storage.
				if ((HStext != null && !string.IsNullOrEmpty(HStext))) {
					string[] cut_list = strlist.ToArray ( );
					char separate_text = TSUBOSSIE_NETstandard.GENERIC.STRING.notHASstring ( string.Join("" , cut_list) );
					string crypt_text = TSUBOSSIE_NETstandard.GENERIC.STRING.EncryptString ( ( separate_text + string.Join ( separate_text.ToString() , cut_list ) ) , PCname(false,"") );
					string HS_text = TSUBOSSIE_NETstandard.GENERIC.STRING.textTOhash ( crypt_text );
					SETTING.add ( key1 , crypt_text );
					SETTING.add ( key2 , HS_text  );
					return licencekey_history("" ,err);
				}
				else {
					return strlist;
				}
			}
			catch  { 
				return err; 
			}
		}

		public static string CENTRAL(bool isreset = false ) {
			string str="";
			try {
				str = SETTING.item ( "中央フォルダ|Snglhdlitlmeionh","" );
			}
			catch  {  }
			// Cancelling, or entering a folder that does not exist, only shows a warning and asks
			// again. The method returns after an existing folder is stored and reread.
			if ((str == null || str.Equals ( "" ) ) || isreset ) {
				MessageBox.Show ( "データの保存先（中央フォルダ）を設定します。" );

				while(true) {
					// The suggested default is the Documents folder plus \sampleworks.
					str = TSUBOSSIE_WPF.WPF_GENERIC.InputBox( TSUBOSSIE_NETstandard.GENERIC.STRING.LANGUAGE.フォルダ名を指定してください().str()  ,  System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal ) + "\\sampleworks" ) ;
					if (( str != null && System.IO.Directory.Exists ( str ) ) ) {
						break; 
					}
					else {
						MessageBox.Show ( TSUBOSSIE_NETstandard.GENERIC.STRING.LANGUAGE.このフォルダは存在しません().str(), "" , MessageBoxButton.OK , MessageBoxImage.Exclamation );
					}
				}

				SETTING.add ( "中央フォルダ|Snglhdlitlmeionh", str );

				return CENTRAL ( false );
			}
			return str;
		}

		public static string RSAkey_forlicense(bool ispublic ) {
			return TSUBOSSIE_WPF.WPF_GENERIC.STRING.RSA.CreateKey ( "ライセンスキー用の鍵|NWxmfejr binh" ,ispublic );
		}

		public static class SETTING {
			private const string KEYTEXT = "Software\\sampleworks\\uso_chimei_from201909";
			/// <summary>
			/// Value names hash the key written twice, while ataiANDango hashes the key once to get
			/// the encryption password.
			/// </summary>
			private static string keyTOkey(string key ) {
				return TSUBOSSIE_NETstandard.GENERIC.STRING.textTOhash( key + key );
			}
			private static string ataiANDango(bool toango ,string key , string atai ) {
				string ret_text;
				string key_text = TSUBOSSIE_NETstandard.GENERIC.STRING.textTOhash ( key );
				if (toango) {
					ret_text = TSUBOSSIE_NETstandard.GENERIC.STRING.EncryptString ( atai ,  key_text);
				}
				else {
					ret_text = TSUBOSSIE_NETstandard.GENERIC.STRING.DecryptString ( atai ,  key_text);
				}
				return ret_text;
			}
			public static void add(string key ,string atai ) {
				// CreateSubKey opens the subkey or creates it, so add, containskey and remove also
				// work on a first run.
				Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ( KEYTEXT );
				regkey.SetValue ( keyTOkey ( key ) ,ataiANDango(true,key,atai) );
				regkey.Close ( );
			}
			
			public static  bool containskey(string key ) {
				Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ( KEYTEXT );
				string key_text = keyTOkey ( key );
				string[] strarray = regkey.GetValueNames ( );
				regkey.Close ( );
				return strarray.Contains ( key_text );
			}

			public static  string item(string key,string err ) {
				// Any exception while opening, reading or decrypting returns err.
				try {
					Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey ( KEYTEXT  );
					string key_text = keyTOkey ( key );
					string return_atai = (string)regkey.GetValue( key_text );
					regkey.Close ( );
					return_atai = ataiANDango ( false , key ,return_atai );
					return return_atai;
				}
				catch  {  return err; }
			}

			public static void remove(string key ) {
				Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ( KEYTEXT );
				string key_text = keyTOkey ( key );
				// Passing false makes deleting an absent value do nothing instead of throwing.
				regkey.DeleteValue ( key_text , false );
				regkey.Close ( );
			}
		}



		public static class GAME {
			public static int nowlevel(int plus = 0 ) {
				string hStext = TSUBOSSIE_NETstandard.GENERIC.STRING.strTOhash512( "現在のレベル" );
				// The label is hashed before SETTING hashes it again. An empty value is set to "0"
				// before parsing.
				if ( string.IsNullOrEmpty(SETTING.item(hStext , ""))  ) { SETTING.add ( hStext , 0.ToString() ); }
				int level = TSUBOSSIE_NETstandard.GENERIC.INTEGER.strTOint ( SETTING.item(hStext , "") ,int.MinValue );

				// Any non-zero change is saved, the streak is reset to zero, and the level is
				// reread.
				if (plus != 0) {
					level += plus;
					SETTING.add ( hStext ,level.ToString() );
					nowRenzokuSeikai(0 ,true);
					return nowlevel(0);
				}
				else {
					return level;
				}
			}

			public static int nowcoin(int pluscoin = 0 ) {
				int coin = TSUBOSSIE_NETstandard.GENERIC.INTEGER.strTOint ( SETTING.item("WENOxdtguhne|現在のコイン数","") ,0 );
				if (pluscoin != 0) {
					coin += pluscoin;
					// A total below zero is not saved. With 3 coins, nowcoin(-5) leaves 3, and
					// reads are clamped to zero.
					if (0 <= coin) {
						SETTING.add ( "WENOxdtguhne|現在のコイン数" , coin.ToString ( ) );
						return nowcoin(0);
					}
					return nowcoin(0);
				}
				return System.Math.Max ( coin , 0);
			}

			//レベルから制限時間の最大値を算出する
			public static double maxsecond(int level ) {
				// Example: level 50 gives 25; from level 300 upward the result is zero or
				// negative.
				return 30d - ( 0.1d * level );
			}

			public static double seikai_secondplus(int level ,double nowtime ) {
				// A nowtime of 8 gives 0.8, while 12 gives 0.
				if (nowtime <= 10d) {
					return nowtime * 0.1d;
				}
				else {
					return 0d;
				}
			}

			public static int RenzokuSeikai(int level ) {
				// The required streak equals the current level.
				return level;
			}

			public static int nowRenzokuSeikai(int plus = 0 ,bool reset = false ) {
				int now = TSUBOSSIE_NETstandard.GENERIC.INTEGER.strTOint ( SETTING.item("現在の連続正解数|ntdxhgurn5c","") ,0 );
				// Reset takes priority over plus, and both paths save the count and reread it.
				if (reset) {
					now = 0;
					SETTING.add ( "現在の連続正解数|ntdxhgurn5c" ,now.ToString() );
					return nowRenzokuSeikai(0,false);
				}
				else {
					if (plus != 0) {
						now += plus;
						SETTING.add ( "現在の連続正解数|ntdxhgurn5c" , now.ToString() );
						return nowRenzokuSeikai(0,false);
					}
					return now;
				}
			}
		}
	}
}
