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

		public static void Bern(MultiF i, int tI)
		{
			MultiID.MuWriteErr("Calc.Bern is not written yet");
		}
	}
}
