using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TSUBOSSIE_WPF {
	/// <summary>
	/// Place names from chimei.csv in the data folder: each line is a prefecture, then its
	/// municipalities. A folder without the file gets a copy of the one shipped beside the exe.
	/// </summary>
	public static class WPF_CHIMEI {
		private const string FILENAME = "chimei.csv";

		private static List<string[]> lines(string folder ) {
			string path = Path.Combine ( folder ,FILENAME );
			if (!File.Exists ( path )) {
				File.Copy ( Path.Combine ( AppDomain.CurrentDomain.BaseDirectory ,FILENAME ) ,path );
			}
			return File.ReadAllLines ( path ,Encoding.UTF8 ).Where ( line => line != "" ).Select ( line => line.Split ( ',' ) ).ToList ( );
		}

		public static List<string> preflist(string folder ) {
			return lines ( folder ).Select ( line => line[0] ).ToList ( );
		}

		public static List<string> citylist(string folder ) {
			return lines ( folder ).SelectMany ( line => line.Skip ( 1 ) ).Distinct ( ).ToList ( );
		}

		public static Dictionary<string, List<string>> prefTOcity(string folder ) {
			return lines ( folder ).ToDictionary ( line => line[0] ,line => line.Skip ( 1 ).ToList ( ) );
		}

		/// <summary>
		/// A municipality name maps to every prefecture that has one of that name.
		/// </summary>
		public static Dictionary<string, List<string>> cityTOpref(string folder ) {
			return lines ( folder ).SelectMany ( line => line.Skip ( 1 ).Select ( city => new { pref = line[0] ,city } ) )
				.GroupBy ( pair => pair.city )
				.ToDictionary ( group => group.Key ,group => group.Select ( pair => pair.pref ).Distinct ( ).ToList ( ) );
		}

		/// <summary>
		/// Prefecture and municipality joined with nothing between, such as "東京都府中市".
		/// </summary>
		public static List<string> prefcity(string folder ) {
			return lines ( folder ).SelectMany ( line => line.Skip ( 1 ).Select ( city => line[0] + city ) ).ToList ( );
		}
	}
}
