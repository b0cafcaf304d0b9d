using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    /// <summary>
    /// Real zeta family: eta, zeta, lambda, Dirichlet beta, Euler numbers, polylog.
    /// </summary>
    public partial class XPCalLst
    {
        public static void EtaN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.EtaN is not written yet");
        }

        public static void ZetaN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ZetaN is not written yet");
        }

        public static void LambdaN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.LambdaN is not written yet");
        }

        public static void BetaN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.BetaN is not written yet");
        }

        public static void BetaL (MultiF x, MultiC z) {
            MultiID.MuWriteErr("XPCalLst.BetaL is not written yet");
        }

        public static void EulerL (MultiF x, MultiC z) {
            MultiID.MuWriteErr("XPCalLst.EulerL is not written yet");
        }

        public static void PolylogN (MultiF s, MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.PolylogN is not written yet");
        }
    }
}
