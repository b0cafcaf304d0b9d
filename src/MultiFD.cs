using System;
using System.Globalization;
using System.Numerics;
using System.Windows.Forms;

using System.IO;

namespace MyNamespace
{
	/// <summary>
	/// Real-number operations on MultiF. A value is (-1)^S * sum of V[i] * baseM^(i+C), with no zero
	/// limb at either end and zero as N = 1, V[0] = 0, C = 0. A routine writing into z keeps at most
	/// z's capacity in limbs, rounding half up on the first limb dropped; the target may be an
	/// operand.
	/// </summary>
	public class MultiFD
	{
		public static MultiF fZero, fOne, fMOne, fTwo, fThree, fFour, fHalf;
		public static bool expanded;			// inside an XPCalLst.Expand block
		public static int fTn = 1;				// limbs of fMC that the screen does not show
		public static int fGuard = 2;			// guard limbs that Expand adds
		public static int fRound = 1;			// > 0: WriteFB rounds the last digit it shows
		public static bool scieN;				// scientific output always

		/// <summary>
		/// The constructor fills the shared constants.
		/// </summary>
		public MultiFD()
		{
			fZero = new MultiF(1);
			fOne = new MultiF(1); SetTo1F(1, fOne);
			fMOne = new MultiF(1); SetTo1F(-1, fMOne);
			fTwo = new MultiF(1); SetTo1F(2, fTwo);
			fThree = new MultiF(1); SetTo1F(3, fThree);
			fFour = new MultiF(1); SetTo1F(4, fFour);
			fHalf = new MultiF(1); int exact;
			ValueF("0.5", out exact, fHalf);
		}

		/// <summary>
		/// Puts r[lo..hi), whose lowest limb stands at exponent c, into z with at most m limbs,
		/// growing z when m is above its capacity. r may be z's own limbs.
		/// </summary>
		static void PutF(int[] r, int lo, int hi, long c, bool s, int m, MultiF z)
		{
			while (hi > lo && r[hi - 1] == 0) hi--;
			while (lo < hi && r[lo] == 0) { lo++; c++; }
			if (lo == hi) { ClearF(z); return; }
			m = Math.Max(m, 1);
			bool up = false;
			if (hi - lo > m)
			{
				int drop = hi - lo - m;
				up = r[lo + drop - 1] >= MultiID.baseM / 2;
				lo += drop; c += drop;
			}
			int len = hi - lo;
			if (z.V.Length < len) z.V = new int[len];
			Array.Copy(r, lo, z.V, 0, len);
			z.N = len; z.C = c; z.S = s;
			if (up)
			{
				int i = 0;
				while (i < len && ++z.V[i] == MultiID.baseM) z.V[i++] = 0;
				if (i == len) { z.V[0] = 1; z.N = 1; z.C += len; }
			}
			NormF(z);
		}

		/// <summary>
		/// Drops zero limbs at both ends (raising C for the low ones) and gives zero its one form.
		/// </summary>
		public static void NormF(MultiF z)
		{
			while (z.N > 1 && z.V[z.N - 1] == 0) z.N--;
			if (z.N == 1 && z.V[0] == 0) { z.C = 0; z.S = false; return; }
			int k = 0;
			while (z.V[k] == 0) k++;
			if (k > 0)
			{
				Array.Copy(z.V, k, z.V, 0, z.N - k);
				z.N -= k; z.C += k;
			}
		}

		public static void ClearF(MultiF z)
		{
			MultiID.ClearSI(z); z.C = 0;
		}

		public static void DoneF(MultiF z)
		{
			MultiID.DoneSI(z); z.C = 0;
		}

		public static bool ZTestF(MultiF x)
		{
			return x.N == 1 && x.V[0] == 0;
		}

		public static int SignF(MultiF x)
		{
			if (ZTestF(x)) return 0;
			return x.S ? -1 : 1;
		}

		public static void ChSF(MultiF z)
		{
			if (!ZTestF(z)) z.S = !z.S;
		}

		/// <summary>
		/// Sign of |a| - |b|.
		/// </summary>
		static int CompMagF(MultiF a, MultiF b)
		{
			bool za = ZTestF(a), zb = ZTestF(b);
			if (za || zb) return za == zb ? 0 : (za ? -1 : 1);
			long ta = a.C + a.N, tb = b.C + b.N;
			if (ta != tb) return ta > tb ? 1 : -1;
			int i = a.N - 1, j = b.N - 1;
			for (; i >= 0 && j >= 0; i--, j--)
				if (a.V[i] != b.V[j]) return a.V[i] > b.V[j] ? 1 : -1;
			if (i >= 0) return 1;
			if (j >= 0) return -1;
			return 0;
		}

