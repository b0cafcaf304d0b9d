/*
 * Tests call XCCalLst routines on named entries of the shared list Common.nList and check the
 * written entry against decimal reference text. The helpers X, XI and V store an operand through
 * Set and return its value or index. Dec turns text into an integer mantissa and a power-of-ten
 * exponent. Near scales both numbers to one exponent and compares them in BigInteger arithmetic,
 * so rounding in the check cannot hide a wrong digit. Err asserts a reported error and then resets
 * MultiID.muErr and the output text, because Is fails on any error still pending from an earlier
 * call.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    /// <summary>
    /// The real elementary functions, called through XCCalLst on list entries as a
    /// caller would. Reference values from mpmath, compared to 30 significant digits.
    /// </summary>
    public class ElementaryTests : Calculator
    {
        /// <summary>
        /// L2p3 is acosh 2 = ln(2 + sqrt 3); it also appears as the expected imaginary part of acos
        /// 2, acos -2 and asin -2, and as asech 0.5.
        /// </summary>
        const string Pi = "3.1415926535897932384626433832795", HalfPi = "1.5707963267948966192313216916398", L2p3 = "1.316957896924816708625046347308";

        /// <summary>
        /// This reads the live list entry, so a value taken before a later Set or in-place call
        /// reflects that later write.
        /// </summary>
        static MultiN L(int i) { return Common.nList[i]; }

        /// <summary>Entry "x" set to re + im i: X gives the value, XI its index (R... forms).</summary>
        static MultiN X(string re, string im = "0") { return L(Set("x", re, im)); }
        /// <summary>
        /// The R... forms work in place on an entry index, so they get XI; every X and XI call
        /// overwrites entry "x", which is why second operands go through V under another name such
        /// as "w", "b" or "p".
        /// </summary>
        static int XI(string re, string im = "0") { return Set("x", re, im); }
        static MultiN V(string name, string re, string im = "0") { return L(Set(name, re, im)); }
        /// <summary>
        /// QuadRoot writes its roots to entries named X1 and X2, and this finds or adds them so
        /// they can be checked by index.
        /// </summary>
        static int Ix(string name) { int i; Common.LFindAdd(name, out i); return i; }

        /// <summary>m 10^e from decimal text such as "-1.25E-30".</summary>
        static BigInteger Dec(string s, out int e)
        {
            // Commas are dropped so that grouped output can still be parsed.
            s = s.Replace(",", "");
            e = 0;
            int k = s.IndexOfAny(new[] { 'E', 'e' });
            // Example: "-1.25E-30" gives e = -30 and s = "-1.25".
            if (k >= 0) { e = int.Parse(s.Substring(k + 1)); s = s.Substring(0, k); }
            int dot = s.IndexOf('.');
            // Each digit after the point lowers the exponent by one: "-1.25" has two, so e = -32
            // and s = "-125", that is -125 x 10^-32.
            if (dot >= 0) { e -= s.Length - dot - 1; s = s.Remove(dot, 1); }
            return BigInteger.Parse(s);
        }

        /// <summary>|actual - expected| &lt;= 1e-30 |scale|, scale 1 when it is zero.</summary>
        static void Near(string what, MultiF actual, string expected, string scale)
        {
            string got = Str(actual);
            int ea, ee, es;
            BigInteger a = Dec(got, out ea), x = Dec(expected, out ee), s = BigInteger.Abs(Dec(scale, out es));
            // A zero scale gives an absolute tolerance of 1e-30, since a relative tolerance on
            // zero would demand an exact match.
            if (s.IsZero) { s = 1; es = 0; }
            // e is the smallest of the three exponents, so every shift by 10^(exponent - e) below
            // is a non-negative power and exact.
            int e = Math.Min(Math.Min(ea, ee), es - 30);
            BigInteger d = BigInteger.Abs(a * BigInteger.Pow(10, ea - e) - x * BigInteger.Pow(10, ee - e));
            // The tolerance |scale| x 10^(es - 30), expressed in units of 10^e. Example: for
            // expected and scale "1.5", es = -1 and the allowed difference is 15 x 10^-31 =
            // 1.5e-30.
            Assert.True(d <= s * BigInteger.Pow(10, es - 30 - e), what + ": expected " + expected + ", got " + got);
        }

        /// <summary>Both parts of z, to 30 digits of the larger one; no error reported.</summary>
        static void Is(string what, MultiC z, string re, string im = "0")
        {
            // This check runs first, so a call that reported an error fails here with its message,
            // not on a digit mismatch.
            Assert.False(MultiID.muErr, what + ": " + MultiID.outS.Text);
            int e1, e2;
            BigInteger a = BigInteger.Abs(Dec(re, out e1)), b = BigInteger.Abs(Dec(im, out e2));
            // Digit count plus exponent places the leading digit, so this picks the part with the
            // larger magnitude, and the real part on a tie. Example:
            // "1.7320508075688772935274463415059" has 32 digits and exponent -31, giving 1, which
            // ties with "1" (1 + 0). Both parts then use that one scale, so a part much smaller
            // than the other is checked only to 30 digits of the larger.
            string sc = b.IsZero || (!a.IsZero && a.ToString().Length + e1 >= b.ToString().Length + e2) ? re : im;
            Near(what + " re", z, re, sc);
            Near(what + " im", z.I, im, sc);
        }

        static void Is(string what, int zI, string re, string im = "0") { Is(what, L(zI), re, im); }

        /// <summary>The last command reported msg; the error is cleared for the next one.</summary>
        static void Err(string msg)
        {
            // Err must directly follow the call that is meant to fail; the cleared flag and text
            // let the next Is start fresh.
            Assert.True(MultiID.muErr, "no error reported, expected " + msg);
            Assert.Contains(msg, MultiID.outS.Text);
            MultiID.muErr = false;
            MultiID.outS.Clear();
        }

        [Fact]
        public void PowersAndRoots()
        {
            int z = Set("z", "0"), b = Set("b", "2"), p = Set("p", "100");
            XCCalLst.PowN(L(b), L(p), z);
            // 2^100 is exact here, and its imaginary part must be exactly zero.
            Assert.Equal("1267650600228229401496703205376", Str(L(z)));
            Assert.True(MultiFD.ZTestF(L(z).I));
            Set("p", "0.5");
            // RPowN raises entry b to the power p in place, replacing the 2 with sqrt 2.
            XCCalLst.RPowN(L(p), b); Is("2^0.5", b, "1.4142135623730950488016887242097");
            Set("b", "-8"); Set("p", "1");
            // p becomes 1/3 in place. The principal cube root of -8 is 2 e^(i pi/3) = 1 + i sqrt
            // 3, not the real root -2.
            XCCalLst.Div1N(L(p), 3, p);
            XCCalLst.PowN(L(b), L(p), z); Is("(-8)^(1/3)", z, "1", "1.7320508075688772935274463415059");
            MultiC c = new MultiC(Calc.fMC);
            // i^i = e^(-pi/2) is real, and PowNC writes it to a free-standing MultiC.
            XCCalLst.PowNC(V("b", "0", "1"), L(b), c); Is("i^i", c, "0.20787957635076190854695561983498");
            XCCalLst.PowN(V("b", "0"), V("p", "-1"), z);
            Err("Cannot divide by zero");

            // Roots are principal: sqrt -4 is 2i and sqrt(3+4i) is 2+i, while the cube root of -27
            // gives the real -3.
            XCCalLst.SqRootN(X("-4"), z); Is("sqrt -4", z, "0", "2");
            XCCalLst.SqRootN(X("3", "4"), z); Is("sqrt(3+4i)", z, "2", "1");
            XCCalLst.CuRootN(X("-27"), z); Is("cbrt -27", z, "-3");
            XCCalLst.CuRootN(X("0", "8"), z); Is("cbrt 8i", z, "1.7320508075688772935274463415059", "1");
        }

        [Fact]
        public void PowMNReducesModuloFMB()
        {
            int z = Set("z", "0");
            // The modulus comes from entry m; PowMN then reduces every power by it.
            XCCalLst.SetFMBN(Set("m", "1000007"));
            XCCalLst.PowMN(V("b", "3"), V("p", "200"), z);
            Assert.Equal("959082", Str(L(z)));
            // (1+2i)^30 = -6890111163 + 29729597084i, each part reduced into [0, FMB).
            XCCalLst.PowMN(V("b", "1", "2"), V("p", "30"), z); Is("(1+2i)^30 mod FMB", z, "937074", "388981");
        }

        [Fact]
        public void ExpAndLn()
        {
            int z = Set("z", "0");
            XCCalLst.ExpN(X("1"), z); Is("e", z, "2.7182818284590452353602874713527");
            XCCalLst.ExpN(X("0", Pi), z); Is("e^(i pi)", z, "-1");
            // expm1 x = x + x^2/2 + ...: at 1e-30 the x^2/2 term adds 5e-61, which shows as the
            // final 5 only if no digits are lost to 1 + x.
            int x = XI("1E-30"); XCCalLst.RExpLN(x); Is("expm1 1e-30", x, "1.0000000000000000000000000000005e-30");
            // log1p x = x - x^2/2 + ...: 1e-30 - 5e-61 = 9.999...995e-31.
            x = XI("1E-30"); XCCalLst.RLnLN(x); Is("log1p 1e-30", x, "9.999999999999999999999999999995e-31");
            // The principal logarithm of -1 is i pi.
            XCCalLst.LnN(X("-1"), z); Is("ln -1", z, "0", Pi);
            XCCalLst.LnN(X("2", "3"), z); Is("ln(2+3i)", z, "1.2824746787307683680267437207827", "0.98279372324732906798571061101467");
            XCCalLst.LogN(X("1000"), z); Is("log 1000", z, "3");
            XCCalLst.LnN(X("0"), z);
            Err("Ln(x) error");
        }

        [Fact]
        public void TrigRealComplexAndDegrees()
        {
            int z = Set("z", "0");
            XCCalLst.SinN(X("1"), z); Is("sin 1", z, "0.8414709848078965066525023216303");
            XCCalLst.CosN(X("1"), z); Is("cos 1", z, "0.54030230586813971740093660744298");
            XCCalLst.TanN(X("1"), z); Is("tan 1", z, "1.5574077246549022305069748074584");
            XCCalLst.SinN(X("1", "1"), z); Is("sin(1+i)", z, "1.2984575814159772948260423658078", "0.63496391478473610825508220299151");
            XCCalLst.CosN(X("1", "1"), z); Is("cos(1+i)", z, "0.83373002513114904888388539433509", "-0.98889770576286509638212954089269");
            XCCalLst.TanN(X("1", "1"), z); Is("tan(1+i)", z, "0.27175258531951171652884372249859", "1.083923327338694543475752061212");
            XCCalLst.TanN(X("0", "2"), z); Is("tan 2i", z, "0", "0.96402758007581688394641372410092");
            int x = XI("1"); XCCalLst.RCotN(x); Is("cot 1", x, "0.64209261593433070300641998659427");
            x = XI("1"); XCCalLst.RCscN(x); Is("csc 1", x, "1.1883951057781212162615994523746");
            x = XI("1"); XCCalLst.RSecN(x); Is("sec 1", x, "1.8508157176809256179117532413987");
            x = XI("1", "1"); XCCalLst.RCotN(x); Is("cot(1+i)", x, "0.21762156185440268136513424360524", "-0.86801414289592494863584920891627");
            x = XI("1", "1"); XCCalLst.RCscN(x); Is("csc(1+i)", x, "0.62151801717042842123490780585592", "-0.3039310016284264503344856045097");
            x = XI("1", "1"); XCCalLst.RSecN(x); Is("sec(1+i)", x, "0.49833703055518678521380589177217", "0.59108384172104504805039169297434");
            // Degree mode stays on for the remaining calls of this test, which the ToDegN and
            // ToRadN checks run under.
            Calc.degMode = true;
            XCCalLst.SinN(X("30"), z); Is("sin 30 deg", z, "0.5");
            XCCalLst.CosN(X("60"), z); Is("cos 60 deg", z, "0.5");
            XCCalLst.ToDegN(X(Pi), z); Is("deg pi", z, "180");
            XCCalLst.ToRadN(X("180"), z); Is("rad 180", z, Pi);
        }

        [Fact]
        public void InverseTrig()
        {
            int z = Set("z", "0");
            XCCalLst.ASinN(X("0.5"), z); Is("asin .5", z, "0.52359877559829887307710723054658");
            XCCalLst.ACosN(X("0.5"), z); Is("acos .5", z, "1.0471975511965977461542144610932");
            XCCalLst.ATanN(X("2"), z); Is("atan 2", z, "1.1071487177940905030170654601785");
            XCCalLst.ATan2N(X("-1"), V("w", "-1"), z); Is("atan2(-1, -1)", z, "-2.3561944901923449288469825374596");
            XCCalLst.ASinN(X("1", "1"), z); Is("asin(1+i)", z, "0.66623943249251525510400489597779", "1.0612750619050356520330189162136");
            XCCalLst.ACosN(X("1", "1"), z); Is("acos(1+i)", z, "0.90455689430238136412731679566196", "-1.0612750619050356520330189162136");
            XCCalLst.ATanN(X("1", "1"), z); Is("atan(1+i)", z, "1.0172219678978513677227889615505", "0.40235947810852509365018983330655");
            int x = XI("2"); XCCalLst.RACotN(x); Is("acot 2", x, "0.46364760900080611621425623146121");
            x = XI("2"); XCCalLst.RACscN(x); Is("acsc 2", x, "0.52359877559829887307710723054658");
            x = XI("2"); XCCalLst.RASecN(x); Is("asec 2", x, "1.0471975511965977461542144610932");
            x = XI("0"); XCCalLst.RACotN(x); Is("acot 0", x, HalfPi);
        }

        [Fact]
        public void SinQuadNAnswersTheQuadrant()
        {
            int z = Set("z", "0"), qu;
            // The out parameter is checked against fixed codes: 2 for 3 and for 200 degrees, 3 for
            // -2, 1 for 2, and 0 for a complex argument.
            XCCalLst.SinQuadN(X("3"), out qu, z); Is("sin 3", z, "0.14112000805986722210074480280811");
            Assert.Equal(2, qu);
            XCCalLst.SinQuadN(X("-2"), out qu, z); Assert.Equal(3, qu);
            XCCalLst.SinQuadN(X("2"), out qu, z); Assert.Equal(1, qu);
            Calc.degMode = true;
            XCCalLst.SinQuadN(X("200"), out qu, z); Is("sin 200 deg", z, "-0.34202014332566873304409961468226");
            Assert.Equal(2, qu);
            Calc.degMode = false;
            XCCalLst.SinQuadN(X("3", "1"), out qu, z); Assert.Equal(0, qu);
        }

        [Fact]
        public void Hyperbolic()
        {
            int z = Set("z", "0");
            XCCalLst.SinHN(X("1"), z); Is("sinh 1", z, "1.1752011936438014568823818505956");
            XCCalLst.CosHN(X("1"), z); Is("cosh 1", z, "1.5430806348152437784779056207571");
            XCCalLst.TanHN(X("1"), z); Is("tanh 1", z, "0.76159415595576488811945828260479");
            XCCalLst.SinHN(X("1", "1"), z); Is("sinh(1+i)", z, "0.63496391478473610825508220299151", "1.2984575814159772948260423658078");
            XCCalLst.CosHN(X("1", "1"), z); Is("cosh(1+i)", z, "0.83373002513114904888388539433509", "0.98889770576286509638212954089269");
            XCCalLst.TanHN(X("1", "1"), z); Is("tanh(1+i)", z, "1.083923327338694543475752061212", "0.27175258531951171652884372249859");
            // sinh(iy) = i sin y, cosh(iy) = cos y and tanh(iy) = i tan y, so these match sin 2,
            // cos 2 and tan 2 from the trigonometric tests.
            XCCalLst.SinHN(X("0", "2"), z); Is("sinh 2i", z, "0", "0.90929742682568169539601986591174");
            XCCalLst.CosHN(X("0", "2"), z); Is("cosh 2i", z, "-0.41614683654714238699756822950076");
            XCCalLst.TanHN(X("0", "2"), z); Is("tanh 2i", z, "0", "-2.1850398632615189916433061023137");
            int x = XI("1"); XCCalLst.RCotHN(x); Is("coth 1", x, "1.3130352854993313036361612469308");
            x = XI("1"); XCCalLst.RCscHN(x); Is("csch 1", x, "0.85091812823932154513384276328718");
            x = XI("1"); XCCalLst.RSecHN(x); Is("sech 1", x, "0.64805427366388539957497735322615");
        }

        [Fact]
        public void InverseHyperbolic()
        {
            int z = Set("z", "0");
            XCCalLst.ASinHN(X("1"), z); Is("asinh 1", z, "0.88137358701954302523260932497979");
            XCCalLst.ACosHN(X("2"), z); Is("acosh 2", z, L2p3);
            XCCalLst.ATanHN(X("0.5"), z); Is("atanh .5", z, "0.54930614433405484569762261846126");
            XCCalLst.ASinHN(X("1", "1"), z); Is("asinh(1+i)", z, "1.0612750619050356520330189162136", "0.66623943249251525510400489597779");
            XCCalLst.ACosHN(X("1", "1"), z); Is("acosh(1+i)", z, "1.0612750619050356520330189162136", "0.90455689430238136412731679566196");
            XCCalLst.ATanHN(X("1", "1"), z); Is("atanh(1+i)", z, "0.40235947810852509365018983330655", "1.0172219678978513677227889615505");
            // atanh has poles at both +1 and -1, and each must be reported, not returned as a
            // value.
            XCCalLst.ATanHN(X("1"), z);
            Err("ATanH(x) error: x = +/-1");
            XCCalLst.ATanHN(X("-1"), z);
            Err("ATanH(x) error: x = +/-1");
            int x = XI("2"); XCCalLst.RACotHN(x); Is("acoth 2", x, "0.54930614433405484569762261846126");
            x = XI("2"); XCCalLst.RACscHN(x); Is("acsch 2", x, "0.48121182505960344749775891342437");
            x = XI("0.5"); XCCalLst.RASecHN(x); Is("asech .5", x, L2p3);
        }

        [Fact]
        public void MeanCNIsTheAGM()
        {
            int z = Set("z", "0"), s2 = Set("s2", "2");
            XCCalLst.RSqRtN(s2);
            XCCalLst.MeanCN(X("1"), L(s2), z); Is("agm(1, sqrt 2)", z, "1.1981402347355922074399224922803");
            XCCalLst.MeanCN(X("1"), V("w", "0", "1"), z); Is("agm(1, i)", z, "0.59907011736779610371996124614016", "0.59907011736779610371996124614016");
            XCCalLst.MeanCN(X("0"), L(s2), z);
            Assert.True(MultiCD.ZTestC(L(z)), "agm(0, sqrt 2)");
            // z is first filled with 5+5i, so a zero result proves MeanCN wrote z rather than
            // leaving it as it was.
            Set("z", "5", "5");
            XCCalLst.MeanCN(V("w", "2", "1"), X("0"), z);
            Assert.True(MultiCD.ZTestC(L(z)), "agm(2+i, 0)");
        }

        [Fact]
        public void QuadRootWritesX1AndX2()
        {
            int z = Set("z", "0"), a = Set("a", "1"), b = Set("b", "-3"), c = Set("c", "2");
            // The roots of x^2 - 3x + 2 go to X1 = 2 and X2 = 1, and zI receives X2 in each
            // quadratic case here.
            XCCalLst.QuadRoot(L(a), L(b), L(c), z);
            Is("X1", Ix("X1"), "2"); Is("X2", Ix("X2"), "1"); Is("zI", z, "1");
            Set("b", "0"); Set("c", "1");
            XCCalLst.QuadRoot(L(a), L(b), L(c), z);
            Is("x^2+1 X1", Ix("X1"), "0", "1"); Is("x^2+1 X2", Ix("X2"), "0", "-1"); Is("x^2+1 zI", z, "0", "-1");
            // x (x - (1 - i)) = 0: sqrt(D) takes the sign that adds to b without cancelling.
            Set("b", "-1", "1"); Set("c", "0");
            XCCalLst.QuadRoot(L(a), L(b), L(c), z);
            Is("x^2 + (-1+i) x, X1", Ix("X1"), "1", "-1"); Is("x^2 + (-1+i) x, X2", Ix("X2"), "0");
            // With a = 0 the equation is linear, 2x - 3 = 0, so X1 and X2 both hold -c/b = 1.5.
            Set("a", "0"); Set("b", "2"); Set("c", "-3");
            XCCalLst.QuadRoot(L(a), L(b), L(c), z);
            Is("2x - 3, X1", Ix("X1"), "1.5"); Is("2x - 3, X2", Ix("X2"), "1.5");
            // ix + 1 = 0 gives x = -1/i = i in both entries.
            Set("b", "0", "1"); Set("c", "1");
            XCCalLst.QuadRoot(L(a), L(b), L(c), z);
            Is("ix + 1, X1", Ix("X1"), "0", "1"); Is("ix + 1, X2", Ix("X2"), "0", "1");
            // With a = b = 0 and c = 1 there is no x at all.
            Set("b", "0");
            XCCalLst.QuadRoot(L(a), L(b), L(c), z);
            Err("QuadR: No solutions");
        }

        [Fact]
        public void FibN()
        {
            int z = Set("z", "0");
            XCCalLst.FibN(X("100"), z); Assert.Equal("354224848179261915075", Str(L(z)));
            // Negative indices follow F(-n) = (-1)^(n+1) F(n): F(-5) = 5 and F(-6) = -8.
            XCCalLst.FibN(X("-5"), z); Assert.Equal("5", Str(L(z)));
            XCCalLst.FibN(X("-6"), z); Assert.Equal("-8", Str(L(z)));
            // Non-integer and complex arguments go through a continuous extension of the sequence.
            XCCalLst.FibN(X("0.5"), z); Is("fib .5", z, "0.56886448100578310727830792668468");
            XCCalLst.FibN(X("1", "1"), z); Is("fib(1+i)", z, "3.4815110904183531899683708119485", "-1.1480300980574514966154912639343");
        }

        /// <summary>
        /// Fb captures WriteFB output either from the screen buffer, with file false, or from a
        /// temporary file. Carriage returns and the trailing newline are removed from file text so
        /// that it compares the same way on every platform.
        /// </summary>
        static string Fb(int i, bool file)
        {
            int tot = 0;
            if (!file)
            {
                MultiID.outS.Clear();
                XCCalLst.WriteFB(MultiID.outS, null, L(i), ref tot, 0);
                string s = MultiID.outS.Text;
                MultiID.outS.Clear();
                return s;
            }
            string p = Path.GetTempFileName();
            try
            {
                // The using block closes the writer before the file is read back.
                using (StreamWriter f = new StreamWriter(p)) XCCalLst.WriteFB(null, f, L(i), ref tot, 0);
                return File.ReadAllText(p).Replace("\r", "").TrimEnd('\n');
            }
            finally { File.Delete(p); }
        }

        [Fact]
        public void WriteFBRoundsTheLastDigitShown()
        {
            MultiID.mMax = 8;   // values longer than the 48 digits a file shows at fMC = 6
            int lg = Set("lg", "6." + new string('6', 60) + "E+44"), ng = Set("ng", "-7." + new string('7', 55) + "E+50");
            int sm = Set("sm", "1." + string.Concat(Enumerable.Repeat("428571", 10)) + "E-31");
            // Output length is set back to 6 words after the long entries are stored, so each
            // value carries digits past the last one shown.
            MultiID.mMax = 6;
            int save = MultiFD.fRound;
            try
            {
                // fRound 1 rounds the last shown digit and 0 cuts it off. For example, 6.666...
                // shows a final 7 under rounding and a 6 without it.
                for (int r = 1; r >= 0; r--)
                {
                    MultiFD.fRound = r;
                    MultiID.baseO = 10;
                    // At fMC = 6 the screen shows 40 decimal digits and a file shows 48, as the
                    // suffixes state.
                    Assert.StartsWith("6." + new string('6', 38) + (r == 1 ? "7" : "6") + "E+44 (40 Digits Base 10)", Fb(lg, false));
                    Assert.StartsWith("1.42857142857142857142857142857142857142" + (r == 1 ? "9" : "8") + "E-31 (40 Digits Base 10)", Fb(sm, false));
                    Assert.StartsWith("-7." + new string('7', 38) + (r == 1 ? "8" : "7") + "E+50 (40 Digits Base 10)", Fb(ng, false));
                    Assert.Equal(" m.n E+44, m.n =\n6.\n" + new string('6', 46) + (r == 1 ? "7" : "6") + "\nE+44 (48 Digits Base 10)", Fb(lg, true));
                    MultiID.baseO = 16;
                    // In base 16 the exponent follows a backtick. The expected text for sm is the
                    // same under both fRound settings.
                    Assert.StartsWith("1.DE4F54059D0D341FA45C0076C6AAAAA" + (r == 1 ? "B" : "A") + "`+37 (33 Digits Base 16)", Fb(lg, false));
                    Assert.StartsWith("2.E5C1B6B3F73B5C509786EB50BCCDC285`-26 (33 Digits Base 16)", Fb(sm, false));
                    Assert.Equal(" m.n `+42, m.n =\n-2.\n142D59C75C39C8206749EF9C271109C71C71C7" + (r == 1 ? "2" : "1") + "\n`+42 (40 Digits Base 16)", Fb(ng, true));
                }
            }
            finally { MultiFD.fRound = save; MultiID.baseO = 10; }
        }

        [Fact]
        public void LargeArgumentsAreReducedExactly()
        {
            int z = Set("z", "0");
            // Reducing 1e30 modulo 2 pi takes pi to about 30 digits past the 31 integer digits of
            // the argument, or the sine has no correct digit.
            XCCalLst.SinN(X("1E+10"), z); Is("sin 1e10", z, "-0.48750602508751069152779429434811");
            XCCalLst.TanN(X("-1E+10"), z); Is("tan -1e10", z, "0.55834963781124184656189340731864");
            XCCalLst.SinN(X("1E+30"), z); Is("sin 1e30", z, "-0.090116901912138058030386428952987");
            XCCalLst.CosN(X("1E+10", "1"), z); Is("cos(1e10+i)", z, "1.3472939816298490756759454216541", "0.57291766259138758327399722659087");
            Calc.degMode = true;
            // In degrees, 1e10 = 27777777 x 360 + 280, and sin 280 degrees = -sin 80 degrees =
            // -0.98480775...
            XCCalLst.SinN(X("1E+10"), z); Is("sin 1e10 deg", z, "-0.98480775301220805936674302458952");
        }

        [Fact]
        public void ExpOfLargeAndNegativeArguments()
        {
            int z = Set("z", "0");
            // e^1000 is about 1.97e434 and e^-12345.678 about 2.19e-5362, both well past the range
            // of a double.
            XCCalLst.ExpN(X("1000"), z); Is("e^1000", z, "1.9700711140170469938888793522433e+434");
            XCCalLst.ExpN(X("-12345.678"), z); Is("e^-12345.678", z, "2.1886143661723983194640205650451e-5362");
            // The result is -1 + e^-100, with e^-100 about 3.72e-44. The reference carries that
            // tail, but Is checks only 30 digits of it.
            int x = XI("-100"); XCCalLst.RExpLN(x); Is("expm1 -100", x, "-0.99999999999999999999999999999999999999999996279924023979164");
            XCCalLst.SinHN(X("-30"), z); Is("sinh -30", z, "-5343237290762.2310734952342785826");
            XCCalLst.TanHN(X("-30"), z); Is("tanh -30", z, "-0.99999999999999999999999998248698");
            // An argument of 1e21 is refused with a message rather than computed.
            XCCalLst.ExpN(X("1E+21"), z);
            Err("ExpN: number too large");
        }

        [Fact]
        public void LnOfLargeAndSmallNumbers()
        {
            int z = Set("z", "0");
            XCCalLst.LnN(X("1E-30"), z); Is("ln 1e-30", z, "-69.077552789821370520539743640531");
            XCCalLst.LnN(X("1E+1000"), z); Is("ln 1e1000", z, "2302.5850929940456840179914546844");
            XCCalLst.LnN(X("123456789012345678901234567890"), z); Is("ln 1.2e29", z, "66.985688719142977397576753896334");
            int x = XI("1E+30"); XCCalLst.RLnLN(x); Is("log1p 1e30", x, "69.077552789821370520539743640532");
        }

        [Fact]
        public void QuadrantSignsAndExactZeros()
        {
            int z = Set("z", "0");
            // Each row holds x, sin x, cos x and tan x. The arguments 2, 4 and 5.5 radians lie in
            // the second, third and fourth quadrants, and -2 checks that sine and tangent are odd.
            string[,] v = {
                { "2", "0.90929742682568169539601986591174", "-0.41614683654714238699756822950076", "-2.1850398632615189916433061023137" },
                { "4", "-0.75680249530792825137263909451183", "-0.65364362086361191463916818309775", "1.1578212823495775831373424182673" },
                { "5.5", "-0.70554032557039190623191917552207", "0.70866977429126000002742118132584", "-0.99558405221388501770191617407029" },
                { "-2", "-0.90929742682568169539601986591174", "-0.41614683654714238699756822950076", "2.1850398632615189916433061023137" } };
            for (int i = 0; i < v.GetLength(0); i++)
            {
                XCCalLst.SinN(X(v[i, 0]), z); Is("sin " + v[i, 0], z, v[i, 1]);
                XCCalLst.CosN(X(v[i, 0]), z); Is("cos " + v[i, 0], z, v[i, 2]);
                XCCalLst.TanN(X(v[i, 0]), z); Is("tan " + v[i, 0], z, v[i, 3]);
            }
            XCCalLst.RCotN(XI("0"));
            Err("Cot(x) error");
            Calc.degMode = true;
            // In degrees these are exact zeros, not tiny residues, and tan 90 degrees is reported
            // as an error.
            XCCalLst.SinN(X("180"), z); Assert.True(MultiCD.ZTestC(L(z)), "sin 180 deg");
            XCCalLst.CosN(X("-90"), z); Assert.True(MultiCD.ZTestC(L(z)), "cos -90 deg");
            XCCalLst.SinN(X("-270"), z); Is("sin -270 deg", z, "1");
            XCCalLst.TanN(X("90"), z);
            Err("Tan(x) error");
        }

        [Fact]
        public void InverseTrigAtTheEndsAndOnTheAxes()
        {
            int z = Set("z", "0");
            XCCalLst.ASinN(X("1"), z); Is("asin 1", z, HalfPi);
            XCCalLst.ASinN(X("-1"), z); Is("asin -1", z, "-" + HalfPi);
            XCCalLst.ACosN(X("1"), z); Assert.True(MultiCD.ZTestC(L(z)), "acos 1");
            XCCalLst.ACosN(X("-1"), z); Is("acos -1", z, Pi);
            // acos(1 - eps) is about sqrt(2 eps), so with eps = 1e-30 the answer is sqrt 2 x
            // 1e-15. Computing it via 1 - x^2 would lose all 30 digits to cancellation.
            XCCalLst.ACosN(X("0.999999999999999999999999999999"), z); Is("acos(1 - 1e-30)", z, "1.4142135623730950488016887242098e-15");
            // ATan2N takes y first and then x: (0, -1) gives pi, (-1, 0) gives -pi/2, and (0, 0)
            // gives 0 rather than an error.
            XCCalLst.ATan2N(X("0"), V("w", "-1"), z); Is("atan2(0, -1)", z, Pi);
            XCCalLst.ATan2N(X("-1"), V("w", "0"), z); Is("atan2(-1, 0)", z, "-" + HalfPi);
            XCCalLst.ATan2N(X("0"), V("w", "0"), z); Assert.True(MultiCD.ZTestC(L(z)), "atan2(0, 0)");
        }

        [Fact]
        public void DegreeModeForTheInverseFunctions()
        {
            int z = Set("z", "0");
            Calc.degMode = true;
            XCCalLst.ASinN(X("0.5"), z); Is("asin .5", z, "30");
            XCCalLst.ACosN(X("-1"), z); Is("acos -1", z, "180");
            XCCalLst.ATanN(X("1"), z); Is("atan 1", z, "45");
            XCCalLst.ATan2N(X("-1"), V("w", "-1"), z); Is("atan2(-1, -1)", z, "-135");
            int x = XI("0"); XCCalLst.RACotN(x); Is("acot 0", x, "90");
        }

        [Fact]
        public void RealArgumentsThatGoComplexAndImaginaryOnes()
        {
            int z = Set("z", "0");
            // For real x below 1, acosh x is i acos x, so acosh 0.5 = i pi/3. Likewise log1p -3 =
            // ln(-2) = ln 2 + i pi.
            XCCalLst.ACosHN(X("0.5"), z); Is("acosh .5", z, "0", "1.0471975511965977461542144610932");
            XCCalLst.ACosHN(X("-2"), z); Is("acosh -2", z, L2p3, Pi);
            XCCalLst.ACosN(X("2"), z); Is("acos 2", z, "0", "-" + L2p3);
            XCCalLst.ATanHN(X("-2"), z); Is("atanh -2", z, "-0.54930614433405484569762261846126", HalfPi);
            int x = XI("2"); XCCalLst.RASecHN(x); Is("asech 2", x, "0", "1.0471975511965977461542144610932");
            x = XI("-3"); XCCalLst.RLnLN(x); Is("log1p -3", x, "0.69314718055994530941723212145818", Pi);
            XCCalLst.ASinN(X("0", "2"), z); Is("asin 2i", z, "0", "1.4436354751788103424932767402731");
            XCCalLst.ACosN(X("0", "2"), z); Is("acos 2i", z, HalfPi, "-1.4436354751788103424932767402731");
            XCCalLst.ATanN(X("0", "2"), z); Is("atan 2i", z, HalfPi, "0.54930614433405484569762261846126");
        }

        /// <summary>
        /// asin and acos of a real beyond +-1 lie on a branch cut; on the side taken, asin is odd
        /// (its imaginary part has the sign of x) and asin x + acos x = pi/2.
        /// </summary>
        [Fact]
        public void ASinAndACosBeyondOneTakeOneSideOfTheCut()
        {
            int z = Set("z", "0"), w = Set("w", "0");
            // RAddN adds z into entry w in place, so w holds asin 2 + acos 2 afterwards.
            XCCalLst.ASinN(X("2"), z); XCCalLst.ACosN(X("2"), w); XCCalLst.RAddN(L(z), w);
            Is("asin 2 + acos 2", w, HalfPi);
            XCCalLst.ASinN(X("-2"), z); Is("asin -2", z, "-" + HalfPi, "-" + L2p3);
            XCCalLst.ACosN(X("-2"), z); Is("acos -2", z, Pi, L2p3);
            // The in-place form must give the same side of the cut as ACosN.
            z = XI("-2");
            XCCalLst.RACosN(z); Is("racos -2", z, Pi, L2p3);
        }

        [Fact]
        public void PowerPaths()
        {
            int z = Set("z", "0");
            XCCalLst.PowN(X("-2"), V("p", "3"), z); Assert.Equal("-8", Str(L(z)));
            XCCalLst.PowN(X("2"), V("p", "-10"), z); Assert.Equal("0.0009765625", Str(L(z)));
            // 0^0 is 1, while 0 to a positive non-integer power is 0.
            XCCalLst.PowN(X("0"), V("p", "0"), z); Assert.Equal("1", Str(L(z)));
            XCCalLst.PowN(X("0"), V("p", "2.5"), z); Assert.True(MultiCD.ZTestC(L(z)), "0^2.5");
            // (1 + 1e-16)^1e16 = e^(1 - 5e-17 + ...) = e (1 - 5e-17), about
            // 2.71828182845904509944. This differs from e in the 17th digit, so the base must keep
            // all its digits.
            XCCalLst.PowN(X("1.0000000000000001"), V("p", "1E+16"), z); Is("(1+1e-16)^1e16", z, "2.7182818284590450994461960484004");
            // An odd integer exponent keeps the minus sign, and the extra factor of about (1 +
            // 1e-16) lifts the magnitude to roughly e (1 + 5e-17).
            XCCalLst.PowN(X("-1.0000000000000001"), V("p", "10000000000000001"), z); Is("(-1-1e-16)^(1e16+1)", z, "-2.7182818284590453712743788943049");
        }

        /// <summary>
        /// Each is x (1 + O(x^2)) at x = -1e-20, that is -1e-20 to 40 digits.
        /// </summary>
        [Fact]
        public void TinyArgumentsKeepTheirDigits()
        {
            int z = Set("z", "0");
            var f = new Action<MultiC, int>[] { XCCalLst.SinHN, XCCalLst.TanHN, XCCalLst.ASinHN, XCCalLst.ATanHN, XCCalLst.SinN, XCCalLst.TanN, XCCalLst.ATanN, XCCalLst.ASinN };
            foreach (var g in f)
            {
                // The method name labels each failure, because all eight share one loop.
                g(X("-1E-20"), z); Is(g.Method.Name + "(-1e-20)", z, "-1E-20");
            }
        }
    }
}
