using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    /// <summary>
    /// Real elementary functions: powers, logs, trig, hyperbolic, AGM, quadratic roots, Fibonacci.
    /// </summary>
    public partial class XPCalLst
    {
        public static int GetPiPtr () {
            MultiID.MuWriteErr("XPCalLst.GetPiPtr is not written yet"); return Common.iTop;
        }

        public static int GetLn10Ptr () {
            MultiID.MuWriteErr("XPCalLst.GetLn10Ptr is not written yet"); return Common.iTop;
        }

        public static void ExpN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ExpN is not written yet");
        }

        public static void ExpLN (MultiF x, bool bL1, int zI) {
            MultiID.MuWriteErr("XPCalLst.ExpLN is not written yet");
        }

        public static void LnLN (MultiF y, bool bL1, int zI) {
            MultiID.MuWriteErr("XPCalLst.LnLN is not written yet");
        }

        public static void RLnN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RLnN is not written yet");
        }

        public static void PowN (MultiF b, MultiF p, int zI) {
            MultiID.MuWriteErr("XPCalLst.PowN is not written yet");
        }

        public static void PowMN (MultiF b, MultiF p, int zI) {
            MultiID.MuWriteErr("XPCalLst.PowMN is not written yet");
        }

        public static void CuRootN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.CuRootN is not written yet");
        }

        public static void SinQuadN (MultiF x, out int qu, int zI) {
            qu = 0; MultiID.MuWriteErr("XPCalLst.SinQuadN is not written yet");
        }

        public static void SinN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.SinN is not written yet");
        }

        public static void CosN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.CosN is not written yet");
        }

        public static void TanN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.TanN is not written yet");
        }

        public static void ATanN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ATanN is not written yet");
        }

        public static void ATan2N (MultiF y, MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ATan2N is not written yet");
        }

        public static void ASinN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ASinN is not written yet");
        }

        public static void ACosN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ACosN is not written yet");
        }

        public static void RASinN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RASinN is not written yet");
        }

        public static void RACosN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RACosN is not written yet");
        }

        public static void SinHN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.SinHN is not written yet");
        }

        public static void CosHN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.CosHN is not written yet");
        }

        public static void TanHN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.TanHN is not written yet");
        }

        public static void ASinHN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ASinHN is not written yet");
        }

        public static void ACosHN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ACosHN is not written yet");
        }

        public static void ATanHN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ATanHN is not written yet");
        }

        public static void RCotN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RCotN is not written yet");
        }

        public static void RCscN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RCscN is not written yet");
        }

        public static void RSecN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RSecN is not written yet");
        }

        public static void RCotHN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RCotHN is not written yet");
        }

        public static void RCscHN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RCscHN is not written yet");
        }

        public static void RSecHN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RSecHN is not written yet");
        }

        public static void RACotN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RACotN is not written yet");
        }

        public static void RACscN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RACscN is not written yet");
        }

        public static void RASecN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RASecN is not written yet");
        }

        public static void RACotHN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RACotHN is not written yet");
        }

        public static void RACscHN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RACscHN is not written yet");
        }

        public static void RASecHN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RASecHN is not written yet");
        }

        public static void MeanCN (MultiF x, MultiF y, int zI) {
            MultiID.MuWriteErr("XPCalLst.MeanCN is not written yet");
        }

        public static void QuadRoot (MultiF a, MultiF b, MultiF c, int zI) {
            MultiID.MuWriteErr("XPCalLst.QuadRoot is not written yet");
        }

        public static void FibN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.FibN is not written yet");
        }
    }
}
