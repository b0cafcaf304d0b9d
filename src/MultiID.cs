using System;
using System.Numerics;
using System.Windows.Forms;

using System.IO;

namespace MyNamespace
{
	/// <summary>
	/// Limb-level routines on MultiSI, the shared flags and the output writers. Every Write* that
	/// takes a RichTextBox and a StreamWriter writes to each of the two that is not null; the forms
	/// without them write to outS, the box the host hands in.
	/// </summary>
	public class MultiID
	{
		public static int muDMax = 8;				// decimal digits per limb
		public static int baseM = 100000000;		// 10^muDMax
		public static int sdInInt = 2, sdInLong = 3;	// limbs that hold any int, any long
		public static int mMax = 6;				// the largest size a value may take
		public static int baseO = 10;				// output base, 2 to 36
		public static int muDpG = 5;				// digits in a group between commas, 0 for none
		public static int muLenD = 20;			// a digit count is written above this length
		public static int maxDis = 200;			// the most digits shown on screen
		public static bool writeBool;				// output mode, off while a complex value prints its parts
		public static RichTextBox outS;
		public static int nOutSI;					// digits written by the last WriteSI
		public static bool muAbort, muErr, statReq2, statReq3, diagOn, debug;
		public static int nDone, nToGo;

		static int totS;
		static DateTime tMark = DateTime.Now;

		public static void ClearSI(MultiSI z)
		{
			z.V[0] = 0; z.N = 1; z.S = false;
		}

		/// <summary>
		/// Frees the limbs but leaves a usable zero.
		/// </summary>
		public static void DoneSI(MultiSI z)
		{
			z.V = new int[1]; z.N = 1; z.S = false;
		}

		public static void ReSizeSI(int m, MultiSI z)
		{
			z.V = new int[Math.Max(m, 1)]; z.N = 1; z.S = false;
		}

		/// <summary>
		/// True when z holds the value d1; a MultiF's limb exponent C counts.
		/// </summary>
		public static bool EQ1SI(int d1, MultiSI z)
		{
			MultiF f = z as MultiF;
			long c = ReferenceEquals(f, null) ? 0 : f.C;
			BigInteger b = GetBgSI(z);
			if (z.S) b = -b;
			return c >= 0 && b * BigInteger.Pow(baseM, (int)c) == d1;
		}

		public static void SetToExSI(long ext, MultiSI z)
		{
			SetToBgSI(ext, z);
		}

		/// <summary>
		/// Integers only: the double and the decimal are truncated toward zero.
		/// </summary>
		public static void SetToDbSI(double db, MultiSI z)
		{
			SetToBgSI(new BigInteger(db), z);
		}

		public static void SetToDeSI(decimal de, MultiSI z)
		{
			SetToBgSI(new BigInteger(de), z);
		}

		/// <summary>
		/// The magnitude of z's limbs as one integer, C left out.
		/// </summary>
		public static BigInteger GetBgSI(MultiSI z)
		{
			BigInteger b = BigInteger.Zero;
			for (int i = z.N - 1; i >= 0; i--)
				b = b * baseM + z.V[i];
			return b;
		}

		/// <summary>
		/// Writes the integer b into z's limbs, growing them when they are too few.
		/// </summary>
		public static void SetToBgSI(BigInteger b, MultiSI z)
		{
			z.S = b.Sign < 0;
			b = BigInteger.Abs(b);
			int n = 0;
			int[] t = new int[b.IsZero ? 1 : (int)(BigInteger.Log10(b) / muDMax) + 2];
			while (!b.IsZero)
			{
				BigInteger r;
				b = BigInteger.DivRem(b, baseM, out r);
				t[n++] = (int)r;
			}
			if (n == 0) { t[0] = 0; n = 1; }
			if (z.V.Length < n) z.V = new int[n];
			Array.Copy(t, z.V, n);
			z.N = n;
		}

		/// <summary>
		/// Writes the integer part held in z in base baseO, without its sign; gr puts a comma
		/// between groups of muDpG digits. nOutSI gets the number of digits.
		/// </summary>
		public static void WriteSI(RichTextBox outB, StreamWriter outF, MultiSI z, ref int tot, int width, bool gr)
		{
			BigInteger b = GetBgSI(z);
			MultiF f = z as MultiF;
			if (!ReferenceEquals(f, null) && f.C > 0) b *= BigInteger.Pow(baseM, (int)f.C);
			string st = "";
			do
			{
				BigInteger r;
				b = BigInteger.DivRem(b, baseO, out r);
				int d = (int)r;
				st = (char)(d < 10 ? '0' + d : 'A' + d - 10) + st;
			} while (!b.IsZero);
			nOutSI = st.Length;
			if (gr && muDpG > 0)
				for (int i = st.Length - muDpG; i > 0; i -= muDpG)
					st = st.Insert(i, ",");
			WriteT(outB, outF, st, ref tot, width);
		}

		public static void Write(RichTextBox outB, StreamWriter outF, string st)
		{
			if (outB != null) outB.AppendText(st);
			if (outF != null) outF.Write(st);
		}

		public static void Write(string st)
		{
			WriteT(outS, null, st, ref totS, 0);
		}

		public static void WriteLn(RichTextBox outB, StreamWriter outF)
		{
			Write(outB, outF, "\n");
		}

		public static void WriteLn(string st)
		{
			Write(outS, null, st + "\n"); totS = 0;
		}

		public static void WriteLn()
		{
			WriteLn("");
		}

		public static void WriteLn2(RichTextBox outB, StreamWriter outF, string st)
		{
			Write(outB, outF, st + "\n");
		}

		/// <summary>
		/// Writes st at column tot, first ending the line when width &gt; 0 and st would pass it.
		/// </summary>
		public static void WriteT(RichTextBox outB, StreamWriter outF, string st, ref int tot, int width)
		{
			if (width > 0 && tot > 0 && tot + st.Length > width)
			{
				Write(outB, outF, "\n"); tot = 0;
			}
			Write(outB, outF, st);
			tot += st.Length;
		}

		public static void WriteT(string st)
		{
			WriteT(outS, null, st, ref totS, 0);
		}

		public static void WriteT(string st, ref int tot)
		{
			WriteT(outS, null, st, ref tot, 0);
		}

		public static void WriteTLn(RichTextBox outB, StreamWriter outF, string st, ref int tot)
		{
			WriteTLn2(outB, outF, st, ref tot, 0);
		}

		public static void WriteTLn2(RichTextBox outB, StreamWriter outF, string st, ref int tot, int width)
		{
			WriteT(outB, outF, st, ref tot, width);
			Write(outB, outF, "\n"); tot = 0;
		}

		public static void ADiag(string st)
		{
			if (diagOn) WriteLn(st);
		}

		/// <summary>
		/// Reports an error on a line of its own and sets muErr, which stops every routine early.
		/// </summary>
		public static void MuWriteErr(string st)
		{
			Common.SingleSpace();
			WriteLn(st);
			muErr = true;
		}

		/// <summary>
		/// Lets the host window act; that is how muAbort, statReq2 and statReq3 get set.
		/// </summary>
		public static void MuInterrupt()
		{
			Application.DoEvents();
		}

		/// <summary>
		/// Ends a progress line with the time since the last one.
		/// </summary>
		public static void TimeDel()
		{
			DateTime t = DateTime.Now;
			WriteLn(", " + (t - tMark).TotalSeconds.ToString("0.000") + " s");
			tMark = t;
		}

		public static void WritenDone(string name)
		{
			Common.SingleSpace();
			WriteLn(name + " done " + nDone + ", to go " + nToGo);
			statReq2 = false;
		}
	}
}
