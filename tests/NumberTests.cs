/*
 * Exercises MultiF and MultiC values built directly from decimal text, outside the named list,
 * through their operators and the MultiFD and MultiCD routines. Results are read back as
 * fixed-point text or as the stored limb layout. Values are held as limbs of base 10^8, and Form
 * prints the exponent C of the lowest limb, the sign, and the limbs from V[N-1] down: 100000000 is
 * 1+1 and zero is 0+0. Operator results follow Calc.fMC, and rounding looks at the first dropped
 * limb. The last tests drive the static NPrimes sieve, whose state persists between calls.
 */
using System;
using System.IO;
using System.Linq;
using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    /// <summary>
    /// The number types through their operators, the MultiCD routines, the rules of the limb core
    /// (rounding, carries, canonical form, aliasing, signs, errors) and the prime sieve.
    /// </summary>
    public class NumberTests : Calculator
    {
        /// <summary>
        /// Parses s into a new MultiF of cap limbs; the out value n is discarded.
        /// </summary>
        static MultiF F(string s, int cap = 6)
        {
            int n;
            MultiF f = new MultiF(cap);
            MultiFD.ValueF10(s, out n, f);
            return f;
        }

        /// <summary>
        /// Six-limb complex: re is parsed into c, im into c.I.
        /// </summary>
        static MultiC C(string re, string im)
        {
            int n;
            MultiC c = new MultiC(6);
            MultiFD.ValueF10(re, out n, c);
            MultiFD.ValueF10(im, out n, c.I);
            return c;
        }

        static string Cs(MultiC z)
        {
            int t = 0;
            MultiID.outS.Clear();
            MultiCD.WriteFixedL(MultiID.outS, null, z, ref t, 0);
            string s = MultiID.outS.Text;
            MultiID.outS.Clear();
            return s;
        }

        /// <summary>
        /// The stored form: limb exponent, sign and the limbs in use, most significant first.
        /// </summary>
        static string Form(MultiF z)
        {
            // E.g. 99999999.99999999 has exponent -1 and two limbs: -1+99999999,99999999.
            string s = z.C + (z.S ? "-" : "+");
            for (int i = z.N - 1; i >= 0; i--) s += z.V[i] + (i > 0 ? "," : "");
            return s;
        }

        [Fact]
        public void OperatorsAreExactOnIntegers()
        {
            // Twenty-digit operands and their 40-digit product fit in six limbs, so every result
            // is exact.
            MultiF a = F("12345678901234567890"), b = F("98765432109876543210");
            MultiF p = a * b;
            Assert.Equal("1219326311370217952237463801111263526900", Str(p));
            Assert.Equal("111111111011111111100", Str(a + b));
            Assert.Equal("-86419753208641975320", Str(a - b));
            Assert.Equal("98765432109876543210", Str(p / a));
            Assert.Equal("12345678901234567895", Str(a + 5));
            Assert.Equal("-12345678901234567885", Str(5 - a));
            Assert.Equal("37037036703703703670", Str(3 * a));
            Assert.Equal("3086419725308641972.5", Str(a / 4));
            Assert.Equal("-12345678901234567890", Str(-a));
            Assert.Equal("12345678901234567890", Str(a));
            MultiF x = F("99999999");
            // 99999999 + 1 carries to one limb 1 at exponent 1; going back below 10^8 returns to
            // exponent 0.
            x++;
            Assert.Equal("1+1", Form(x));
            x--; x--;
            Assert.Equal("0+99999998", Form(x));
            x &= -123456789012345678L;
            Assert.Equal("-123456789012345678", Str(x));
            x &= 2.5;
            Assert.Equal("2.5", Str(x));
            x &= 0.000000001m;
            Assert.Equal("0.000000001", Str(x));
        }

        [Fact]
        public void OperatorsRoundThirdsAtWorkingSize()
        {
            // Six limbs give 48 fraction digits, with the last one rounded, so 2/3 ends in 7. With
            // fMC = 2, only 16 digits remain.
            Assert.Equal("0." + new string('3', 48), Str(MultiFD.fOne / 3));
            Assert.Equal("0." + new string('6', 47) + "7", Str(MultiFD.fTwo / MultiFD.fThree));
            Calc.fMC = 2;
            Assert.Equal("0.6666666666666667", Str(MultiFD.fTwo / 3));
        }

        [Fact]
        public void ComplexOperators()
        {
            MultiC c = C("1", "2"), d = C("3", "-4");
            Assert.Equal("-0.2 + 0.4 * i", Cs(c / d));
            Assert.Equal("11 + 2 * i", Cs(c * d));
            Assert.Equal("4 - 2 * i", Cs(c + d));
            Assert.Equal("-2 + 6 * i", Cs(c - d));
            Assert.Equal("1 + 2 * i", Cs(c));
            MultiN z = N("z");
            // &= stores into the named entry, so reading it again by name shows the quotient.
            z &= c / d;
            Assert.Equal("-0.2 + 0.4 * i", Cs(N("z")));
            c++;
            Assert.Equal("2 + 2 * i", Cs(c));
        }

        [Fact]
        public void IntAndLongComparisons()
        {
            Assert.True(F("5") == 5 && 5 == F("5") && F("5.5") != 5 && 5 != F("-5"));
            // Comparisons with long are exact at the range ends, and 2^63 is not long.MaxValue.
            Assert.True(F("-9223372036854775808") == long.MinValue);
            Assert.True(F("9223372036854775808") != long.MaxValue && long.MaxValue == F("9223372036854775807"));
            Assert.True(F("-1") > F("-2") && F("1E+20") > F("1E+19") && F("0.5") <= F("0.5") && !(F("0.5") < F("0.5")));
            Assert.True(F("0.5").Equals(F("0.50")) && !F("0.5").Equals(F("5")) && !F("5").Equals(null));
            MultiC c = C("2", "0");
            // A complex value equals an integer only while its imaginary part is zero.
            Assert.True(c == 2 && 2 == c && 2L == c && c != 3L);
            c.I &= 1;
            Assert.True(c != 2 && !(c == 2L));
        }

        [Fact]
        public void AbsAndSign()
        {
            MultiC z = new MultiC(6);
            MultiCD.Abs(C("3", "4"), z);
            Assert.Equal("5", Cs(z));
            MultiCD.SignC(C("3", "4"), z);
            Assert.Equal("0.6 + 0.8 * i", Cs(z));
            MultiCD.SignC(C("-7", "0"), z);
            Assert.Equal("-1", Cs(z));
            Assert.True(MultiFD.ZTestF(z.I));
        }

        [Fact]
        public void IntFracFloorLop()
        {
            MultiC x = C("-2.5", "3.75");
            MultiC z = new MultiC(6);
            MultiCD.FracC(x, z);
            Assert.Equal("-0.5 + 0.75 * i", Cs(z));
            MultiCD.FloorC(x, z);
            Assert.Equal("-3 + 3 * i", Cs(z));
            // IntC truncates the real part and clears the imaginary part, unlike FracC and FloorC.
            MultiCD.IntC(x, z);
            Assert.Equal("-2", Cs(z));
            // The cleared imaginary part is z's own, not the shared zero.
            MultiCD.FracC(x, z);
            MultiCD.IntC(x, z);
            Assert.Equal("-2", Cs(z));
            // Adding i to z's imaginary part must then leave the shared fZero at zero.
            z &= (MultiSI)C("7", "0");
            MultiCD.RAddC(C("0", "1"), z);
            Assert.Equal("7 + 1 * i", Cs(z));
            Assert.True(MultiFD.ZTestF(MultiFD.fZero));
            z = C("1", "2");
            // Keeps 32 fraction digits and replaces z's imaginary part by the source's.
            MultiCD.LopC(C("1.23456789012345678901234567890123456789012345", "0"), z);
            Assert.Equal("1.23456789012345678901234567890123", Cs(z));
            MultiCD.LopC(C("1.23456789012345678901234567890123456789012345", "3"), z);
            Assert.Equal("1.23456789012345678901234567890123 + 3 * i", Cs(z));
        }

        [Fact]
        public void ComplexComparisons()
        {
            MultiC a = C("1", "2"), b = C("1", "3");
            // CompCC gives 1 when its first operand is the smaller one, judged on the real part
            // first, as the 1 + 2i against 2 case shows.
            Assert.Equal(1, MultiCD.CompCC(a, b));
            Assert.Equal(-1, MultiCD.CompCC(b, a));
            Assert.Equal(0, MultiCD.CompCC(a, C("1", "2")));
            Assert.True(a < b && b > a && a <= b && !(a >= b) && a != b && a == C("1", "2"));
            Assert.True(a.Equals(C("1", "2")) && !a.Equals(b) && !a.Equals(null) && !a.Equals("1 + 2 * i"));
            Assert.Equal(1, MultiCD.CompCC(a, C("2", "0")));
            Assert.Equal("1 + 2 * i", Cs(a));
        }

        [Fact]
        public void SetToKeepsTheIntegerPart()
        {
            MultiC z = C("1", "2");
            // Truncates toward zero and clears z's imaginary 2.
            MultiCD.SetToDbC(-12345.987, z);
            Assert.Equal("-12345", Cs(z));
            MultiCD.SetToDeC(98765432109876543210.99m, z);
            Assert.Equal("98765432109876543210", Cs(z));
            // 10^8 is one limb 1 at exponent 1, and 1e20 is 10000 at exponent 2.
            MultiCD.SetToExC(100000000L, z);
            Assert.Equal("1+1", Form(z));
            MultiCD.SetToDbC(1e20, z);
            Assert.Equal("2+10000", Form(z));
            Assert.True(MultiFD.ZTestF(z.I));
        }

        [Fact]
        public void GetAndClamp()
        {
            int i;
            double d;
            // Truncates toward zero; values beyond the int range clamp to its ends.
            MultiCD.Get1C(out i, C("-123456.789", "0"));
            Assert.Equal(-123456, i);
            MultiCD.Get1C(out i, C("3000000000", "0"));
            Assert.Equal(int.MaxValue, i);
            MultiCD.Get1C(out i, C("-2147483648.9", "0"));
            Assert.Equal(int.MinValue, i);
            MultiCD.GetDbC(out d, C("-1.25E-20", "0"));
            Assert.Equal(-1.25e-20, d);
            MultiCD.GetDbC(out d, C("123456789012345678901234567890", "0"));
            Assert.Equal(1.2345678901234568e29, d);
            string[] v = { "1E+50", "-1E+50", "-1E+20", "7.5", "6.5" };
            double[] r = { 7, -5, -5, 7, 6.5 };
            for (int k = 0; k < v.Length; k++)
            {
                // Clamps to [-5, 7], while 6.5 lies inside and is kept.
                MultiCD.GetDbInC(out d, -5, 7, C(v[k], "0"));
                Assert.Equal(r[k], d);
            }
        }

        [Fact]
        public void ClearSmallClearsTheNoisePart()
        {
            MultiC z = C("1E+30", "1E-30");
            // An imaginary part 60 orders of magnitude below the real part is cleared. At 30
            // orders the default keeps both parts, and the argument 2 clears the smaller real
            // part.
            MultiCD.ClearSmall(z);
            Assert.Equal("1000000000000000000000000000000", Cs(z));
            z = C("1E-20", "1E+10");
            MultiCD.ClearSmall(z);
            Assert.Equal("0.00000000000000000001 + 10000000000 * i", Cs(z));
            MultiCD.ClearSmall(z, 2);
            Assert.Equal("10000000000 * i", Cs(z));
        }

        [Fact]
        public void SqRootOfNonNegativeReal()
        {
            MultiC z = C("2", "0");
            MultiCD.SqRootC(z, z);
            Assert.Equal("1.4142135623730950488016887242096980785697", Cs(z));
            z = C("0", "0");
            MultiCD.SqRootC(z, z);
            Assert.Equal("0+0", Form(z));
            MultiF q = new MultiF(1);
            // The root lies just above 9999999999999999.5. One limb rounds it to 10^16, which is
            // 2+1.
            MultiFD.SqRootF(F("99999999999999990000000000000001"), q);
            Assert.Equal("2+1", Form(q));
        }

        [Fact]
        public void RoundsHalfUpOnTheFirstLimbDropped()
        {
            MultiF z = new MultiF(2);
            // Two-limb target: the first dropped limb, 49999999, is below half, so the value is
            // cut.
            z &= F("99999999.99999999499999999", 5);
            Assert.Equal("-1+99999999,99999999", Form(z));
            // A dropped 50000000 rounds up and carries through both limbs to 10^8. The negative
            // value rounds by magnitude.
            z &= F("99999999.999999995", 5);
            Assert.Equal("1+1", Form(z));
            z &= F("-99999999.999999995", 5);
            Assert.Equal("1-1", Form(z));
            // 1.5 - tiny is 1.4999...: the first limb dropped is below half, however far off.
            z = new MultiF(1);
            MultiFD.AddF(F("1.5"), F("-1E-20"), z);
            Assert.Equal("1", Str(z));
            MultiFD.AddF(F("-1E-40"), F("1.5"), z);
            Assert.Equal("1", Str(z));
            MultiFD.SubF(F("1.5"), F("1E-40"), z);
            Assert.Equal("1", Str(z));
            MultiFD.AddF(F("1.5"), F("1E-40"), z);
            Assert.Equal("2", Str(z));
            MultiFD.AddF(F("1E+80"), F("-1E-80"), z);
            Assert.Equal("10+1", Form(z));
            // 5E-9 + 2.5E-17 + 1.25E-25: two limbs are kept, and the dropped 12500000 is below
            // half.
            MultiFD.DivF(F("1"), F("199999999"), z = new MultiF(2));
            Assert.Equal("-3+50000000,25000000", Form(z));
        }

        [Fact]
        public void CarriesAndCanonicalForm()
        {
            Assert.Equal("2+1", Form(F("9999999999999999") + 1));
            Assert.Equal("0+99999999,99999999", Form(F("1E+16") - 1));
            // Cancelling results become the canonical zero with a plus sign, and so does -5 times
            // zero.
            Assert.Equal("0+0", Form(F("-123.456") + F("123.456")));
            Assert.Equal("0+0", Form(F("-5") * MultiFD.fZero));
            // A fraction limb that becomes zero is dropped.
            Assert.Equal("1+1", Form(F("100000000.5") - F("0.5")));
            // (10^8000 - 1)^2: a thousand rows of full limbs would overflow a column unless carried.
            MultiF big = F(new string('9', 8000), 1000), sq = new MultiF(2000);
            MultiFD.MulF(big, big, sq);
            // (10^8000 - 1)^2 = 10^16000 - 2 * 10^8000 + 1. Limb 0 is 1, limbs 1 to 999 are 0,
            // limb 1000 is 99999998 and the rest are 99999999.
            Assert.True(sq.N == 2000 && sq.C == 0 && sq.V[0] == 1 && sq.V[1000] == 99999998);
            for (int i = 1; i < 2000; i++)
                if (i != 1000) Assert.Equal(i < 1000 ? 0 : 99999999, sq.V[i]);
        }

        [Fact]
        public void TargetMayBeAnOperand()
        {
            MultiF x = F("5"), y = F("3");
            // The target may be either operand or both, and each result matches the unaliased one.
            MultiFD.SubF(x, y, y);
            Assert.Equal("2 5", Str(y) + " " + Str(x));
            y = F("3");
            MultiFD.SubF(x, y, x);
            Assert.Equal("2 3", Str(x) + " " + Str(y));
            MultiFD.SubF(x, x, x);
            Assert.Equal("0+0", Form(x));
            x = F("-7");
            MultiFD.DivF(x, F("2"), x);
            Assert.Equal("-3.5", Str(x));
            MultiFD.MulF(x, x, x);
            Assert.Equal("12.25", Str(x));
            MultiFD.SqRootF(x, x);
            Assert.Equal("3.5", Str(x));
            // x - 1, while the shared fOne keeps its value.
            MultiFD.RSubF(MultiFD.fOne, x);
            Assert.Equal("2.5 1", Str(x) + " " + Str(MultiFD.fOne));
            x = F("-0.00000001");
            // The floor of a small negative is -1.
            MultiFD.FloorF(x, x);
            Assert.Equal("-1", Str(x));
            x = F("-123.5");
            MultiFD.IntF(x, x);
            Assert.Equal("-123", Str(x));
            x = F("-123.5");
            MultiFD.FracF(x, x);
            Assert.Equal("-0.5", Str(x));
            MultiC c = C("1", "2"), d = C("3", "-4");
            MultiCD.SubC(c, d, c);
            Assert.Equal("-2 + 6 * i", Cs(c));
            MultiCD.SubC(c, d, d);
            Assert.Equal("-5 + 10 * i", Cs(d));
            MultiCD.SubC(d, d, d);
            Assert.True(MultiCD.ZTestC(d));
        }

        [Fact]
        public void DivisionByZeroIsReported()
        {
            // Text already in the box, after which the message starts on a new line.
            MultiID.Write("q =");
            MultiF q = MultiFD.fTwo / MultiFD.fZero;
            Assert.True(MultiID.muErr && MultiFD.ZTestF(q));
            Assert.Equal("q =\nCannot divide by zero, continuing...\n", MultiID.outS.Text);
            // Cleared so the next check sees only the flag set by SqRootF.
            MultiID.muErr = false;
            q = F("9");
            MultiFD.SqRootF(F("-5"), q);
            Assert.True(MultiID.muErr && MultiFD.ZTestF(q));
        }

        [Fact]
        public void PrimesInOrderAndContinued()
        {
            new NPrimes(); new NPrimes(1000, 100);
            // Each call fills iP[1] to iP[1000] with the next 1000 primes, 2 to 7919 here.
            NPrimes.NPrime(1000, false);
            Assert.Equal(new double[] { 2, 3, 5, 7, 11, 13 }, NPrimes.iP.Skip(1).Take(6));
            Assert.Equal(7919, NPrimes.iP[1000]);
            for (int i = 2; i <= 1000; i++) Assert.True(NPrimes.iP[i] > NPrimes.iP[i - 1]);
            // Continues from the 1001st prime, 7927, to 17389.
            NPrimes.NPrime(1000, false);
            Assert.Equal(7927, NPrimes.iP[1]);
            Assert.Equal(17389, NPrimes.iP[1000]);
        }

        [Fact]
        public void SnapShotResumesTheSequence()
        {
            string p = Path.GetTempFileName();
            try
            {
                new NPrimes(); new NPrimes(100, 50);
                NPrimes.NPrime(100, false);
                Assert.Equal(541, NPrimes.iP[100]);
                using (StreamWriter w = new StreamWriter(p)) NPrimes.WriteSnapShotNP(w);
                new NPrimes(); new NPrimes(100, 50);
                NPrimes.first = false;
                // A sieve built with the same sizes resumes from the 101st prime, 547.
                using (StreamReader r = new StreamReader(p)) Assert.True(NPrimes.ReadSnapShotNP(r));
                NPrimes.NPrime(100, false);
                Assert.Equal(547, NPrimes.iP[1]);
                Assert.Equal(1223, NPrimes.iP[100]);
                NPrimes.NPrime(100, false);
                Assert.Equal(1229, NPrimes.iP[1]);
                Assert.Equal(1987, NPrimes.iP[100]);
                // With 200 in place of 100, the snapshot is refused.
                new NPrimes(); new NPrimes(200, 50);
                NPrimes.first = false;
                using (StreamReader r = new StreamReader(p)) Assert.False(NPrimes.ReadSnapShotNP(r));
            }
            finally
            {
                File.Delete(p);
            }
        }
    }
}