		/// <summary>
		/// Compares a with b: the sign of b - a (-1, 0 or 1).
		/// </summary>
		public static int CompFF(MultiF a, MultiF b)
		{
			int sa = SignF(a), sb = SignF(b);
			if (sa != sb) return sb > sa ? 1 : -1;
			return sa * CompMagF(b, a);
		}

		public static void SetToF(MultiF x, MultiF z)
		{
			if (ReferenceEquals(x, z)) return;
			PutF(x.V, 0, x.N, x.C, x.S, z.V.Length, z);
		}

		/// <summary>
		/// Copies x whole, growing z, up to the largest size a value may take.
		/// </summary>
		public static void SetToFS(MultiF x, MultiF z)
		{
			if (ReferenceEquals(x, z)) return;
			int m = Math.Min(x.N, Math.Max(MultiID.mMax, Calc.fMC));
			PutF(x.V, 0, x.N, x.C, x.S, Math.Max(m, z.V.Length), z);
		}

		public static void SetToSIF(MultiSI x, MultiF z)
		{
			PutF(x.V, 0, x.N, 0, x.S, z.V.Length, z);
		}

		public static void SetTo1F(int d1, MultiF z)
		{
			SetToExF(d1, z);
		}

		public static void SetToExF(long ex, MultiF z)
		{
			ulong a = ex < 0 ? (ulong)(-(ex + 1)) + 1 : (ulong)ex;
			int[] r = new int[MultiID.sdInLong];
			for (int i = 0; i < MultiID.sdInLong; i++) { r[i] = (int)(a % (ulong)MultiID.baseM); a /= (ulong)MultiID.baseM; }
			PutF(r, 0, MultiID.sdInLong, 0, ex < 0, z.V.Length, z);
		}

		public static void SetToDbF(double db, MultiF z)
		{
			int cnt;
			ValueF10(db.ToString("R", CultureInfo.InvariantCulture), out cnt, z);
		}

		public static void SetToDeF(decimal de, MultiF z)
		{
			int cnt;
			ValueF10(de.ToString(CultureInfo.InvariantCulture), out cnt, z);
		}

		/// <summary>
		/// The integer part of z as an int, held at the int range.
		/// </summary>
		public static void Get1F(out int d1, MultiF z)
		{
			long a = 0;
			if (z.N + z.C > 2) a = (long)int.MaxValue + 1;
			else
				for (int i = z.N - 1; i >= 0 && i + z.C >= 0; i--)
					a += z.V[i] * (i + z.C == 1 ? (long)MultiID.baseM : 1);
			if (z.S) a = -a;
			d1 = (int)Math.Max(Math.Min(a, int.MaxValue), int.MinValue);
		}

		/// <summary>
		/// |z| as a double, from its three leading limbs.
		/// </summary>
		public static void GetDbA(out double db, MultiF z)
		{
			double m = 0;
			int k = Math.Max(z.N - 3, 0);
			for (int i = z.N - 1; i >= k; i--) m = m * MultiID.baseM + z.V[i];
			db = m * Math.Pow(10, (double)(z.C + k) * MultiID.muDMax);
		}

		public static void GetDbF(out double db, MultiF z)
		{
			GetDbA(out db, z);
			if (z.S) db = -db;
		}

		/// <summary>
		/// z as a decimal, held at the decimal range.
		/// </summary>
		public static void GetDeF(out decimal de, MultiF z)
		{
			decimal e10;
			string d = DigitsF(z, 29, out e10);
			if (e10 < -28) de = 0;
			else if (!decimal.TryParse("0." + d + "E" + e10, NumberStyles.Float, CultureInfo.InvariantCulture, out de)) de = decimal.MaxValue;
			if (z.S) de = -de;
		}

