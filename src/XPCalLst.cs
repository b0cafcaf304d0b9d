using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    /// <summary>
    /// The real routines behind XCCalLst. Each writes the real part of list entry zI and leaves the
    /// imaginary part to its caller; the R... forms work on the entry in place.
    /// </summary>
    public partial class XPCalLst
    {
        public static long limFac = 2000;     // factorial-like products are multiplied out up to this size

        /// <summary>
        /// Raises fMC and mMax by fGuard limbs, once: a block already expanded keeps its size.
        /// Every caller saves expanded, fMC and mMax before and restores them after.
        /// </summary>
        public static void Expand () {
            if (MultiFD.expanded) return;
            MultiFD.expanded = true;
            Calc.fMC += MultiFD.fGuard;
            MultiID.mMax = Math.Max(MultiID.mMax + MultiFD.fGuard, Calc.fMC);
        }

        public static void ExpandMore (int n) {
            Calc.fMC += n;
            MultiID.mMax = Math.Max(MultiID.mMax + n, Calc.fMC);
        }

        /// <summary>
        /// Keeps at least one shown limb above the fTn hidden ones, and mMax at least fMC.
        /// </summary>
        public static void CheckNMax () {
            if (Calc.fMC <= MultiFD.fTn) Calc.fMC = MultiFD.fTn + 1;
            if (MultiID.mMax < Calc.fMC) MultiID.mMax = Calc.fMC;
        }

        public static void SetToNM (MultiF x, MultiF z) {
            MultiFD.SetToFS(x, z);
        }

        public static void AddN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.AddF(x, y, z);
            Calc.SetToNFF(z, zI);
        }

        public static void SubN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.SubF(x, y, z);
            Calc.SetToNFF(z, zI);
        }

        public static void RAddN (MultiF x, int zI) {
            XPCalLst.AddN(Common.nList[zI], x, zI);
        }

        public static void RSubN (MultiF x, int zI) {
            XPCalLst.SubN(Common.nList[zI], x, zI);
        }

        static void MulN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.MulF(x, y, z);
            Calc.SetToNFF(z, zI);
        }

        public static void RMulN (MultiF x, int zI) {
            XPCalLst.MulN(Common.nList[zI], x, zI);
        }

        public static void SqN (MultiF x, int zI) {
            XPCalLst.MulN(x, x, zI);
        }

        public static void RSqN (int zI) {
            XPCalLst.MulN(Common.nList[zI], Common.nList[zI], zI);
        }

        public static void DivN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.DivF(x, y, z);
            Calc.SetToNFF(z, zI);
        }

        /// <summary>
        /// Entry zI divided by x.
        /// </summary>
        public static void RDivN (MultiF x, int zI) {
            XPCalLst.DivN(Common.nList[zI], x, zI);
        }

        public static void RSqRtN (int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.SqRootF(Common.nList[zI], z);
            Calc.SetToNFF(z, zI);
        }

        /// <summary>
        /// sqrt(x^2 + y^2).
        /// </summary>
        public static void MagN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            z &= x * x + y * y;
            MultiFD.RSqRtF(z);
            Calc.SetToNFF(z, zI);
        }

        /// <summary>
        /// x - y * floor(x / y), which takes the sign of y; z is made to hold it whole. Integers
        /// are exact while x / y fits the working size.
        /// </summary>
        public static void Mod (MultiF x, MultiF y, MultiF z) {
            MultiF q = new MultiF(Math.Max(Calc.fMC, x.N) + 2);
            MultiFD.DivF(x, y, q);
            MultiFD.FloorF(q, q);
            MultiF r = new MultiF(x.N + y.N + q.N + 1);
            MultiFD.MulF(y, q, r);
            MultiFD.SubF(x, r, r);
            // Rounding in x / y can leave r one y out of [0, y).
            if (!MultiFD.ZTestF(r) && r.S != y.S) MultiFD.RAddF(y, r);
            else if (r.S == y.S && MultiFD.CompFF(y, r) * MultiFD.SignF(y) >= 0) MultiFD.RSubF(y, r);
            XPCalLst.SetToNM(r, z);
        }

        /// <summary>
        /// The rounding routines give the whole result, whatever its size.
        /// </summary>
        public static void IntN (MultiF x, int zI) {
            MultiF z = new MultiF(x.N + 1);
            MultiFD.IntF(x, z);
            Calc.SetToNFF(z, zI);
        }

        public static void FracN (MultiF x, int zI) {
            MultiF z = new MultiF(x.N + 1);
            MultiFD.FracF(x, z);
            Calc.SetToNFF(z, zI);
        }

        public static void FloorN (MultiF x, int zI) {
            MultiF z = new MultiF(x.N + 1);
            MultiFD.FloorF(x, z);
            Calc.SetToNFF(z, zI);
        }

        public static void CeilingN (MultiF x, int zI) {
            MultiF z = new MultiF(x.N + 1);
            MultiFD.SetToF(x, z);
            MultiFD.ChSF(z);
            MultiFD.FloorF(z, z);
            MultiFD.ChSF(z);
            Calc.SetToNFF(z, zI);
        }

        /// <summary>
        /// Nearest integer, halves away from zero.
        /// </summary>
        public static void RoundN (MultiF x, int zI) {
            MultiF z = new MultiF(x.N + 2);
            RoundF(x, z);
            Calc.SetToNFF(z, zI);
        }

        static void RoundF (MultiF x, MultiF z) {
            bool s = x.S;
            MultiFD.SetToF(x, z);
            z.S = false;
            MultiFD.RAddF(MultiFD.fHalf, z);
            MultiFD.IntF(z, z);
            if (s) MultiFD.ChSF(z);
        }
    }
}
