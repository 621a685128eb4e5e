using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows;

namespace TSUBOSSIE_WPF {
	public static class WPF_GENERIC {
		public static string InputBox(string prompt ,string defaultText ) {
			return Microsoft.VisualBasic.Interaction.InputBox ( prompt ,"" ,defaultText );
		}

		public static class BOOL {
			/// <summary>
			/// The first-start dialog; true when the user answers yes.
			/// </summary>
			public static bool E_START( ) {
				return MessageBox.Show ( "はじめてご利用いただきありがとうございます。\nレベルやコインなどの記録は、このパソコンに保存されます。よろしいですか？" ,"" ,MessageBoxButton.YesNo ,MessageBoxImage.Question ) == MessageBoxResult.Yes;
			}
		}

		public static class VOID {
			public static void UWP_induction(string url ) {
				if (MessageBox.Show ( "ストア版もあります。ストアのページを開きますか？" ,"" ,MessageBoxButton.YesNo ,MessageBoxImage.Information ) == MessageBoxResult.Yes) {
					Process.Start ( url );
				}
			}

			/// <summary>
			/// The trial nag: asks a small sum until it is answered right. It unlocks nothing.
			/// </summary>
			public static void Quiz( ) {
				Random random = new Random ( );
				int a = random.Next ( 1 ,10 );
				int b = random.Next ( 1 ,10 );
				while (TSUBOSSIE_NETstandard.GENERIC.INTEGER.strTOint ( InputBox ( "体験版です。次の計算に答えてください。\n" + a + " + " + b + " = ?" ,"" ) ,int.MinValue ) != a + b) {
				}
			}
		}

		public static class STRING {
			public static class RSA {
				/// <summary>
				/// The key kept in the named container, made on first use: the public part only when
				/// ispublic, else the full key, as XML.
				/// </summary>
				public static string CreateKey(string containerName ,bool ispublic ) {
					CspParameters csp = new CspParameters { KeyContainerName = containerName };
					using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider ( csp )) {
						return rsa.ToXmlString ( !ispublic );
					}
				}
			}
		}
	}
}
