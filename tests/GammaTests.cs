/*
 * Tests the calculator's gamma-family commands (gamma, psi, factorials, binomials, beta,
 * incomplete gamma, erf, exponential integrals and the Bernoulli table) against fixed expected
 * values. Each test puts its arguments into named list entries through Set, calls one XCCalLst
 * routine that writes its result into entry z, and reads the result back with N("z"). Results are
 * checked either as exact text through Str or to a number of significant digits through Near.
 * Error cases go through Err, which must clear the shared MultiID error flag and output before the
 * next check, because Near fails whenever that flag is still set.
 */
using System;
using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    /// <summary>
    /// The gamma family: XPCalLstGam.cs and the Bernoulli table, through XCCalLst and the list.
    /// Reference values from mpmath, with the decimal inputs taken exactly.
    /// </summary>
    public class GammaTests : Calculator
    {
        /// <summary>
        /// got agrees with the decimal text expect to the given number of significant digits.
        /// </summary>
        static void Near(string expect, MultiF got, int digits = 20)
        {
            // The expected value and the difference are held four units wider than Calc.fMC, so
            // when a test raises fMC the comparison widens with it.
            int n;
            MultiF e = new MultiF(Calc.fMC + 4), d = new MultiF(Calc.fMC + 4);
            MultiFD.ValueF10(expect, out n, e);
            MultiFD.SubF(got, e, d);
            // When the expected value is zero the division is skipped and the raw difference is
            // compared; for example, the real part "0" of GamL(0.5, -1) is checked as an absolute
            // error below 1E-20.
            if (!MultiFD.ZTestF(e)) MultiFD.DivF(d, e, d);
            double r;
            MultiFD.GetDbA(out r, d);
            // Any error raised by the command under test fails here, with the accumulated output
            // text as the message.
            Assert.False(MultiID.muErr, MultiID.outS.Text);
            Assert.True(r < Math.Pow(10, -digits), "expected " + expect + ", relative error " + r);
        }

        /// <summary>
        /// Passes got itself for the real part and got.I for the imaginary part, each with the same
        /// digit count.
        /// </summary>
        static void Near(string re, string im, MultiC got, int digits = 20)
        {
            Near(re, got, digits);
            Near(im, got.I, digits);
        }

        /// <summary>
        /// The last command reported msg and left entry z zero; clears the error for the next one.
        /// </summary>
        static void Err(string msg, int z)
        {
            // The command must have set the shared error flag and written a message containing
            // msg.
            Assert.True(MultiID.muErr);
            Assert.Contains(msg, MultiID.outS.Text);
            Assert.True(MultiCD.ZTestN(z));
            // Resetting the flag and the output is required: otherwise the next Near would fail on
            // the leftover flag.
            MultiID.muErr = false;
            MultiID.outS.Clear();
        }

        /// <summary>
        /// Z returns the list index of entry z; A and B return the complex value held in the list
        /// at their entry's index.
        /// </summary>
        static int Z(string v, string im = "0") { return Set("z", v, im); }
        static MultiC A(string v, string im = "0") { return Common.nList[Set("a", v, im)]; }
        static MultiC B(string v, string im = "0") { return Common.nList[Set("b", v, im)]; }


        [Fact]
        public void Gamma()
        {
            // z is fetched once and reused, since each command writes its result into that index.
            int z = Z("0");
            XCCalLst.GamN(A("5"), z);
            Assert.Equal("24", Str(N("z")));
            XCCalLst.GamN(A("0.5"), z);
            Near("1.77245385090551602729816748334", N("z"));
            XCCalLst.GamN(A("-2.5"), z);
            Near("-0.945308720482941881225689324449", N("z"));
            XCCalLst.GamN(A("1", "1"), z);
            Near("0.498015668118356042713691117462", "-0.154949828301810685124955130484", N("z"));
            XCCalLst.GamN(A("-6.5", "0.5"), z);
            Near("-0.000382896203535661056206756490217", "-0.000563302452816130666274347520693", N("z"));
            // -2 is a pole of gamma, so an error is expected and z is left zero.
            XCCalLst.GamN(A("-2"), z);
            Err("Gamma(x) error", z);
            XCCalLst.GamN(A("5E18"), z);
            Err("Number too large for gamma function", z);
        }

        [Fact]
        public void Psi()
        {
            int z = Z("0");
            XCCalLst.PsiN(A("1"), z);
            Near("-0.577215664901532860606512090082", N("z"));
            XCCalLst.PsiN(A("1", "1"), z);
            Near("0.0946503206224769772718784827219", "1.07667404746858117413405079475", N("z"));
            XCCalLst.PsiN(A("-5.3", "0.2"), z);
            Near("3.11279465937285249328984332615", "2.26262638580632794738422580138", N("z"));
            XCCalLst.PsiN(A("0"), z);
            Err("Psi(x) error", z);
        }

        [Fact]
        public void Factorial()
        {
            // Later Z calls drop their return value, so the commands see the new value only
            // because they keep working on the same index z.
            int z = Z("20");
            XCCalLst.RFacN(z);
            Assert.Equal("2432902008176640000", Str(N("z")));
            Z("5.5");
            XCCalLst.RFacN(z);
            Near("287.885277815044360996319546708", N("z"));
            Z("9");
            // With step k = 2, 9 gives 9*7*5*3*1 = 945.
            XCCalLst.RFac2N(z, Set("k", "2"));
            Assert.Equal("945", Str(N("z")));
            Z("5");
            // The expected 44 and 1334961 are the numbers of derangements of 5 and 10 items.
            XCCalLst.RFacSN(z);
            Assert.Equal("44", Str(N("z")));
            Z("10");
            XCCalLst.RFacSN(z);
            Assert.Equal("1334961", Str(N("z")));
            // These three results depend on the FMB entry, which the finally block deletes so that
            // later tests never see it.
            int f = Set("FMB", "1000007");
            try {
                Z("20");
                XCCalLst.RFacMBN(z);
                Assert.Equal("794133", Str(N("z")));
                Z("20");
                XCCalLst.RFacMB2N(z, Set("k", "2"));
                Assert.Equal("865195", Str(N("z")));
                Z("10");
                XCCalLst.RFacMBSN(z);
                Assert.Equal("334954", Str(N("z")));
            }
            finally { Common.LDelete(f); }
            Z("-3");
            XCCalLst.RFacN(z);
            Err("negative integer", z);
        }

        [Fact]
        public void Binomial()
        {
            int z = Z("0");
            // BinoN(-3, 2) = (-3)(-4)/2 = 6, and BinoG(0.5, 2) = 0.5*(-0.5)/2 = -0.125.
            XCCalLst.BinoGN(A("10"), B("3"), z);
            Assert.Equal("120", Str(N("z")));
            XCCalLst.BinoN(A("-3"), B("2"), z);
            Assert.Equal("6", Str(N("z")));
            XCCalLst.BinoGN(A("0.5"), B("2"), z);
            Assert.Equal("-0.125", Str(N("z")));
            XCCalLst.BinoGN(A("2.5"), B("1.5"), z);
            Near("2.5", N("z"));
            XCCalLst.BinoGN(A("1", "1"), B("2"), z);
            Near("-0.5", "0.5", N("z"));
            XCCalLst.BinoGN(A("3000.5"), B("2002"), z);
            Near("1.344086239594313858452053064E+827", N("z"));
            // Beta(2, 3) = Gamma(2)Gamma(3)/Gamma(5) = 2/24 = 1/12.
            XCCalLst.BetaCN(A("2"), B("3"), z);
            Near("0.083333333333333333333333333333", N("z"));
            XCCalLst.BetaCN(A("1", "1"), B("2"), z);
            Near("0.1", "-0.3", N("z"));
            XCCalLst.BetaCN(A("-1"), B("2"), z);
            Err("BetaC is infinite", z);
        }

        [Fact]
        public void IncompleteGamma()
        {
            int z = Z("0");
            // Since Gamma(2) = 1, the unnormalised lower and upper values equal P = 1 - 2/e and Q
            // = 2/e.
            XCCalLst.GamPN(A("2"), B("1"), z);
            Near("0.264241117657115356808952459677", N("z"));
            XCCalLst.GamQN(A("2"), B("1"), z);
            Near("0.735758882342884643191047540323", N("z"));
            XCCalLst.GamLN(A("2"), B("1"), z);
            Near("0.264241117657115356808952459677", N("z"));
            XCCalLst.GamUN(A("2"), B("1"), z);
            Near("0.735758882342884643191047540323", N("z"));
            XCCalLst.GamPN(A("1", "1"), B("2"), z);
            Near("0.945949940997543505333384743164", "-0.243396642257351257578084446172", N("z"));
            XCCalLst.GamQN(A("1", "1"), B("2"), z);
            Near("0.0540500590024564946666152568363", "0.243396642257351257578084446172", N("z"));
            XCCalLst.GamLN(A("0.5"), B("-1"), z);
            Near("0", "2.92530349181436321760809717371", N("z"));
            XCCalLst.GamUN(A("1", "1"), B("2"), z);
            Near("0.0646320441729587523784177704583", "0.112840294049425907076119254568", N("z"));
            XCCalLst.GamPN(A("-2"), B("0"), z);
            Err("Cannot take GamP(a, 0)", z);
            XCCalLst.GamQN(A("-2"), B("0"), z);
            Err("Cannot take GamQ(a, 0)", z);
            XCCalLst.GamLN(A("-1"), B("1"), z);
            Err("Cannot take GamL(a, x)", z);
            XCCalLst.GamUN(A("0"), B("0"), z);
            Err("Cannot take GamU(a, 0)", z);
        }

        [Fact]
        public void Erf()
        {
            int z = Z("0");
            XCCalLst.ErfN(A("1"), z);
            Near("0.842700792949714869341220635083", N("z"));
            // ErfC(-1) = 1 + Erf(1), so it reuses Erf(1)'s digits.
            XCCalLst.ErfCN(A("-1"), z);
            Near("1.84270079294971486934122063508", N("z"));
            XCCalLst.ErfN(A("1", "1"), z);
            Near("1.31615128169794764488027108024", "0.190453469237834686284108861969", N("z"));
            Z("1.96");
            // NormS reads its argument from z itself and overwrites it; 1.96 gives about 0.975.
            XCCalLst.NormS(z);
            Near("0.975002104851779565863415730959", N("z"));
            // With the third argument zero, these cases give exact 0, 1 and 0.5 for a below, above
            // and equal to b.
            XCCalLst.NormC(A("1"), B("2"), MultiCD.cZero, z);
            Assert.Equal("0", Str(N("z")));
            XCCalLst.NormC(A("3"), B("2"), MultiCD.cZero, z);
            Assert.Equal("1", Str(N("z")));
            XCCalLst.NormC(A("2"), B("2"), MultiCD.cZero, z);
            Assert.Equal("0.5", Str(N("z")));
        }

        [Fact]
        public void ExpIntegral()
        {
            int z = Z("0");
            XCCalLst.EiN(A("1"), z);
            Near("1.89511781635593675546652093433", N("z"));
            XCCalLst.E1N(A("1"), z);
            Near("0.21938393439552027367716377546", N("z"));
            XCCalLst.LiN(A("2"), z);
            Near("1.04516378011749278484458888919", N("z"));
            XCCalLst.EiN(A("1", "1"), z);
            Near("1.76462598556385406842673816135", "2.3877698515105224192627920891", N("z"));
            XCCalLst.LiN(A("-2"), z);
            Near("0.0355322759135604677869013496216", "3.73515048255125463977638213891", N("z"));
        }

        /// <summary>
        /// E1(x) = Gamma(0, x) off the real axis.
        /// </summary>
        [Fact]
        public void ComplexE1IsGammaZeroX()
        {
            int z = Z("0");
            XCCalLst.E1N(A("1", "1"), z);
            Near("0.000281624451981418325509928038659", "-0.179324535039358940145284149403", N("z"));
        }

        /// <summary>
        /// The table's recurrence at a high index, the formula beyond limBern, and a table formed
        /// again when the precision grows (Gamma to 300 digits).
        /// </summary>
        [Fact]
        public void BernoulliTable()
        {
            int z = Z("0");
            // i is a one-unit value that carries the Bernoulli index, here 100.
            MultiF i = new MultiF(1);
            // Setting fMC to 4 sets the working precision for these table checks.
            Calc.fMC = 4;
            i &= 100;
            Calc.Bern(i, z);
            Near("-2.83822495706937069592641563365E+78", N("z"));
            int lim = Calc.limBern;
            try {
                // limBern is cut to 40 so index 60 lies past the table and takes the formula
                // route; the finally block restores the old limit.
                Calc.limBern = 40;
                i &= 60;
                Calc.Bern(i, z);
                Near("-2.13999492572253336658107447652E+34", N("z"));
            }
            finally { Calc.limBern = lim; }
            // Gamma is first run at the low precision so that a table already exists; raising fMC
            // and mMax then makes the second call need one formed again.
            XCCalLst.GamN(A("0.7"), z);
            Calc.fMC = 40;
            MultiID.mMax = 40;
            XCCalLst.GamN(A("0.7"), z);
            // Near's buffers follow Calc.fMC, which is now 40, so the 300-digit comparison has
            // room.
            Near("1.29805533264755778568117117915281161778414117055394624792164538825416815081897579867741266937161357466146613031854211851485874015677995479660602407327190303280719632702575075802554611604822524198061530050057430990124097483452428727507076625822186341334171230342746205925968221948703137686031278263723948743777413981055330253679327", N("z"), 300);
        }

        [Fact]
        public void RealReflectionAndLargeGamma()
        {
            int z = Z("0");
            // Negative non-integers go through reflection; -100.5 gives a tiny negative result of
            // order 1E-159.
            XCCalLst.GamN(A("-7.3"), z);
            Near("0.000418387873013547698981703527343", N("z"));
            XCCalLst.GamN(A("-100.5"), z);
            Near("-3.35369081980767864220809969271E-159", N("z"));
            XCCalLst.PsiN(A("-7.3"), z);
            Near("4.33730730551004748628215179504", N("z"));
            // A very large argument stays finite here, unlike 5E18 in Gamma, which reports an
            // error.
            XCCalLst.GamN(A("1E15"), z);
            Near("1.17879641194089947860671229274E+14565705518096741", N("z"));
        }

        /// <summary>
        /// Series and continued fraction, with the guard limbs for Gamma(a) less the lower part
        /// near a pole of Gamma(a) and for large x / a; negative a; a = 0 and x = 0.
        /// </summary>
        [Fact]
        public void IncompleteGammaBranches()
        {
            int z = Z("0");
            XCCalLst.GamQN(A("0.001"), B("1.5"), z);
            Near("0.0001001529596570143828543450786732697316081", N("z"));
            XCCalLst.GamUN(A("1E-30"), B("2"), z);
            Near("0.04890051070806111956723983522809768240141", N("z"));
            XCCalLst.GamQN(A("3.5"), B("18"), z);
            Near("0.000007249286238559290325170597601350077438572", N("z"));
            // Q(1, 30) = e^-30, about 9.36E-14, and the next line expects P = 1 - e^-30.
            XCCalLst.GamQN(A("1"), B("30"), z);
            Near("9.357622968840174604915832223378706744958E-14", N("z"));
            XCCalLst.GamPN(A("1"), B("30"), z);
            Near("0.9999999999999064237703115982539508416778", N("z"));
            // These two parts add up to Gamma(-2.5): 107.7308 - 108.6761 = -0.9453.
            XCCalLst.GamUN(A("-2.5"), B("0.1"), z);
            Near("107.7307655403277037604902864601246411683", N("z"));
            XCCalLst.GamLN(A("-2.5"), B("0.1"), z);
            Near("-108.6760742608106456417159757845732519324", N("z"));
            // GamU(0, 0.5) equals E1(0.5), and GamU(2.5, 0) equals the full Gamma(2.5).
            XCCalLst.GamUN(A("0"), B("0.5"), z);
            Near("0.5597735947761608117467959393150852352268", N("z"));
            XCCalLst.GamUN(A("2.5"), B("0"), z);
            Near("1.329340388179137020473625612505858887098", N("z"));
            XCCalLst.ErfCN(A("10"), z);
            Near("2.088487583762544757000786294957788611561E-45", N("z"));
        }

        /// <summary>
        /// Ei's asymptotic series, E1's series and continued fraction, negative arguments, li
        /// below 1, and the poles.
        /// </summary>
        [Fact]
        public void ExpIntegralBranches()
        {
            int z = Z("0");
            XCCalLst.EiN(A("200"), z);
            Near("3.631235233159356852396710043846425046461E+84", N("z"));
            XCCalLst.EiN(A("-3"), z);
            Near("-0.01304838109419703741250074582864502294848", N("z"));
            // E1 of a negative real gives the real value -Ei(3), while Ei(-3) gives -E1(3).
            XCCalLst.E1N(A("-3"), z);
            Near("-9.933832570625416558008336019216765262991", N("z"));
            XCCalLst.E1N(A("0.01"), z);
            Near("4.037929576538113831786681891454361008949", N("z"));
            XCCalLst.E1N(A("30"), z);
            Near("3.021552010688812544815825045153697921167E-15", N("z"));
            XCCalLst.LiN(A("0.5"), z);
            Near("-0.3786710430610879767272071846365609805512", N("z"));
            // 1 and 0 are the logarithmic poles of Li and Ei, so both report errors.
            XCCalLst.LiN(A("1"), z);
            Err("Li(x) error", z);
            XCCalLst.EiN(A("0"), z);
            Err("Ei(x) error", z);
        }

        /// <summary>
        /// C(-n, y) = (-1)^y C(n+y-1, y) reduced to a short product, the gamma route for large
        /// integers and for non-integers, the zero and the infinite cases; Beta's finite pole pair,
        /// its zero, and its gamma and long-binomial routes.
        /// </summary>
        [Fact]
        public void BinomialAndBetaRules()
        {
            int z = Z("0");
            // C(-3, 2500) = C(2502, 2500) = C(2502, 2) = 2502*2501/2 = 3128751.
            XCCalLst.BinoGN(A("-3"), B("2500"), z);
            Assert.Equal("3128751", Str(N("z")));
            XCCalLst.BinoGN(A("5000"), B("2500"), z);
            Near("1.59371868534943837569102579294E+1503", N("z"));
            XCCalLst.BinoGN(A("-2.5"), B("3000"), z);
            Near("123685.00646188533333266820840497723835", N("z"));
            // 3.5 - 5.5 = -2, so the Gamma in the denominator has a pole and the result is exactly
            // zero.
            XCCalLst.BinoGN(A("3.5"), B("5.5"), z);
            Assert.True(MultiCD.ZTestN(z));
            // A negative integer top with a non-integer bottom has no finite value, so an error is
            // expected.
            XCCalLst.BinoGN(A("-3"), B("2.5"), z);
            Err("BinoG(x, y) error", z);
            // Gamma(-3) and Gamma(-1) are a pair of poles whose ratio is finite, so the result is
            // 1/6.
            XCCalLst.BetaCN(A("-3"), B("2"), z);
            Near("0.166666666666666666666666666667", N("z"));
            // 2.5 + (-2.5) = 0 puts a pole in the denominator, so BetaC is zero.
            XCCalLst.BetaCN(A("2.5"), B("-2.5"), z);
            Assert.True(MultiCD.ZTestN(z));
            // Beta(0.5, 0.5) = Gamma(0.5)^2 = pi.
            XCCalLst.BetaCN(A("0.5"), B("0.5"), z);
            Near("3.14159265358979323846264338328", N("z"));
            XCCalLst.BetaCN(A("1.5"), B("3000"), z);
            Near("0.00000539273125401454503843411733672", N("z"));
        }

        /// <summary>
        /// Products past limFac by gamma, a non-integer multifactorial, x! for x &gt;= FMB, and the
        /// domain errors.
        /// </summary>
        [Fact]
        public void FactorialRules()
        {
            int z = Z("3001"), k = Set("k", "1");
            // With k = 1 this is 3001!, beyond the direct product, so the result of order 1E+9134
            // comes from gamma.
            XCCalLst.RFac2N(z, k);
            Near("1.24522281699170001107561581464E+9134", N("z"));
            Z("5.5");
            // With step 2, 5.5 gives 5.5*3.5*1.5 = 28.875 exactly.
            XCCalLst.RFac2N(z, Set("k", "2"));
            Assert.Equal("28.875", Str(N("z")));
            Z("2500");
            XCCalLst.RFacSN(z);
            Near("5.99234563214019976073681127053E+7410", N("z"));
            Z("9");
            // A zero step is rejected rather than looping.
            XCCalLst.RFac2N(z, Set("k", "0"));
            Err("k must be > 0", z);
            Z("2.5");
            // FacS takes only integers, so 2.5 reports an error.
            XCCalLst.RFacSN(z);
            Err("FacS(x) error", z);
            int f = Set("FMB", "1000007");
            try {
                Z("1000007");
                // An argument equal to FMB leaves zero without raising an error.
                XCCalLst.RFacMBN(z);
                Assert.True(MultiCD.ZTestN(z));
                Z("20.5");
                XCCalLst.RFacMBN(z);
                Err("FacMB(x) error", z);
            }
            finally { Common.LDelete(f); }
        }
    }
}
