using System;
using System.Numerics;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    /// <summary>
    /// Real elementary functions: powers, logs, trig, hyperbolic, AGM, quadratic roots, Fibonacci.
    /// Each works at expanded precision and writes the real part of entry zI; the circular ones
    /// take degrees, and the inverse ones answer in degrees, when Calc.degMode is set.
    /// </summary>
    public partial class XPCalLst
    {
        static int piI = -1, ln10I = -1;        // entries holding pi and ln 10
        static int piM, ln10M;                  // the fMC they were formed at

        /// <summary>
        /// Runs f at expanded precision into a new value, writes that to the real part of entry
        /// zI and restores the caller's precision.
        /// </summary>
        static void EvalN (int zI, Action<MultiF> f) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF z = new MultiF(Calc.fMC);
            f(z);
            Calc.SetToNFF(z, zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// The entry holding pi at no less than the current fMC, by Machin's formula
        /// pi = 16 atan(1/5) - 4 atan(1/239).
        /// </summary>
        public static int GetPiPtr () {
            if (CachedN(piI, "XPCalLst-pi", piM)) return piI;
            MultiF p = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
            ATanInvF(5, p);
            MultiFD.RMul1F(4, p);
            ATanInvF(239, t);
            MultiFD.RSubF(t, p);
            MultiFD.RMul1F(4, p);
            piM = Calc.fMC;
            piI = StoreN(piI, "XPCalLst-pi", p);
            return piI;
        }

        public static int GetLn10Ptr () {
            if (CachedN(ln10I, "XPCalLst-ln10", ln10M)) return ln10I;
            MultiF t = new MultiF(1), z = new MultiF(Calc.fMC + 1);
            t &= 10;
            LnF(t, false, z);
            ln10M = Calc.fMC;
            ln10I = StoreN(ln10I, "XPCalLst-ln10", z);
            return ln10I;
        }

        /// <summary>
        /// True when entry i still is the constant named nm, formed at no less than fMC.
        /// </summary>
        static bool CachedN (int i, string nm, int m) {
            return i >= 0 && !ReferenceEquals(Common.nList[i], null) && Common.nList[i].Nm == nm && m >= Calc.fMC;
        }

        /// <summary>
        /// Keeps x, at its own size, in entry i (a new entry when i is not that one any more).
        /// </summary>
        static int StoreN (int i, string nm, MultiF x) {
            if (i < 0 || ReferenceEquals(Common.nList[i], null) || Common.nList[i].Nm != nm) Common.InitNAdd(x.N, nm, out i);
            MultiCD.ReSizeC(x.N, Common.nList[i]);
            MultiFD.SetToF(x, Common.nList[i]);
            return i;
        }

        /// <summary>
        /// z = atan(1/n) = sum of (-1)^k / ((2k+1) n^(2k+1)), at z's size.
        /// </summary>
        static void ATanInvF (int n, MultiF z) {
            MultiF p = new MultiF(z.V.Length), t = new MultiF(z.V.Length), last = new MultiF(z.V.Length);
            MultiFD.SetTo1F(1, p);
            MultiFD.Div1F(p, n, p);
            MultiFD.SetToF(p, z);
            for (int k = 1; ; k++) {
                MultiFD.Div1F(p, n * n, p);
                MultiFD.Div1F(p, 2 * k + 1, t);
                MultiFD.SetToF(z, last);
                if ((k & 1) == 1) MultiFD.RSubF(t, z); else MultiFD.RAddF(t, z);
                if (MultiFD.CompFF(last, z) == 0) break;
            }
        }

        /// <summary>
        /// The signed integer x holds.
        /// </summary>
        static BigInteger BgF (MultiF x) {
            BigInteger b = MultiID.GetBgSI(x) * BigInteger.Pow(MultiID.baseM, (int)Math.Max(x.C, 0));
            return x.S ? -b : b;
        }

        /// <summary>
        /// z = e^r - 1 for |r| up to about 20: r is halved s times, the series summed, and each
        /// halving undone by E(2r) = E(r) (E(r) + 2), which keeps a tiny result exact.
        /// </summary>
        static void ExpM1F (MultiF r, MultiF z) {
            int m = Calc.fMC + 1;
            int s = Math.Min((int)Math.Sqrt(m * MultiID.muDMax * 3.3) + 5, 60);
            MultiF y = new MultiF(m), t = new MultiF(m), e = new MultiF(m), last = new MultiF(m);
            MultiFD.SetToExF(1L << s, t);
            MultiFD.DivF(r, t, y);
            MultiFD.SetToF(y, t);
            MultiFD.SetToF(y, e);
            for (int k = 2; !MultiFD.ZTestF(t); k++) {
                MultiFD.MulF(t, y, t);
                MultiFD.Div1F(t, k, t);
                MultiFD.SetToF(e, last);
                MultiFD.RAddF(t, e);
                if (MultiFD.CompFF(last, e) == 0) break;
            }
            for (int k = 0; k < s; k++) {
                MultiFD.Add1F(e, 2, t);
                MultiFD.MulF(e, t, e);
            }
            MultiFD.SetToF(e, z);
        }

        /// <summary>
        /// z = e^x, less 1 when bL1. Beyond |x| = 20, x = k ln(baseM) + r, and k is added to the
        /// limb exponent of e^r.
        /// </summary>
        static void ExpLF (MultiF x, bool bL1, MultiF z) {
            MultiF r = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 3);
            long k = 0;
            t &= 20;
            MultiFD.SetToF(x, r);
            if (x > t || x < -t) {
                t &= 100000000000000000000m;
                if (x > t || x < -t) {
                    MultiID.MuWriteErr("ExpN: number too large");
                    MultiFD.ClearF(z);
                    return;
                }
                Calc.fMC += 3;
                MultiF lnB = new MultiF(Calc.fMC);
                MultiFD.Mul1F(Common.nList[GetLn10Ptr()], MultiID.muDMax, lnB);
                Calc.fMC -= 3;
                MultiFD.DivF(x, lnB, t);
                RoundF(t, t);
                k = (long)BgF(t);
                MultiFD.MulF(t, lnB, t);
                MultiFD.SubF(x, t, r);
            }
            ExpM1F(r, r);
            if (k == 0 && bL1) {
                MultiFD.SetToF(r, z);
                return;
            }
            MultiFD.RAdd1F(1, r);
            r.C += k;
            if (bL1) MultiFD.RAdd1F(-1, r);
            MultiFD.SetToF(r, z);
        }

        /// <summary>
        /// z = ln y, or ln(1 + y) when bL1, by Newton's method on exp from a double's guess. y is
        /// m baseM^e with m in [1, baseM), so ln y = ln m + e ln(baseM).
        /// </summary>
        static void LnF (MultiF y, bool bL1, MultiF z) {
            int m = Calc.fMC + 1;
            MultiF a = new MultiF(m + 1), w = new MultiF(m), t = new MultiF(m), u = new MultiF(m);
            double d;
            MultiFD.GetDbF(out d, y);
            long e = 0;
            if (bL1 && Math.Abs(d) < 0.5) {
                // w -= (e^w - 1 - y) / e^w keeps a tiny ln(1 + y) exact.
                if (Math.Abs(d) < 1e-6) MultiFD.SetToF(y, w); else w &= Math.Log(1 + d);
                for (int n = 0; n < 60; n++) {
                    ExpM1F(w, t);
                    MultiFD.SubF(t, y, u);
                    MultiFD.RAdd1F(1, t);
                    MultiFD.DivF(u, t, u);
                    MultiFD.RSubF(u, w);
                    if (MultiFD.ZTestF(u) || u.C + u.N < w.C + w.N - (m + 1) / 2) break;
                }
                MultiFD.SetToF(w, z);
                return;
            }
            MultiFD.SetToF(y, a);
            if (bL1) MultiFD.RAdd1F(1, a);
            if (a.S || MultiFD.ZTestF(a)) {
                MultiID.MuWriteErr("Ln(x) error: x <= 0");
                MultiFD.ClearF(z);
                return;
            }
            e = a.C + a.N - 1;
            a.C -= e;
            MultiFD.GetDbF(out d, a);
            w &= Math.Log(d);
            // w += m e^-w - 1
            for (int n = 0; n < 60; n++) {
                MultiFD.SetToF(w, t);
                MultiFD.ChSF(t);
                ExpLF(t, false, t);
                MultiFD.MulF(a, t, u);
                MultiFD.RAdd1F(-1, u);
                MultiFD.RAddF(u, w);
                if (MultiFD.ZTestF(u) || u.C + u.N < -(m + 1) / 2) break;
            }
            if (e != 0) {
                Calc.fMC += 3;
                MultiFD.SetToExF(e * MultiID.muDMax, t);
                MultiFD.MulF(t, Common.nList[GetLn10Ptr()], t);
                Calc.fMC -= 3;
                MultiFD.RAddF(t, w);
            }
            MultiFD.SetToF(w, z);
        }

        /// <summary>
        /// sin and cos of x (degrees when degMode): x = k q + r with q a quarter turn and
        /// |r| &lt;= q/2, the series taken at r; answers the quadrant k mod 4.
        /// </summary>
        static int TrigF (MultiF x, MultiF sn, MultiF cs) {
            int fMC = Calc.fMC;
            Calc.fMC += (int)Math.Max(0, x.C + x.N) + 1;
            MultiF q = new MultiF(Calc.fMC), k = new MultiF(Calc.fMC), r = new MultiF(Calc.fMC);
            if (Calc.degMode) q &= 90;
            else MultiFD.Div1F(Common.nList[GetPiPtr()], 2, q);
            MultiFD.DivF(x, q, k);
            RoundF(k, k);
            MultiFD.MulF(k, q, r);
            MultiFD.SubF(x, r, r);
            if (Calc.degMode) {
                MultiFD.MulF(r, Common.nList[GetPiPtr()], r);
                MultiFD.Div1F(r, 180, r);
            }
            XPCalLst.Mod(k, MultiFD.fFour, k);
            int qu;
            MultiFD.Get1F(out qu, k);
            Calc.fMC = fMC;
            MultiF s = new MultiF(fMC + 1), c = new MultiF(fMC + 1);
            SerF(r, 1, s);
            SerF(r, 0, c);
            if (qu == 1 || qu == 2) MultiFD.ChSF((qu == 1) ? s : c);
            if (qu == 2 || qu == 3) MultiFD.ChSF((qu == 3) ? c : s);
            MultiFD.SetToF((qu & 1) == 1 ? c : s, sn);
            MultiFD.SetToF((qu & 1) == 1 ? s : c, cs);
            return qu;
        }

        /// <summary>
        /// z = sum of (-1)^j r^(2j+k0) / (2j+k0)!: sin r for k0 = 1, cos r for k0 = 0.
        /// </summary>
        static void SerF (MultiF r, int k0, MultiF z) {
            int m = z.V.Length;
            MultiF r2 = new MultiF(m), t = new MultiF(m), last = new MultiF(m);
            MultiFD.SqF(r, r2);
            if (k0 == 1) MultiFD.SetToF(r, t); else MultiFD.SetTo1F(1, t);
            MultiFD.SetToF(t, z);
            for (int n = k0 + 1; !MultiFD.ZTestF(t); n += 2) {
                MultiFD.MulF(t, r2, t);
                MultiFD.Div1F(t, n * (n + 1), t);
                MultiFD.ChSF(t);
                MultiFD.SetToF(z, last);
                MultiFD.RAddF(t, z);
                if (MultiFD.CompFF(last, z) == 0) break;
            }
        }

        /// <summary>
        /// z = atan x in radians: |x| &gt; 1 goes to pi/2 - atan(1/x), then x is halved by
        /// x / (1 + sqrt(1 + x^2)) until the series x - x^3/3 + ... converges fast.
        /// </summary>
        static void ATanF (MultiF x, MultiF z) {
            int m = Calc.fMC + 1;
            MultiF y = new MultiF(m), t = new MultiF(m), y2 = new MultiF(m), last = new MultiF(m);
            bool inv = x > MultiFD.fOne || x < MultiFD.fMOne;
            if (inv) MultiFD.DivF(MultiFD.fOne, x, y); else MultiFD.SetToF(x, y);
            int s = 0;
            double d;
            for (MultiFD.GetDbA(out d, y); d > 0.01; MultiFD.GetDbA(out d, y), s++) {
                MultiFD.SqF(y, t);
                MultiFD.RAdd1F(1, t);
                MultiFD.RSqRtF(t);
                MultiFD.RAdd1F(1, t);
                MultiFD.RDivF(t, y);
            }
            MultiFD.SqF(y, y2);
            MultiFD.ChSF(y2);
            MultiFD.SetToF(y, t);
            MultiF sum = new MultiF(m);
            MultiFD.SetToF(y, sum);
            for (int n = 3; !MultiFD.ZTestF(t); n += 2) {
                MultiFD.MulF(y, y2, y);
                MultiFD.Div1F(y, n, t);
                MultiFD.SetToF(sum, last);
                MultiFD.RAddF(t, sum);
                if (MultiFD.CompFF(last, sum) == 0) break;
            }
            MultiFD.Mul1F(sum, 1 << s, sum);
            if (inv) {
                MultiFD.Div1F(Common.nList[GetPiPtr()], x.S ? -2 : 2, t);
                MultiFD.SubF(t, sum, sum);
            }
            MultiFD.SetToF(sum, z);
        }

        /// <summary>
        /// z = the angle of the point (x, y) in radians, in (-pi, pi].
        /// </summary>
        static void ATan2F (MultiF y, MultiF x, MultiF z) {
            MultiF t = new MultiF(Calc.fMC + 1);
            if (MultiFD.ZTestF(x)) {
                if (MultiFD.ZTestF(y)) MultiFD.ClearF(t);
                else MultiFD.Div1F(Common.nList[GetPiPtr()], y.S ? -2 : 2, t);
            }
            else {
                MultiFD.DivF(y, x, t);
                ATanF(t, t);
                if (x.S) {
                    if (y.S) MultiFD.RSubF(Common.nList[GetPiPtr()], t);
                    else MultiFD.RAddF(Common.nList[GetPiPtr()], t);
                }
            }
            MultiFD.SetToF(t, z);
        }

        /// <summary>
        /// An angle in radians into degrees when degMode is set.
        /// </summary>
        static void ToDegF (MultiF z) {
            if (!Calc.degMode) return;
            MultiFD.RMul1F(180, z);
            MultiFD.RDivF(Common.nList[GetPiPtr()], z);
        }

        /// <summary>
        /// z = sqrt((1 - x)(1 + x)), without the cancellation of 1 - x^2.
        /// </summary>
        static void Sqrt1mF (MultiF x, MultiF z) {
            MultiF t = new MultiF(Calc.fMC + 1), u = new MultiF(Calc.fMC + 1);
            MultiFD.SubF(MultiFD.fOne, x, t);
            MultiFD.AddF(MultiFD.fOne, x, u);
            MultiFD.MulF(t, u, t);
            MultiFD.SqRootF(t, z);
        }

        public static void ExpN (MultiF x, int zI) {
            XPCalLst.ExpLN(x, false, zI);
        }

        public static void ExpLN (MultiF x, bool bL1, int zI) {
            EvalN(zI, z => ExpLF(x, bL1, z));
        }

        public static void LnLN (MultiF y, bool bL1, int zI) {
            EvalN(zI, z => LnF(y, bL1, z));
        }

        public static void RLnN (int zI) {
            XPCalLst.LnLN(Common.nList[zI], false, zI);
        }

        /// <summary>
        /// b^p: integer p below 10^16 by repeated squaring (exact while it fits), else e^(p ln b),
        /// which needs b &gt; 0 or an integer p. 0^0 = 1; 0 to a negative power is reported.
        /// </summary>
        public static void PowN (MultiF b, MultiF p, int zI) {
            EvalN(zI, z => {
                if (MultiFD.ZTestF(b) && p.S) {
                    MultiID.MuWriteErr("Cannot divide by zero, continuing...");
                    return;
                }
                int fMC = Calc.fMC;
                Calc.fMC += (int)Math.Max(0, p.C + p.N) + 1;
                MultiF a = new MultiF(Calc.fMC), r = new MultiF(Calc.fMC);
                if (p.C >= 0 && p.C + p.N <= 2) {
                    long n = (long)BigInteger.Abs(BgF(p));
                    MultiFD.SetToF(b, a);
                    MultiFD.SetTo1F(1, r);
                    for (; n > 0; n >>= 1) {
                        if ((n & 1) == 1) MultiFD.MulF(r, a, r);
                        if (n > 1) MultiFD.SqF(a, a);
                    }
                    if (p.S) MultiFD.DivF(MultiFD.fOne, r, r);
                }
                else if (!MultiFD.ZTestF(b)) {
                    MultiFD.SetToF(b, a);
                    a.S = false;
                    LnF(a, false, a);
                    MultiFD.MulF(a, p, a);
                    ExpLF(a, false, r);
                    if (b.S && p.C == 0 && (p.V[0] & 1) == 1) MultiFD.ChSF(r);
                }
                Calc.fMC = fMC;
                MultiFD.SetToF(r, z);
            });
        }

        /// <summary>
        /// b^p modulo the FMB entry, taking the sign of FMB. Integers with p &gt;= 0 are reduced at
        /// every step; other values are raised by PowN and then reduced.
        /// </summary>
        public static void PowMN (MultiF b, MultiF p, int zI) {
            int mI;
            if (!Common.FMBIok(zI, out mI)) return;
            MultiF md = new MultiF(Common.nList[mI].N);
            MultiFD.SetToF(Common.nList[mI], md);
            if (b.C >= 0 && p.C >= 0 && md.C >= 0 && !p.S && !MultiFD.ZTestF(md)) {
                BigInteger mb = BgF(md), r = BigInteger.ModPow(BgF(b), BgF(p), mb);
                if (r.Sign * mb.Sign < 0) r += mb;
                MultiF z = new MultiF(md.N + 1);
                MultiID.SetToBgSI(r, z);
                MultiFD.NormF(z);
                Calc.SetToNFF(z, zI);
                return;
            }
            XPCalLst.PowN(b, p, zI);
            if (!MultiFD.ZTestF(md)) XPCalLst.Mod(Common.nList[zI], md, Common.nList[zI]);
        }

        public static void CuRootN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (MultiFD.ZTestF(x)) return;
                MultiFD.SetToF(x, z);
                z.S = false;
                LnF(z, false, z);
                MultiFD.Div1F(z, 3, z);
                ExpLF(z, false, z);
                z.S = x.S;
            });
        }

        /// <summary>
        /// sin x; qu is the quadrant k mod 4 of x = k (pi/2) + r, |r| &lt;= pi/4.
        /// </summary>
        public static void SinQuadN (MultiF x, out int qu, int zI) {
            int q = 0;
            EvalN(zI, z => q = TrigF(x, z, new MultiF(Calc.fMC)));
            qu = q;
        }

        public static void SinN (MultiF x, int zI) {
            int qu;
            XPCalLst.SinQuadN(x, out qu, zI);
        }

        public static void CosN (MultiF x, int zI) {
            EvalN(zI, z => TrigF(x, new MultiF(Calc.fMC), z));
        }

        public static void TanN (MultiF x, int zI) {
            EvalN(zI, z => {
                MultiF sn = new MultiF(Calc.fMC + 1), cs = new MultiF(Calc.fMC + 1);
                TrigF(x, sn, cs);
                if (MultiFD.ZTestF(cs)) MultiID.MuWriteErr("Tan(x) error: Tan(x) is infinite");
                else MultiFD.DivF(sn, cs, z);
            });
        }

        public static void RCotN (int zI) {
            MultiF x = Common.nList[zI];
            EvalN(zI, z => {
                MultiF sn = new MultiF(Calc.fMC + 1), cs = new MultiF(Calc.fMC + 1);
                TrigF(x, sn, cs);
                if (MultiFD.ZTestF(sn)) MultiID.MuWriteErr("Cot(x) error: Cot(x) is infinite");
                else MultiFD.DivF(cs, sn, z);
            });
        }

        /// <summary>
        /// The reciprocal functions divide 1 by sin, cos, sinh, cosh or tanh; a zero there is
        /// reported by the division.
        /// </summary>
        public static void RCscN (int zI) {
            XPCalLst.SinN(Common.nList[zI], zI);
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
        }

        public static void RSecN (int zI) {
            XPCalLst.CosN(Common.nList[zI], zI);
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
        }

        public static void RCotHN (int zI) {
            XPCalLst.TanHN(Common.nList[zI], zI);
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
        }

        public static void RCscHN (int zI) {
            XPCalLst.SinHN(Common.nList[zI], zI);
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
        }

        public static void RSecHN (int zI) {
            XPCalLst.CosHN(Common.nList[zI], zI);
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
        }

        public static void ATanN (MultiF x, int zI) {
            EvalN(zI, z => {
                ATanF(x, z);
                ToDegF(z);
            });
        }

        public static void ATan2N (MultiF y, MultiF x, int zI) {
            EvalN(zI, z => {
                ATan2F(y, x, z);
                ToDegF(z);
            });
        }

        /// <summary>
        /// asin x = atan2(x, sqrt(1 - x^2)) and acos x = atan2(sqrt(1 - x^2), x), for |x| &lt;= 1.
        /// </summary>
        public static void ASinN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (x > MultiFD.fOne || x < MultiFD.fMOne) {
                    MultiID.MuWriteErr("ASin(x) error: |x| > 1");
                    return;
                }
                Sqrt1mF(x, z);
                ATan2F(x, z, z);
                ToDegF(z);
            });
        }

        public static void ACosN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (x > MultiFD.fOne || x < MultiFD.fMOne) {
                    MultiID.MuWriteErr("ACos(x) error: |x| > 1");
                    return;
                }
                Sqrt1mF(x, z);
                ATan2F(z, x, z);
                ToDegF(z);
            });
        }

        public static void RASinN (int zI) {
            XPCalLst.ASinN(Common.nList[zI], zI);
        }

        public static void RACosN (int zI) {
            XPCalLst.ACosN(Common.nList[zI], zI);
        }

        /// <summary>
        /// The inverse reciprocal functions take 1/x to atan, asin, acos, atanh, asinh or acosh;
        /// acot 0 is a quarter turn.
        /// </summary>
        public static void RACotN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI])) {
                EvalN(zI, z => {
                    MultiFD.Div1F(Common.nList[GetPiPtr()], 2, z);
                    ToDegF(z);
                });
                return;
            }
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
            XPCalLst.ATanN(Common.nList[zI], zI);
        }

        public static void RACscN (int zI) {
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
            XPCalLst.RASinN(zI);
        }

        public static void RASecN (int zI) {
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
            XPCalLst.RACosN(zI);
        }

        public static void RACotHN (int zI) {
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
            XPCalLst.ATanHN(Common.nList[zI], zI);
        }

        public static void RACscHN (int zI) {
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
            XPCalLst.ASinHN(Common.nList[zI], zI);
        }

        public static void RASecHN (int zI) {
            XPCalLst.DivN(MultiFD.fOne, Common.nList[zI], zI);
            XPCalLst.ACosHN(Common.nList[zI], zI);
        }

        /// <summary>
        /// sinh |x| = (E + E / (E + 1)) / 2 with E = e^|x| - 1, exact for tiny x too.
        /// </summary>
        public static void SinHN (MultiF x, int zI) {
            EvalN(zI, z => {
                MultiF a = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                MultiFD.SetToF(x, a);
                a.S = false;
                ExpLF(a, true, a);
                MultiFD.Add1F(a, 1, t);
                MultiFD.DivF(a, t, t);
                MultiFD.RAddF(t, a);
                MultiFD.Div1F(a, 2, z);
                z.S = x.S && !MultiFD.ZTestF(z);
            });
        }

        public static void CosHN (MultiF x, int zI) {
            EvalN(zI, z => {
                MultiF a = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                ExpLF(x, false, a);
                MultiFD.DivF(MultiFD.fOne, a, t);
                MultiFD.RAddF(t, a);
                MultiFD.Div1F(a, 2, z);
            });
        }

        /// <summary>
        /// tanh |x| = E / (E + 2) with E = e^(2|x|) - 1.
        /// </summary>
        public static void TanHN (MultiF x, int zI) {
            EvalN(zI, z => {
                MultiF a = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                MultiFD.Mul1F(x, 2, a);
                a.S = false;
                ExpLF(a, true, a);
                MultiFD.Add1F(a, 2, t);
                MultiFD.DivF(a, t, z);
                z.S = x.S && !MultiFD.ZTestF(z);
            });
        }

        /// <summary>
        /// asinh |x| = ln(1 + w) with w = |x| + x^2 / (1 + sqrt(1 + x^2)).
        /// </summary>
        public static void ASinHN (MultiF x, int zI) {
            EvalN(zI, z => {
                MultiF a = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                MultiFD.SqF(x, a);
                MultiFD.Add1F(a, 1, t);
                MultiFD.RSqRtF(t);
                MultiFD.RAdd1F(1, t);
                MultiFD.RDivF(t, a);
                MultiFD.SetToF(x, t);
                t.S = false;
                MultiFD.RAddF(t, a);
                LnF(a, true, z);
                z.S = x.S && !MultiFD.ZTestF(z);
            });
        }

        /// <summary>
        /// acosh x = ln(1 + w) with w = (x - 1) + sqrt((x - 1)(x + 1)), for x &gt;= 1.
        /// </summary>
        public static void ACosHN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (x < MultiFD.fOne) {
                    MultiID.MuWriteErr("ACosH(x) error: x < 1");
                    return;
                }
                MultiF a = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                MultiFD.Add1F(x, -1, a);
                MultiFD.Add1F(x, 1, t);
                MultiFD.MulF(a, t, t);
                MultiFD.RSqRtF(t);
                MultiFD.RAddF(t, a);
                LnF(a, true, z);
            });
        }

        /// <summary>
        /// atanh x = ln(1 + 2x / (1 - x)) / 2, for |x| &lt; 1.
        /// </summary>
        public static void ATanHN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (!(x < MultiFD.fOne && x > MultiFD.fMOne)) {
                    MultiID.MuWriteErr("ATanH(x) error: |x| >= 1");
                    return;
                }
                MultiF a = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                MultiFD.SubF(MultiFD.fOne, x, t);
                MultiFD.Mul1F(x, 2, a);
                MultiFD.RDivF(t, a);
                LnF(a, true, z);
                MultiFD.Div1F(z, 2, z);
            });
        }

        /// <summary>
        /// Arithmetic-geometric mean of x, y &gt;= 0: a, b become (a + b)/2, sqrt(a b) until they
        /// agree; 0 when either is 0.
        /// </summary>
        public static void MeanCN (MultiF x, MultiF y, int zI) {
            EvalN(zI, z => {
                if (MultiFD.ZTestF(x) || MultiFD.ZTestF(y)) return;
                MultiF a = new MultiF(Calc.fMC + 1), b = new MultiF(Calc.fMC + 1), t = new MultiF(Calc.fMC + 1);
                MultiFD.SetToF(x, a);
                MultiFD.SetToF(y, b);
                for (int n = 0; n < 100; n++) {
                    MultiFD.SubF(a, b, t);
                    if (MultiFD.ZTestF(t) || t.C + t.N < a.C + a.N - Calc.fMC) break;
                    MultiFD.AddF(a, b, t);
                    MultiFD.MulF(a, b, b);
                    MultiFD.RSqRtF(b);
                    MultiFD.Div1F(t, 2, a);
                    MultiID.MuInterrupt();
                    if (MultiID.muAbort || MultiID.muErr) break;
                }
                MultiFD.SetToF(a, z);
            });
        }

        /// <summary>
        /// Real roots of a x^2 + b x + c with b^2 &gt;= 4ac into "X1" and "X2": q = -(b + sign(b)
        /// sqrt(D)) / 2, X1 = q / a, X2 = c / q; a = 0 gives the linear root in both.
        /// </summary>
        public static void QuadRoot (MultiF a, MultiF b, MultiF c, int zI) {
            int x1I, x2I;
            Common.LFindAdd("X1", out x1I);
            Common.LFindAdd("X2", out x2I);
            if (MultiFD.ZTestF(a) && MultiFD.ZTestF(b)) {
                MultiID.MuWriteErr("QuadR: No solutions");
                return;
            }
            if (x1I == zI || x2I == zI || x1I == Common.iTop || x2I == Common.iTop) {
                MultiID.MuWriteErr("QuadR: Cannot set X1 or X2");
                return;
            }
            MultiF q = new MultiF(Calc.fMC), t = new MultiF(Calc.fMC);
            if (MultiFD.ZTestF(a)) {
                MultiFD.DivF(c, b, q);
                MultiFD.ChSF(q);
                Calc.SetToN(q, x1I);
                Calc.SetToN(q, x2I);
                return;
            }
            MultiFD.MulF(a, c, t);
            MultiFD.RMul1F(-4, t);
            MultiFD.SqF(b, q);
            MultiFD.RAddF(q, t);
            MultiFD.RSqRtF(t);
            t.S = b.S && !MultiFD.ZTestF(t);
            MultiFD.AddF(b, t, q);
            MultiFD.Div1F(q, -2, q);
            if (MultiFD.ZTestF(q)) {
                Calc.ClearN(x1I);
                Calc.ClearN(x2I);
                return;
            }
            MultiFD.DivF(q, a, t);
            Calc.SetToN(t, x1I);
            MultiFD.DivF(c, q, t);
            Calc.SetToN(t, x2I);
        }

        /// <summary>
        /// Fibonacci for any real x: integers exactly by doubling while F(x) fits the working size
        /// (F(-n) = (-1)^(n+1) F(n)), otherwise (phi^x - cos(pi x) phi^-x) / sqrt 5.
        /// </summary>
        public static void FibN (MultiF x, int zI) {
            EvalN(zI, z => {
                if (x.C >= 0 && (x.C + x.N) * MultiID.muDMax <= 18 && Math.Abs((double)BgF(x)) * 0.209 < MultiID.mMax * MultiID.muDMax) {
                    BigInteger n = BgF(x), a = 0, b = 1;
                    for (int i = (int)Math.Floor(BigInteger.Log(BigInteger.Abs(n) + 1, 2)); i >= 0; i--) {
                        BigInteger c = a * (2 * b - a), d = a * a + b * b;
                        if (((BigInteger.Abs(n) >> i) & 1) == 1) { a = d; b = c + d; } else { a = c; b = d; }
                    }
                    if (n.Sign < 0 && n.IsEven) a = -a;
                    MultiID.SetToBgSI(a, z);
                    z.C = 0;
                    MultiFD.NormF(z);
                    return;
                }
                MultiF s5 = new MultiF(Calc.fMC), ph = new MultiF(Calc.fMC), t = new MultiF(Calc.fMC);
                int tI;
                Common.InitNAdd(1, "FibN-tI", out tI);
                s5 &= 5;
                MultiFD.RSqRtF(s5);
                MultiFD.Add1F(s5, 1, ph);
                MultiFD.Div1F(ph, 2, ph);
                XPCalLst.PowN(ph, x, tI);
                MultiFD.SetToF(Common.nList[tI], ph);
                bool degM = Calc.degMode;
                Calc.degMode = true;
                MultiFD.Mul1F(x, 180, t);
                TrigF(t, new MultiF(Calc.fMC), t);
                Calc.degMode = degM;
                MultiFD.RDivF(ph, t);
                MultiFD.SubF(ph, t, t);
                MultiFD.DivF(t, s5, z);
                Common.LDelete(tI);
            });
        }
    }
}
