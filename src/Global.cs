using System;

namespace MyNamespace
{
	/// <summary>
	/// Plain text helpers that NPrimes uses for its snapshot.
	/// </summary>
	public class Global
	{
		/// <summary>
		/// Writes st as a line to the output box.
		/// </summary>
		public static void PLn(string st)
		{
			MultiID.WriteLn(st);
		}

		/// <summary>
		/// Trims st and leaves one space wherever there were several spaces or tabs.
		/// </summary>
		public static string DeleteExtraDelimiters(string st)
		{
			return System.Text.RegularExpressions.Regex.Replace(st.Trim(), "[ \t]+", " ");
		}
	}
}