		/// <summary>
		/// Reads decimal text such as "-1.5", "2E+10" or "+4.05997,83000E+18" (commas are group
		/// marks) into z; cnt is the number of characters read.
		/// </summary>
		public static void ValueF10(string st, out int cnt, MultiF z)
		{
			int i = 0, n = st.Length;
			while (i < n && st[i] == ' ') i++;
			bool s = false;
			if (i < n && (st[i] == '+' || st[i] == '-')) s = st[i++] == '-';
			System.Text.StringBuilder dg = new System.Text.StringBuilder();
			long e10 = 0;
			bool point = false;
			for (; i < n; i++)
			{
				char ch = st[i];
				if (ch >= '0' && ch <= '9') { dg.Append(ch); if (point) e10--; }
				else if (ch == '.' && !point) point = true;
				else if (ch != ',') break;
			}
			if (i < n && (st[i] == 'E' || st[i] == 'e'))
			{
				int j = i + 1;
				bool es = false;
				if (j < n && (st[j] == '+' || st[j] == '-')) es = st[j++] == '-';
				long ex = 0;
				int j0 = j;
				for (; j < n && (char.IsDigit(st[j]) || st[j] == ','); j++)
					if (st[j] != ',') ex = ex * 10 + st[j] - '0';
				if (j > j0) { e10 += es ? -ex : ex; i = j; }
			}
			cnt = i;
			int pad = (int)(((e10 % MultiID.muDMax) + MultiID.muDMax) % MultiID.muDMax);
			dg.Append('0', pad);
			e10 -= pad;
			string d = dg.ToString();
			int nl = (d.Length + MultiID.muDMax - 1) / MultiID.muDMax;
			int[] r = new int[Math.Max(nl, 1)];
			for (int k = 0; k < nl; k++)
			{
				int hi = d.Length - k * MultiID.muDMax, lo = Math.Max(hi - MultiID.muDMax, 0);
				r[k] = int.Parse(d.Substring(lo, hi - lo));
			}
			PutF(r, 0, r.Length, e10 / MultiID.muDMax, s, z.V.Length, z);
		}

		public static void ValueF(string st, out int exact, MultiF z)
		{
			ValueF10(st, out exact, z);
		}

		public static void AddF(MultiF x, MultiF y, MultiF z)
		{
			int m = z.V.Length;
			MultiF a = x, b = y;
			if (CompMagF(x, y) < 0) { a = y; b = x; }
			if (ZTestF(b))
			{
				PutF(a.V, 0, a.N, a.C, a.S, m, z);
				return;
			}
			// Far below every limb the rounding sees, only b's sign counts: one limb stands in.
			if (a.C + a.N - b.C - b.N > Math.Max(m, a.N) + 2)
			{
				MultiF t = new MultiF(1);
				t.V[0] = 1; t.S = b.S; t.C = a.C + a.N - Math.Max(m, a.N) - 4; b = t;
			}
			long lo = Math.Min(a.C, b.C);
			int n = (int)(a.C + a.N - lo) + 1;
			int[] r = new int[n];
			Array.Copy(a.V, 0, r, (int)(a.C - lo), a.N);
			int d = a.S == b.S ? 1 : -1, carry = 0, k = (int)(b.C - lo), i;
			for (i = 0; i < b.N || carry != 0; i++, k++)
			{
				int v = r[k] + carry + (i < b.N ? d * b.V[i] : 0);
				carry = 0;
				if (v >= MultiID.baseM) { v -= MultiID.baseM; carry = 1; }
				else if (v < 0) { v += MultiID.baseM; carry = -1; }
				r[k] = v;
			}
			PutF(r, 0, n, lo, a.S, m, z);
		}

		public static void Add1F(MultiF x, int d1, MultiF z)
		{
			MultiF t = new MultiF(MultiID.sdInInt);
			SetTo1F(d1, t); AddF(x, t, z);
		}

		public static void RAddF(MultiF x, MultiF z)
		{
			AddF(z, x, z);
		}

		public static void RAdd1F(int d1, MultiF z)
		{
			Add1F(z, d1, z);
		}

		/// <summary>
		/// z = x - y; y's sign is turned for the add and back, so y may be z or x.
		/// </summary>
		public static void SubF(MultiF x, MultiF y, MultiF z)
		{
			if (ReferenceEquals(x, y)) { ClearF(z); return; }
			ChSF(y); AddF(x, y, z);
			if (!ReferenceEquals(y, z)) ChSF(y);
		}

		/// <summary>
		/// z = z - x.
		/// </summary>
		public static void RSubF(MultiF x, MultiF z)
		{
			SubF(z, x, z);
		}

