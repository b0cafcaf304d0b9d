using System;

namespace MyNamespace
{
	/// <summary>
	/// The list of named values. nList has one spare slot at iTop: InitNAdd and LFindAdd answer
	/// iTop when the list is full, and that slot always holds an entry that may be written.
	/// </summary>
	public class Common
	{
		public static MultiN[] nList;
		public static int iTop;
		public static int saveI;

		public Common()
		{
			iTop = 2000;
			nList = new MultiN[iTop + 1];
			nList[iTop] = new MultiN(1, "");
		}

		/// <summary>
		/// A new zero entry of capacity nMax in the first free slot.
		/// </summary>
		public static void InitNAdd(int nMax, string name, out int i)
		{
			for (i = 0; i < iTop; i++)
				if (ReferenceEquals(nList[i], null)) break;
			nList[i] = new MultiN(nMax, name);
		}

		/// <summary>
		/// Frees entry i; the other indices stay as they are.
		/// </summary>
		public static void LDelete(int i)
		{
			if (i != iTop) nList[i] = null;
		}

		static int Find(string name)
		{
			for (int i = 0; i < iTop; i++)
				if (!ReferenceEquals(nList[i], null) && nList[i].Nm == name) return i;
			return -1;
		}

		/// <summary>
		/// The variable of that name, added as zero at the working size when it is absent.
		/// </summary>
		public static void LFindAdd(string name, out int i)
		{
			i = Find(name);
			if (i < 0) InitNAdd(Calc.fMC, name, out i);
		}

		/// <summary>
		/// The modulus variable FMB that SetFMBN stores; false when there is none.
		/// </summary>
		public static bool FMBIok(int zI, out int i)
		{
			i = Find("FMB");
			return i >= 0;
		}

		/// <summary>
		/// Starts the output box on a new line unless it already stands at one.
		/// </summary>
		public static void SingleSpace()
		{
			System.Windows.Forms.RichTextBox b = MultiID.outS;
			if (b != null && b.TextLength > 0 && !b.Text.EndsWith("\n")) MultiID.WriteLn();
		}

		/// <summary>
		/// Fills the Bernoulli table (XPCalLst.bernT[j] = B(2j)) with B(2), B(4), ..., B(n), n at
		/// most Calc.limBern, at the working size; a table formed at a smaller fMC is begun again.
		/// Column j of the tangent-number passes comes from column j-1 in place: c[1] = (j-1)!,
		/// c[k] = (j-k) c[k] + (j-k+2) c[k-1] for k = 2 .. j, and T(j) = c[j]. All terms are
		/// positive, so no digits cancel. B(2j) = (-1)^(j-1) 2j T(j) / (4^j (4^j - 1)).
		/// </summary>
		public static void GenBernI(int n)
		{
			n = Math.Min(n, Calc.limBern) / 2;
			if (XPCalLst.bernM < Calc.fMC)
			{
				XPCalLst.bernN = 0;
				XPCalLst.bernM = Calc.fMC;
			}
			if (n <= XPCalLst.bernN) return;
			if (XPCalLst.bernT.Length <= n)
			{
				Array.Resize(ref XPCalLst.bernT, n + 1);
				Array.Resize(ref XPCalLst.bernCol, n + 1);
			}
			MultiF[] c = XPCalLst.bernCol;
			int m = XPCalLst.bernM + 1;
			MultiF t = new MultiF(m), p4 = new MultiF(m);
			p4 &= 1;
			for (int j = 1; j <= XPCalLst.bernN; j++) MultiFD.RMul1F(4, p4);
			for (int j = XPCalLst.bernN + 1; j <= n; j++)
			{
				MultiID.MuInterrupt();
				if (MultiID.muAbort || MultiID.muErr) break;
				if (j == 1)
				{
					c[1] = new MultiF(m);
					c[1] &= 1;
				}
				else
				{
					MultiFD.RMul1F(j - 1, c[1]);
					c[j] = new MultiF(m);
				}
				for (int k = 2; k <= j; k++)
				{
					MultiFD.Mul1F(c[k - 1], j - k + 2, t);
					MultiFD.RMul1F(j - k, c[k]);
					MultiFD.RAddF(t, c[k]);
				}
				MultiFD.RMul1F(4, p4);
				MultiFD.Add1F(p4, -1, t);
				MultiFD.MulF(t, p4, t);
				XPCalLst.bernT[j] = new MultiF(m);
				MultiFD.Mul1F(c[j], 2 * j, XPCalLst.bernT[j]);
				MultiFD.RDivF(t, XPCalLst.bernT[j]);
				if ((j & 1) == 0) MultiFD.ChSF(XPCalLst.bernT[j]);
				XPCalLst.bernN = j;
			}
		}
	}
}
