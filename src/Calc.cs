using System;

namespace MyNamespace
{
	/// <summary>
	/// Working precision, angle mode and the copies between values and list entries. SetToN,
	/// SetToNM, SetToNFF and SetToII make the target hold the source whole, growing it.
	/// </summary>
	public class Calc
	{
		public static int fMC = 6;				// working size in limbs
		public static bool degMode;				// angles in degrees
		public static int limBern = 1000;		// cap of the Bernoulli table

		public static void SetToN(MultiF x, int zI)
		{
			MultiFD.SetToFS(x, Common.nList[zI]); MultiFD.ClearF(Common.nList[zI].I);
		}

		public static void SetToN(MultiC x, int zI)
		{
			MultiCD.SetToCS(x, Common.nList[zI]);
		}

		public static void SetToNM(MultiC x, MultiC z)
		{
			MultiCD.SetToCS(x, z);
		}

		/// <summary>
		/// The real part only; the imaginary part stays.
		/// </summary>
		public static void SetToNFF(MultiF z, int zI)
		{
			MultiFD.SetToFS(z, Common.nList[zI]);
		}

		/// <summary>
		/// Entry j becomes entry i; j keeps its name.
		/// </summary>
		public static void SetToII(int i, int j)
		{
			MultiCD.SetToCS(Common.nList[i], Common.nList[j]);
		}

		public static void ClearN(int zI)
		{
			MultiCD.ClearC(Common.nList[zI]);
		}

		public static void ClearNF(int zI)
		{
			MultiFD.ClearF(Common.nList[zI]);
		}

		public static void NormN(int zI)
		{
			NormNM(Common.nList[zI]);
		}

		/// <summary>
		/// Rounds both parts to fMC limbs, then clears a part that is only noise beside the other.
		/// </summary>
		public static void NormNM(MultiC z)
		{
			MultiCD.ReducePrecisionC(fMC, z, z);
			MultiCD.NormC(z);
		}

		/// <summary>
		/// B(i) into entry tI: for even i from 2 to limBern from the table of Common.GenBernI,
		/// which is extended or formed again as needed; beyond it B(i) = (-1)^(i/2+1) 2 i! zeta(i)
		/// / (2 pi)^i. B(0) = 1, B(1) = -1/2, and B(i) = 0 for the other odd i.
		/// </summary>
		public static void Bern(MultiF i, int tI)
		{
			int k;
			MultiFD.Get1F(out k, i);
			if (k < 2 || (k & 1) == 1)
			{
				ClearN(tI);
				if (k == 0) SetToN(MultiFD.fOne, tI);
				if (k == 1) SetToN(-MultiFD.fHalf, tI);
				return;
			}
			if (k <= limBern)
			{
				if (k / 2 > XPCalLst.bernN || XPCalLst.bernM < fMC) Common.GenBernI(k);
				if (k / 2 > XPCalLst.bernN) ClearN(tI);
				else SetToN(XPCalLst.bernT[k / 2], tI);
				return;
			}
			// zeta(i) = sum of n^-i, until a term no longer counts.
			int vI;
			Common.InitNAdd(1, "Bern-tI", out vI);
			MultiF z = new MultiF(fMC), s = new MultiF(fMC), last = new MultiF(fMC), nF = new MultiF(1);
			s &= 1;
			for (int n = 2; !MultiID.muAbort && !MultiID.muErr; n++)
			{
				MultiID.MuInterrupt();
				nF &= n;
				XPCalLst.PowN(nF, -i, vI);
				last &= s;
				MultiFD.RAddF(Common.nList[vI], s);
				if (s == last) break;
			}
			z &= 1;
			for (int j = 2; j <= k; j++) MultiFD.RMul1F(j, z);
			MultiFD.RMul1F(2, z);
			MultiFD.MulF(z, s, z);
			MultiFD.Mul1F(Common.nList[XPCalLst.GetPiPtr()], 2, s);
			XPCalLst.PowN(s, i, vI);
			MultiFD.RDivF(Common.nList[vI], z);
			if ((k & 2) == 0) MultiFD.ChSF(z);
			SetToN(z, tI);
			Common.LDelete(vI);
		}
	}
}