		public static void MulF(MultiF x, MultiF y, MultiF z)
		{
			if (ZTestF(x) || ZTestF(y)) { ClearF(z); return; }
			int n = x.N + y.N;
			long[] acc = new long[n];
			for (int i = 0; i < x.N; i++)
			{
				long xi = x.V[i];
				if (xi != 0)
					for (int j = 0; j < y.N; j++) acc[i + j] += xi * y.V[j];
				if (i % 512 == 511) CarryF(acc, null);
			}
			int[] r = new int[n];
			CarryF(acc, r);
			PutF(r, 0, n, x.C + y.C, x.S != y.S, z.V.Length, z);
		}

		/// <summary>
		/// Carries acc into limbs below baseM, in place, or into r when r is given.
		/// </summary>
		static void CarryF(long[] acc, int[] r)
		{
			long carry = 0;
			for (int k = 0; k < acc.Length; k++)
			{
				long v = acc[k] + carry;
				carry = v / MultiID.baseM;
				v %= MultiID.baseM;
				if (r == null) acc[k] = v; else r[k] = (int)v;
			}
		}

		public static void Mul1F(MultiF x, int d1, MultiF z)
		{
			MultiF t = new MultiF(MultiID.sdInInt);
			SetTo1F(d1, t); MulF(x, t, z);
		}

		public static void RMul1F(int d1, MultiF z)
		{
			Mul1F(z, d1, z);
		}

		public static void SqF(MultiF x, MultiF z)
		{
			MulF(x, x, z);
		}

		/// <summary>
		/// z = x / y, with at least two limbs beyond z's capacity formed before rounding.
		/// </summary>
		public static void DivF(MultiF x, MultiF y, MultiF z)
		{
			if (ZTestF(y))
			{
				MultiID.MuWriteErr("Cannot divide by zero, continuing...");
				ClearF(z);
				return;
			}
			if (ZTestF(x)) { ClearF(z); return; }
			int sh = Math.Max(0, z.V.Length + 2 - (x.N - y.N));
			BigInteger q = MultiID.GetBgSI(x) * BigInteger.Pow(MultiID.baseM, sh) / MultiID.GetBgSI(y);
			PutBgF(q, x.C - y.C - sh, x.S != y.S, z);
		}

		/// <summary>
		/// Puts the integer q times baseM^c into z.
		/// </summary>
		static void PutBgF(BigInteger q, long c, bool s, MultiF z)
		{
			MultiSI t = new MultiSI();
			MultiID.SetToBgSI(q, t);
			PutF(t.V, 0, t.N, c, s, z.V.Length, z);
		}

		public static void Div1F(MultiF x, int d1, MultiF z)
		{
			MultiF t = new MultiF(MultiID.sdInInt);
			SetTo1F(d1, t); DivF(x, t, z);
		}

		/// <summary>
		/// z = z / x.
		/// </summary>
		public static void RDivF(MultiF x, MultiF z)
		{
			DivF(z, x, z);
		}

		public static void SqRootF(MultiF x, MultiF z)
		{
			if (x.S)
			{
				MultiID.MuWriteErr("Cannot take the square root of a negative number");
				ClearF(z);
				return;
			}
			if (ZTestF(x)) { ClearF(z); return; }
			int sh = Math.Max(0, 2 * (z.V.Length + 2) - x.N);
			if ((x.C - sh) % 2 != 0) sh++;
			BigInteger a = MultiID.GetBgSI(x) * BigInteger.Pow(MultiID.baseM, sh);
			// Newton's step from above: r = (r + a / r) / 2 falls to floor(sqrt(a)).
			BigInteger r = BigInteger.One << (a.ToByteArray().Length * 4 + 1);
			while (true)
			{
				BigInteger r2 = (r + a / r) >> 1;
				if (r2 >= r) break;
				r = r2;
			}
			PutBgF(r, (x.C - sh) / 2, false, z);
		}

		public static void RSqRtF(MultiF z)
		{
			SqRootF(z, z);
		}

		/// <summary>
		/// The integer part, toward zero.
		/// </summary>
		public static void IntF(MultiF x, MultiF z)
		{
			int k = (int)Math.Min(Math.Max(-x.C, 0), x.N);
			PutF(x.V, k, x.N, x.C + k, x.S, z.V.Length, z);
		}

		public static void FracF(MultiF x, MultiF z)
		{
			int k = (int)Math.Min(Math.Max(-x.C, 0), x.N);
			PutF(x.V, 0, k, x.C, x.S, z.V.Length, z);
		}

