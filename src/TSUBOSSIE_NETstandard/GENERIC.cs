using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TSUBOSSIE_NETstandard.GENERIC {
	public static class STRING {
		/// <summary>
		/// SHA-256 of the UTF-8 text as lowercase hex.
		/// </summary>
		public static string textTOhash(string text ) {
			using (SHA256 sha = SHA256.Create ( )) {
				return TOhex ( sha.ComputeHash ( Encoding.UTF8.GetBytes ( text ) ) );
			}
		}

		public static string strTOhash512(string text ) {
			using (SHA512 sha = SHA512.Create ( )) {
				return TOhex ( sha.ComputeHash ( Encoding.UTF8.GetBytes ( text ) ) );
			}
		}

		private static string TOhex(byte[] bytes ) {
			return string.Concat ( bytes.Select ( b => b.ToString ( "x2" ) ) );
		}

		/// <summary>
		/// AES with key and IV derived from the password and a random salt. The result is Base64
		/// of the salt followed by the cipher text.
		/// </summary>
		public static string EncryptString(string text ,string password ) {
			byte[] salt = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create ( )) {
				rng.GetBytes ( salt );
			}
			using (Aes aes = CreateAes ( password ,salt ))
			using (MemoryStream ms = new MemoryStream ( )) {
				ms.Write ( salt ,0 ,salt.Length );
				using (CryptoStream cs = new CryptoStream ( ms ,aes.CreateEncryptor ( ) ,CryptoStreamMode.Write )) {
					byte[] plain = Encoding.UTF8.GetBytes ( text );
					cs.Write ( plain ,0 ,plain.Length );
				}
				return Convert.ToBase64String ( ms.ToArray ( ) );
			}
		}

		/// <summary>
		/// Throws on null, non-Base64 or garbled text, and on a wrong password.
		/// </summary>
		public static string DecryptString(string text ,string password ) {
			byte[] data = Convert.FromBase64String ( text );
			using (Aes aes = CreateAes ( password ,data.Take ( 16 ).ToArray ( ) ))
			using (ICryptoTransform decryptor = aes.CreateDecryptor ( )) {
				byte[] plain = decryptor.TransformFinalBlock ( data ,16 ,data.Length - 16 );
				return new UTF8Encoding ( false ,true ).GetString ( plain );
			}
		}

		private static Aes CreateAes(string password ,byte[] salt ) {
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes ( password ,salt ,1000 )) {
				Aes aes = Aes.Create ( );
				aes.Key = derive.GetBytes ( 32 );
				aes.IV = derive.GetBytes ( 16 );
				return aes;
			}
		}

		/// <summary>
		/// The first character from '|' upward that does not occur in the text.
		/// </summary>
		public static char notHASstring(string text ) {
			char c = '|';
			while (text.IndexOf ( c ) >= 0) {
				c++;
			}
			return c;
		}

		public static class LANGUAGE {
			public class TEXT {
				private readonly string text;
				public TEXT(string text ) {
					this.text = text;
				}
				public string str( ) {
					return text;
				}
			}

			public static TEXT フォルダ名を指定してください( ) {
				return new TEXT ( "フォルダ名を指定してください" );
			}

			public static TEXT このフォルダは存在しません( ) {
				return new TEXT ( "このフォルダは存在しません" );
			}
		}
	}

	public static class DATETIME {
		/// <summary>
		/// Parses "yyyyMMddHHmmss" or "yyyyMMdd"; any other text throws.
		/// </summary>
		public static DateTime eightnumberTOdatetime(string text ) {
			return DateTime.ParseExact ( text ,new string[] { "yyyyMMddHHmmss" ,"yyyyMMdd" } ,CultureInfo.InvariantCulture ,DateTimeStyles.None );
		}
	}

	public static class INTEGER {
		public static int strTOint(string text ,int err ) {
			int value;
			return int.TryParse ( text ,out value ) ? value : err;
		}
	}

	public static class DOUBLE {
		private static readonly Random random = new Random ( );

		public static double random0to1( ) {
			return random.NextDouble ( );
		}
	}
}
