/*
 * Checks the XCCalLst list functions against the decimal text they leave in named entries of
 * Common.nList. The constructor stores a = 7.25 - 3i, b = -2.5 + 0.5i and z = 1 + 2i through the
 * base class Set. Each test passes entries L(i) as operands and the index of a target, then reads
 * the target back with V. In the R-prefixed forms that take an operand, the target is the left
 * operand. F-suffixed forms use only the real part of the second operand, and casting an entry to
 * MultiF limits the work to real parts. Remainders go to the entry named Re.
 */
using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    /// <summary>
    /// The list functions of XCCalLst on named entries, as a caller uses them.
    /// </summary>
    public class ListTests : Calculator
    {
        /// <summary>
        /// Entry i, read at call time, so it reflects any later Set on the same name.
        /// </summary>
        static MultiN L(int i) { return Common.nList[i]; }

        /// <summary>
        /// Writes entry i in full fixed-point form to the output box and returns that text. The box
        /// is cleared before, so earlier messages stay out of the result, and after, so a later
        /// check of MultiID.outS.Text sees only new output.
        /// </summary>
        static string V(int i)
        {
            int t = 0;
            MultiID.outS.Clear();
            MultiCD.WriteFixedL(MultiID.outS, null, Common.nList[i], ref t, 0);
            string s = MultiID.outS.Text;
            MultiID.outS.Clear();
            return s;
        }

        /// <summary>
        /// Indexes of a, b and z. xUnit builds a new instance for each test, so every test starts
        /// from the values the constructor stores.
        /// </summary>
        int a, b, z;

        public ListTests()
        {
            a = Set("a", "7.25", "-3");
            b = Set("b", "-2.5", "0.5");
            z = Set("z", "1", "2");
        }

        [Fact]
        public void AddSubMul()
        {
            XCCalLst.AddN(L(a), L(b), z);
            Assert.Equal("4.75 - 2.5 * i", V(z));
            XCCalLst.SubN(L(a), L(b), z);
            Assert.Equal("9.75 - 3.5 * i", V(z));
            // z becomes z - a: 9.75 - 3.5i minus 7.25 - 3i.
            XCCalLst.RSubN(L(a), z);
            Assert.Equal("2.5 - 0.5 * i", V(z));
            // z + b is zero, which prints as 0 with no imaginary term.
            XCCalLst.RAddN(L(b), z);
            Assert.Equal("0", V(z));
            // Only the real parts count, 7.25 - (-2.5) = 9.75, and the result has no imaginary
            // part.
            XCCalLst.SubN((MultiF)L(a), (MultiF)L(b), z);
            Assert.Equal("9.75", V(z));
            Set("z", "1", "2");
            // The real form also drops z's imaginary 2: 1 + 7.25 = 8.25.
            XCCalLst.RAddN((MultiF)L(a), z);
            Assert.Equal("8.25", V(z));
            XCCalLst.RSubN((MultiF)L(b), z);
            Assert.Equal("10.75", V(z));
            // The integer is added to the real part only: 7.25 - 10 = -2.75.
            XCCalLst.Add1N(L(a), -10, z);
            Assert.Equal("-2.75 - 3 * i", V(z));
            // (7.25 - 3i)(-2.5 + 0.5i) = -18.125 + 1.5 + (3.625 + 7.5)i.
            XCCalLst.MulN(L(a), L(b), z);
            Assert.Equal("-16.625 + 11.125 * i", V(z));
            XCCalLst.MulN((MultiF)L(a), (MultiF)L(b), z);
            Assert.Equal("-18.125", V(z));
            // a times re(b) only: 7.25 * -2.5 and -3 * -2.5.
            XCCalLst.MulNF(L(a), L(b), z);
            Assert.Equal("-18.125 + 7.5 * i", V(z));
            Set("z", "1", "2");
            // (1 + 2i)(7.25 - 3i) = 7.25 + 6 + (14.5 - 3)i.
            XCCalLst.RMulN(L(a), z);
            Assert.Equal("13.25 + 11.5 * i", V(z));
            XCCalLst.RMulNF(L(b), z);
            Assert.Equal("-33.125 - 28.75 * i", V(z));
            // z = 4a = 29 - 12i, then RMul1N scales z itself by -3.
            XCCalLst.Mul1N(L(a), 4, z);
            XCCalLst.RMul1N(-3, z);
            Assert.Equal("-87 + 36 * i", V(z));
            // Target used as both operands: (-87 + 36i)^2 = 7569 - 1296 - 6264i.
            XCCalLst.MulN(L(z), L(z), z);
            Assert.Equal("6273 - 6264 * i", V(z));
        }

        [Fact]
        public void Divide()
        {
            // Each part keeps six limbs of eight digits. The real part spends one limb on its
            // integer 3 and shows 40 fraction digits, while the imaginary part shows 48.
            XCCalLst.DivN(L(a), L(b), z);
            Assert.Equal("-3.0192307692307692307692307692307692307692 + 0.596153846153846153846153846153846153846153846154 * i", V(z));
            Set("z", "1", "2");
            // z / b = (1 + 2i)(-2.5 - 0.5i) / 6.5 = (-1.5 - 5.5i) / 6.5.
            XCCalLst.RDivN(L(b), z);
            Assert.Equal("-0.230769230769230769230769230769230769230769230769 - 0.846153846153846153846153846153846153846153846154 * i", V(z));
            // Divides by re(b) = -2.5 only, so the quotient is exact.
            XCCalLst.DivNF(L(a), L(b), z);
            Assert.Equal("-2.9 + 1.2 * i", V(z));
            XCCalLst.RDivNF(L(b), z);
            Assert.Equal("1.16 - 0.48 * i", V(z));
            XCCalLst.Div1N(L(a), -4, z);
            Assert.Equal("-1.8125 + 0.75 * i", V(z));
            XCCalLst.RDiv1N(3, z);
            Assert.Equal("-0.604166666666666666666666666666666666666666666667 + 0.25 * i", V(z));
            // Dividing by the shared zero sets the error flag, leaves z zero and writes the
            // message to the box.
            XCCalLst.DivN(L(a), MultiCD.cZero, z);
            Assert.True(MultiID.muErr && MultiCD.ZTestN(z));
            Assert.Contains("Cannot divide by zero", MultiID.outS.Text);
        }

        [Fact]
        public void DivRemAndDivInt()
        {
            int u = Set("u", "17"), d = Set("d", "-5");
            // 17 = -4 * -5 + (-3): the quotient is truncated toward zero and the remainder, in Re,
            // takes the dividend's sign.
            XCCalLst.DivRemN(L(u), L(d), z);
            Assert.Equal("-4 -3", V(z) + " " + V(Find("Re")));
            // Truncation toward zero for either sign: 17 / -5 and -17 / 5 both give -4.
            XCCalLst.DivIntN(L(u), L(d), z);
            Assert.Equal("-4", V(z));
            Set("u", "-17"); Set("d", "5");
            XCCalLst.DivIntN(L(u), L(d), z);
            Assert.Equal("-4", V(z));
            Set("u", "27", "-13"); Set("d", "-4", "5");
            // (-5 - 3i)(-4 + 5i) = 35 - 13i, leaving 27 - 13i - (35 - 13i) = -8.
            XCCalLst.DivRemN(L(u), L(d), z);
            Assert.Equal("-5 - 3 * i -8", V(z) + " " + V(Find("Re")));
            int re = Set("Re", "4");
            // Re as the target clashes with the remainder's place, so an error is reported and Re
            // keeps 4.
            XCCalLst.DivRemN(L(u), L(d), re);
            Assert.True(MultiID.muErr);
            Assert.Contains("Cannot set same location", MultiID.outS.Text);
            Assert.Equal("4", V(re));
        }

        /// <summary>
        /// Index of the named entry as Common.LFindAdd gives it, used to read Re.
        /// </summary>
        static int Find(string name)
        {
            int i;
            Common.LFindAdd(name, out i);
            return i;
        }

        [Fact]
        public void ModRealAndGaussian()
        {
            int u = Set("u", "-17"), d = Set("d", "5");
            // The result takes the divisor's sign: -17 = -4 * 5 + 3.
            XCCalLst.ModN(L(u), L(d), z);
            Assert.Equal("3", V(z));
            Set("u", "-17.5"); Set("d", "-5");
            // -17.5 = 3 * -5 + (-2.5).
            XCCalLst.ModN(L(u), L(d), z);
            Assert.Equal("-2.5", V(z));
            Set("u", "7", "5"); Set("d", "2", "3");
            // (7 + 5i) / (2 + 3i) is about 2.23 - 0.85i, which rounds to 2 - i, and 7 + 5i - (2 -
            // i)(2 + 3i) = i.
            XCCalLst.ModN(L(u), L(d), z);
            Assert.Equal("1 * i", V(z));
            Set("u", "27", "-13"); Set("d", "-4", "5");
            XCCalLst.ModN(L(u), L(d), z);
            Assert.Equal("-8", V(z));
        }

        [Fact]
        public void MaxMinAndLogic()
        {
            // The real parts decide first: 7.25 against -2.5.
            XCCalLst.MaxN(L(a), L(b), z);
            Assert.Equal("7.25 - 3 * i", V(z));
            XCCalLst.MinN(L(a), L(b), z);
            Assert.Equal("-2.5 + 0.5 * i", V(z));
            int u = Set("u", "3", "1"), d = Set("d", "3", "2"), zero = Set("zero", "0");
            // The real parts are equal, so the imaginary parts 2 and 1 decide.
            XCCalLst.MaxN(L(u), L(d), z);
            Assert.Equal("3 + 2 * i", V(z));
            XCCalLst.MinN(L(u), L(d), z);
            Assert.Equal("3 + 1 * i", V(z));
            // Results are 1 or 0, with any nonzero value counting as true.
            XCCalLst.AndN(L(a), L(b), z);
            Assert.Equal("1", V(z));
            XCCalLst.AndN(L(a), L(zero), z);
            Assert.Equal("0", V(z));
            XCCalLst.OrN(L(zero), L(b), z);
            Assert.Equal("1", V(z));
            XCCalLst.OrN(L(zero), L(zero), z);
            Assert.Equal("0", V(z));
            XCCalLst.NotN(L(z), z);
            Assert.Equal("1", V(z));
            Set("u", "0", "-3");
            // 0 - 3i is nonzero through its imaginary part alone.
            XCCalLst.NotN(L(u), z);
            Assert.Equal("0", V(z));
        }

        [Fact]
        public void SignConjAbsMagInv()
        {
            // a / |a|, with |a|^2 = 52.5625 + 9 = 61.5625.
            XCCalLst.SignN(L(a), z);
            Assert.Equal("0.924016832421890879253816529456980273524526416026 - 0.382351792726299674173993046671853906286010930769 * i", V(z));
            XCCalLst.SignN(L(Set("u", "-3")), z);
            Assert.Equal("-1", V(z));
            XCCalLst.ConjN(L(a), z);
            Assert.Equal("7.25 + 3 * i", V(z));
            XCCalLst.AbsN(L(a), z);
            Assert.Equal("7.8461774132376078971121489785786687019108", V(z));
            // sqrt(|a|^2 + |b|^2) = sqrt(61.5625 + 6.5) = sqrt(68.0625) = 8.25.
            XCCalLst.MagN(L(a), L(b), z);
            Assert.Equal("8.25", V(z));
            XCCalLst.InvN(L(a), z);
            Assert.Equal("0.117766497461928934010152284263959390862944162437 + 0.048730964467005076142131979695431472081218274112 * i", V(z));
        }

        [Fact]
        public void SqRtRem()
        {
            Set("z", "123456789012345678901234567890");
            // Integer square root into z itself, with the remainder, old value minus root squared,
            // in Re.
            XCCalLst.RSqRtRemN(z);
            Assert.Equal("351364182882014 298878189871694", V(z) + " " + V(Find("Re")));
            int re = Set("Re", "10");
            // Re as the target is refused, and it keeps 10.
            XCCalLst.RSqRtRemN(re);
            Assert.True(MultiID.muErr);
            Assert.Contains("Cannot set same location", MultiID.outS.Text);
            Assert.Equal("10", V(re));
        }

        [Fact]
        public void RoundingPartsOfComplex()
        {
            int u = Set("u", "-2.5", "3.5");
            // The two parts are rounded separately: RoundN rounds halves away from zero, IntN
            // truncates toward zero, and FracN keeps what IntN drops.
            XCCalLst.CeilingN(L(u), z);
            Assert.Equal("-2 + 4 * i", V(z));
            XCCalLst.FloorN(L(u), z);
            Assert.Equal("-3 + 3 * i", V(z));
            XCCalLst.RoundN(L(u), z);
            Assert.Equal("-3 + 4 * i", V(z));
            XCCalLst.IntN(L(u), z);
            Assert.Equal("-2 + 3 * i", V(z));
            XCCalLst.FracN(L(u), z);
            Assert.Equal("-0.5 + 0.5 * i", V(z));
            Set("u", "-7.5", "-0.5");
            // The ceiling of -0.5 is 0, so the imaginary term vanishes.
            XCCalLst.CeilingN(L(u), z);
            Assert.Equal("-7", V(z));
            Set("u", "-3", "-0.5");
            XCCalLst.FloorN(L(u), z);
            Assert.Equal("-3 - 1 * i", V(z));
            Set("u", "1.23456789012345678901234567890123456789012345");
            Set("z", "1", "2");
            // Keeps fMC - fTn = 5 limbs, one for the integer and four, 32 digits, for the
            // fraction. z's imaginary 2 is replaced by u's zero.
            XCCalLst.LopN(L(u), z);
            Assert.Equal("1.23456789012345678901234567890123", V(z));
        }

        /// <summary>
        /// LopN keeps the top fMC - fTn limbs into a variable made by it as into an old one, also
        /// into one made before fMC was raised.
        /// </summary>
        [Fact]
        public void LopNIntoANewVariable()
        {
            int u = Set("u", "123456789012345678901", "1.5"), n;
            Common.LFindAdd("lopNew", out n);
            XCCalLst.LopN(L(u), n);
            Assert.Equal("123456789012345678901 + 1.5 * i", V(n));
            Common.LFindAdd("lopOld", out n);
            // lopOld was made while fMC was 6. With fMC now 12, LopN keeps 11 limbs: 80 fraction
            // digits after the 1.
            Calc.fMC = 12;
            Set("u", "1.2345678901234567890123456789012345678901234567890123456789012345678901234567890123456789");
            XCCalLst.LopN(L(u), n);
            Assert.Equal("1.23456789012345678901234567890123456789012345678901234567890123456789012345678901", V(n));
        }

        [Fact]
        public void ModuloFMB()
        {
            int x = Set("x", "100"), fm;
            Common.LFindAdd("FMB", out fm);
            // With no FMB entry, the reduction leaves x unchanged.
            Common.LDelete(fm);
            XCCalLst.ModFMBN(L(x), x);
            Assert.Equal("100", V(x));
            fm = Set("FMB", "0");
            XCCalLst.ModFMBN(L(x), x);
            Assert.Equal("100", V(x));
            Assert.False(MultiID.muErr);
            XCCalLst.SetFMBN(Set("m", "7"));
            Assert.Equal("7", V(fm));
            Set("x", "-100");
            // -100 = -15 * 7 + 5, the modulus' sign as in ModN.
            XCCalLst.RModFMBN(x);
            Assert.Equal("5", V(x));
            XCCalLst.SetFMBN(Set("m", "2", "3"));
            Set("x", "7", "5");
            // A Gaussian modulus gives i, as ModN did for this pair.
            XCCalLst.ModFMBN(L(x), x);
            Assert.Equal("1 * i", V(x));
        }

        [Fact]
        public void GcdAndLcm()
        {
            Set("a", "123456789012345678901234567890");
            Set("b", "987654321098765432109876543210");
            XCCalLst.GCDN(L(a), L(b), z);
            Assert.Equal("9000000000900000000090", V(z));
            XCCalLst.LCMN(L(a), L(b), z);
            Assert.Equal("13548070124980948012498094801236261410", V(z));
            Set("a", "0"); Set("b", "-18");
            // The gcd with zero is the other operand's magnitude.
            XCCalLst.GCDN(L(a), L(b), z);
            Assert.Equal("18", V(z));
            Set("a", "11", "3"); Set("b", "1", "8");
            // (11 + 3i)(1 + 8i) = -13 + 91i, and dividing by the gcd 2 + i gives 13 + 39i.
            XCCalLst.GCDN(L(a), L(b), z);
            Assert.Equal("2 + 1 * i", V(z));
            XCCalLst.LCMN(L(a), L(b), z);
            Assert.Equal("13 + 39 * i", V(z));
        }

        [Fact]
        public void CalSFTnFromDigits()
        {
            // For 20, 9 and 100 digits, fTn becomes 3, 2 and 13, each the digit count over eight
            // rounded up. A negative count gives 0.
            XCCalLst.CalSFTn(Set("t", "20"));
            Assert.Equal(3, MultiFD.fTn);
            XCCalLst.CalSFTn(Set("t", "9"));
            Assert.Equal(2, MultiFD.fTn);
            XCCalLst.CalSFTn(Set("t", "-5"));
            Assert.Equal(0, MultiFD.fTn);
            // 13 exceeds fMC = 6, so fMC and mMax rise to 14, one above fTn.
            XCCalLst.CalSFTn(Set("t", "100"));
            Assert.True(MultiFD.fTn == 13 && Calc.fMC == 14 && MultiID.mMax == 14);
        }
    }
}
