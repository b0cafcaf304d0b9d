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
        // The table Common.GenBernI fills: bernT[k] = B(2k) for k = 1 .. bernN, formed at fMC bernM.
        // bernCol[1 .. bernN] is the last column of the tangent-number passes, which extends it.
        internal static MultiF[] bernT = new MultiF[1], bernCol = new MultiF[1];
        internal static int bernN, bernM;

        /// <summary>
        /// Real gamma. Integers up to limFac + 1 are multiplied out; other x use Stirling's series
        /// on x shifted up, with reflection Gamma(x) = pi / (sin(pi x) Gamma(1 - x)) for x &lt; -5.
        /// </summary>
        public static void GamN (MultiF x, int zI) {
            MultiF maxUse = new MultiF(4);
            int cnt;
            MultiFD.ValueF10("+4.05997,83000,01705,88908,81E+18", out cnt, maxUse);
            if (x > maxUse || x < -maxUse) {
                MultiID.MuWriteErr("Number too large for gamma function");
                Calc.ClearNF(zI);
                return;
            }
            if (x.C >= 0 && (x.S || MultiFD.ZTestF(x))) {
                MultiID.MuWriteErr("Gamma(x) error: x is an integer <= 0");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF z = new MultiF(Calc.fMC);
            maxUse &= limFac + 1;
            if (x.C >= 0 && x <= maxUse) {
                // (x - 1)! multiplied out.
                int n;
                MultiFD.Get1F(out n, x);
                z &= 1;
                for (int k = 2; k < n; k++) MultiFD.RMul1F(k, z);
            }
            else {
                bool degM = Calc.degMode;
                Calc.degMode = false;
                maxUse &= -5;
                bool inConv = x < maxUse;
                MultiF y = new MultiF(Math.Max(Calc.fMC, x.N) + 1);
                if (inConv) MultiFD.SubF(MultiFD.fOne, x, y);
                else MultiFD.SetToF(x, y);
                // ln Gamma(y) is near y ln y, so it needs the limbs of y on top of the working size.
                if (y.C + y.N > 0) XPCalLst.ExpandMore((int)(y.C + y.N));

                // y is raised by i1 to f, where the series converges at this precision.
                double dMax = Calc.fMC * MultiID.muDMax;
                int f = (int)(Math.Pow(dMax, 1.5) / 13) + 1;
                int n = (int)(0.6 * dMax) + 20;
                MultiF ys = new MultiF(Calc.fMC);
                ys &= f - y;
                int i1 = 0;
                if (ys > MultiFD.fZero) MultiFD.Get1F(out i1, ys);
                ys &= y + i1;

                // (ys - 1/2) ln ys - ys + ln(2 pi)/2
                int tI;
                Common.InitNAdd(1, "GamN-tI", out tI);
                XPCalLst.LnLN(ys, false, tI);
                MultiF lg = new MultiF(Calc.fMC);
                lg &= (ys - MultiFD.fHalf) * (MultiF)Common.nList[tI] - ys;
                int piI = XPCalLst.GetPiPtr();
                XPCalLst.LnLN(MultiFD.fTwo * (MultiF)Common.nList[piI], false, tI);
                lg &= lg + MultiFD.fHalf * (MultiF)Common.nList[tI];

                // Adds B(i) / (i (i-1) ys^(i-1)) for i = 2, 4, ... until a term no longer counts.
                Common.GenBernI(Math.Min(n, Calc.limBern));
                MultiF i = new MultiF(1), last = new MultiF(Calc.fMC);
                MultiF ysk = new MultiF(Calc.fMC), ys2 = new MultiF(Calc.fMC);
                ysk &= ys;
                ys2 &= ys * ys;
                int k = 2;
                while (!MultiID.muAbort && !MultiID.muErr) {
                    MultiID.MuInterrupt();
                    i &= k;
                    Calc.Bern(i, tI);
                    last &= lg;
                    lg &= lg + (MultiF)Common.nList[tI] / (ysk * (k * (k - 1)));
                    if (lg == last) break;
                    ysk &= ysk * ys2;
                    k += 2;
                }
                MultiID.ADiag("Used Bernoulli number B(" + k + ")");

                // Gamma(y) = e^lg / (y (y+1) ... (y+i1-1)).
                XPCalLst.ExpN(lg, tI);
                ysk &= 1;
                ys &= y;
                for (int j = 0; j < i1 && !MultiID.muAbort && !MultiID.muErr; j++) {
                    ysk &= ysk * ys;
                    ys &= ys + 1;
                }
                MultiFD.DivF(Common.nList[tI], ysk, z);

                // Reflection: sin(pi x) = (-1)^r sin(pi (x - r)) with r the integer nearest x.
                if (inConv && !MultiID.muAbort && !MultiID.muErr) {
                    MultiF r = new MultiF(x.N + 2);
                    MultiFD.AddF(x, MultiFD.fHalf, r);
                    MultiFD.FloorF(r, r);
                    MultiFD.SubF(x, r, y);
                    XPCalLst.SinN(y * (MultiF)Common.nList[piI], tI);
                    if (r.C == 0 && (r.V[0] & 1) == 1) MultiFD.ChSF(Common.nList[tI]);
                    z &= (MultiF)Common.nList[piI] / (z * (MultiF)Common.nList[tI]);
                }
                Common.LDelete(tI);
                Calc.degMode = degM;
            }
            if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
            else Calc.SetToNFF(z, zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Real digamma: ln y - 1/(2y) - sum of B(i) / (i y^i) on y shifted up, less the shift's
        /// 1/(x+j); for x &lt; -5, psi(x) = psi(1 - x) - pi cot(pi x).
        /// </summary>
        public static void PsiN (MultiF x, int zI) {
            if (x.C >= 0 && (x.S || MultiFD.ZTestF(x))) {
                MultiID.MuWriteErr("Psi(x) error: x is an integer <= 0");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool degM = Calc.degMode;
            Calc.degMode = false;
            MultiF maxUse = new MultiF(1);
            maxUse &= -5;
            bool inConv = x < maxUse;
            MultiF y = new MultiF(Math.Max(Calc.fMC, x.N) + 1);
            if (inConv) MultiFD.SubF(MultiFD.fOne, x, y);
            else MultiFD.SetToF(x, y);

            double dMax = Calc.fMC * MultiID.muDMax;
            double f = Math.Pow(dMax, 1.5) / 13 + 1;
            if (f > Int32.MaxValue) f = Int32.MaxValue;
            int n = (int)(0.6 * dMax + 20);
            MultiF ys = new MultiF(Calc.fMC);
            ys &= (int)f - y;
            int i1 = 0;
            if (ys > MultiFD.fZero) MultiFD.Get1F(out i1, ys);
            ys &= y + i1;

            int tI;
            Common.InitNAdd(1, "PsiN-tI", out tI);
            XPCalLst.LnLN(ys, false, tI);
            MultiF ps = new MultiF(Calc.fMC), last = new MultiF(Calc.fMC);
            ps &= (MultiF)Common.nList[tI] - MultiFD.fHalf / ys;

            // Subtracts B(i) / (i ys^i) for i = 2, 4, ... until a term no longer counts.
            Common.GenBernI(Math.Min(n, Calc.limBern));
            MultiF i = new MultiF(1);
            MultiF ysk = new MultiF(Calc.fMC), ys2 = new MultiF(Calc.fMC);
            ys2 &= ys * ys;
            ysk &= ys2;
            int k = 2;
            while (!MultiID.muAbort && !MultiID.muErr) {
                MultiID.MuInterrupt();
                i &= k;
                Calc.Bern(i, tI);
                last &= ps;
                ps &= ps - (MultiF)Common.nList[tI] / (ysk * k);
                if (ps == last) break;
                ysk &= ysk * ys2;
                k += 2;
            }
            MultiID.ADiag("Used Bernoulli number B(" + k + ")");

            // Undoes the shift: psi(y) = psi(y + i1) - sum of 1/(y + j), j = 0 .. i1-1.
            ys &= y;
            for (int j = 0; j < i1 && !MultiID.muAbort && !MultiID.muErr; j++) {
                ps &= ps - MultiFD.fOne / ys;
                ys &= ys + 1;
            }

            // Reflection: tan(pi x) = tan(pi (x - r)) with r the integer nearest x.
            if (inConv && !MultiID.muAbort && !MultiID.muErr) {
                int piI = XPCalLst.GetPiPtr();
                MultiF r = new MultiF(x.N + 2);
                MultiFD.AddF(x, MultiFD.fHalf, r);
                MultiFD.FloorF(r, r);
                MultiFD.SubF(x, r, y);
                XPCalLst.TanN(y * (MultiF)Common.nList[piI], tI);
                ps &= ps - (MultiF)Common.nList[piI] / (MultiF)Common.nList[tI];
            }
            if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
            else Calc.SetToNFF(ps, zI);
            Common.LDelete(tI);
            Calc.degMode = degM;
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// x! in place: multiplied out for integers up to limFac, Gamma(x + 1) otherwise.
        /// </summary>
        public static void RFacN (int zI) {
            MultiF x = new MultiF(Common.nList[zI].N);
            MultiFD.SetToF(Common.nList[zI], x);
            if (x.C >= 0 && x.S) {
                MultiID.MuWriteErr("Fac(x) error: x is a negative integer");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF lim = new MultiF(MultiID.sdInLong);
            lim &= limFac;
            if (x.C >= 0 && x <= lim) {
                int n;
                MultiFD.Get1F(out n, x);
                MultiF z = new MultiF(Calc.fMC);
                z &= 1;
                for (int k = 2; k <= n; k++) MultiFD.RMul1F(k, z);
                Calc.SetToNFF(z, zI);
            }
            else XPCalLst.GamN(x + 1, zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Subfactorial !n in place, the number of derangements: !n = n !(n-1) + (-1)^n up to
        /// limFac, the nearest integer to n!/e beyond.
        /// </summary>
        public static void RFacSN (int zI) {
            MultiF x = new MultiF(Common.nList[zI].N);
            MultiFD.SetToF(Common.nList[zI], x);
            if (x.C < 0 || x.S) {
                MultiID.MuWriteErr("FacS(x) error: x must be an integer >= 0");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF lim = new MultiF(MultiID.sdInLong);
            lim &= limFac;
            if (x <= lim) {
                int n;
                MultiFD.Get1F(out n, x);
                MultiF z = new MultiF(Calc.fMC);
                z &= 1;
                for (int k = 1; k <= n; k++) {
                    MultiFD.RMul1F(k, z);
                    MultiFD.RAdd1F((k & 1) == 1 ? -1 : 1, z);
                }
                Calc.SetToNFF(z, zI);
            }
            else {
                int tI;
                Common.InitNAdd(1, "RFacSN-tI", out tI);
                XPCalLst.GamN(x + 1, zI);
                XPCalLst.ExpN(MultiFD.fMOne, tI);
                XPCalLst.RMulN(Common.nList[tI], zI);
                Common.LDelete(tI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// x! modulo FMB in place; x &gt;= |FMB| gives 0. Without FMB, or with FMB = 0, it is x!.
        /// </summary>
        public static void RFacMBN (int zI) {
            MultiF x = new MultiF(Common.nList[zI].N);
            MultiFD.SetToF(Common.nList[zI], x);
            if (x.C < 0 || x.S) {
                MultiID.MuWriteErr("FacMB(x) error: x must be an integer >= 0");
                Calc.ClearNF(zI);
                return;
            }
            int fI;
            if (!Common.FMBIok(zI, out fI) || MultiFD.ZTestF(Common.nList[fI])) {
                XPCalLst.RFacN(zI);
                return;
            }
            MultiF m = new MultiF(Common.nList[fI].N);
            MultiFD.SetToF(Common.nList[fI], m);
            MultiF z = new MultiF((int)(m.N + m.C) + 1);
            m.S = false;
            if (x >= m) {
                Calc.ClearNF(zI);
                return;
            }
            MultiF lim = new MultiF(MultiID.sdInInt);
            lim &= Int32.MaxValue;
            if (x > lim) {
                MultiID.MuWriteErr("FacMB(x) error: x too large");
                Calc.ClearNF(zI);
                return;
            }
            int n;
            MultiFD.Get1F(out n, x);
            MultiF kF = new MultiF(MultiID.sdInInt), p = new MultiF((int)(m.N + m.C) + 3);
            XPCalLst.Mod(MultiFD.fOne, Common.nList[fI], z);
            for (int k = 2; k <= n; k++) {
                if ((k & 1023) == 0) MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) break;
                kF &= k;
                MultiFD.MulF(z, kF, p);
                XPCalLst.Mod(p, Common.nList[fI], z);
            }
            if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
            else Calc.SetToNFF(z, zI);
        }

        /// <summary>
        /// !n modulo FMB in place, by the recurrence of RFacSN reduced at each step. Without FMB,
        /// or with FMB = 0, it is !n.
        /// </summary>
        public static void RFacMBSN (int zI) {
            MultiF x = new MultiF(Common.nList[zI].N);
            MultiFD.SetToF(Common.nList[zI], x);
            if (x.C < 0 || x.S) {
                MultiID.MuWriteErr("FacMBS(x) error: x must be an integer >= 0");
                Calc.ClearNF(zI);
                return;
            }
            int fI;
            if (!Common.FMBIok(zI, out fI) || MultiFD.ZTestF(Common.nList[fI])) {
                XPCalLst.RFacSN(zI);
                return;
            }
            MultiF m = Common.nList[fI];
            MultiF lim = new MultiF(MultiID.sdInInt);
            lim &= Int32.MaxValue;
            if (x > lim) {
                MultiID.MuWriteErr("FacMBS(x) error: x too large");
                Calc.ClearNF(zI);
                return;
            }
            int n;
            MultiFD.Get1F(out n, x);
            MultiF z = new MultiF((int)(m.N + m.C) + 1);
            MultiF kF = new MultiF(MultiID.sdInInt), p = new MultiF((int)(m.N + m.C) + 3);
            XPCalLst.Mod(MultiFD.fOne, m, z);
            for (int k = 1; k <= n; k++) {
                if ((k & 1023) == 0) MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) break;
                kF &= k;
                MultiFD.MulF(z, kF, p);
                MultiFD.RAdd1F((k & 1) == 1 ? -1 : 1, p);
                XPCalLst.Mod(p, m, z);
            }
            if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
            else Calc.SetToNFF(z, zI);
        }

        /// <summary>
        /// Multifactorial x (x-k) (x-2k) ... down to its last positive factor (k = 2: double
        /// factorial), modulo FMB when mb. x = 0 or a negative non-integer gives the empty
        /// product 1. Beyond limFac factors, without mb: k^m Gamma(x/k + 1) / Gamma(x/k - m + 1).
        /// </summary>
        public static void Fac2N (MultiF x, MultiF k, int zI, bool mb) {
            MultiF xs = new MultiF(x.N), ks = new MultiF(k.N);
            MultiFD.SetToF(x, xs);
            MultiFD.SetToF(k, ks);
            if (ks.S || MultiFD.ZTestF(ks)) {
                MultiID.MuWriteErr("Fac2(x, k) error: k must be > 0");
                Calc.ClearNF(zI);
                return;
            }
            if (xs.C >= 0 && xs.S) {
                MultiID.MuWriteErr("Fac2(x, k) error: x is a negative integer");
                Calc.ClearNF(zI);
                return;
            }
            int fI = -1;
            if (mb) {
                if (xs.C < 0 || ks.C < 0) {
                    MultiID.MuWriteErr("FacMB2(x, k) error: x and k must be integers");
                    Calc.ClearNF(zI);
                    return;
                }
                if (!Common.FMBIok(zI, out fI) || MultiFD.ZTestF(Common.nList[fI])) fI = -1;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF z = new MultiF(Calc.fMC);
            z &= 1;
            // m = ceil(x/k) factors.
            MultiF q = new MultiF(Calc.fMC), mF = new MultiF(Calc.fMC);
            q &= xs / ks;
            mF &= -q;
            MultiFD.FloorF(mF, mF);
            MultiFD.ChSF(mF);
            // x <= 0 gives m <= 0: the empty product.
            MultiF lim = new MultiF(MultiID.sdInLong), limI = new MultiF(MultiID.sdInInt);
            lim &= limFac;
            limI &= Int32.MaxValue;
            if (fI < 0 && mF > lim) {
                int tI;
                Common.InitNAdd(1, "Fac2N-tI", out tI);
                XPCalLst.PowN(ks, mF, tI);
                z &= (MultiF)Common.nList[tI];
                XPCalLst.GamN(q + 1, tI);
                z &= z * (MultiF)Common.nList[tI];
                XPCalLst.GamN(q - mF + 1, tI);
                z &= z / (MultiF)Common.nList[tI];
                Common.LDelete(tI);
            }
            else if (mF > limI) MultiID.MuWriteErr("FacMB2(x, k) error: too many factors");
            else {
                int m;
                MultiFD.Get1F(out m, mF);
                MultiF t = new MultiF(Math.Max(Calc.fMC, xs.N) + 1);
                t &= xs;
                if (fI >= 0) {
                    MultiF fM = Common.nList[fI];
                    MultiF p = new MultiF((int)(fM.N + fM.C + t.N + t.C) + 2);
                    XPCalLst.Mod(MultiFD.fOne, fM, z);
                    for (int j = 0; j < m; j++) {
                        if ((j & 1023) == 0) MultiID.MuInterrupt();
                        if (MultiID.muAbort || MultiID.muErr) break;
                        MultiFD.MulF(z, t, p);
                        XPCalLst.Mod(p, fM, z);
                        MultiFD.SubF(t, ks, t);
                    }
                }
                else {
                    for (int j = 0; j < m; j++) {
                        if (MultiID.muAbort || MultiID.muErr) break;
                        MultiFD.MulF(z, t, z);
                        MultiFD.SubF(t, ks, t);
                    }
                }
            }
            if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
            else Calc.SetToNFF(z, zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Generalised binomial C(x, y) = Gamma(x+1) / (Gamma(y+1) Gamma(x-y+1)). An integer y
        /// whose product is at most limFac + 1 factors long goes to XCCalLst.BinoN; for integers
        /// C(-n, y) = (-1)^y C(n+y-1, y) and C(n, y) = C(n, n-y).
        /// </summary>
        public static void BinoGN (MultiF x, MultiF y, int zI) {
            if (MultiFD.ZTestF(y) || x == y) {
                Calc.SetToNFF(MultiFD.fOne, zI);
                return;
            }
            if (y.C >= 0 && y.S) {
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF n = new MultiF(Math.Max(Calc.fMC, x.N) + 2), k = new MultiF(Math.Max(Calc.fMC, y.N) + 1);
            MultiFD.SetToF(x, n);
            MultiFD.SetToF(y, k);
            bool yInt = y.C >= 0, xInt = x.C >= 0, neg = false, zero = false;
            if (yInt && xInt) {
                if (x.S) {
                    n &= k - x - 1;
                    neg = y.C == 0 && (y.V[0] & 1) == 1;
                }
                zero = k > n;
                MultiF h = new MultiF(n.N + 1);
                MultiFD.Div1F(n, 2, h);
                if (k > h) k &= n - k;
            }
            MultiF lim = new MultiF(MultiID.sdInLong);
            lim &= limFac + 1;
            if (zero) Calc.ClearNF(zI);
            else if (yInt && k <= lim) {
                MultiC xc = new MultiC(x.N, 1), yc = new MultiC(y.N, 1);
                xc &= x;
                yc &= y;
                XCCalLst.BinoN(xc, yc, zI);
            }
            else if (x.C >= 0 && x.S && !yInt) {
                MultiID.MuWriteErr("BinoG(x, y) error: C(x, y) is infinite for a negative integer x");
                Calc.ClearNF(zI);
            }
            else {
                MultiF s = new MultiF(Calc.fMC);
                s &= n - k;
                // Gamma(x - y + 1) has a pole when x - y is a negative integer.
                if (s.C >= 0 && s.S) Calc.ClearNF(zI);
                else {
                    int tI;
                    Common.InitNAdd(1, "BinoGN-tI", out tI);
                    XPCalLst.GamN(n + 1, zI);
                    XPCalLst.GamN(k + 1, tI);
                    XPCalLst.RDivN(Common.nList[tI], zI);
                    XPCalLst.GamN(s + 1, tI);
                    XPCalLst.RDivN(Common.nList[tI], zI);
                    if (neg) MultiFD.ChSF(Common.nList[zI]);
                    if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
                    Common.LDelete(tI);
                }
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Beta(x, y) = Gamma(x) Gamma(y) / Gamma(x+y). With an integer argument, y say, it is
        /// 1 / (x C(x+y-1, y-1)), which is finite for x a non-positive integer when x + y &lt;= 0.
        /// </summary>
        public static void BetaCN (MultiF x, MultiF y, int zI) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF z = new MultiF(Math.Max(Calc.fMC, Math.Max(x.N, y.N)) + 2);
            MultiFD.AddF(x, y, z);
            bool xInt = x.C >= 0 && (x.S || MultiFD.ZTestF(x));
            bool yInt = y.C >= 0 && (y.S || MultiFD.ZTestF(y));
            bool zInt = z.C >= 0 && (z.S || MultiFD.ZTestF(z));
            // Gamma(x+y) alone infinite gives 0; Gamma(x) or Gamma(y) alone infinite has no value.
            if (!xInt && !yInt && zInt) Calc.ClearNF(zI);
            else if ((xInt || yInt) && !zInt || (xInt && yInt)) {
                MultiID.MuWriteErr("BetaC(x, y) error: BetaC is infinite");
                Calc.ClearNF(zI);
            }
            else if (x.C >= 0 || y.C >= 0) {
                MultiF a = x, b = y;
                if (y.C < 0 || yInt) {
                    a = y;
                    b = x;
                }
                int tI;
                Common.InitNAdd(1, "BetaCN-tI", out tI);
                XPCalLst.BinoGN(z - 1, b - 1, tI);
                z &= a * (MultiF)Common.nList[tI];
                XPCalLst.DivN(MultiFD.fOne, z, zI);
                Common.LDelete(tI);
            }
            else {
                int tI;
                Common.InitNAdd(1, "BetaCN-tI", out tI);
                XPCalLst.GamN(y, tI);
                XPCalLst.GamN(x, zI);
                XPCalLst.RMulN(Common.nList[tI], zI);
                XPCalLst.GamN(z, tI);
                XPCalLst.RDivN(Common.nList[tI], zI);
                if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
                Common.LDelete(tI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Regularised lower incomplete gamma P(a, x) = gamma(a, x) / Gamma(a), x &gt; 0.
        /// </summary>
        public static void GamPN (MultiF a, MultiF x, int zI) {
            XPCalLst.GamIN(a, x, false, true, zI);
        }

        /// <summary>
        /// Regularised upper incomplete gamma Q(a, x) = Gamma(a, x) / Gamma(a), x &gt; 0.
        /// </summary>
        public static void GamQN (MultiF a, MultiF x, int zI) {
            XPCalLst.GamIN(a, x, true, true, zI);
        }

        /// <summary>
        /// Lower incomplete gamma, the integral from 0 to x of t^(a-1) e^-t dt, x &gt; 0.
        /// </summary>
        public static void GamLN (MultiF a, MultiF x, int zI) {
            XPCalLst.GamIN(a, x, false, false, zI);
        }

        /// <summary>
        /// Upper incomplete gamma, the integral from x to infinity of t^(a-1) e^-t dt, x &gt;= 0:
        /// Gamma(a) at x = 0, E1(x) for a = 0.
        /// </summary>
        public static void GamUN (MultiF a, MultiF x, int zI) {
            if (MultiFD.ZTestF(x)) {
                if (a.C >= 0 && (a.S || MultiFD.ZTestF(a))) {
                    MultiID.MuWriteErr("Cannot take GamU(a, 0) if a is an integer <= zero");
                    Calc.ClearNF(zI);
                }
                else XPCalLst.GamN(a, zI);
            }
            else if (MultiFD.ZTestF(a)) XPCalLst.E1N(x, zI);
            else XPCalLst.GamIN(a, x, true, false, zI);
        }

        /// <summary>
        /// Incomplete gamma for x &gt; 0: the upper part or the lower one, over Gamma(a) when reg.
        /// XCCalLst.GamLS gives the lower part for x &lt; a + 1 or x below xLim, where the
        /// continued fraction XCCalLst.GamUC is slow, and GamUC the upper part otherwise; the
        /// other part is Gamma(a) less it. Guard limbs cover the digits that subtraction cancels:
        /// those of (x - a) / ln(baseM), and those of 1 / (a - r) near a pole r of Gamma(a).
        /// </summary>
        static void GamIN (MultiF a, MultiF x, bool upper, bool reg, int zI) {
            string nm = reg ? (upper ? "GamQ" : "GamP") : (upper ? "GamU" : "GamL");
            if (x.S || MultiFD.ZTestF(x)) {
                MultiID.MuWriteErr(nm + "(a, x) error: x <= 0");
                Calc.ClearNF(zI);
                return;
            }
            bool aInt = a.C >= 0 && (a.S || MultiFD.ZTestF(a));
            if (aInt && reg) {
                // Gamma(a) is infinite: P = 1, Q = 0, as XCCalLst takes them.
                if (upper) Calc.ClearNF(zI);
                else Calc.SetToNFF(MultiFD.fOne, zI);
                return;
            }
            if (aInt && !upper) {
                MultiID.MuWriteErr("Cannot take GamL(a, x) if a is an integer <= zero, except GamL(0, 0) = 0");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            double da, dx;
            MultiFD.GetDbF(out da, a);
            MultiFD.GetDbF(out dx, x);
            double xLim = Math.Max(2, Calc.fMC * MultiID.muDMax * Math.Log(10) / 8);
            bool series = !aInt && (dx < da + 1 || dx < xLim);
            // x^a e^-x needs the limbs of a ln x.
            int more = (int)Math.Max(0, Math.Max(a.C + a.N, x.C + x.N));
            if (series && upper) {
                more += 1 + (int)(Math.Max(0, dx - Math.Max(da, 0)) / Math.Log(MultiID.baseM));
                if (a < MultiFD.fHalf) {
                    MultiF d = new MultiF(a.N + 2);
                    MultiFD.AddF(a, MultiFD.fHalf, d);
                    MultiFD.FloorF(d, d);
                    MultiFD.SubF(a, d, d);
                    more += (int)Math.Max(0, 1 - d.C - d.N);
                }
            }
            XPCalLst.ExpandMore(more);
            MultiC ac = new MultiC(Calc.fMC), xc = new MultiC(Calc.fMC), zc = new MultiC(Calc.fMC);
            ac &= a;
            xc &= x;
            if (series) XCCalLst.GamLS(ac, xc, zc);
            else XCCalLst.GamUC(ac, xc, zc);
            int tI;
            Common.InitNAdd(1, "GamIN-tI", out tI);
            MultiF z = new MultiF(Calc.fMC);
            z &= zc;
            if (series == upper || reg) XPCalLst.GamN(a, tI);
            if (series == upper) z &= (MultiF)Common.nList[tI] - z;
            if (reg) z &= z / (MultiF)Common.nList[tI];
            if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
            else Calc.SetToNFF(z, zI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// erf(x) = P(1/2, x^2), with the sign of x.
        /// </summary>
        public static void ErfNF (MultiF x, int zI) {
            if (MultiFD.ZTestF(x)) {
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool neg = x.S;
            XPCalLst.GamIN(MultiFD.fHalf, x * x, false, true, zI);
            if (neg) MultiFD.ChSF(Common.nList[zI]);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// erfc(x) = Q(1/2, x^2) for x &gt; 0, 1 + P(1/2, x^2) for x &lt; 0.
        /// </summary>
        public static void ErfCNF (MultiF x, int zI) {
            if (MultiFD.ZTestF(x)) {
                Calc.SetToNFF(MultiFD.fOne, zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool neg = x.S;
            XPCalLst.GamIN(MultiFD.fHalf, x * x, !neg, true, zI);
            if (neg) XPCalLst.RAddN(MultiFD.fOne, zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Ei(x) = gamma + ln x + sum of x^k / (k k!) for 0 &lt; x &lt;= D ln 10 (D the digits
        /// of fMC), e^x / x times the sum of k! / x^k beyond; Ei(x) = -E1(-x) for x &lt; 0.
        /// </summary>
        public static void EiN (MultiF x, int zI) {
            if (MultiFD.ZTestF(x)) {
                MultiID.MuWriteErr("Ei(x) error: x = 0");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            if (x.S) {
                XPCalLst.E1N(-x, zI);
                MultiFD.ChSF(Common.nList[zI]);
            }
            else {
                double dx;
                MultiFD.GetDbF(out dx, x);
                bool asym = dx > Calc.fMC * MultiID.muDMax * Math.Log(10);
                MultiF s = new MultiF(Calc.fMC), t = new MultiF(Calc.fMC), last = new MultiF(Calc.fMC);
                t &= 1;
                if (asym) s &= 1;
                for (int k = 1; !MultiID.muAbort && !MultiID.muErr; k++) {
                    MultiID.MuInterrupt();
                    last &= s;
                    if (asym) {
                        t &= t * k / x;
                        s &= s + t;
                    }
                    else {
                        t &= t * x / k;
                        s &= s + t / k;
                    }
                    if (s == last) break;
                }
                int tI;
                Common.InitNAdd(1, "EiN-tI", out tI);
                if (asym) {
                    XPCalLst.ExpN(x, tI);
                    s &= s * (MultiF)Common.nList[tI] / x;
                }
                else {
                    XPCalLst.LnLN(x, false, tI);
                    s &= s + (MultiF)Common.nList[tI];
                    XPCalLst.PsiN(MultiFD.fOne, tI);        // -gamma
                    s &= s - (MultiF)Common.nList[tI];
                }
                if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
                else Calc.SetToNFF(s, zI);
                Common.LDelete(tI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// E1(x) = -gamma - ln x - sum of (-x)^k / (k k!) for 0 &lt; x &lt; xLim, with guard limbs
        /// for the terms' cancellation, Gamma(0, x) by XCCalLst.GamUC beyond; for x &lt; 0 the
        /// real part, -Ei(-x).
        /// </summary>
        public static void E1N (MultiF x, int zI) {
            if (MultiFD.ZTestF(x)) {
                MultiID.MuWriteErr("E1(x) error: x = 0");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            double dx;
            MultiFD.GetDbF(out dx, x);
            if (x.S) {
                XPCalLst.EiN(-x, zI);
                MultiFD.ChSF(Common.nList[zI]);
            }
            else if (dx >= Math.Max(2, Calc.fMC * MultiID.muDMax * Math.Log(10) / 8)) {
                MultiC xc = new MultiC(Calc.fMC), zc = new MultiC(Calc.fMC);
                xc &= x;
                XCCalLst.GamUC(MultiCD.cZero, xc, zc);
                Calc.SetToNFF(zc, zI);
            }
            else {
                XPCalLst.ExpandMore(1 + (int)(2 * dx / Math.Log(MultiID.baseM)));
                MultiF s = new MultiF(Calc.fMC), t = new MultiF(Calc.fMC), last = new MultiF(Calc.fMC);
                t &= 1;
                for (int k = 1; !MultiID.muAbort && !MultiID.muErr; k++) {
                    MultiID.MuInterrupt();
                    last &= s;
                    t &= -t * x / k;
                    s &= s + t / k;
                    if (s == last) break;
                }
                int tI;
                Common.InitNAdd(1, "E1N-tI", out tI);
                XPCalLst.LnLN(x, false, tI);
                s &= s + (MultiF)Common.nList[tI];
                XPCalLst.PsiN(MultiFD.fOne, tI);            // -gamma
                s &= (MultiF)Common.nList[tI] - s;
                if (MultiID.muAbort || MultiID.muErr) Calc.ClearNF(zI);
                else Calc.SetToNFF(s, zI);
                Common.LDelete(tI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Logarithmic integral li(x) = Ei(ln x) for x &gt;= 0; li(0) = 0, li(1) is infinite.
        /// </summary>
        public static void LiN (MultiF x, int zI) {
            if (x.S) {
                MultiID.MuWriteErr("Li(x) error: x < 0");
                Calc.ClearNF(zI);
                return;
            }
            if (MultiFD.ZTestF(x)) {
                Calc.ClearNF(zI);
                return;
            }
            if (x == 1) {
                MultiID.MuWriteErr("Li(x) error: x = 1");
                Calc.ClearNF(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int tI;
            Common.InitNAdd(1, "LiN-tI", out tI);
            XPCalLst.LnLN(x, false, tI);
            XPCalLst.EiN(Common.nList[tI], zI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }
    }
}
