/*
 * Tests the zeta-family routines of XCCalLst. Each test stores arguments in the shared number list
 * through Set, calls a routine that writes its result into a list slot, and checks that slot. Near
 * and NearC compare the result with decimal reference text to a given number of relative digits.
 * Zero demands an exact zero, and Reported checks an error message, then clears the shared error
 * flag and output. Several tests change the static precision Calc.fMC, and StateLeftAsFound checks
 * that precision, angle mode and list occupancy are as found after many calls.
 */
using System;
using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    /// <summary>
    /// The zeta family through XCCalLst: eta, zeta, lambda, Dirichlet beta, Euler numbers, Lerch,
    /// Hurwitz zeta and polylog. Reference digits from mpmath.
    /// </summary>
    public class ZetaTests : Calculator
    {
        /// <summary>
        /// Turns a slot index from Set into the stored number. Most routines take their result slot
        /// as an index, but BetaL and EulerL take the stored object itself.
        /// </summary>
        static MultiN L(int i) { return Common.nList[i]; }

        /// <summary>
        /// x agrees with the decimal text e to d significant digits.
        /// </summary>
        static void Near(string e, MultiF x, int d = 20)
        {
            int n;
            // Four limbs over the working precision keep the parsed reference and the difference
            // from adding their own rounding to the check.
            MultiF t = new MultiF(Calc.fMC + 4), r = new MultiF(Calc.fMC + 4);
            MultiFD.ValueF10(e, out n, t);
            MultiFD.SubF(x, t, r);
            // Dividing by the reference makes d a count of significant digits, so an expected
            // value must never be zero; exact zeros go through Zero instead.
            MultiFD.DivF(r, t, r);
            double q;
            MultiFD.GetDbA(out q, r);
            // With the default d = 20, the relative difference must be under 1E-20. The failure
            // message shows the expected text and the printed result.
            Assert.True(q < Math.Pow(10, -d), e + " but got " + Str(x));
        }

        static void NearC(string re, string im, MultiC z, int d = 20)
        {
            // z itself is passed as the real part and z.I as the imaginary part. Each part is held
            // to d digits on its own, so neither expected text may be zero.
            Near(re, z, d);
            Near(im, z.I, d);
        }

        /// <summary>
        /// An exact zero, with no error reported.
        /// </summary>
        static void Zero(MultiC z)
        {
            // The flag is checked first, so a routine that reports an error and clears its result
            // does not pass as an exact zero.
            Assert.False(MultiID.muErr);
            Assert.True(MultiCD.ZTestC(z), Str(z));
        }

        /// <summary>
        /// The last command reported msg and cleared its result.
        /// </summary>
        static void Reported(string msg, MultiC z)
        {
            Assert.True(MultiID.muErr);
            Assert.Contains(msg, MultiID.outS.Text);
            Assert.True(MultiCD.ZTestC(z));
            // Clearing the flag and the output lets later calls in the same test start clean.
            // Otherwise a later Zero or Assert.False(MultiID.muErr) would fail.
            MultiID.muErr = false;
            MultiID.outS.Clear();
        }

        /// <summary>
        /// Used as the expected value both for Zeta(2) and for Polylog(2, 1).
        /// </summary>
        const string Pi2d6 = "1.6449340668482264364724151666460251892189";

        [Fact]
        public void Zeta()
        {
            int x = Set("x", "2"), z = Set("z", "0");
            XCCalLst.ZetaN(L(x), z);
            Near(Pi2d6, L(z));
            Set("x", "3");
            XCCalLst.ZetaN(L(x), z);
            Near("1.2020569031595942853997381615114499907650", L(z));
            Set("x", "-1");
            XCCalLst.ZetaN(L(x), z);
            Near("-0.083333333333333333333333333333333333333333", L(z));
            Set("x", "0");
            XCCalLst.ZetaN(L(x), z);
            // At x = 0 the result must print as exactly -0.5, not merely come near it.
            Assert.Equal("-0.5", Str(L(z)));
            // The second text is the imaginary part, so x becomes 2 + i.
            Set("x", "2", "1");
            XCCalLst.ZetaN(L(x), z);
            NearC("1.1503557032549026717428499347448667155729", "-0.43753086591960788111752789859284305986716", L(z));
            Set("x", "0.5", "14.134725141734693790457251983562470270784");
            XCCalLst.ZetaN(L(x), z);
            XCCalLst.AbsN(L(z), z);
            // The point lies on the critical line near a zero. The magnitude of the result,
            // compared against 1E-15, must make CompFF return 1, with no error raised.
            Assert.Equal(1, MultiFD.CompFF(L(z), L(Set("e", "1E-15"))));
            Assert.False(MultiID.muErr);
            Set("x", "1");
            XCCalLst.ZetaN(L(x), z);
            Reported("Zeta(1) is infinite", L(z));
        }

        [Fact]
        public void Eta()
        {
            int x = Set("x", "1"), z = Set("z", "0");
            XCCalLst.EtaN(L(x), z);
            Near("0.69314718055994530941723212145817656807550", L(z));
            Set("x", "0.5");
            XCCalLst.EtaN(L(x), z);
            Near("0.60489864342163037024726591423595549975976", L(z));
            Set("x", "-5", "1");
            XCCalLst.EtaN(L(x), z);
            NearC("0.48356521193783906932771524411357329856277", "-0.30689262881410023404342882966620000587957", L(z));
        }

        [Fact]
        public void Lambda()
        {
            int x = Set("x", "2"), z = Set("z", "0");
            XCCalLst.LambdaN(L(x), z);
            Near("1.2337005501361698273543113749845188919142", L(z));
            Set("x", "1", "1");
            XCCalLst.LambdaN(L(x), z);
            NearC("0.65435891740723345570047944823075029409456", "-0.38437635021479987609049901418658938789988", L(z));
        }

        [Fact]
        public void Beta()
        {
            int x = Set("x", "1"), z = Set("z", "0");
            XCCalLst.BetaN(L(x), z);
            Near("0.78539816339744830961566084581987572104929", L(z));
            Set("x", "2");
            XCCalLst.BetaN(L(x), z);
            Near("0.91596559417721901505460351493238411077415", L(z));
            Set("x", "-2");
            XCCalLst.BetaN(L(x), z);
            Assert.Equal("-0.5", Str(L(z)));
            // The complex sum runs 1200 powers whatever the precision.
            Calc.fMC = 3;
            // Because fMC is lowered to 3, the two complex values are held to 15 digits instead of
            // 20.
            Set("x", "1", "1");
            XCCalLst.BetaN(L(x), z);
            NearC("0.86163062419929169571070734061312224776576", "0.17644915198349997368441819115973564351004", L(z), 15);
            Set("x", "-1", "2");
            XCCalLst.BetaN(L(x), z);
            NearC("0.67451341395016631021383953503749357831542", "1.5252175561596320908269909992293408032785", L(z), 15);
        }

        [Fact]
        public void BetaLAndEuler()
        {
            int x = Set("x", "3"), z = Set("z", "0");
            XCCalLst.BetaL(L(x), L(z));
            // BetaL leaves this note in outS without setting the error flag, since Zero at -101
            // below still requires the flag to be clear.
            Assert.Contains("using Beta(X)", MultiID.outS.Text);
            Near("0.96894614625936938048363484584691860006954", L(z));
            Set("x", "-101");
            XCCalLst.BetaL(L(x), L(z));
            // Beta at the negative odd integer -101 must come out as an exact zero.
            Zero(L(z));
            // Through the reflection on 103 and its prime product: E(102) = 2 beta(-102).
            Set("x", "102");
            XCCalLst.EulerL(L(x), L(z));
            Near("-1.2122937378929218210539295497856098807695880456925359878374E+142", L(z));
            // Small Euler numbers must print as exact integers: E(2) = -1, E(4) = 5, E(6) = -61.
            foreach (string[] e in new[] { new[] { "2", "-1" }, new[] { "4", "5" }, new[] { "6", "-61" } }) {
                Set("x", e[0]);
                XCCalLst.EulerL(L(x), L(z));
                Assert.Equal(e[1], Str(L(z)));
            }
            // 1 - beta(150) = 3^-150 - 5^-150 + ... shows at 12 limbs.
            Calc.fMC = 12;
            Set("x", "150");
            XCCalLst.BetaL(L(x), L(z));
            // 3^-150 is about 2.70E-72 and 5^-150 about 1.4E-105, so the first term fixes the
            // leading digits of 1 - beta(150).
            XCCalLst.SubN(MultiCD.cOne, L(z), z);
            Near("2.7027868175547660101868184922041349235568E-72", L(z));
            // Precision drops back to 3 for the complex Euler value, which is checked to 15
            // digits.
            Calc.fMC = 3;
            Set("x", "2", "1");
            XCCalLst.EulerL(L(x), L(z));
            NearC("-1.8199044220969594541534838525736964728247", "-1.0497659715399102416995327386437259963108", L(z), 15);
        }

        [Fact]
        public void LerchCallers()
        {
            int s = Set("s", "2"), x = Set("x", "0.5"), z = Set("z", "0");
            XCCalLst.ZetaHN(L(s), L(x), z);
            // The Hurwitz zeta at a = 0.5 equals 3 Zeta(2): 3 x 1.6449 = 4.9348.
            Near("4.9348022005446793094172454999380755676568", L(z));
            XCCalLst.PolylogN(L(s), L(x), z);
            Near("0.58224052646501250590265632015968010874420", L(z));
            Set("x", "0", "0.5");
            XCCalLst.PolylogN(L(s), L(x), z);
            NearC("-0.058975074421565863455270698487258020982228", "0.48722235829452235711023449769333797060907", L(z));
            Set("x", "-3");
            XCCalLst.PolylogN(L(s), L(x), z);
            // With s = 2, x below -1 is computed; with s = 3 the same range is reported in
            // LerchRulesAndLimits.
            Near("-1.9393754207667089530772717191778914412226", L(z));
            Set("x", "3");
            XCCalLst.DilogN(L(x), z);
            // Past 1 the dilog is complex. Its imaginary part is -pi ln 3, about -3.1416 x 1.0986
            // = -3.4514.
            NearC("2.3201804233130983964061944737031046578266", "-3.4513922952232026614338205838180856451522", L(z));
            Set("s", "3");
            Set("x", "-1");
            XCCalLst.PolylogN(L(s), L(x), z);
            // Polylog(3, -1) is -3/4 of Zeta(3): 0.75 x 1.2021 = 0.9015, negated.
            Near("-0.90154267736969571404980362113358749307374", L(z));
            Set("x", "2");
            XCCalLst.PolylogN(L(s), L(x), z);
            Reported("Cannot always compute Polylog(s, x) for x > 1 and s != 2", L(z));
            // A complex a makes every (n + a)^s a complex power.
            Calc.fMC = 3;
            Set("x", "1", "1");
            // s is still 3 here, so this is the Hurwitz zeta at s = 3 and a = 1 + i.
            XCCalLst.ZetaHN(L(s), L(x), z);
            NearC("-0.18427646579396758586831727149029739258386", "-0.38332642517253310620134768881568504069609", L(z), 15);
        }

        /// <summary>
        /// At the negative integers where the value is 0, the reflections' sine must be exactly 0;
        /// elsewhere below 0 every factor of them counts.
        /// </summary>
        [Fact]
        public void Reflections()
        {
            // The result slot starts at 1, so each Zero below shows that the call overwrote it
            // with an exact 0.
            int x = Set("x", "-2"), z = Set("z", "1");
            XCCalLst.ZetaN(L(x), z);
            Zero(L(z));
            Set("x", "-4");
            XCCalLst.EtaN(L(x), z);
            Zero(L(z));
            Set("x", "3");
            // Odd Euler numbers vanish, so E(3) must also be an exact zero.
            XCCalLst.EulerL(L(x), L(z));
            Zero(L(z));
            Set("x", "-3.5");
            XCCalLst.ZetaN(L(x), z);
            Near("0.0044410113354794319585346580178197750862142", L(z));
            // The same x = -3.5 feeds all four reflections in turn, each checked against its own
            // reference.
            XCCalLst.EtaN(L(x), z);
            Near("-0.096047604045123188661553125936681010842979", L(z));
            XCCalLst.LambdaN(L(x), z);
            Near("-0.045803296354821878351509233959430617878384", L(z));
            XCCalLst.BetaN(L(x), z);
            Near("1.0708860159697958512366921243887635937745", L(z));
        }

        /// <summary>
        /// Near the pole 1 - 2^(1-x) cancels; far out 2^-x is below every precision.
        /// </summary>
        [Fact]
        public void PoleAndFarOut()
        {
            int x = Set("x", "1.000000000000000000000000000001"), z = Set("z", "0");
            XCCalLst.ZetaN(L(x), z);
            // Zeta(1 + 1E-30) is about 1E30 plus 0.5772... and is held to 40 digits. The fraction
            // after thirty integer digits must therefore survive the cancellation.
            Near("1000000000000000000000000000000.5772156649015328606065", L(z), 40);
            Set("x", "1E+30");
            XCCalLst.ZetaN(L(x), z);
            // At 1E+30 the result must print as exactly 1 for zeta, lambda and beta alike.
            Assert.Equal("1", Str(L(z)));
            XCCalLst.LambdaN(L(x), z);
            Assert.Equal("1", Str(L(z)));
            XCCalLst.BetaN(L(x), z);
            Assert.Equal("1", Str(L(z)));
            Assert.False(MultiID.muErr);
            Set("x", "1");
            XCCalLst.LambdaN(L(x), z);
            Reported("Lambda(1) is infinite", L(z));
        }

        [Fact]
        public void LerchRulesAndLimits()
        {
            // Here z is only the result slot. The Hurwitz zeta runs as Lerch with z = 1, so s =
            // 0.5 breaks the rule for |z| = 1 and Re(s) <= 1.
            int s = Set("s", "0.5"), a = Set("a", "1"), z = Set("z", "1");
            XCCalLst.ZetaHN(L(s), L(a), z);
            Reported("Cannot compute Lerch(z, s, a) for |z| > 1, or |z| = 1 and Re(s) <= 1", L(z));
            Set("s", "2");
            Set("a", "-2");
            Set("z", "1");
            // a = -2 is one of the poles the message names.
            XCCalLst.ZetaHN(L(s), L(a), z);
            Reported("a = 0, -1, -2, ... is a pole", L(z));
            Set("a", "-1.5");
            XCCalLst.ZetaHN(L(s), L(a), z);
            // The value equals 1/(-1.5)^2 + 1/(-0.5)^2 + Hurwitz(2, 0.5) = 0.4444 + 4 + 4.9348 =
            // 9.3792.
            Near("9.3792466449891237538616899443825200121012", L(z));
            Set("a", "1");
            XCCalLst.PolylogN(L(s), L(a), z);
            // Polylog(2, 1) must match Zeta(2).
            Near(Pi2d6, L(z));
            // Small x: the A_j summed as they stand.
            Set("a", "0.01");
            XCCalLst.PolylogN(L(s), L(a), z);
            Near("0.010025111740139094545468054412870779447982", L(z));
            // The part of A_j at z^4 = -0.5184 gains least, and sets the number of terms.
            Set("a", "0.6", "0.6");
            XCCalLst.PolylogN(L(s), L(a), z);
            NearC("0.51602579621774986633497487245641021595968878", "0.80452753941146863256893304350952311371288767", L(z), 44);
            Set("s", "3");
            Set("a", "-2");
            XCCalLst.PolylogN(L(s), L(a), z);
            // With s = 3, x = -2 lies outside the range this routine computes, unlike Polylog(2,
            // -3) in LerchCallers.
            Reported("Cannot always compute Polylog(s, x) for x < -1 and s != 2", L(z));
        }

        /// <summary>
        /// For Re(a) &lt; 0 the terms rise to a peak near n = -Re(a) before they fall.
        /// </summary>
        [Fact]
        public void LerchWithReABelowZero()
        {
            int s = Set("s", "2"), a = Set("a", "-50.5"), z = Set("z", "0");
            XCCalLst.ZetaHN(L(s), L(a), z);
            // a = -50.5 puts the peak of the terms near n = 50; the value is checked to 35 digits.
            Near("9.84999718608248422741552249622367215923252537575629", L(z), 35);
            int x = Set("x", "0.9");
            Set("s", "3");
            Set("a", "-100.5");
            // Lerch takes z first: here z = 0.9, s = 3 and a = -100.5, again checked to 35 digits.
            XCCalLst.Lerch(L(x), L(s), L(a), z);
            Near("-0.0000408939198941146794423799787360014480175559583", L(z), 35);
        }

        [Fact]
        public void HigherPrecision()
        {
            // Twelve limbs give room for the 86-digit checks below.
            Calc.fMC = 12;
            int x = Set("x", "3"), z = Set("z", "0");
            XCCalLst.ZetaN(L(x), z);
            Near("1.20205690315959428539973816151144999076498629234049888179227155534183820578631309018645587360933526", L(z), 86);
            Set("x", "2");
            Set("y", "0.5");
            // This is the same Polylog(2, 0.5) as in LerchCallers, now to 86 digits.
            XCCalLst.PolylogN(L(x), N("y"), z);
            Near("0.58224052646501250590265632015968010874419847480612642543434704787317104407168320081684031858791586", L(z), 86);
        }

        /// <summary>
        /// Every routine leaves the precision, the angle mode and the list as it found them, on
        /// the error paths too; degrees do not change the reflections.
        /// </summary>
        [Fact]
        public void StateLeftAsFound()
        {
            int x = Set("x", "-3.5"), s = Set("s", "3"), z = Set("z", "0");
            // Any list entry this call makes is in place before the first count below.
            XPCalLst.GetPiPtr();
            // Degrees stay on for every call that follows, and the -3.5 values must still match
            // those from Reflections.
            Calc.degMode = true;
            int used = 0;
            // Counts occupied slots, so that a routine which leaves a temporary in the list
            // changes the total.
            foreach (MultiN e in Common.nList) if (!ReferenceEquals(e, null)) used++;
            XCCalLst.ZetaN(L(x), z);
            Near("0.0044410113354794319585346580178197750862142", L(z));
            XCCalLst.BetaN(L(x), z);
            Near("1.0708860159697958512366921243887635937745", L(z));
            XCCalLst.EtaN(L(x), z);
            XCCalLst.LambdaN(L(x), z);
            Set("x", "150");
            XCCalLst.BetaL(L(x), L(z));
            Set("x", "-102");
            XCCalLst.BetaL(L(x), L(z));
            // x = 1 drives the error paths: the poles of Zeta and Lambda, and the Re(s) <= 1 rule
            // that ZetaHN reports.
            Set("x", "1");
            XCCalLst.ZetaN(L(x), z);
            XCCalLst.LambdaN(L(x), z);
            XCCalLst.ZetaHN(L(x), L(x), z);
            Set("x", "-2");
            // Polylog(3, -2) is reported, while Polylog(2, -2) with the constant two is computed.
            XCCalLst.PolylogN(L(s), L(x), z);
            XCCalLst.PolylogN(MultiCD.cTwo, L(x), z);
            // Errors are not checked one by one here; the flag is cleared once before the state
            // checks.
            MultiID.muErr = false;
            int now = 0;
            foreach (MultiN e in Common.nList) if (!ReferenceEquals(e, null)) now++;
            Assert.Equal(used, now);
            Assert.True(Calc.degMode);
            // This test never sets 6 itself, so the precision and mMax must equal their starting
            // values.
            Assert.Equal(6, Calc.fMC);
            Assert.Equal(6, MultiID.mMax);
            Assert.False(MultiFD.expanded);
        }
    }
}
