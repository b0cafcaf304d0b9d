using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    /// <summary>
    /// Real zeta family: eta, zeta, lambda, Dirichlet beta, Euler numbers, polylog. Eta and beta are
    /// alternating sums, accelerated as Cohen, Villegas and Zagier do; negative x goes through the
    /// reflections, whose sine is taken in degrees so that it is exactly 0 where the value is.
    /// </summary>
    public partial class XPCalLst
    {
        /// <summary>
        /// True when 2^-x is below the expanded precision: every function of the family is 1 there.
        /// </summary>
        static bool OneF (MultiF x) {
            MultiF lim = new MultiF(MultiID.sdInInt);
            lim &= (Calc.fMC + MultiFD.fGuard) * MultiID.muDMax * 4;
            return x > lim;
        }

        /// <summary>
        /// d = ((3 + sqrt 8)^n + (3 + sqrt 8)^-n) / 2, the denominator of the accelerated
        /// alternating sum of n terms; entry tI is scratch.
        /// </summary>
        internal static void CvzDF (int n, MultiF d, int tI) {
            MultiF nF = new MultiF(MultiID.sdInInt);
            nF &= n;
            d &= 8;
            MultiFD.RSqRtF(d);
            MultiFD.RAdd1F(3, d);
            XPCalLst.PowN(d, nF, tI);
            MultiFD.DivF(MultiFD.fOne, Common.nList[tI], d);
            MultiFD.RAddF(Common.nList[tI], d);
            MultiFD.Div1F(d, 2, d);
        }

        /// <summary>
        /// z = 1 - (m+1)^-x + (2m+1)^-x - ..., eta(x) for m = 1 and beta(x) for m = 2, as
        /// (c_0 a_0 + c_1 a_1 + ...) / d with d = ((3 + sqrt 8)^n + (3 + sqrt 8)^-n) / 2,
        /// c_k = b_k - c_(k-1), b_(k+1) = b_k (k + n)(k - n) / ((k + 1/2)(k + 1)), b_0 = -1,
        /// c_(-1) = -d: n terms give 0.77 n digits for x &gt;= 0.
        /// </summary>
        static void AltSumF (MultiF x, int m, MultiF z) {
            if (OneF(x)) {
                MultiFD.SetTo1F(1, z);
                return;
            }
            int n = (int)(1.31 * Calc.fMC * MultiID.muDMax) + 3;
            int tI;
            Common.InitNAdd(1, "AltSumF-tI", out tI);
            MultiF d = new MultiF(Calc.fMC), b = new MultiF(Calc.fMC), c = new MultiF(Calc.fMC);
            MultiF sum = new MultiF(Calc.fMC), lastX = new MultiF(Calc.fMC), t = new MultiF(Calc.fMC);
            MultiF y = new MultiF(x.N);
            CvzDF(n, d, tI);
            b &= -1;
            MultiFD.SetToF(d, c);
            MultiFD.ChSF(c);
            MultiFD.SetToF(x, y);
            MultiFD.ChSF(y);
            for (int k = 0; k < n; k++) {
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    break;
                }
                MultiFD.SubF(b, c, c);
                MultiFD.SetTo1F(m * k + 1, lastX);
                XPCalLst.PowN(lastX, y, tI);
                MultiFD.SetToF(sum, lastX);
                MultiFD.MulF(c, Common.nList[tI], t);
                MultiFD.RAddF(t, sum);
                // The weights fall with k, so the sum is done once a term no longer changes it.
                if (MultiFD.CompFF(sum, lastX) == 0) {
                    break;
                }
                MultiFD.RMul1F(2 * (k + n) * (k - n), b);
                MultiFD.Div1F(b, (2 * k + 1) * (k + 1), b);
            }
            MultiFD.DivF(sum, d, z);
            // An abort or error gives a cleared result rather than a partial sum.
            if (MultiID.muAbort || MultiID.muErr) {
                MultiFD.ClearF(z);
            }
            Common.LDelete(tI);
        }

        /// <summary>
        /// sin(pi x / 2) into entry zI, as sin(90 (x mod 4)) in degrees: exactly 0 or +-1 at the
        /// integers.
        /// </summary>
        static void SinHalfPiN (MultiF x, int zI) {
            MultiF t = new MultiF(Calc.fMC);
            XPCalLst.Mod(x, MultiFD.fFour, t);
            MultiFD.RMul1F(90, t);
            bool degM = Calc.degMode;
            Calc.degMode = true;
            XPCalLst.SinN(t, zI);
            Calc.degMode = degM;
        }

        /// <summary>
        /// Dirichlet eta: the alternating sum for x &gt;= 0, (1 - 2^(1-x)) zeta(x) below.
        /// </summary>
        public static void EtaN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (!x.S) {
                    AltSumF(x, 1, z);
                    return;
                }
                int tI;
                Common.InitNAdd(1, "EtaN-tI", out tI);
                XPCalLst.ZetaN(x, tI);
                MultiFD.SetToF(Common.nList[tI], z);
                MultiF y = new MultiF(Calc.fMC);
                y &= 1 - x;
                XPCalLst.PowN(MultiFD.fTwo, y, tI);
                MultiFD.SubF(MultiFD.fOne, Common.nList[tI], y);
                MultiFD.MulF(z, y, z);
                Common.LDelete(tI);
            });
        }

        /// <summary>
        /// zeta(x) = eta(x) / (1 - 2^(1-x)) for x &gt;= 0, with 1 - 2^(1-x) = -(e^((1-x) ln 2) - 1)
        /// so that it keeps its digits near the pole at 1; below 0 the reflection
        /// zeta(x) = sin(pi x/2) (2 pi)^x / pi Gamma(1-x) zeta(1-x), which is 0 at -2, -4, ...
        /// </summary>
        public static void ZetaN (MultiF x, int zI) {
            if (x == 1) {
                MultiID.MuWriteErr("Zeta(x) error: Zeta(1) is infinite");
                Calc.ClearNF(zI);
                return;
            }
            EvalN(zI, z => {
                if (OneF(x)) {
                    MultiFD.SetTo1F(1, z);
                    return;
                }
                int tI;
                Common.InitNAdd(1, "ZetaN-tI", out tI);
                MultiF y = new MultiF(Calc.fMC);
                y &= 1 - x;
                if (x.S) {
                    SinHalfPiN(x, tI);
                    MultiFD.SetToF(Common.nList[tI], z);
                    if (!MultiFD.ZTestF(z)) {
                        XPCalLst.GamN(y, tI);
                        MultiFD.MulF(z, Common.nList[tI], z);
                        XPCalLst.ZetaN(y, tI);
                        MultiFD.MulF(z, Common.nList[tI], z);
                        int piI = XPCalLst.GetPiPtr();
                        MultiFD.Mul1F(Common.nList[piI], 2, y);
                        XPCalLst.PowN(y, x, tI);
                        MultiFD.MulF(z, Common.nList[tI], z);
                        MultiFD.DivF(z, Common.nList[piI], z);
                    }
                }
                else {
                    AltSumF(x, 1, z);
                    XPCalLst.LnLN(MultiFD.fTwo, false, tI);
                    MultiFD.MulF(y, Common.nList[tI], y);
                    XPCalLst.ExpLN(y, true, tI);
                    MultiFD.DivF(z, Common.nList[tI], z);
                    MultiFD.ChSF(z);
                }
                Common.LDelete(tI);
            });
        }

        /// <summary>
        /// Dirichlet lambda = (1 - 2^-x) zeta(x), with 1 - 2^-x = -(e^(-x ln 2) - 1).
        /// </summary>
        public static void LambdaN (MultiF x, int zI) {
            if (x == 1) {
                MultiID.MuWriteErr("Lambda(x) error: Lambda(1) is infinite");
                Calc.ClearNF(zI);
                return;
            }
            EvalN(zI, z => {
                int tI;
                Common.InitNAdd(1, "LambdaN-tI", out tI);
                XPCalLst.ZetaN(x, tI);
                MultiFD.SetToF(Common.nList[tI], z);
                if (!OneF(x)) {
                    MultiF y = new MultiF(Calc.fMC);
                    XPCalLst.LnLN(MultiFD.fTwo, false, tI);
                    MultiFD.MulF(x, Common.nList[tI], y);
                    MultiFD.ChSF(y);
                    XPCalLst.ExpLN(y, true, tI);
                    MultiFD.MulF(z, Common.nList[tI], z);
                    MultiFD.ChSF(z);
                }
                Common.LDelete(tI);
            });
        }

        /// <summary>
        /// Dirichlet beta: the alternating sum over the odd numbers for x &gt;= 0; below, with
        /// y = 1 - x, the reflection beta(x) = sin(pi y/2) (2/pi)^y Gamma(y) beta(y), which is 0 at
        /// -1, -3, ...
        /// </summary>
        public static void BetaN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (!x.S) {
                    AltSumF(x, 2, z);
                    return;
                }
                int tI;
                Common.InitNAdd(1, "BetaN-tI", out tI);
                MultiF y = new MultiF(Calc.fMC);
                y &= 1 - x;
                SinHalfPiN(y, tI);
                MultiFD.SetToF(Common.nList[tI], z);
                if (!MultiFD.ZTestF(z)) {
                    XPCalLst.GamN(y, tI);
                    MultiFD.MulF(z, Common.nList[tI], z);
                    MultiF t = new MultiF(Calc.fMC);
                    AltSumF(y, 2, t);
                    MultiFD.MulF(z, t, z);
                    MultiFD.DivF(MultiFD.fTwo, Common.nList[XPCalLst.GetPiPtr()], t);
                    XPCalLst.PowN(t, y, tI);
                    MultiFD.MulF(z, Common.nList[tI], z);
                }
                Common.LDelete(tI);
            });
        }

        /// <summary>
        /// Dirichlet beta into the real part of z: BetaN for |x| &lt;= 100; above, the product over
        /// the odd primes of p^x / (p^x - 1) for p = 1 (mod 4) and p^x / (p^x + 1) for p = 3
        /// (mod 4); below -100, the reflection on y = 1 - x as in BetaN.
        /// </summary>
        public static void BetaL (MultiF x, MultiC z) {
            int tI;
            MultiF maxUse = new MultiF(1);
            maxUse &= 100;
            Common.InitNAdd(1, "BetaL-tI", out tI);
            if (x <= maxUse && x >= -maxUse) {
                MultiID.WriteLn("BetaL: |X.r| <= 100, using Beta(X)");
                XPCalLst.BetaN(x, tI);
                MultiFD.SetToFS(Common.nList[tI], z);
                Common.LDelete(tI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            // Working copy of x, as z may be x.
            MultiF sX = new MultiF(x.N);
            MultiFD.SetToF(x, sX);
            MultiF result = new MultiF(Calc.fMC);
            if (sX.S) {
                MultiF y = new MultiF(Calc.fMC);
                y &= 1 - sX;
                SinHalfPiN(y, tI);
                MultiFD.SetToF(Common.nList[tI], result);
                if (!MultiFD.ZTestF(result)) {
                    MultiC betaY = new MultiC(Calc.fMC);
                    XPCalLst.BetaL(y, betaY);
                    MultiFD.MulF(result, betaY, result);
                    XPCalLst.GamN(y, tI);
                    MultiFD.MulF(result, Common.nList[tI], result);
                    MultiF t = new MultiF(Calc.fMC);
                    MultiFD.DivF(MultiFD.fTwo, Common.nList[XPCalLst.GetPiPtr()], t);
                    XPCalLst.PowN(t, y, tI);
                    MultiFD.MulF(result, Common.nList[tI], result);
                }
            }
            else {
                int t2I;
                Common.InitNAdd(1, "BetaL-t2I", out t2I);
                // Primes come loopMax at a time; once p^x +- 1 equals p^x at working precision,
                // every further factor is 1.
                int loopMax = 1000;
                int prLarge = 100000;
                MultiF pF = new MultiF(MultiID.sdInInt);
                result &= 1;
                bool done = false;
                new NPrimes();
                new NPrimes(loopMax, prLarge);
                while (!done) {
                    NPrimes.NPrime(loopMax, false);
                    for (int kp = 1; kp <= loopMax; kp++) {
                        long p = (long)NPrimes.iP[kp];
                        if (p == 2) continue;
                        pF &= p;
                        XPCalLst.PowN(pF, sX, tI);
                        if (p % 4 == 1) {
                            XPCalLst.SubN(Common.nList[tI], MultiFD.fOne, t2I);
                        }
                        else {
                            XPCalLst.AddN(Common.nList[tI], MultiFD.fOne, t2I);
                        }
                        if (MultiFD.CompFF(Common.nList[tI], Common.nList[t2I]) == 0) {
                            done = true;
                            break;
                        }
                        XPCalLst.RDivN(Common.nList[t2I], tI);
                        MultiFD.MulF(result, Common.nList[tI], result);
                        if (MultiID.muAbort || MultiID.muErr) {
                            break;
                        }
                    }
                    MultiID.MuInterrupt();
                    if (MultiID.muAbort || MultiID.muErr) {
                        break;
                    }
                }
                new NPrimes(0, 0);          // Remove NPrimes memory
                Common.LDelete(t2I);
            }
            Common.LDelete(tI);
            if (MultiID.muAbort || MultiID.muErr) {
                MultiFD.ClearF(result);
            }
            MultiFD.SetToFS(result, z);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Euler numbers at the integers: EulerL(x) = 2 BetaL(-x), doubled one word wider.
        /// </summary>
        public static void EulerL (MultiF x, MultiC z) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF y = new MultiF(x.N);
            MultiFD.SetToF(x, y);
            MultiFD.ChSF(y);
            XPCalLst.BetaL(y, z);
            MultiF z1 = new MultiF(z.N + 1);
            MultiFD.Mul1F(z, 2, z1);
            MultiFD.SetToFS(z1, z);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Real polylog for x &lt;= 1: x Lerch(x, s, 1) for |x| &lt;= 1; for s = 2 and x &lt; -1,
        /// Li2(x) = -Li2(1 - 1/(1-x)) - ln(1/(1-x))^2 / 2, as the complex routine does.
        /// </summary>
        public static void PolylogN (MultiF s, MultiF x, int zI) {
            if (x < MultiFD.fMOne && s != MultiFD.fTwo) {
                Calc.ClearNF(zI);
                MultiID.MuWriteErr("Cannot always compute Polylog(s, x) for x < -1 and s != 2");
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            // Copies of s and x, as entry zI may hold them.
            MultiC sC = new MultiC(s.N, 1);
            MultiC xC = new MultiC(Math.Max(x.N, Calc.fMC), 1);
            MultiFD.SetToF(s, sC);
            if (x < MultiFD.fMOne) {
                int tI;
                Common.InitNAdd(1, "PolylogN-tI", out tI);
                MultiF dT = new MultiF(Calc.fMC);
                dT &= 1 - x;
                MultiFD.DivF(MultiFD.fOne, dT, dT);
                MultiFD.SubF(MultiFD.fOne, dT, xC);
                XPCalLst.PolylogN(sC, xC, zI);
                XPCalLst.LnLN(dT, false, tI);
                XPCalLst.RSqN(tI);
                MultiFD.Div1F(Common.nList[tI], 2, dT);
                XPCalLst.RAddN(dT, zI);
                MultiFD.ChSF(Common.nList[zI]);
                Common.LDelete(tI);
            }
            else {
                MultiFD.SetToF(x, xC);
                XCCalLst.Lerch(xC, sC, MultiCD.cOne, zI);
                XPCalLst.RMulN(xC, zI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }
    }
}