		public static void FloorF(MultiF x, MultiF z)
		{
			bool down = x.S && x.C < 0;
			IntF(x, z);
			if (down) RAdd1F(-1, z);
		}

		/// <summary>
		/// Cuts x to the limbs the screen shows, fMC - fTn, without rounding; z grows to hold them.
		/// </summary>
		public static void LopF(MultiF x, MultiF z)
		{
			int k = Math.Max(x.N - Math.Max(Calc.fMC - fTn, 1), 0);
			PutF(x.V, k, x.N, x.C + k, x.S, x.N - k, z);
		}

		/// <summary>
		/// dL gets d rounded to ps limbs.
		/// </summary>
		public static void ReducePrecisionF(int ps, MultiF d, MultiF dL)
		{
			PutF(d.V, 0, d.N, d.C, d.S, Math.Min(ps, d.N), dL);
		}

		/// <summary>
		/// The decimal digits of |z| rounded to nd digits (all when nd &lt;= 0), with the power of
		/// ten of the first one: |z| = 0.d1d2... * 10^e10.
		/// </summary>
		static string DigitsF(MultiF z, int nd, out decimal e10)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(z.V[z.N - 1]);
			for (int i = z.N - 2; i >= 0; i--) sb.Append(z.V[i].ToString("D8"));
			e10 = ((decimal)z.C + z.N - 1) * MultiID.muDMax + sb.Length - (z.N - 1) * MultiID.muDMax;
			string d = sb.ToString().TrimEnd('0');
			if (nd > 0 && d.Length > nd)
			{
				bool up = d[nd] >= '5';
				char[] c = d.Substring(0, nd).ToCharArray();
				int i = nd - 1;
				while (up && i >= 0) { if (c[i] == '9') c[i--] = '0'; else { c[i]++; up = false; } }
				d = new string(c).TrimEnd('0');
				if (up) { d = "1"; e10++; }
			}
			return d.Length == 0 ? "0" : d;
		}

		/// <summary>
		/// Puts a comma between groups of muDpG digits, counted outward from the point.
		/// </summary>
		static string GroupF(string ip, string fp)
		{
			if (MultiID.muDpG > 0)
			{
				for (int i = ip.Length - MultiID.muDpG; i > 0; i -= MultiID.muDpG) ip = ip.Insert(i, ",");
				for (int i = (fp.Length - 1) / MultiID.muDpG * MultiID.muDpG; i > 0; i -= MultiID.muDpG)
					fp = fp.Insert(i, ",");
			}
			return fp.Length > 0 ? ip + "." + fp : ip;
		}

		/// <summary>
		/// Fixed-point text of the digits d of 0.d * 10^e10.
		/// </summary>
		static string FixedF(string d, decimal e10)
		{
			if (e10 <= 0) return GroupF("0", new string('0', (int)-e10) + d);
			if (d.Length <= e10) return GroupF(d + new string('0', (int)(e10 - d.Length)), "");
			return GroupF(d.Substring(0, (int)e10), d.Substring((int)e10));
		}

		/// <summary>
		/// Writes z in decimal, rounded to the digits shown: (fMC - fTn) limbs' worth on screen, at
		/// most maxDis, fMC's in a file. Scientific form when scieN is set or the value lies far
		/// from 1.
		/// </summary>
		public static void WriteF(RichTextBox outB, StreamWriter outF, MultiF z, ref int tot, int width)
		{
			int nd = outF != null ? Calc.fMC * MultiID.muDMax
				: Math.Min((Calc.fMC - fTn) * MultiID.muDMax, MultiID.maxDis);
			decimal e10;
			string d = DigitsF(z, Math.Max(nd, 1), out e10), st;
			if (!scieN && e10 > -5 && e10 <= Math.Max(nd, 1))
				st = FixedF(d, e10);
			else
				st = GroupF(d.Substring(0, 1), d.Substring(1)) + "E" + (e10 > 0 ? "+" : "") + (e10 - 1);
			MultiID.WriteT(outB, outF, (z.S ? "-" : "") + st, ref tot, width);
		}

		/// <summary>
		/// Writes every digit of z in fixed-point decimal.
		/// </summary>
		public static void WriteFixedL(RichTextBox outB, StreamWriter outF, MultiF z, ref int tot, int width)
		{
			decimal e10;
			string d = DigitsF(z, 0, out e10);
			MultiID.WriteT(outB, outF, (z.S ? "-" : "") + FixedF(d, e10), ref tot, width);
		}
	}
}
