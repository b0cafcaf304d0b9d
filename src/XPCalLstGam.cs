using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    /// <summary>
    /// Real gamma family: gamma, digamma, factorials, binomials, incomplete gamma, erf, exponential integrals.
    /// </summary>
    public partial class XPCalLst
    {
        public static void GamN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.GamN is not written yet");
        }

        public static void PsiN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.PsiN is not written yet");
        }

        public static void RFacN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RFacN is not written yet");
        }

        public static void RFacSN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RFacSN is not written yet");
        }

        public static void RFacMBN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RFacMBN is not written yet");
        }

        public static void RFacMBSN (int zI) {
            MultiID.MuWriteErr("XPCalLst.RFacMBSN is not written yet");
        }

        public static void Fac2N (MultiF x, MultiF k, int zI, bool mb) {
            MultiID.MuWriteErr("XPCalLst.Fac2N is not written yet");
        }

        public static void BinoGN (MultiF x, MultiF y, int zI) {
            MultiID.MuWriteErr("XPCalLst.BinoGN is not written yet");
        }

        public static void BetaCN (MultiF x, MultiF y, int zI) {
            MultiID.MuWriteErr("XPCalLst.BetaCN is not written yet");
        }

        public static void GamPN (MultiF a, MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.GamPN is not written yet");
        }

        public static void GamQN (MultiF a, MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.GamQN is not written yet");
        }

        public static void GamLN (MultiF a, MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.GamLN is not written yet");
        }

        public static void GamUN (MultiF a, MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.GamUN is not written yet");
        }

        public static void ErfNF (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ErfNF is not written yet");
        }

        public static void ErfCNF (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.ErfCNF is not written yet");
        }

        public static void EiN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.EiN is not written yet");
        }

        public static void E1N (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.E1N is not written yet");
        }

        public static void LiN (MultiF x, int zI) {
            MultiID.MuWriteErr("XPCalLst.LiN is not written yet");
        }
    }
}
