/*
 * Complex-number arithmetic and special functions for a multi-precision calculator whose values
 * live in the register list Common.nList. Most public methods take MultiC or MultiF operands and
 * write the result into register zI, and the R-prefixed ones pass Common.nList[zI] as their own
 * operand, so the register is updated in place. When the operands have zero imaginary parts, many
 * methods hand the work to XPCalLst and then clear the imaginary part. Otherwise they build the
 * complex result from real XPCalLst calls or from series in this class, such as Lerch, GamN, EtaN
 * and the incomplete gamma pair. Longer routines save MultiFD.expanded, Calc.fMC and MultiID.mMax,
 * call XPCalLst.Expand, and restore all three before Calc.NormN; scratch registers from
 * Common.InitNAdd are freed with Common.LDelete, loops poll MultiID.MuInterrupt and stop on
 * muAbort or muErr, and the last methods write values in base MultiID.baseO.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace MyNamespace
{
    public partial class XCCalLst
	{
		/// <summary>
		/// The only instance member; it sets Common.saveI to 2. Every other member is static and is
		/// called without an instance.
		/// </summary>
		public XCCalLst()
		{
            Common.saveI = 2;
		}

        /// <summary>
        /// Adds x to the value already in register zI and writes the sum back into zI.
        /// Common.nList[zI] is passed as the left operand of AddN, which is the pattern every
        /// R-prefixed method in this file follows.
        /// </summary>
        public static void RAddN (MultiF x, int zI) {
            XCCalLst.AddN(Common.nList[zI], x, zI);
        }

        /// <summary>
        /// Register minus x, in place: the register value is the left operand of SubN, so the order
        /// is zI − x and not x − zI.
        /// </summary>
        public static void RSubN (MultiF x, int zI) {
            XCCalLst.SubN(Common.nList[zI], x, zI);
        }

        /// <summary>
        /// The sum is formed in a scratch MultiF sized Calc.fMC and only then copied into register
        /// zI by Calc.SetToN, so x or y may be that same register without being overwritten
        /// halfway. DoneF releases the scratch value afterwards.
        /// </summary>
        public static void AddN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.AddF(x ,y, z);
            Calc.SetToN(z, zI);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// Same scratch-then-copy pattern as AddN, giving x − y; RSubN relies on this order to give
        /// register minus operand.
        /// </summary>
        public static void SubN (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.SubF(x ,y, z);
            Calc.SetToN(z, zI);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// MultiC overloads of the in-place add and subtract. Overload resolution picks these when
        /// the operand is a MultiC, so the work goes through MultiCD and the imaginary part takes
        /// part.
        /// </summary>
        public static void RAddN (MultiC x, int zI) {
            XCCalLst.AddN(Common.nList[zI], x, zI);
        }

        public static void RSubN (MultiC x, int zI) {
            XCCalLst.SubN(Common.nList[zI], x, zI);
        }

        /// <summary>
        /// Complex sum through MultiCD.AddC into a scratch MultiC of Calc.fMC, then copied into
        /// register zI and released, so x, y and the target may alias.
        /// </summary>
        public static void AddN (MultiC x, MultiC y, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.AddC(x ,y, z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        /// <summary>
        /// Complex difference x − y with the same scratch pattern; RSubN(MultiC) depends on this
        /// operand order.
        /// </summary>
        public static void SubN (MultiC x, MultiC y, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.SubC(x ,y, z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        /// <summary>
        /// Loads the integer d1 into register zI through a MultiF sized MultiID.sdInInt, the size
        /// used across this file whenever an integer constant is formed.
        /// </summary>
        public static void SetTo1N (int d1, int zI) {
            MultiF z = new MultiF(MultiID.sdInInt);
            MultiFD.SetTo1F(d1, z);
            Calc.SetToN(z, zI);
            MultiFD.DoneF(z);
        }
        /// <summary>
        /// Loads a double into register zI; the scratch MultiF here has a fixed size of 4, whatever
        /// Calc.fMC is.
        /// </summary>
        public static void SetToDbN (double db, int zI) {
            MultiF z = new MultiF(4);
            MultiFD.SetToDbF(db, z);
            Calc.SetToN(z, zI);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// Adds the integer d1 to register zI in place. The constant is built as a MultiF of size
        /// sdInInt and the addition goes through XPCalLst.RAddN rather than this class's RAddN.
        /// </summary>
        public static void RAdd1N (int d1, int zI) {
            MultiF z = new MultiF(MultiID.sdInInt);
            MultiFD.SetTo1F(d1, z);
            XPCalLst.RAddN(z, zI);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// Copies x into zI first and then adds d1 in place, so zI ends as x + d1 even when x is
        /// itself register zI.
        /// </summary>
        public static void Add1N (MultiC x, int d1, int zI) {
            Calc.SetToN(x, zI);
            RAdd1N(d1, zI);
        }

        /// <summary>
        /// Writes a blank line, a Base(baseO) header, the register name followed by ' =', the
        /// register's value, and a closing newline. Every write passes a null RichTextBox, so the
        /// output goes only to outF; tot carries the running column between the writes and width
        /// stays 0.
        /// </summary>
        public static void FormatNB (System.IO.StreamWriter outF, int zI) {
            int tot = 0;
            int width = 0;
            MultiID.WriteLn((RichTextBox)null, outF);
            MultiID.WriteTLn2((RichTextBox)null, outF, "Base(" + MultiID.baseO + ")", ref tot, width);
            MultiID.WriteT((RichTextBox)null, outF, Common.nList[zI].Nm + " =", ref tot, width);
            MultiCD.WriteC((RichTextBox)null, outF, Common.nList[zI], ref tot, width);
            MultiID.WriteLn((RichTextBox)null, outF);
        }

        /// <summary>
        /// Logical AND on zero tests: the result is cZero when either operand equals MultiCD.cZero
        /// under the MultiC == operator, and cOne otherwise. Example: 3 and 0 give 0; 3 and 2i give
        /// 1.
        /// </summary>
        public static void AndN (MultiC x, MultiC y, int zI) {
            if (x == MultiCD.cZero || y == MultiCD.cZero) {
                Calc.SetToN(MultiCD.cZero, zI);
                return;
            }
            Calc.SetToN(MultiCD.cOne, zI);
            return;
        }

        /// <summary>
        /// Logical OR: the result is cZero only when both operands equal cZero, and cOne in every
        /// other case.
        /// </summary>
        public static void OrN (MultiC x, MultiC y, int zI) {
            if (x == MultiCD.cZero && y == MultiCD.cZero) {
                Calc.SetToN(MultiCD.cZero, zI);
                return;
            }
            Calc.SetToN(MultiCD.cOne, zI);
            return;
        }

        /// <summary>
        /// Logical NOT. The zero test on x is taken before ClearN empties register zI, so the
        /// answer is right even when x is that register. The cleared register then gets V[0] = 1
        /// only when x was zero.
        /// </summary>
        public static void NotN (MultiC x, int zI) {
            bool xZero = MultiCD.ZTestC(x);
            Calc.ClearN(zI);
            if (xZero) Common.nList[zI].V[0] = 1;
            return;
        }

        /// <summary>
        /// Real product of x and y, written by SetToFS into the real part of register zI. The
        /// imaginary part of zI is left as it was, so callers must set or clear it themselves.
        /// </summary>
        public static void MulNFF (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.MulF(x ,y, z);
            MultiFD.SetToFS(z, Common.nList[zI]);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// Same real product, written into the imaginary part zI.I instead; MulN(MultiC, MultiF)
        /// pairs it with MulNFF to scale both parts.
        /// </summary>
        public static void MulNFI (MultiF x, MultiF y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            MultiFD.MulF(x ,y, z);
            MultiFD.SetToFS(z, Common.nList[zI].I);
            MultiFD.DoneF(z);
        }

        public static void MulN (MultiC x, MultiF y, int zI) { // does not call NormN

            // The real part Re(x)·y comes first through MulNFF and then Im(x)·y through MulNFI.
            // MulNFF only rewrites the real part of zI, so x.I is still intact for the second
            // product even when x is register zI.
            XCCalLst.MulNFF(x, y, zI);
            XCCalLst.MulNFI(x.I, y, zI);
            return;
        }

        public static void MulN (MultiF x, MultiF y, int zI) {

            // Real-by-real product. The imaginary part is cleared explicitly because MulNFF leaves
            // whatever was there, and then NormN normalises the register.
            XCCalLst.MulNFF(x ,y, zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
            return;
        }

        /// <summary>
        /// Builds d1 as a MultiC of size sdInInt with an imaginary part of size 1, and multiplies
        /// register zI by it in place through RMulN.
        /// </summary>
        public static void RMul1N (int d1, int zI) {
            MultiC z = new MultiC(MultiID.sdInInt, 1);
            MultiFD.SetTo1F(d1, z);
            RMulN(z, zI);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// zI = x·d1: x is copied into the register, then multiplied in place.
        /// </summary>
        public static void Mul1N (MultiC x, int d1, int zI) {
            Calc.SetToN(x, zI);
            RMul1N(d1, zI);
        }

        /// <summary>
        /// Full complex product via MultiCD.MulC into a scratch value, so x, y and the target
        /// register may be the same. SqN and RSqN rely on this when they pass the same operand
        /// twice.
        /// </summary>
        public static void MulN (MultiC x, MultiC y, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.MulC(x, y, z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        /// <summary>
        /// Register times x in place; the register value is the left operand.
        /// </summary>
        public static void RMulN (MultiC x, int zI) {
            XCCalLst.MulN(Common.nList[zI], x, zI);
        }

        /// <summary>
        /// Complex times real through MultiCD.MulCF, with the same scratch-then-copy pattern.
        /// ToRadN uses it with the stored value of π.
        /// </summary>
        public static void MulNF (MultiC x, MultiF y, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.MulCF(x, y, z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        /// <summary>
        /// Register times a real value in place.
        /// </summary>
        public static void RMulNF (MultiF x, int zI) {
            XCCalLst.MulNF(Common.nList[zI], x, zI);
        }

        /// <summary>
        /// Conjugate: copies x into zI and changes the sign of the imaginary part only.
        /// </summary>
        public static void ConjN (MultiC x, int zI) {
            Calc.SetToN(x , zI);
            MultiFD.ChSF(Common.nList[zI].I);
        }

        /// <summary>
        /// In-place conjugate of register zI.
        /// </summary>
        public static void RConjN (int zI) {
            MultiFD.ChSF(Common.nList[zI].I);
        }

        /// <summary>
        /// A real x gets MultiFD.SignF into the real part, with the imaginary part cleared. A
        /// complex x goes to MultiCD.SignC at raised precision.
        /// </summary>
        public static void SignN (MultiC x, int zI) {
            if (MultiFD.ZTestF(x.I)) {
                MultiFD.SetTo1F(MultiFD.SignF(x), Common.nList[zI]);
                MultiFD.ClearF(Common.nList[zI].I);
            }
            else {
                // The save pattern used throughout this file: MultiFD.expanded, Calc.fMC and
                // MultiID.mMax are saved, XPCalLst.Expand is called, and all three are put back
                // afterwards. Settings changed during the call therefore do not leak into later
                // operations, and scratch values are still sized from Calc.fMC as it stands after
                // Expand.
                bool expan = MultiFD.expanded;
                int fMC = Calc.fMC;
                int mMx = MultiID.mMax;
                XPCalLst.Expand();
                MultiC r = new MultiC(Calc.fMC);
                MultiCD.SignC(x, r);
                Calc.SetToN(r, zI);
                MultiCD.DoneC(r);
                MultiFD.expanded = expan;
                Calc.fMC = fMC;
                MultiID.mMax = mMx;
            }
            Calc.NormN(zI);
        }

        /// <summary>
        /// In-place sign of register zI.
        /// </summary>
        public static void RSignN (int zI) {
            XCCalLst.SignN(Common.nList[zI], zI);
        }

        /// <summary>
        /// x² through the complex product with x passed twice; MulN's scratch value makes this work
        /// even when x is register zI.
        /// </summary>
        public static void SqN (MultiC x, int zI) {
            XCCalLst.MulN(x , x , zI);
        }

        /// <summary>
        /// In-place square of register zI.
        /// </summary>
        public static void RSqN (int zI) {
            XCCalLst.MulN(Common.nList[zI], Common.nList[zI], zI);
        }

        /// <summary>
        /// Real base and real exponent go to XPCalLst.PowN when b.S is clear or p.C is
        /// non-negative, and the imaginary part is then cleared. Every other case, real or complex,
        /// falls through to the checks below.
        /// </summary>
        public static void PowN (MultiC b, MultiC p, int zI) {
            if (MultiFD.ZTestF(b.I) && MultiFD.ZTestF(p.I)) {
                if (!b.S || p.C >= 0) {
                    XPCalLst.PowN(b, p, zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }
            
            // Zero base: an exponent whose real part is positive gives 0 in zI. Any other exponent
            // writes an error and returns without writing zI.
            if (MultiCD.ZTestC(b)) {
                if ((MultiF)p > MultiFD.fZero) {
                    Calc.ClearN(zI);
                    return;
                }
                MultiID.MuWriteErr("Cannot divide by zero, continuing...");
                return;
            }
            // General case b^p = exp(p·ln b) at raised precision. The logarithm is held in a
            // scratch register named PowM-hI, multiplied by p in place, exponentiated into zI, and
            // freed before the saved settings are restored.
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int tI;
            Common.InitNAdd(1, "PowM-hI", out tI);
            XCCalLst.LnN(b, tI);
            XCCalLst.RMulN(p, tI);
            XCCalLst.ExpN(Common.nList[tI], zI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// PowN variant that writes into a MultiC instead of a register. The power goes to a
        /// temporary register, is copied into z and the register is freed. Aj and Lerch use it for
        /// their inner powers.
        /// </summary>
        public static void PowNC (MultiC b, MultiC p, MultiC z) {
            int tI;
            Common.InitNAdd(1, "PowNC-zI", out tI);
            XCCalLst.PowN(b , p , tI);
            MultiCD.SetToC(Common.nList[tI], z);
            Common.LDelete(tI);
        }

        /// <summary>
        /// Register raised to p, in place.
        /// </summary>
        public static void RPowN (MultiC p, int zI) {
            XCCalLst.PowN(Common.nList[zI], p, zI);
        }

        /// <summary>
        /// Modular power against the modulus register whose index FMBIok returns in mtI; a false
        /// return abandons the call without touching zI. With b, p and that modulus all real the
        /// work goes to XPCalLst.PowMN. Otherwise the full complex power is formed and then reduced
        /// by RModFMBN.
        /// </summary>
        public static void PowMN (MultiC b, MultiC p, int zI) {

            int mtI;
            if (!Common.FMBIok(zI, out mtI)) {
                return;
            }
            if (MultiFD.ZTestF(b.I) && MultiFD.ZTestF(p.I) && MultiFD.ZTestF(Common.nList[mtI].I)) {
                XPCalLst.PowMN(b , p , zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
            }
            else {
                XCCalLst.PowN(b , p , zI);
                XCCalLst.RModFMBN(zI);
            }
        }

        /// <summary>
        /// In-place modular power of register zI.
        /// </summary>
        public static void RPowMN (MultiC p, int zI) {
            XCCalLst.PowMN(Common.nList[zI], p, zI);
        }

        /// <summary>
        /// Divides register zI by the integer d1 in place through a real MultiF divisor of size
        /// sdInInt.
        /// </summary>
        public static void RDiv1N (int d1, int zI) {
            MultiF z = new MultiF(MultiID.sdInInt);
            MultiFD.SetTo1F(d1, z);
            RDivNF(z, zI);
            MultiFD.DoneF(z);
        }

        /// <summary>
        /// zI = u / d1: u is copied into the register first, then divided in place.
        /// </summary>
        public static void Div1N (MultiC u, int d1, int zI) {
            Calc.SetToN(u, zI);
            RDiv1N(d1, zI);
        }

        /// <summary>
        /// Complex quotient formed in scratch and then copied, so u, d and zI may alias.
        /// </summary>
        public static void DivN (MultiC u, MultiC d, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.DivC(u, d , z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        /// <summary>
        /// Quotient goes into zI and remainder into the register named Re, found or created by
        /// LFindAdd. The call is refused when Re is the target itself or rI equals Common.iTop,
        /// since one location cannot hold both results.
        /// </summary>
        public static void DivRemN (MultiC u, MultiC d, int zI) {
            MultiC z, uRem;
            int rI;
            Common.LFindAdd("Re", out rI);
            if (rI == zI || rI == Common.iTop) {
                MultiID.MuWriteErr("Cannot set same location to both quotient and remainder, continuing...");
                return;
            }
            z = new MultiC(Calc.fMC);
            uRem = new MultiC(Calc.fMC);
            // The remainder comes from Mod, u − d·floor(u/d) with each part floored separately, so
            // u − uRem is a multiple of d and the division below gives the integer quotient.
            // Example: u = 7, d = 2 gives uRem = 1 and quotient (7 − 1)/2 = 3.
            XCCalLst.Mod(u, d, uRem);
            MultiCD.DivC(u - uRem, d, z);
            // If the division raised muErr, both registers are set to zero rather than left with
            // one written and one stale.
            if (MultiID.muErr) {
                Calc.SetToN(MultiCD.cZero, rI);
                Calc.SetToN(MultiCD.cZero, zI);
            }
            else {
                Calc.SetToN(z, zI);
                Calc.SetToN(uRem, rI);
            }
        }

        /// <summary>
        /// Integer quotient only: uRem first holds the remainder from Mod and is then reused to
        /// receive (u − uRem)/d, which is copied into zI.
        /// </summary>
        public static void DivIntN (MultiC u, MultiC d, int zI) {
            MultiC uRem;
            uRem = new MultiC(Calc.fMC);
            XCCalLst.Mod(u, d, uRem);
            MultiCD.DivC(u - uRem, d, uRem);
            Calc.SetToN(uRem, zI);
        }

        /// <summary>
        /// Register divided by d, in place.
        /// </summary>
        public static void RDivN (MultiC d, int zI) {
            DivN(Common.nList[zI] , d , zI);
        }

        /// <summary>
        /// Complex value divided by a real one through MultiCD.DivCF, with the scratch-then-copy
        /// pattern.
        /// </summary>
        public static void DivNF (MultiC u, MultiF d, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.DivCF(u, d , z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        /// <summary>
        /// Register divided by a real value in place; LogN uses this with the stored ln 10.
        /// </summary>
        public static void RDivNF (MultiF d, int zI) {
            DivNF(Common.nList[zI] , d , zI);
        }

        /// <summary>
        /// True only when both the real and the imaginary part of register zI test as zero.
        /// </summary>
        public static bool ZTestNC (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI]) && MultiFD.ZTestF(Common.nList[zI].I)) return true;
            return false;
        }

        //////////////////////////////////////////////////////////
        //
        // Gamma and related functions
        //
        //////////////////////////////////////////////////////////

        private static int Aj (MultiC x , MultiC s , MultiC a , int j , MultiC result , string name) 
        {

            // Computes one A_j of the Lerch sum: A_j = sum over k >= 0 of 2^k·z^((j+1)2^k − 1) /
            // (a + (j+1)2^k − 1)^s, which is what the loop builds with xDbl = 2^k. On muAbort or
            // muErr the result is set to zero, and only muErr makes the return value 4.
            int retVal = 0;
            MultiC lastX , cVal , cVal2 , drTot , drSum , er0 , xDbl , aPlusX , powB;
            lastX = new MultiC(Calc.fMC);
            cVal = new MultiC(Calc.fMC);
            cVal2 = new MultiC(Calc.fMC);
            drTot = new MultiC(Calc.fMC);
            drSum = new MultiC(Calc.fMC);
            er0 = new MultiC(Calc.fMC);
            xDbl = new MultiC(Calc.fMC);
            aPlusX = new MultiC(Calc.fMC);
            powB = new MultiC(Calc.fMC);
            // xDbl starts at 1/2 so that the first doubling in the loop makes it 1, which is 2^0;
            // drTot holds j + 1 for the whole sum.
            xDbl &= MultiCD.cHalf;
            drTot &= j + 1;
            int n = 0;
            while (true) {
                xDbl *= 2;
                // cVal = (j+1)·2^k − 1, the power of z for term k. For j = 0 the powers run 0, 1,
                // 3, 7, ...; for j = 2 they run 2, 5, 11, 23, ...
                cVal &= xDbl * drTot - 1;
                if (MultiID.muErr) {
                    retVal = 4;
                }
                XCCalLst.PowNC(x , cVal , powB);
                if (MultiID.muAbort || MultiID.muErr) {
                    break;
                }
                // aPlusX = a + cVal is raised to s for the denominator, so er0 is the term
                // 2^k·z^cVal / (a + cVal)^s.
                MultiCD.AddC(a, cVal, aPlusX);
                XCCalLst.PowNC(aPlusX , s , cVal2);
                er0 &= xDbl * powB / cVal2;
                lastX &= drSum;
                drSum += er0;
                // The sum ends when it is zero or when the latest term no longer changes it at
                // working precision; lastX holds the sum before the term was added.
                if (MultiCD.ZTestC(drSum) || drSum == lastX) {
                    break;
                }
                MultiID.MuInterrupt();
                if (MultiID.statReq3) {
                    Common.SingleSpace();
                    MultiID.WriteT(name + ": Aj Iteration = " + n);
                    MultiID.TimeDel();
                    MultiID.statReq3 = false;
                }
                // Past about 1000 terms muErr is set, which ends the loop below and makes the
                // caller see 4.
                if (n > 1000) {
                    MultiID.muErr = true;
                }
                if (MultiID.muAbort || MultiID.muErr) break;
                n++;
            }
            // An aborted or failed sum is zeroed before it is copied into result.
            if (MultiID.muAbort || MultiID.muErr) drSum &= 0;
            if (MultiID.muErr) {
                retVal = 4;
            }
            result &= drSum;
            MultiCD.DoneC(powB);
            MultiCD.DoneC(xDbl);
            MultiCD.DoneC(aPlusX);
            MultiCD.DoneC(er0);
            MultiCD.DoneC(drTot);
            MultiCD.DoneC(drSum);
            MultiCD.DoneC(cVal2);
            MultiCD.DoneC(lastX);
            MultiCD.DoneC(cVal);
            return retVal; // return to continue, 4 for break

        }

        /// <summary>
        /// Terms of the sum of the A_j for the working digits, from doubles. Summed as they stand,
        /// the A_j fall as |z|^j. With the acceleration of Cohen, Villegas and Zagier (cvz), the
        /// k-th part of A_j, of size e^la at j = 0, goes as (z^(2^k))^j and needs
        /// (dig + la) / ln(5.83 / rho(1 - 2 z^(2^k))) terms, where rho(w) = |w + sqrt(w^2 - 1)| is
        /// 1 on [-1, 1] and 5.83 at 3: no gain where z^(2^k) = -1.
        /// </summary>
        private static double LerchTerms (System.Numerics.Complex c, bool cvz, double sr) {
            // dig is the precision in natural-log units: Calc.fMC·muDMax decimal digits times ln
            // 10. With 70 decimal digits, dig ≈ 161.2.
            double dig = Calc.fMC * MultiID.muDMax * Math.Log(10);
            // m = |z| capped at 1; m = 1 means the terms do not shrink geometrically.
            double m = Math.Min(c.Magnitude, 1);
            // Plain summation needs dig / −ln m terms. For |z| = 0.5 and dig ≈ 161.2 that is about
            // 233; at |z| = 1 the count is infinite.
            if (!cvz) return m < 1 ? dig / -Math.Log(m) : double.PositiveInfinity;
            double n = 0;
            System.Numerics.Complex t = c, w, r;
            // Walks k = 0, 1, 2, ... with t = z^(2^k), keeping the largest term count that any
            // part needs; k stops at 4000.
            for (int k = 0; k < 4000; k++) {
                // la is the log size of part k: k·ln 2·(1 − Re s) plus (2^k − 1)·ln m. Once it
                // falls below −dig, part k and beyond lie under the working precision and the
                // count found so far is returned.
                double la = k == 0 ? 0 : k * Math.Log(2) * (1 - sr) + (m < 1 ? (Math.Pow(2, k) - 1) * Math.Log(m) : 0);
                if (la < -dig) return n;
                w = 1 - 2 * t;
                r = System.Numerics.Complex.Sqrt(w * w - 1);
                // g = ln(5.8284 / rho), with rho the larger of |w ± sqrt(w² − 1)|, and g <= 0
                // means this part does not converge. For t = 0, w = 1 and r = 0, so rho = 1 and g
                // ≈ 1.763, needing about (dig + la)/1.763 terms.
                double g = Math.Log(5.8284 / Math.Max((w + r).Magnitude, (w - r).Magnitude));
                if (g <= 0) return double.PositiveInfinity;
                n = Math.Max(n, (dig + la) / g);
                // Squares t to move on to the next part, z^(2^(k+1)).
                t *= t;
            }
            return double.PositiveInfinity;
        }

        /// <summary>
        /// The fewest terms for z = c: summed, accelerated, or with the even and odd n taken apart
        /// (up to dp times), which costs the terms of c^2 twice:
        /// Phi(z, s, a) = 2^-s (Phi(z^2, s, a/2) + z Phi(z^2, s, (a+1)/2)).
        /// </summary>
        private static double LerchCost (System.Numerics.Complex c, int dp, double sr) {
            // Best of the accelerated and plain counts at this level. With dp > 0 the split is
            // also tried at twice the cost of z², searched recursively for up to dp more levels.
            double n = Math.Min(LerchTerms(c, true, sr), LerchTerms(c, false, sr));
            if (dp > 0) n = Math.Min(n, 2 * LerchCost(c * c, dp - 1, sr));
            return n;
        }

        /// <summary>
        /// Lerch transcendent Phi(z, s, a) into register zI. It rejects points outside the region
        /// of convergence and the poles in a, then takes one of four paths: a shift for Re a &lt;
        /// 0, the even/odd split, an error when over 10000 terms would be needed, or the weighted
        /// A_j sum. It calls itself for the first two paths and clears zI on abort or error.
        /// </summary>
        public static void Lerch (MultiC z, MultiC s, MultiC a, int zI) {
            // Phi(z, s, a) = sum over n >= 0 of z^n / (n + a)^s = A_0 - A_1 + A_2 - ..., for |z| < 1,
            // or |z| = 1 with Re(s) > 1, where the sums of the Aj terms converge.
            double zr, zi, sr;
            // Double copies of z and Re s only steer the choice of path; the values themselves are
            // computed in MultiC.
            MultiCD.GetDbC(out zr, z);
            MultiFD.GetDbF(out zi, z.I);
            MultiFD.GetDbF(out sr, s);
            double zm = zr * zr + zi * zi;
            // |z|² is compared with 1 ± 1E-12, so a |z| that is 1 up to double rounding counts as
            // lying on the circle.
            if (zm > 1 + 1E-12 || (zm > 1 - 1E-12 && sr <= 1)) {
                MultiID.MuWriteErr("Cannot compute Lerch(z, s, a) for |z| > 1, or |z| = 1 and Re(s) <= 1");
                Calc.ClearN(zI);
                return;
            }
            // The test on a (zero imaginary part, a.C non-negative, and a.S set or a equal to
            // zero) is the one the message below names as a pole.
            if (MultiFD.ZTestF(a.I) && a.C >= 0 && (a.S || MultiFD.ZTestF(a))) {
                MultiID.MuWriteErr("Lerch(z, s, a) error: a = 0, -1, -2, ... is a pole");
                Calc.ClearN(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            System.Numerics.Complex zc = new System.Numerics.Complex(zr, zi);
            // Counts for the accelerated and the plain sum; acc picks the smaller, and the
            // accelerated one wins ties.
            double nAcc = LerchTerms(zc, true, sr);
            double nSum = LerchTerms(zc, false, sr);
            bool acc = nAcc <= nSum;
            int tI;
            Common.InitNAdd(1, "Lerch-tI", out tI);
            double ar;
            MultiFD.GetDbF(out ar, a);
            // The sums of the A_j need terms that fall from n = 0. For Re(a) < 0 they rise to a
            // peak near n = -Re(a), so the terms up to the first n with Re(n + a) > 0 are summed
            // directly: Phi(z, s, a) = sum over n < m of z^n / (n + a)^s + z^m Phi(z, s, a + m).
            if (ar < 0) {
                // m is the first shift with Re(a + m) > 0. For a = −2.5, m = 3: the terms for a =
                // −2.5, −1.5 and −0.5 are summed here, and the rest comes from Phi(z, s, 0.5)
                // times z^3.
                int m = (int)Math.Floor(-ar) + 1;
                MultiC zn, an, pw, sum;
                zn = new MultiC(Calc.fMC);
                an = new MultiC(Calc.fMC);
                pw = new MultiC(Calc.fMC);
                sum = new MultiC(Calc.fMC);
                zn &= 1;
                an &= a;
                // zn holds z^n and an holds a + n; after the loop they are z^m and a + m, which is
                // exactly what the tail call needs.
                for (int n = 0; n < m; n++) {
                    XCCalLst.PowNC(an, s, pw);
                    sum += zn / pw;
                    zn *= z;
                    an += MultiCD.cOne;
                    MultiID.MuInterrupt();
                    if (MultiID.muAbort || MultiID.muErr) {
                        break;
                    }
                }
                // Recursion with a + m, whose real part is positive, so this branch is not taken
                // again inside it.
                XCCalLst.Lerch(z, s, an, tI);
                XCCalLst.RMulN(zn, tI);
                XCCalLst.AddN(sum, Common.nList[tI], zI);
                MultiCD.DoneC(sum);
                MultiCD.DoneC(pw);
                MultiCD.DoneC(an);
                MultiCD.DoneC(zn);
            }
            // The even and odd n are taken apart when that is clearly fewer terms.
            else if (2 * LerchCost(zc * zc, 3, sr) < 0.75 * Math.Min(nAcc, nSum)) {
                int t2I;
                Common.InitNAdd(1, "Lerch-t2I", out t2I);
                // tI receives Phi(z², s, a/2) and t2I receives Phi(z², s, (a+1)/2); the second a
                // is formed by adding 1/2 to a/2.
                MultiC z2 = new MultiC(Calc.fMC);
                MultiC aH = new MultiC(Calc.fMC);
                z2 &= z * z;
                aH &= a / 2;
                XCCalLst.Lerch(z2, s, aH, tI);
                aH &= aH + MultiCD.cHalf;
                XCCalLst.Lerch(z2, s, aH, t2I);
                // Combines the halves as tI + z·t2I, then multiplies by 2^−s, which PowN(2, −s)
                // places in t2I.
                XCCalLst.RMulN(z, t2I);
                XCCalLst.RAddN(Common.nList[t2I], tI);
                XCCalLst.PowN(MultiCD.cTwo, -s, t2I);
                XCCalLst.MulN(Common.nList[tI], Common.nList[t2I], zI);
                Common.LDelete(t2I);
            }
            else if (Math.Min(nAcc, nSum) > 10000) {
                MultiID.MuWriteErr("Cannot compute Lerch(z, s, a) here: the sum converges too slowly");
            }
            else {
                // Phi = (c_0 A_0 + c_1 A_1 + ...) / d. Accelerated, d = ((3 + sqrt 8)^n +
                // (3 + sqrt 8)^-n) / 2, c_j = b_j - c_(j-1), b_(j+1) = b_j (j + n)(j - n) /
                // ((j + 1/2)(j + 1)), b_0 = -1, c_(-1) = -d; otherwise d = 1, b_j = 0, so that
                // c_j = (-1)^j.
                int n = (int)Math.Min(nAcc, nSum) + 3;
                MultiF d, b, c;
                d = new MultiF(Calc.fMC);
                b = new MultiF(Calc.fMC);
                c = new MultiF(Calc.fMC);
                MultiC aj, sum, lastX;
                aj = new MultiC(Calc.fMC);
                sum = new MultiC(Calc.fMC);
                lastX = new MultiC(Calc.fMC);
                d &= 1;
                if (acc) {
                    // For the accelerated sum XPCalLst.CvzDF fills d for this n, using tI as
                    // scratch; otherwise d stays 1.
                    XPCalLst.CvzDF(n, d, tI);
                }
                b &= acc ? -1 : 0;
                c &= -d;
                for (int j = 0; j < n; j++) {
                    // c becomes b − c before A_j is weighted, so j = 0 uses c_0 = b_0 + d: 1 for
                    // the plain sum and d − 1 when accelerated.
                    MultiFD.SubF(b, c, c);
                    // A return of 4 from Aj means muErr stopped its inner sum; the message is
                    // skipped when the user aborted.
                    if (XCCalLst.Aj(z, s, a, j, aj, "Lerch") == 4) {
                        if (!MultiID.muAbort) {
                            MultiID.MuWriteErr("Lerch(z, s, a): the sum of A_" + j + " does not settle");
                        }
                        break;
                    }
                    // The weighted term c_j·A_j is added to sum, while lastX keeps the previous
                    // sum for the settle test below.
                    MultiCD.MulCF(aj, c, aj);
                    MultiCD.SetToC(sum, lastX);
                    MultiCD.RAddC(aj, sum);
                    // The weights fall with j, so the sum is done once a term no longer changes it.
                    if (sum == lastX) {
                        break;
                    }
                    // Advances b_j to b_(j+1) as b·2(j+n)(j−n) / ((2j+1)(j+1)), the doubled form
                    // of the recurrence above. For n = 10 and j = 0 the factor is −200/1. In the
                    // plain sum b is 0 and stays 0.
                    MultiFD.RMul1F(2 * (j + n) * (j - n), b);
                    MultiFD.Div1F(b, (2 * j + 1) * (j + 1), b);
                    MultiID.MuInterrupt();
                    if (MultiID.muAbort || MultiID.muErr) {
                        break;
                    }
                }
                // The result is sum / d, written into zI through lastX.
                MultiCD.DivCF(sum, d, lastX);
                Calc.SetToN(lastX, zI);
                MultiCD.DoneC(lastX);
                MultiCD.DoneC(sum);
                MultiCD.DoneC(aj);
            }
            // tI was allocated before the paths split and is freed here on every path. On abort or
            // error zI is cleared before the saved settings are restored.
            Common.LDelete(tI);
            if (MultiID.muAbort || MultiID.muErr) {
                Calc.ClearN(zI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

 
        /// <summary>
        /// Gamma for complex x. Real x goes to XPCalLst.GamN. Otherwise, after a range check, Re x
        /// &lt; −5 is reflected to 1 − x, and the argument is shifted up by an integer i1 so its
        /// real part reaches f. ln Gamma is then summed as an asymptotic series with Bernoulli
        /// numbers, exponentiated, and divided back down; the reflection is undone with π /
        /// (sin(πx)·Gamma(1 − x)).
        /// </summary>
        public static void GamN (MultiC x, int zI) {
        
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.GamN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }
            
            MultiF maxUse, minUse;
            int cnt;
            maxUse = new MultiF(4);
            minUse = new MultiF(4);
            MultiFD.ValueF10("+4.05997,83000,01705,88908,81E+18", out cnt, maxUse);
            MultiFD.ValueF10("-4.05997,83000,01705,88908,81E+18", out cnt, minUse);
            // Real parts beyond the bounds parsed from the two decimal strings are refused, with
            // zI cleared and both bound values released.
            if ((MultiF)x > maxUse || (MultiF)x < minUse) {
                MultiID.MuWriteErr("Number too large for gamma function");
                Calc.ClearN(zI);
                MultiFD.DoneF(minUse);
                MultiFD.DoneF(maxUse);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            // degMode is switched off so that the sine used for reflection works in radians; it is
            // restored at the end.
            bool degM = Calc.degMode;
            Calc.degMode = false;
            // maxUse is reused as the constant −5: real parts below it are reflected.
            maxUse &= -5;
            bool inConv = (MultiF)x < maxUse;
            MultiFD.DoneF(minUse);
            MultiFD.DoneF(maxUse);
            MultiC z, xRInt;
            if (inConv) {
                z = new MultiC(Calc.fMC);
                z &= 1 - x;
            }
            else {
                z = new MultiC(Calc.fMC);
                z &= x;
            }

            double dMax = Calc.fMC * MultiID.muDMax;
            // f is the real part that the shifted argument must reach, and n is the Bernoulli
            // limit wanted. With dMax = 70 digits, 70^1.5/13 ≈ 45.05 gives f = 46, and n = 42 + 20
            // = 62.
            int f = (int)(Math.Pow(dMax, 1.5) / 13) + 1;
            int n = (int)(0.6 * dMax) + 20;
            xRInt = new MultiC(Calc.fMC);
            // xRInt starts as z and then has f subtracted and its sign changed, giving a real part
            // of f − Re z. When that is positive it becomes the shift i1 through Get1F, otherwise
            // i1 = 0. Example: z = 3 + i with f = 46 gives a real part of 43.
            xRInt &= z;
            xRInt -= f;
            MultiFD.ChSF(xRInt);
            int i1;
            if ((MultiF)xRInt <= MultiFD.fZero)
                i1 = 0;
            else
                MultiFD.Get1F(out i1, xRInt);

            // xRInt = z + i1 is the shifted argument; z itself is no longer needed.
            xRInt &= z + i1;
            MultiCD.DoneC(z);

            MultiC zp1m2_1d2;
            zp1m2_1d2 = new MultiC(Calc.fMC);
            // zp1m2_1d2 collects (xRInt − 1/2)·ln xRInt − xRInt + ½·ln(2π), the leading part of ln
            // Gamma(xRInt).
            zp1m2_1d2 &= xRInt;
            zp1m2_1d2 -= MultiCD.cHalf;
            int tI;
            Common.InitNAdd(1, "GamN-tI", out tI);
            Calc.SetToN(xRInt, tI);
            XCCalLst.RLnN(tI);
            MultiCD.MulC(zp1m2_1d2, Common.nList[tI], zp1m2_1d2);
            zp1m2_1d2 -= xRInt;
            int piI = XPCalLst.GetPiPtr();
            // tI is reused: 2π from the stored π pointer, then its logarithm, then half of that.
            XCCalLst.MulN(MultiFD.fTwo, Common.nList[piI], tI);
            XCCalLst.RLnN(tI);
            XCCalLst.MulN(MultiFD.fHalf, Common.nList[tI], tI);
            zp1m2_1d2 += Common.nList[tI];

            MultiF i, iD;
            // i and iD start at 2 and 1. Term k uses B(i) / (i·iD·xRInt^(2k−1)) with i = 2k and iD
            // = 2k − 1, so the first two terms are B(2)/(2·1·x) and B(4)/(4·3·x³).
            i = new MultiF(1);
            i.V[0] = 2;
            iD = new MultiF(1);
            iD.V[0] = 1;
            MultiC xRIntPk, xRIntP2;
            xRIntPk = new MultiC(Calc.fMC);
            xRIntPk &= xRInt;
            xRIntP2 = new MultiC(Calc.fMC);
            MultiCD.MulC(xRInt, xRInt, xRIntP2);

            int mn;
            
            // Bernoulli numbers are generated up to the smaller of n and Calc.limBern before the
            // loop reads them through Calc.Bern.
            mn = Math.Min(n, Calc.limBern);
            Common.GenBernI(mn);
            MultiC denom, drTot;
            denom = new MultiC(Calc.fMC);
            drTot = new MultiC(Calc.fMC);
            bool drDone = false;
            // Adds terms until one no longer changes the sum: denom ends as the new sum minus the
            // old, and a zero difference ends the loop. xRIntPk is multiplied by xRInt² each time,
            // so the power rises by two per term.
            do {
                MultiID.MuInterrupt();
                Calc.Bern(i, tI);
                MultiFD.MulF(i, iD, denom);
                MultiFD.ClearF(denom.I);
                MultiCD.MulC(xRIntPk, denom, denom);
                MultiCD.DivC(Common.nList[tI], denom, denom);
                MultiCD.AddC(zp1m2_1d2, denom, drTot);
                MultiCD.SubC(drTot, zp1m2_1d2, denom);
                if (MultiCD.ZTestC(denom)) {
                    drDone = true;
                }
                else {
                    MultiCD.SetToC(drTot, zp1m2_1d2);
                    MultiCD.MulC(xRIntPk, xRIntP2, xRIntPk);
                    MultiFD.AddF(i, MultiFD.fTwo, i);
                    MultiFD.AddF(iD, MultiFD.fTwo, iD);
                }
            } while (!drDone && !MultiID.muAbort && !MultiID.muErr);
            if (MultiID.diagOn) {
                int ll;
                MultiFD.Get1F(out ll, i);
                MultiID.WriteLn("Used Bernoulli number B(" + ll + ")");
            }
            // exp of the sum gives Gamma(xRInt). The loop below divides by xRInt − 1, xRInt − 2,
            // ..., z, i1 factors in all, because Gamma(z) = Gamma(z + i1) / (z(z+1)···(z + i1 −
            // 1)).
            XCCalLst.ExpN(zp1m2_1d2, tI);
            denom &= MultiCD.cOne;       // denom is a scratch variable
            mn = 0;
            while (mn++ < i1) {
	            MultiFD.Add1F(xRInt , -1, xRInt);
                MultiCD.MulC(denom, xRInt, denom);
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    // On abort the result is cleared and denom reset to 1, so the division after
                    // the loop leaves the cleared value as it is.
                    Calc.ClearN(tI);
                    denom &= 1;
                    break;
                }
            }
            MultiFD.DoneF(drTot);
            XCCalLst.RDivN(denom, tI);
            MultiCD.DoneC(denom);
            MultiCD.DoneC(xRIntP2);
            MultiCD.DoneC(xRIntPk);
            MultiFD.DoneF(iD);
            MultiFD.DoneF(i);
            // Undoing the reflection: with z = 1 − x, tI holds Gamma(1 − x), and Gamma(x) = π /
            // (sin(πx)·Gamma(1 − x)).
            if (inConv) {
                int t2I;
                Common.InitNAdd(1, "GamN-t2I", out t2I);
                XCCalLst.MulN(x, Common.nList[piI], t2I);
                XCCalLst.RSinN(t2I);
                XCCalLst.RMulN(Common.nList[t2I], tI);
                XCCalLst.DivN(Common.nList[piI], Common.nList[tI], tI);
                Common.LDelete(t2I);
            }
            Calc.SetToN(Common.nList[tI], zI);
            Common.LDelete(tI);
            MultiFD.DoneF(zp1m2_1d2);
            MultiFD.DoneF(xRInt);
            Calc.degMode = degM;
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Alternating sum over odd m of ±m^−x for complex x, with real x going to XPCalLst.BetaN.
        /// Re x &lt; 1/2 is reflected to z = 1 − x. The sum 1 − 3^−z + 5^−z − ... is taken directly
        /// up to m = 4·ll + 1 with the last term halved, a Bernoulli-number tail correction is
        /// added until it stops changing, and the reflection is undone with
        /// sin(πz/2)·(2/π)^z·Gamma(z).
        /// </summary>
        public static void BetaN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.BetaN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            // Raised precision plus an extra guard from MultiFD.fGuard; restoring the same three
            // saved settings undoes both calls.
            XPCalLst.ExpandMore(MultiFD.fGuard);
            bool degM = Calc.degMode;
            Calc.degMode = false;
            MultiC z;
            bool inConv = (MultiF)x < MultiFD.fHalf;
            if (inConv) {
                z = new MultiC(Calc.fMC);
                z &= 1 - x;
            }
            else {
                z = new MultiC(Calc.fMC);
                z &= x;
            }

            MultiC a1dm, a2, e0p;
            a2 = new MultiC(Calc.fMC);
            a1dm = new MultiC(Calc.fMC);
            e0p = new MultiC(Calc.fMC);

            double dMax = Calc.fMC*MultiID.muDMax;
            // ll sets the count of direct terms: dMax²/300 + 5, but never less than 300. With 70
            // digits, 70·70/300 + 5 ≈ 21.3 is lifted to 300, so np1m4 = 1201 and the odd m from 3
            // to 1199 are summed, 599 terms.
            int ll = (int)(dMax/300*dMax + 5);
            if (ll < 300) ll = 300;
            
            int np1m4 = 4 * ll + 1;
            MultiC i = new MultiC(1);
            a1dm &= 0;
            MultiID.ADiag("BetaN: n = " + ll);
            // z is negated so that PowN(m, z) gives m^−z; it is negated back after the direct sum.
            MultiCD.ChSC(z);

            bool neg = false;
            int tI;
            Common.InitNAdd(1, "BetaN-tI", out tI);
            for (int m = 3; m < np1m4; m += 2) {
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    break;
                }
                // neg flips before each term, so m = 3 is subtracted, m = 5 added, and so on. The
                // m = 1 term is added as 1 after the tail correction.
                neg = !neg;
                i &= m;
                XCCalLst.PowN(i ,z ,tI);
                if (neg) {
                    MultiCD.RSubC(Common.nList[tI] , a1dm);
                }
                else {
                    MultiCD.RAddC(Common.nList[tI] , a1dm);
                }
                if (MultiID.statReq2) {
                    MultiID.nDone = m-2;
                    MultiID.nToGo = np1m4 - m - 1;
                    MultiID.WritenDone("BetaN:");
                }
            }
            // The end term at N = np1m4 enters at half weight.
            i &= np1m4;
            XCCalLst.PowN(i ,z , tI);
            XCCalLst.RMulN(MultiCD.cHalf , tI);
            MultiCD.RAddC(Common.nList[tI] , a1dm);   // sum
            MultiCD.ChSC(z);

            MultiC tc1 , powt , powb , e2 , drTerm;
            tc1 = new MultiC(Calc.fMC);
            powt = new MultiC(Calc.fMC);
            powb = new MultiC(Calc.fMC);
            e2 = new MultiC(Calc.fMC);
            drTerm = new MultiC(Calc.fMC);
            // Tail setup: tc1 starts at 4 and is multiplied by 4 each pass, so (tc1 − 1)·tc1 gives
            // (4^k − 1)·4^k. a2 starts as 4·N^(z+1) and gains N² and (n+1)(n+2) per pass, while
            // powt and powb build the rising products of z, z + 1, ... that multiply B(n).
            tc1 &= 4;
            powt &= z;
            powt += 1;
            XCCalLst.PowN(i ,powt ,tI);
            MultiCD.Mul1C(Common.nList[tI] , 4 , a2);
            powt &= z;
            powb &= powt;
            Common.GenBernI(Calc.limBern);
            // n walks the even Bernoulli indices 2, 4, 6, ...; the factor powt enters drTerm only
            // from n = 4 on.
            int n = 2;
            while (true) {
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    break;
                }
                e2 &= n;
                Calc.Bern(e2 , tI);
                MultiCD.SubC(tc1 , MultiCD.cOne , drTerm);
                MultiCD.MulC(drTerm , tc1 , drTerm);
                MultiCD.MulC(drTerm , powb , drTerm);
                MultiCD.AddC(powt , MultiCD.cOne , powt);
                MultiCD.MulC(powt , powb , powb);
                if (n > 2) {
                    MultiCD.MulC(drTerm , powt , drTerm);
                    MultiCD.AddC(powt , MultiCD.cOne , powt);
                    MultiCD.MulC(powt , powb , powb);
                }
                MultiCD.MulC(drTerm , Common.nList[tI] , drTerm);
                MultiCD.DivC(drTerm , a2 , drTerm);

                // Stops when adding drTerm leaves a1dm unchanged; the Bernoulli index used last is
                // reported through ADiag.
                MultiCD.AddC(a1dm , drTerm , e0p);
                if (a1dm == e0p) {
                    MultiID.ADiag("Used Bernoulli number B(" + n + ")");
                    n++;
                    break;
                }
                MultiCD.SetToC(e0p , a1dm);
                MultiCD.MulC(tc1 , MultiCD.cFour , tc1);
                MultiCD.MulC(a2 , i , a2);
                MultiCD.MulC(a2 , i , a2);
                e2 &= n + 1;
                MultiCD.MulC(a2 , e2 , a2);
                e2 &= n + 2;
                MultiCD.MulC(a2 , e2 , a2);
                n += 2;
            }
            MultiCD.DoneC(drTerm);
            MultiCD.DoneC(e2);
            MultiCD.DoneC(powb);
            MultiCD.DoneC(powt);
            MultiCD.DoneC(tc1);
            MultiCD.DoneC(i);

            // Adds the m = 1 term, which the direct loop started past.
            a1dm += 1;
            if (inConv) {
                int piI = XPCalLst.GetPiPtr();

                // Reflection: sin(πz/2), then (2/π)^z with its imaginary part cleared, then
                // Gamma(z), all multiplied into a1dm.
                XCCalLst.MulN(z, MultiCD.cHalf, tI);
                XCCalLst.RMulN(Common.nList[piI], tI);
                XCCalLst.RSinN(tI);
                MultiCD.MulC(Common.nList[tI], a1dm, a1dm);
                MultiFD.DivF(MultiFD.fTwo, Common.nList[piI], a2);
                MultiFD.ClearF(a2.I);
                XCCalLst.PowN(a2, z, tI);
                MultiCD.MulC(Common.nList[tI], a1dm, a1dm);
                XCCalLst.GamN(z, tI);
                MultiCD.MulC(Common.nList[tI], a1dm, a1dm);
            }
            Calc.SetToN(a1dm, zI);
            Common.LDelete(tI);
            MultiCD.DoneC(e0p);
            MultiCD.DoneC(a1dm);
            MultiCD.DoneC(a2);
            MultiCD.DoneC(z);
            if (MultiID.muAbort || MultiID.muErr) {
                Calc.ClearN(zI);
            }

            Calc.degMode = degM;
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        // x can have an imaginary part
        public static void BetaL (MultiC x, MultiC z) {

            // Real x goes to XPCalLst.BetaL, and |Re x| <= 100 goes to BetaN. Re x below that
            // range is reflected through BetaL(1 − x). Everything else is a product over odd
            // primes p of p^x / (p^x − 1) when p mod 4 is 1 and p^x / (p^x + 1) when it is 3,
            // stopped when the ±1 no longer changes p^x at working precision.
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.BetaL(x, z);
                MultiFD.ClearF(z.I);
                Calc.NormNM(z);
                return;
            }
            int tI;
            // The prime loop raises each p to this copy, sX, sized from x's own part sizes.
            MultiC sX = new MultiC(x.N, x.I.N);   // copy of x, as it might get changed
            MultiCD.SetToC(x, sX);
                

            MultiF maxUse = new MultiF(1);
            maxUse &= 100;
            Common.InitNAdd(1, "BetaL-tI", out tI);
            if ((MultiF)x <= maxUse && (MultiF)x >= -maxUse) {
                MultiID.WriteLn("BetaL: |X.r| <= 100, using Beta(X)");
                XCCalLst.BetaN(x, tI);
                Calc.SetToNM(Common.nList[tI], z);
                Common.LDelete(tI);
                Calc.NormNM(z);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            // Only Re x < −100 can reach here with reflect set, so y = 1 − x has a real part above
            // 101 and the recursive call takes the prime product.
            bool reflect = (MultiF)x < MultiFD.fHalf;
            MultiC y;
            MultiC betaY;
            MultiC result;
            if (reflect) {
                y = new MultiC(Calc.fMC, Calc.fMC);
                betaY = new MultiC(Calc.fMC, Calc.fMC);
                result = new MultiC(Calc.fMC, Calc.fMC);
                y &= 1 - x;
                XCCalLst.BetaL(y, betaY);
                MultiCD.SetToC(betaY, result);
                MultiCD.DoneC(betaY);
                if (!MultiID.muAbort && !MultiID.muErr) {
                    Calc.SetToN(y, tI);
                    // sin(πy/2) is computed in degrees as sin(90°·(y mod 4)), which keeps the
                    // argument small; degMode is switched on just for this and then restored.
                    XPCalLst.Mod(y, MultiFD.fFour, Common.nList[tI]);
                    bool degM = Calc.degMode;
                    Calc.degMode = true;
                    XCCalLst.RMul1N(90, tI);
                    XCCalLst.RSinN(tI);
                    MultiCD.MulC(Common.nList[tI], result, result);
                    Calc.degMode = degM;
                    int piPtr = XPCalLst.GetPiPtr();
                    MultiC dbl = new MultiC(Calc.fMC, Calc.fMC);
                    // Then (2/π)^y and Gamma(y) are multiplied in, matching the reflection used in
                    // BetaN.
                    MultiCD.DivC(MultiCD.cTwo, Common.nList[piPtr], dbl);
                    XCCalLst.PowN(dbl, y, tI);
                    MultiCD.MulC(Common.nList[tI], result, result);
                    XCCalLst.GamN(y, tI);
                    MultiCD.MulC(Common.nList[tI], result, result);
                }
                Common.LDelete(tI);
                Calc.SetToNM(result, z);
                MultiFD.expanded = expan;
                Calc.fMC = fMC;
                MultiID.mMax = mMx;
                Calc.NormNM(z);
                return;
            }

            int t2I, kp;           // entry for p^x +- 1, prime loop counter
            double p;
            Common.InitNAdd(1, "BetaL-t2I", out t2I);
            // Each outer pass calls NPrimes.NPrime(loopMax, false) and walks iP[1..loopMax]. The
            // two NPrimes constructions before the loop and new NPrimes(0, 0) on every exit
            // bracket its use.
            int loopMax = 105000;
            int prLarge = 5500000;
            MultiC pC = new MultiC(2);
            MultiC betaSum = new MultiC(Calc.fMC, Calc.fMC);
            MultiC xM1o4 = new MultiC(Calc.fMC, Calc.fMC);
            betaSum &= MultiCD.cOne;
            xM1o4 &= MultiCD.cOne;
            p = 2d;
            bool done = false;
            new NPrimes();
            new NPrimes(loopMax, prLarge);

            while (true)
            {

                //
                // Setup primes
                //
                NPrimes.NPrime(loopMax, false);

                for (kp = 1; kp <= loopMax; kp++)
                {
                    p = NPrimes.iP[kp];
                    // p = 2 is skipped, so only odd primes enter the product.
                    if (p == 2d) continue;     // no interest in even 2

                    pC &= p;                          // faster repeated value
                    XCCalLst.PowN(pC, sX, tI);
                    long nVal;
                    // p mod 4 picks the factor: for p = 5 the term is 5^x / (5^x − 1), and for p =
                    // 3 it is 3^x / (3^x + 1).
                    Math.DivRem((long)p, 4, out nVal);
                    if (nVal==1) {
                        XCCalLst.SubN(Common.nList[tI], MultiCD.cOne, t2I);
                    }
                    else {
                        XCCalLst.AddN(Common.nList[tI], MultiCD.cOne, t2I);
                    }

                    // When p^x equals p^x ± 1 at working precision, every later factor is 1, so
                    // done ends both loops.
                    if (MultiCD.CompCC(Common.nList[tI], Common.nList[t2I]) == 0) {
                        done = true;
                        break;
                    }

                    XCCalLst.DivN(Common.nList[tI], Common.nList[t2I], tI);

                    MultiCD.MulC(Common.nList[tI], xM1o4, xM1o4);                  // running product
                    if (MultiID.muAbort || MultiID.muErr) {
                        break;
                    }
                    if (MultiID.diagOn || MultiID.statReq2) {       // Diagnostic output
                        MultiID.WriteLn("BetaL: Using prime " + p);
                        MultiID.statReq2 = false;
                    }

                }
                MultiID.MuInterrupt();
                if (MultiID.statReq3) {
                    long mUse = System.GC.GetTotalMemory(false);
                    string st;
                    st = "BetaL: Prime = " + p + ", Memory in use = " + mUse;
                    MultiID.WriteLn(st);
                    st = "";
                }

                // Abort or error: the prime tables are released, zero is written into z, both
                // registers are freed and the settings restored before returning.
                if (MultiID.muAbort || MultiID.muErr) {
                    new NPrimes(0, 0);          // Remove NPrimes memory
                    Calc.SetToNM(MultiCD.cZero, z);
                    MultiID.statReq3 = false;
                    Common.LDelete(t2I);
                    Common.LDelete(tI);
                    MultiFD.expanded = expan;
                    Calc.fMC = fMC;
                    MultiID.mMax = mMx;
                    return;
                }

                if (done) break;

                if (MultiID.diagOn || MultiID.statReq3) {
                      MultiID.WriteLn("BetaL: Getting more primes");
                      MultiID.statReq3 = false;
                }
            }

            Common.LDelete(t2I);
            Common.LDelete(tI);

            new NPrimes(0, 0);          // Remove NPrimes memory
            // The running product is the result.
            Calc.SetToNM(xM1o4, z);

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormNM(z);
        }

        /// <summary>
        /// Real x goes to XPCalLst.EulerL, with z.I cleared first. Otherwise z = 2·BetaL(−x) at
        /// raised precision; the doubling is made in a MultiC one larger in each part and then
        /// copied back.
        /// </summary>
        public static void EulerL (MultiC x, MultiC z) {
            if (x.I == MultiFD.fZero) {
                MultiFD.ClearF(z.I);
                XPCalLst.EulerL(x, z);
                Calc.NormNM(z);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.BetaL(-x, z);
            MultiC z1 = new MultiC(z.N+1, z.I.N+1);
            MultiCD.MulC(MultiCD.cTwo, z, z1);
            Calc.SetToNM(z1, z);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormNM(z);
            return;
        }

        /// <summary>
        /// Alternating sum eta(x) = 1 − 2^−x + 3^−x − ... for complex x, sped up with binomial
        /// weights; real x goes to XPCalLst.EtaN. Re x &lt; −4 is computed at 1 − x and mapped back
        /// with the functional equation.
        /// </summary>
        public static void EtaN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.EtaN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool degM = Calc.degMode;
            Calc.degMode = false;
            MultiC xp;
            MultiF maxUse = new MultiF(1);
            maxUse &= -4;
            bool inConv = (MultiF)x < maxUse;
            MultiFD.DoneF(maxUse);
            if (inConv) {
                xp = new MultiC(Calc.fMC);
                xp &= 1 - x;
            }
            else {
                xp = new MultiC(Calc.fMC);
                xp &= x;
            }

            double dMax = Calc.fMC * MultiID.muDMax;
            // n plain terms plus a weighted block of n more: n = 1.3·dMax + 5, so 70 digits give n
            // = 96 and terms k = 1..192.
            int n = (int)(1.3 * dMax) + 5;

            MultiF nF = new MultiF(MultiID.sdInInt);         // F type copy of n
            nF &= n;

            MultiC asum, kC;
            asum = new MultiC(Calc.fMC);
            kC = new MultiC(MultiID.sdInInt, 1);

            int tI;
            bool neg = false;
            Common.InitNAdd(1, "EtaN-tI", out tI);
            // xp is negated so that PowN(k, xp) gives k^−s for s = xp before the change.
            MultiCD.ChSC(xp);


            MultiF binom = new MultiF(Calc.fMC); binom &= 1;
            MultiF fac1 = new MultiF(Calc.fMC); fac1 &= 1;
            MultiF nMinJ = new MultiF(MultiID.sdInInt); nMinJ &= n;
            MultiF jPls1 = new MultiF(MultiID.sdInInt); jPls1 &= 1;
            MultiC bTerm1 = new MultiC(Calc.fMC);
            // First block, k from 2n down to n + 1: each k^−s is weighted by fac1, the running sum
            // C(n, 0) + C(n, 1) + ..., and the block is divided by 2^n afterwards. neg flips
            // before each term, so even k are subtracted and odd k added.
            for (int k = 2 * n; k > n; k--) {
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    break;
                }
                if (MultiID.statReq2) {
                    MultiID.nDone = 2 * n - k;
                    MultiID.nToGo = k;
                    MultiID.WritenDone("EtaN:");
                }
                neg = !neg;
                MultiCD.SetTo1C(k, kC);
                XCCalLst.PowN(kC, xp, tI);
                MultiCD.MulCF(Common.nList[tI], fac1, bTerm1);
                if (neg) {
                    MultiCD.RSubC(bTerm1, asum);
                }
                else {
                    MultiCD.RAddC(bTerm1, asum);
                }
                // Advances binom from C(n, j) to C(n, j+1) via * (n - j) / (j + 1), then adds it
                // into fac1.
                MultiFD.MulF(binom, nMinJ, binom);
                MultiFD.DivF(binom, jPls1, binom);
                MultiFD.AddF(fac1, binom, fac1);
                MultiFD.SubF(nMinJ, MultiFD.fOne, nMinJ);
                MultiFD.AddF(jPls1, MultiFD.fOne, jPls1);
            }
            MultiCD.DoneC(bTerm1);

            int tpI;
            Common.InitNAdd(1, "EtaN-tpI", out tpI);
            // 2^n comes from XPCalLst.PowN on the real nF, with the imaginary part cleared, and
            // the weighted block is divided by it.
            XPCalLst.PowN(MultiFD.fTwo, nF, tpI);
            MultiFD.ClearF(Common.nList[tpI].I);
            MultiCD.DivC(asum, Common.nList[tpI], asum);
            Common.LDelete(tpI);

            // Second block, k from n down to 1, without weights. neg keeps alternating from the
            // first block, so k = 1 is added.
            for (int k = n; k > 0; k--) {
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    break;
                }
                if (MultiID.statReq2) {
                    MultiID.nDone = 2 * n - k;
                    MultiID.nToGo = k;
                    MultiID.WritenDone("EtaN:");
                }
                neg = !neg;
                MultiFD.SetTo1F(k, kC);
                XCCalLst.PowN(kC, xp, tI);
                if (neg) {
                    MultiCD.RSubC(Common.nList[tI], asum);
                }
                else {
                    MultiCD.RAddC(Common.nList[tI], asum);
                }
            }
            MultiFD.DoneF(jPls1);
            MultiFD.DoneF(nMinJ);
            MultiFD.DoneF(fac1);
            MultiCD.DoneC(kC);

            // Reflection back from 1 − x: multiplies by sin(πx/2), (2π)^(x−1), Gamma(1 − x) and 1
            // − 2^(1−x), then divides by 1/2 − 2^(x−1). That is eta(x) = (1 −
            // 2^(1−x))·2(2π)^(x−1)·sin(πx/2)·Gamma(1 − x)·eta(1 − x) / (1 − 2^x).
            if (inConv) {
                int piI = XPCalLst.GetPiPtr();

                XCCalLst.MulN(x, MultiCD.cHalf, tI);
                XCCalLst.RMulN(Common.nList[piI], tI);
                XCCalLst.RSinN(tI);
                MultiCD.MulC(Common.nList[tI], asum, asum);
                MultiC denom2 = new MultiC(Calc.fMC);
                MultiFD.MulF(MultiFD.fTwo, Common.nList[piI], denom2);
                MultiFD.ClearF(denom2.I);
                XCCalLst.PowN(denom2, xp, tI);
                MultiCD.MulC(Common.nList[tI], asum, asum);
                // xp still holds x − 1 from the negation above; it goes back to 1 − x for Gamma
                // and the powers of 2.
                MultiCD.ChSC(xp);
                XCCalLst.GamN(xp, tI);
                MultiCD.MulC(Common.nList[tI], asum, asum);
                XCCalLst.PowN(MultiCD.cTwo, xp, tI);
                MultiCD.SubC(MultiCD.cOne, Common.nList[tI], denom2);
                MultiCD.MulC(denom2, asum, asum);
                XCCalLst.RInvN(tI);
                MultiCD.SubC(MultiCD.cHalf, Common.nList[tI], denom2);
                MultiCD.DivC(asum, denom2, asum);
                MultiCD.DoneC(denom2);
            }
            Calc.SetToN(asum, zI);
            Common.LDelete(tI);
            MultiFD.DoneF(nF);
            MultiCD.DoneC(xp);

            Calc.degMode = degM;
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }
                

        /// <summary>
        /// lambda(x) = (1 − 2^−x)·zeta(x) for complex x; real x goes to XPCalLst.LambdaN. x is
        /// negated for 2^−x and negated back, so the caller's value is changed only during that one
        /// call.
        /// </summary>
        public static void LambdaN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.LambdaN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int zetaI;
            Common.InitNAdd(1, "LambdaN-zetaI", out zetaI);
            XCCalLst.ZetaN(x, zetaI);
            int tI;
            Common.InitNAdd(1, "LambdaN-t2I", out tI);
            MultiCD.ChSC(x);
            XCCalLst.PowN(MultiCD.cTwo, x, tI);
            MultiCD.ChSC(x);
            MultiC fac1 = new MultiC(Calc.fMC);
            MultiCD.SubC(MultiCD.cOne, Common.nList[tI], fac1);
            MultiCD.MulC(Common.nList[zetaI], fac1, fac1);
            Calc.SetToN(fac1, zI);
            MultiFD.DoneF(fac1);
            Common.LDelete(tI);
            Common.LDelete(zetaI);
            
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }


        /// <summary>
        /// zeta(x) = eta(x) / (1 − 2^(1−x)) for complex x, with eta from EtaN; real x goes to
        /// XPCalLst.ZetaN.
        /// </summary>
        public static void ZetaN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.ZetaN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int tI;
            Common.InitNAdd(1, "ZetaN-etaI", out tI);
            XCCalLst.EtaN(x, tI);
            int t2I;
            Common.InitNAdd(1, "ZetaN-t2I", out t2I);
            XCCalLst.SubN(MultiCD.cOne, x, t2I);
            XCCalLst.PowN(MultiCD.cTwo, Common.nList[t2I], t2I);
            MultiC fac1 = new MultiC(Calc.fMC);
            MultiCD.SubC(MultiCD.cOne, Common.nList[t2I], fac1);
            MultiCD.DivC(Common.nList[tI], fac1, fac1);
            Calc.SetToN(fac1, zI);
            MultiCD.DoneC(fac1);
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Digamma for complex x with the shift-and-series scheme of GamN. Re x &lt; −5 is
        /// reflected to 1 − x, the argument is raised to real part f, and ln x − 1/(2x) − sum of
        /// B(2k)/(2k·x^2k) is summed until it stops changing. The terms 1/(x + j) then bring it
        /// back down, and the reflection subtracts π / tan(πx).
        /// </summary>
        public static void PsiN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.PsiN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiF maxUse = new MultiF(1);
            maxUse &= -5;
            bool inConv = (MultiF)x < maxUse;
            MultiFD.DoneF(maxUse);

            MultiC z, xRInt;
            if (inConv) {
                z = new MultiC(Calc.fMC);
                z &= 1 - x;
            }
            else {
                z = new MultiC(Calc.fMC);
                z &= x;
            }
            double dMax = Calc.fMC * MultiID.muDMax;
            // f is held as a double and capped at Int32.MaxValue before the int cast. With 70
            // digits, f ≈ 46.05 and ff = 46.
            double f = Math.Pow(dMax, 1.5) / 13 + 1;
            if (f > Int32.MaxValue)
                f = Int32.MaxValue;
            int ff = (int)f;
            int n = (int)(0.6 * dMax + 20);
            xRInt = new MultiC(Calc.fMC);
            xRInt &= z;
            xRInt -= ff;
            MultiFD.ChSF(xRInt);
            int i1;
            if ((MultiF)xRInt <= MultiFD.fZero) {
                i1 = 0;
            }
            else {
                MultiFD.Get1F(out i1, xRInt);
            }
            xRInt &= z + i1;
            MultiCD.DoneC(z);

            MultiC recip;
            recip = new MultiC(Calc.fMC);
            // recip starts as −1/(2x) from the constant cMHalf, then ln x is added.
            MultiCD.DivC(MultiCD.cMHalf, xRInt, recip);
            int tI;
            Common.InitNAdd(1, "PsiN-tI", out tI);
            XCCalLst.LnN(xRInt, tI);
            MultiCD.AddC(recip, Common.nList[tI], recip);
            MultiF i = new MultiF(1);     // working variable for B#(i)
            // Term k uses B(i) / (i·xRInt^i) with i = 2k; xRIntPk starts at xRInt² and is
            // multiplied by xRInt² each pass.
            i.V[0] = 2;
            MultiC xRIntPk, xRIntP2;
            xRIntPk = new MultiC(Calc.fMC);
            xRIntP2 = new MultiC(Calc.fMC);
            MultiCD.MulC(xRInt, xRInt, xRIntP2);
            xRIntPk &= xRIntP2;

            int mn, k;
            mn = Math.Min(n, Calc.limBern);
            Common.GenBernI(mn);
            MultiC denom, drTot;
            denom = new MultiC(Calc.fMC);
            drTot = new MultiC(Calc.fMC);
            bool drDone = false;
            k = 0;
            do {
                k++;
                MultiID.MuInterrupt();
                if (MultiID.statReq2) {
                    MultiID.WriteT("PsiN: k = " + k);
                    MultiID.TimeDel();
                    MultiID.statReq2 = false;
                }
                Calc.Bern(i, tI);
                MultiCD.MulCF(xRIntPk, i, denom);
                MultiCD.DivC(Common.nList[tI], denom, denom);
                MultiCD.SubC(recip, denom, drTot);
                MultiCD.SubC(drTot, recip, denom);
                if (MultiCD.ZTestC(denom)) {
                    drDone = true;
                }
                else {
                    MultiCD.SetToC(drTot, recip);
                    MultiCD.MulC(xRIntPk, xRIntP2, xRIntPk);
                    MultiFD.AddF(i, MultiFD.fTwo, i);
                }
            } while (!drDone && !MultiID.muAbort && !MultiID.muErr);
            if (MultiID.diagOn) {
                int ll;
                MultiFD.Get1F(out ll, i);
                MultiID.WriteLn("Used Bernoulli number B(" + ll + ")");
            }

            // The series value is copied to tI before the loop. The loop then subtracts 1/(xRInt −
            // 1), 1/(xRInt − 2), ..., 1/z from recip, since psi(z) = psi(z + i1) − the sum of 1/(z
            // + j) for j < i1.
            Calc.SetToN(recip, tI);
            denom &= MultiCD.cOne;       // denom is a scratch variable
            mn = 0;
            while (mn++ < i1) {
                MultiCD.Add1C(xRInt, -1, xRInt);
                MultiCD.DivC(MultiCD.cMOne, xRInt, denom);
                MultiCD.AddC(recip, denom, recip);
                MultiID.MuInterrupt();
                if (MultiID.muAbort || MultiID.muErr) {
                    Calc.ClearN(tI);
                    denom &= 1;
                    break;
                }
            }

            MultiCD.DoneC(drTot);
            MultiCD.DoneC(denom);
            MultiCD.DoneC(xRIntP2);
            MultiCD.DoneC(xRIntPk);
            MultiFD.DoneF(i);
            // Reflection runs only when no abort or error occurred: psi(x) = psi(1 − x) − π /
            // tan(πx), with degMode off for the tangent.
            if (inConv && !MultiID.muAbort && !MultiID.muErr) {
                int piI = XPCalLst.GetPiPtr();
                int tI2;
                Common.InitNAdd(1, "PsiN-t2I", out tI2);
                bool degM = Calc.degMode;
                Calc.degMode = false;
                XCCalLst.MulN(x, Common.nList[piI], tI2);
                XCCalLst.RTanN(tI2);
                XCCalLst.DivN(Common.nList[piI], Common.nList[tI2], tI);
                Calc.degMode = degM;
                MultiCD.SubC(recip, Common.nList[tI], recip);
                Common.LDelete(tI2);
            }
            Calc.SetToN(recip, zI);
            // An aborted or failed run leaves zI cleared rather than partly corrected.
            if (MultiID.muAbort || MultiID.muErr) {
                Calc.ClearN(zI);
            }
            Common.LDelete(tI);
            MultiCD.DoneC(recip);
            MultiCD.DoneC(xRInt);
            
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

 
        /// <summary>
        /// Factorial-family wrappers: each calls the XPCalLst routine on register zI and then
        /// clears the imaginary part, so these give a real result.
        /// </summary>
        public static void RFacN (int zI) {

            XPCalLst.RFacN(zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        public static void RFac2N (int zI, int t2I) {

            // Fac2N takes the register value and a second register; the last argument is false
            // here and true in RFacMB2N.
            XPCalLst.Fac2N(Common.nList[zI], Common.nList[t2I], zI, false);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        public static void RFacMBN (int zI) {

            XPCalLst.RFacMBN(zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        public static void RFacMB2N (int zI , int t2I) {

            XPCalLst.Fac2N(Common.nList[zI], Common.nList[t2I], zI, true);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        public static void RFacMBSN (int zI) {

            XPCalLst.RFacMBSN(zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        public static void RFacSN (int zI) {

            XPCalLst.RFacSN(zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        /// <summary>
        /// In-place wrappers for the special functions below, each passing register zI as both
        /// operand and target.
        /// </summary>
        public static void RBetaN (int zI) {

            XCCalLst.BetaN(Common.nList[zI] , zI);
        }

        public static void RErfN (int zI) {

            XCCalLst.ErfN(Common.nList[zI] , zI);
        }

        public static void RErfCN (int zI) {

            XCCalLst.ErfCN(Common.nList[zI] , zI);
        }

        public static void REtaN (int zI) {

            XCCalLst.EtaN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Real x goes to XPCalLst.ErfNF. Complex x uses erfc: after zI = erfc(x) − 1, both signs
        /// are flipped, giving 1 − erfc(x). The saved settings wrap both paths.
        /// </summary>
        public static void ErfN (MultiC x, int zI) {

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.ErfNF(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
            }
            else  {
                ErfCN(x, zI);
                RSubN(MultiCD.cOne, zI);
                Common.nList[zI].S = !Common.nList[zI].S;
                Common.nList[zI].I.S = !Common.nList[zI].I.S;
            }

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Real x goes to XPCalLst.ErfCNF. For x &gt; 0 under the MultiC comparison, erfc(x) =
        /// GamQ(1/2, x²). Otherwise erfc(−x) is computed and turned into 2 − erfc(−x) by
        /// subtracting 2 and flipping both signs.
        /// </summary>
        public static void ErfCN (MultiC x, int zI) {

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.ErfCNF(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
            }
            else if (x > MultiCD.cZero) {
                GamQN(MultiCD.cHalf, x*x, zI);
            }
            else {
                ErfCN(-x, zI);
                RSubN(MultiCD.cTwo, zI);
                Common.nList[zI].S = !Common.nList[zI].S;
                Common.nList[zI].I.S = !Common.nList[zI].I.S;
            }

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RLambdaN (int zI) {

            XCCalLst.LambdaN(Common.nList[zI] , zI);
        }

        public static void RZetaN (int zI) {

            XCCalLst.ZetaN(Common.nList[zI] , zI);
        }

        public static void RGamN (int zI) {

            XCCalLst.GamN(Common.nList[zI] , zI);
        }

        public static void RPsiN (int zI) {

            XCCalLst.PsiN(Common.nList[zI] , zI);
        }

        //////////////////////////////////////////////////////////
        //
        //  Square and other roots
        //
        //////////////////////////////////////////////////////////

        public static void CuRootN (MultiC x, int zI) {

            // Real x goes to XPCalLst.CuRootN. Complex x is raised to the power 1/3, formed in a
            // scratch register, so the root follows PowN's exp(ln x / 3).
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.CuRootN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "CuRootN-tI", out tI);
            XPCalLst.DivN(MultiFD.fOne, MultiFD.fThree, tI);
            XCCalLst.PowN(x, Common.nList[tI], zI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }


        /// <summary>
        /// Complex square root through MultiCD.SqRootC into scratch, then copied into zI.
        /// </summary>
        public static void SqRootN (MultiC x, int zI) {
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.SqRootC(x, z);    
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);
        }

        public static void RCuRtN (int zI) {
            XCCalLst.CuRootN(Common.nList[zI] , zI);
        }

        public static void RSqRtN (int zI) {
            XCCalLst.SqRootN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Integer square root with remainder: zI gets floor(sqrt(v)) from SqRootC then FloorC, and
        /// the register named Re gets v − floor². For v = 10: sqrt ≈ 3.162, floor 3, remainder 1.
        /// Refused when Re is zI or Common.iTop.
        /// </summary>
        public static void RSqRtRemN (int zI) {
            int rI;
            Common.LFindAdd("Re", out rI);
            if (rI == zI || rI == Common.iTop) {
                MultiID.MuWriteErr("Cannot set same location to both SqRt and remainder, continuing...");
                return;
            }
            MultiC z = new MultiC(Calc.fMC);
            MultiCD.SqRootC(Common.nList[zI] , z);    
            MultiCD.FloorC(z, z);
            MultiC rem = new MultiC(Calc.fMC);
            rem &= Common.nList[zI] - z * z;
            Calc.SetToN(z, zI);
            Calc.SetToN(rem, rI);
        }

        /// <summary>
        /// 1/x through DivN.
        /// </summary>
        public static void InvN (MultiC x, int zI) {
            XCCalLst.DivN(MultiCD.cOne, x, zI);
        }

        public static void RInvN (int zI) {
            XCCalLst.InvN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Copies register zI into the register named FMB, creating it if needed; nothing is copied
        /// when they are the same register.
        /// </summary>
        public static void SetFMBN (int zI) {
            int fI;
            Common.LFindAdd("FMB", out fI);
            if (fI != zI) Calc.SetToII(zI, fI);
        }

        /// <summary>
        /// Reduces register zI modulo the FMB register when FMBIok accepts and the modulus is not
        /// zero; otherwise zI is left as it was.
        /// </summary>
        public static void ModFMBN (MultiF x, int zI)  {
            int fI;
            if (Common.FMBIok(zI, out fI)) {
                if (!XCCalLst.ZTestNC(fI)) XCCalLst.RModN(Common.nList[fI] , zI);
            }
        }

        public static void RModFMBN (int zI) {
            XCCalLst.ModFMBN(Common.nList[zI] , zI);
        }



        /// <summary>
        /// Complex sine: sin(a + bi) = sin a·cosh b + i·cos a·sinh b, built from real XPCalLst
        /// functions. In degree mode the copy of x is first converted to radians, then degMode is
        /// off for the inner calls and restored afterwards. qu is set to 0 on the complex path.
        /// </summary>
        public static void SinQuadN (MultiC x, out int qu, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.SinQuadN(x, out qu, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "SinQuadN-xI", out tI);
            Common.InitNAdd(1, "SinQuadN-tI", out vI);

            Calc.SetToN(x, tI);
            if (Calc.degMode == true) {
                XCCalLst.RToRadN(tI);
            }
            bool degM = Calc.degMode;
            Calc.degMode = false;
            // Pure imaginary x: sin(bi) = i·sinh b, so only the imaginary part is set, after
            // ClearNF(zI).
            if (MultiFD.ZTestF(x)) {
                XPCalLst.SinHN(Common.nList[tI].I, vI);
                Calc.ClearNF(zI);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI].I);
            }
            else {
                Common.InitNAdd(1, "SinQuadN-t2I", out t2I);
                XPCalLst.SinN(Common.nList[tI], vI);
                XPCalLst.CosHN(Common.nList[tI].I, t2I);
                XPCalLst.RMulN(Common.nList[t2I], vI);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI]);

                XPCalLst.CosN(Common.nList[tI], vI);
                XPCalLst.SinHN(Common.nList[tI].I, t2I);
                XPCalLst.RMulN(Common.nList[t2I], vI);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI].I);
                Common.LDelete(t2I);
            }
            Common.LDelete(vI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.degMode = degM;
            Calc.NormN(zI);
            qu = 0;
            return;
        }

        public static void SinN (MultiC x, int zI) {
            int qu;
            XCCalLst.SinQuadN(x, out qu, zI);
            return;
        }

        public static void RSinN (int zI) {

            XCCalLst.SinN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// cos(a + bi) = cos a·cosh b − i·sin a·sinh b; the sign change before the imaginary part
        /// is stored gives the minus. Degree handling matches SinQuadN.
        /// </summary>
        public static void CosN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.CosN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

                int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "CosN-xI", out tI);
            Common.InitNAdd(1, "CosN-tI", out vI);

            Calc.SetToN(x, tI);
            if (Calc.degMode == true) {
                XCCalLst.RToRadN(tI);
            }
            bool degM = Calc.degMode;
            Calc.degMode = false;
            // Pure imaginary x: cos(bi) = cosh b, a real result.
            if (MultiFD.ZTestF(x)) {
                XPCalLst.CosHN(Common.nList[tI].I, vI);
                MultiFD.ClearF(Common.nList[zI].I);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI]);
            }
            else {
                Common.InitNAdd(1, "CosN-t2I", out t2I);
                XPCalLst.CosN(Common.nList[tI], vI);
                XPCalLst.CosHN(Common.nList[tI].I, t2I);
                XPCalLst.RMulN(Common.nList[t2I], vI);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI]);

                XPCalLst.SinN(Common.nList[tI], vI);
                XPCalLst.SinHN(Common.nList[tI].I, t2I);
                XPCalLst.RMulN(Common.nList[t2I], vI);
                MultiFD.ChSF(Common.nList[vI]);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI].I);
                Common.LDelete(t2I);
            }
            Common.LDelete(vI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.degMode = degM;

            Calc.NormN(zI);
            return;
        }

        public static void RCosN (int zI) {

            XCCalLst.CosN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// tan(a + bi) = (sin 2a + i·sinh 2b) / (cos 2a + cosh 2b), with degree handling as in
        /// SinQuadN.
        /// </summary>
        public static void TanN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.TanN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "TanN-xI", out tI);
            Common.InitNAdd(1, "TanN-tI", out vI);

            Calc.SetToN(x, tI);
            if (Calc.degMode == true) {
                XCCalLst.RToRadN(tI);
            }
            bool degM = Calc.degMode;
            Calc.degMode = false;
            // Pure imaginary x: tan(bi) = i·tanh b.
            if (MultiFD.ZTestF(x)) {
                XPCalLst.TanHN(Common.nList[tI].I, vI);
                Calc.ClearNF(zI);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI].I);
            }
            else {
                Common.InitNAdd(1, "TanN-t2I", out t2I);
                // Adding the copy to itself doubles both parts to 2a + 2bi before the four real
                // functions are taken.
                XCCalLst.RAddN(Common.nList[tI], tI);
                XPCalLst.CosN(Common.nList[tI], vI);
                XPCalLst.CosHN(Common.nList[tI].I, t2I);
                XPCalLst.RAddN(Common.nList[vI], t2I);

                XPCalLst.SinN(Common.nList[tI], vI);
                XPCalLst.DivN(Common.nList[vI], Common.nList[t2I], zI);

                XPCalLst.SinHN(Common.nList[tI].I, vI);
                XPCalLst.RDivN(Common.nList[t2I], vI);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI].I);
                Common.LDelete(t2I);
            }
            Common.LDelete(vI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.degMode = degM;
            Calc.NormN(zI);
        }

        public static void RTanN (int zI) {

            XCCalLst.TanN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Real x goes to XPCalLst.ATanN. Pure imaginary x = yi gives an imaginary part of ½·ln|(y
        /// − 1)/(y + 1)|, with the real part π/2 when |y| &gt; 1. For y = 3: ½·ln(2/4) ≈ −0.347
        /// with real part π/2.
        /// </summary>
        public static void ATanN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.ATanN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI, vI, t2I, t3I, piI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool degM = Calc.degMode;
            Calc.degMode = false;
            Common.InitNAdd(1, "ATanN-xI", out tI);
            Common.InitNAdd(1, "ATanN-tI", out vI);


            if (MultiFD.ZTestF(x)) {

                XPCalLst.AddN(x.I, MultiFD.fMOne, vI);
                XPCalLst.AddN(x.I, MultiFD.fOne, tI);
                XPCalLst.RDivN(Common.nList[vI], tI);
                // Each later step runs only while muErr is clear, so an error in the division or
                // the logarithm leaves zI unwritten.
                if (!MultiID.muErr) {
                    Common.nList[tI].S = false;
                    XPCalLst.RLnN(tI);
                    if (!MultiID.muErr) {
                        XPCalLst.RDivN(MultiFD.fTwo, tI);
                        Calc.ClearNF(zI);
                        if (x.I > MultiFD.fOne || x.I < MultiFD.fMOne) {
                            piI = XPCalLst.GetPiPtr();
                            XPCalLst.DivN(Common.nList[piI], MultiFD.fTwo, zI);

                        }
                        MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
                    }
                }

            } else {

                Common.InitNAdd(1, "ATanN-t2I", out t2I);
                Common.InitNAdd(1, "ATanN-t3I", out t3I);
                // General case: real part ½·atan(2a / (1 − a² − b²)) with a ± π correction,
                // imaginary part ¼·ln((a² + (b+1)²) / (a² + (b−1)²)).
                XPCalLst.SqN(x, tI);
                XPCalLst.SqN(x.I, vI);
                XPCalLst.RAddN(Common.nList[tI], vI);
                XPCalLst.SubN(MultiFD.fOne, Common.nList[vI], vI);
                // When 1 - |z|^2 is negative, the plain atan lands in the wrong branch. piSign
                // records whether to add or subtract pi, following the sign of the real part.
                int piSign = 0;
                if (x.S == false && Common.nList[vI].S == true) piSign = 1;
                if (x.S == true && Common.nList[vI].S == true) piSign = -1;
                XPCalLst.DivN(x, Common.nList[vI], vI);
                // Doubling a/(1 − |z|²) gives the 2a numerator for the arctangent.
                XPCalLst.RAddN(Common.nList[vI], vI);
                XPCalLst.ATanN(Common.nList[vI], t3I);
                if (piSign == 1) {
                    piI = XPCalLst.GetPiPtr();
                    XPCalLst.RAddN(Common.nList[piI], t3I);
                }
                if (piSign == -1) {
                    piI = XPCalLst.GetPiPtr();
                    XPCalLst.RSubN(Common.nList[piI], t3I);
                }

                XPCalLst.RDivN(MultiFD.fTwo, t3I);

                XPCalLst.AddN(x.I, MultiFD.fMOne, t2I);
                XPCalLst.RSqN(t2I);
                XPCalLst.RAddN(Common.nList[tI], t2I);

                XPCalLst.AddN(x.I, MultiFD.fOne, vI);
                XPCalLst.RSqN(vI);
                XPCalLst.RAddN(Common.nList[tI], vI);

                XPCalLst.RDivN(Common.nList[t2I], vI);
                XPCalLst.RLnN(vI);
                XPCalLst.RDivN(MultiFD.fFour, vI);

                MultiFD.SetToFS(Common.nList[t3I], Common.nList[zI]);
                MultiFD.SetToFS(Common.nList[vI], Common.nList[zI].I);
                Common.LDelete(t3I);
                Common.LDelete(t2I);
            }
            Common.LDelete(vI);
            Common.LDelete(tI);
            Calc.degMode = degM;
            // In degree mode the finished result is converted to degrees after degMode is
            // restored.
            if (Calc.degMode == true) {
                XCCalLst.RToDegN(zI);
            }

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RATanN (int zI) {

            XCCalLst.ATanN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Complex two-argument arctangent. It forms w = x + i·y from the parts (Re x − Im y) +
        /// i(Im x + Re y), divides by sqrt(x² + y²), takes ln, and returns −i·ln: the real part
        /// from Im ln and the imaginary part from −Re ln.
        /// </summary>
        public static void ATan2N (MultiC y, MultiC x, int zI) {
            if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(y.I)) {
                XPCalLst.ATan2N(y, x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool degM = Calc.degMode;
            Calc.degMode = false;
            Common.InitNAdd(1, "ATan2N-xI", out tI);
            Common.InitNAdd(1, "ATan2N-yI", out t2I);
            Common.InitNAdd(1, "ATan2N-tI", out vI);

            XCCalLst.SqN(x, tI);
            XCCalLst.SqN(y, t2I);
            XCCalLst.RAddN(Common.nList[t2I], tI);
            XCCalLst.RSqRtN(tI);
            XPCalLst.AddN(x.I, y, vI);
            XPCalLst.SubN(x, y.I, t2I);
            MultiFD.SetToFS(Common.nList[vI], Common.nList[t2I].I);
            XCCalLst.RDivN(Common.nList[tI], t2I);
            XCCalLst.RLnN(t2I);


            MultiFD.SetToFS(Common.nList[t2I].I, Common.nList[zI]);

            MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI].I);
            MultiFD.ChSF(Common.nList[zI].I);

            Common.LDelete(vI);
            Common.LDelete(t2I);
            Common.LDelete(tI);
            Calc.degMode = degM;
            if (Calc.degMode == true) {
                XCCalLst.RToDegN(zI);
            }

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// |x| through XPCalLst.MagN on the real part and x.I, with the imaginary part of the
        /// result cleared.
        /// </summary>
        public static void AbsN (MultiC x, int zI) {
            XPCalLst.MagN(x, x.I, zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
        }

        /// <summary>
        /// sqrt(Re x² + Re y² + Im x² + Im y²), the Euclidean length of all four parts, stored as a
        /// real value. For x = 3 and y = 4i: sqrt(9 + 16) = 5.
        /// </summary>
        public static void MagN (MultiC x, MultiC y, int zI) {
            MultiF z = new MultiF(Calc.fMC);
            z &= (MultiF)x * (MultiF)x + (MultiF)y * (MultiF)y + x.I*x.I + y.I*y.I;   // forget cross terms
            MultiFD.RSqRtF(z);
            Calc.SetToNFF(z, zI);
            MultiFD.ClearF(Common.nList[zI].I);
            Calc.NormN(zI);
            MultiFD.DoneF(z);
        }


        /// <summary>
        /// Arithmetic-geometric mean for complex x and y. Two positive reals go to XPCalLst.MeanCN,
        /// and a zero operand gives 0. Each pass sets r to (r + s)/2 and s to sqrt(r·s) from the
        /// old values.
        /// </summary>
        public static void MeanCN (MultiC x, MultiC y, int zI) {
        
            if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(y.I) && !x.S && !y.S) {
                XPCalLst.MeanCN(x, y, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }
            if (MultiCD.ZTestC(x) || MultiCD.ZTestC(y)) {
                Calc.ClearN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiC r, s, rPs, rms2, rpl2, csl2, csd2;
            r = new MultiC(Calc.fMC);
            s = new MultiC(Calc.fMC);
            rPs = new MultiC(Calc.fMC);
            rms2 = new MultiC(Calc.fMC);
            rpl2 = new MultiC(Calc.fMC);
            // csl2 and csd2 are two smaller than Calc.fMC, and r and s are compared after being
            // copied into them, so agreement is judged just below working precision.
            csl2 = new MultiC(Calc.fMC - 2);
            csd2 = new MultiC(Calc.fMC - 2);
            r &= x;
            s &= y;
            int n = 1;

            while (true) {

                MultiID.MuInterrupt();
                if (MultiID.statReq2) {
                    Common.SingleSpace();
                    MultiID.WriteT("MeanCN: Iteration = " + n);
                    MultiID.TimeDel();
                    MultiID.statReq2 = false;
                }
                if (MultiID.muAbort || MultiID.muErr) {
                    Calc.ClearN(zI);
                    break;
                }
 
                rPs &= r + s;
                s &= r*s;

                MultiCD.RSqRtC(s);
                r &= rPs/2;
                rPs &= (MultiF)r - (MultiF)s;
                rms2 &= rPs*rPs;
                rPs &= r.I - s.I;
                rms2 += rPs*rPs;

                rPs &= (MultiF)r + (MultiF)s;
                rpl2 &= rPs*rPs;
                rPs &= r.I +  s.I;
                rpl2 += rPs*rPs;
                // Of the two square roots, the one nearer to the new r is kept: s is negated when
                // |r + s|² < |r − s|².
                if ((MultiF)rpl2 < (MultiF)rms2) MultiCD.ChSC(s);
                                     
                MultiCD.SetToC(s, csd2);
                MultiCD.SetToC(r, csl2);

                if (csl2 == csd2 || MultiCD.ZTestC(s)) {
                    Calc.SetToN(s, zI);
                    break;
                }
                n++;
            }
            MultiFD.DoneF(csd2);
            MultiFD.DoneF(csl2);
            MultiFD.DoneF(rpl2);
            MultiFD.DoneF(rms2);
            MultiFD.DoneF(s);
            MultiFD.DoneF(r);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Chooses by the MultiC &gt;= operator; on equality x is kept.
        /// </summary>
        public static void MaxN (MultiC x, MultiC y, int zI) {

            if (x >= y) {
                Calc.SetToN(x, zI);
            }
            else {
                Calc.SetToN(y, zI);
            }
        }

        /// <summary>
        /// Chooses by the same &gt;= test; on equality y is kept.
        /// </summary>
        public static void MinN (MultiC x, MultiC y, int zI) {

            if (x >= y) {
                Calc.SetToN(y, zI);
            }
            else {
                Calc.SetToN(x , zI);
            }
        }

        /// <summary>
        /// Moves z into the quadrant Re &gt; 0, Im &gt;= 0 by multiplying by a unit. It leaves z
        /// alone if already there, negates it when Re &lt;= 0 and Im &lt;= 0, and otherwise swaps
        /// the parts and clears both signs, which is multiplication by i or −i. Example: 2 − 3i
        /// becomes 3 + 2i. GCD applies it to each remainder and to its result.
        /// </summary>
        public static void NormRemC (MultiC z) {
            if ((MultiF)z > MultiFD.fZero) {
                if (z.I >= MultiFD.fZero) {
                    return;
                }
            }
            if ((MultiF)z <= MultiFD.fZero) {
                if (z.I <= MultiFD.fZero) {
                    MultiCD.ChSC(z);
                    return;
                }
            }
            MultiF zRpart = new MultiF(z.N);
            zRpart &= (MultiF)z;
            XPCalLst.SetToNM(z.I, z);
            XPCalLst.SetToNM(zRpart, z.I);
            z.S = false;
            z.I.S = false;
        }

        /// <summary>
        /// Same remainder as Mod, x − y·floor(x/y) with FloorN flooring the real and imaginary
        /// parts separately, but at the current precision without Expand. Parts that ClearSmall
        /// judges small are zeroed.
        /// </summary>
        public static void ModCheck (MultiC x , MultiC y , MultiC z) {
            if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(y.I))
            {
                XPCalLst.Mod(x , y , z);
                MultiFD.ClearF(z.I);
                return;
            }
            int vI;
            Common.InitNAdd(1, "ModCheck-tI", out vI);
            FloorN(x / y , vI);
            RMulN(-y , vI);
            RAddN(x , vI);
            Calc.SetToNM(Common.nList[vI], z);
            Common.LDelete(vI);

            MultiCD.ClearSmall(z);
        }

        /// <summary>
        /// x − y·floor(x/y) for complex values at raised precision, then run once more through
        /// ModCheck with the same y. Example: x = 7 + 5i, y = 2: x/y = 3.5 + 2.5i floors to 3 + 2i,
        /// and 7 + 5i − (6 + 4i) = 1 + i.
        /// </summary>
        public static void Mod (MultiC x , MultiC y , MultiC z) {
            if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(y.I))
            {
                XPCalLst.Mod(x , y , z);
                MultiFD.ClearF(z.I);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int vI;
            Common.InitNAdd(1, "Mod-tI", out vI);
            FloorN(x / y , vI);
            RMulN(-y , vI);
            RAddN(x , vI);
            Calc.SetToNM(Common.nList[vI], z);
            Common.LDelete(vI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;

            MultiCD.ClearSmall(z);
            Calc.NormNM(z);
            ModCheck(z , y , z);
        }

        /// <summary>
        /// Mod writes into a default-constructed MultiC, which is then copied into register zI.
        /// </summary>
        public static void ModN (MultiC x , MultiC y , int zI) {
            MultiC z = new MultiC();
            XCCalLst.Mod(x , y , z);
            Calc.SetToN(z, zI);
        }

        /// <summary>
        /// Register modulo x, in place.
        /// </summary>
        public static void RModN (MultiC x , int zI) {
            XCCalLst.ModN(Common.nList[zI] , x , zI);
        }

        //////////////////////////////////////////////////////////
        //
        //  Other functions
        //
        //////////////////////////////////////////////////////////

        public static void FibN (MultiC x, int zI) {
            // Real x goes to XPCalLst.FibN. Complex x uses (phi^x − cos(πx)·phi^−x) / sqrt 5 with
            // phi = (1 + sqrt 5)/2, where cos(πx) is taken as cos(180·x) in degree mode. For x =
            // 2: (2.618 − 1/2.618)/2.236 = 1.
            if (x.I == MultiFD.fZero) {
                XPCalLst.FibN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
            }
            else {
                bool expan = MultiFD.expanded;
                int fMC = Calc.fMC;
		        int mMx = MultiID.mMax;
                XPCalLst.Expand();
                MultiF sr5 = new MultiF(Calc.fMC);
                MultiC pR = new MultiC(Calc.fMC, 1);
                MultiC avN = new MultiC(Calc.fMC);
                int tI;
                Common.InitNAdd(1, "FibN-tI", out tI);

                sr5 &= 5;
                MultiFD.RSqRtF(sr5);
                pR &= sr5;
                pR += 1;
                Calc.NormNM(pR);
                MultiFD.MulF(pR , MultiFD.fHalf , pR);
                XCCalLst.PowNC(pR , x , avN);
                bool degM = Calc.degMode;
                Calc.degMode = true;
                XCCalLst.CosN(x * 180 , tI);
                Calc.degMode = degM;
                Calc.SetToN((avN - Common.nList[tI] / avN) / sr5, zI);

                Common.LDelete(tI);
                MultiCD.DoneC(avN);
                MultiFD.DoneF(pR);
                MultiFD.DoneF(sr5);
                MultiFD.expanded = expan;
                Calc.fMC = fMC;
                MultiID.mMax = mMx;
            }
            Calc.NormN(zI);
        }

        // P(a, x) = (1/GAMMA(a))integral from 0 to x t^(a-1)e^-t dt, incomplete gamma function

        public static void GamPN (MultiC a, MultiC x, int zI) {

            // Regularised lower incomplete gamma, GamL(a, x) / Gamma(a). a = 0 gives 0 at x = 0
            // and 1 elsewhere; the a that the message calls a negative integer gives 1, or an
            // error at x = 0. Real a with real x that is neither x.S nor zero goes to
            // XPCalLst.GamPN; everything else divides GamLN by GamN at raised precision.
            if (MultiFD.ZTestF(a) && MultiFD.ZTestF(a.I)) {
                if  (MultiFD.ZTestF(x) && MultiFD.ZTestF(x.I)) {
                    Calc.ClearN(zI);
                    return;
                }
                Calc.SetToN(MultiFD.fOne, zI);
                return;
            }
            if (MultiFD.ZTestF(a.I) && a.C >= 0 && a.S == true) {
                if (MultiFD.ZTestF(x) && MultiFD.ZTestF(x.I)) {
                    MultiID.MuWriteErr("Cannot take GamP(a, 0) if a is an integer < zero");
                    Calc.ClearN(zI);
                    return;
                }
                Calc.SetToN(MultiFD.fOne, zI);  // 1 - 0
                return;
            }

            bool lMeth;
            if (MultiFD.ZTestF(a.I) && MultiFD.ZTestF(x.I)) {
                lMeth = true;
                if (x.S == true || MultiFD.ZTestF(x)) lMeth = false;
                if (lMeth) {
                    XPCalLst.GamPN(a, x, zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
           }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int tI;
            Common.InitNAdd(1, "GamPN-tI", out tI);
            int vI;
            Common.InitNAdd(1, "GamPN-t2I", out vI);

            GamLN(a, x, tI);
            GamN(a, vI);
            MultiC temp = new MultiC(Calc.fMC);
            MultiCD.DivC(Common.nList[tI], Common.nList[vI], temp);
            Calc.NormNM(temp);
            Calc.SetToN(temp, zI);
            MultiCD.DoneC(temp);
            Common.LDelete(vI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
            return;
        }

        // Q(a, x) = (1/GAMMA(a))integral from x to Inf t^(a-1)e^-t dt, incomplete gamma function

        public static void GamQN (MultiC a, MultiC x, int zI) {
            // Regularised upper incomplete gamma, GamU(a, x) / Gamma(a), with the complementary
            // special cases: a = 0 gives 1 at x = 0 and 0 elsewhere, and negative-integer a gives
            // 0, or an error at x = 0. Real a and x go to XPCalLst.GamQN unless a is that kind of
            // integer or x is negative or zero.
            if (MultiFD.ZTestF(a) && MultiFD.ZTestF(a.I)) {
                if (MultiFD.ZTestF(x) && MultiFD.ZTestF(x.I)) {
                    Calc.SetToN(MultiFD.fOne, zI);
                    return;
                }
                Calc.ClearN(zI);
                return;
            }
            if ((MultiFD.ZTestF(a.I)) && a.C >= 0 && (a.S == true)) {
                if ((MultiFD.ZTestF(x)) && (MultiFD.ZTestF(x.I))) {
                    MultiID.MuWriteErr("Cannot take GamQ(a, 0) if a is an integer < zero");
                    Calc.ClearN(zI);
                    return;
                }
                Calc.ClearN(zI);  // 1 - 1
                return;
            }

            bool lMeth;
            if (MultiFD.ZTestF(a.I) && MultiFD.ZTestF(x.I)) {
                lMeth = true;
                if (a.C >= 0 && a.S == true) lMeth = false;
                if (x.S == true || MultiFD.ZTestF(x)) lMeth = false;
                if (lMeth) {
                    XPCalLst.GamQN(a, x, zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }
            

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            int tI;
            Common.InitNAdd(1, "GamQN-tI", out tI);
            int vI;
            Common.InitNAdd(1, "GamQN-t2I", out vI);

            GamUN(a, x, tI);
            GamN(a, vI);
            MultiC temp = new MultiC(Calc.fMC);
            MultiCD.DivC(Common.nList[tI], Common.nList[vI], temp);
            Calc.NormNM(temp);
            Calc.SetToN(temp, zI);
            MultiCD.DoneC(temp);
            Common.LDelete(vI);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }


        /// <summary>
        /// Lower incomplete gamma. Both zero gives 0; a zero or negative-integer a, by the test the
        /// message names, is an error; x = 0 gives 0. Real a with real x whose x.S is clear goes to
        /// XPCalLst.GamLN.
        /// </summary>
        public static void GamLN (MultiC a, MultiC x, int zI) {

            if (MultiFD.ZTestF(a) && MultiFD.ZTestF(a.I) && MultiFD.ZTestF(x) && MultiFD.ZTestF(x.I)) {
                Calc.ClearN(zI);
                return;
            }
            if (MultiFD.ZTestF(a.I) && ((a.C >= 0 && a.S == true) || MultiFD.ZTestF(a))) {
                MultiID.MuWriteErr("Cannot take GamL(a, x) if a is an integer <= zero, except GamL(0, 0) = 0");
                Calc.ClearN(zI);
                return;
            }

            if (MultiFD.ZTestF(x) && MultiFD.ZTestF(x.I)) {
                Calc.ClearN(zI);
                return;
            }

            bool lMeth = true;
            if (MultiFD.ZTestF(a.I) && MultiFD.ZTestF(x.I)) {
                if (x.S == true) lMeth = false;
                if (lMeth) {
                    XPCalLst.GamLN(a, x, zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }


            if (MultiFD.ZTestF(a.I)) {
                if ((a.C >= 0 && a.S == true) || MultiFD.ZTestF(a)) {
                    MultiID.MuWriteErr("Cannot take GamL(a, x) if a is an integer <= zero, except GamL(0, 0) = 0");
                    Calc.ClearN(zI);
                    return;
                }
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiC z = new MultiC(Calc.fMC);
            z &= a + 1;
            MultiF maxUse = new MultiF(1);
            maxUse &= 100;
            // x < z compares x with a + 1 under the MultiC operator, and Re x < 100 also takes the
            // series GamLS; larger x uses Gamma(a) minus the continued fraction GamUC.
            if (x < z || (MultiF)x < maxUse) {
                XCCalLst.GamLS(a, x, z);
            }
            else {
                int tI;
                Common.InitNAdd(1, "GamLN-tI", out tI);
                XCCalLst.GamUC(a, x, z);
                XCCalLst.GamN(a, tI);
                z &= Common.nList[tI] - z;
                Common.LDelete(tI);
            }
            Calc.NormNM(z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }


        /// <summary>
        /// Upper incomplete gamma; aInt marks a zero or negative-integer a. Real a and x go to
        /// XPCalLst.GamUN unless a.C &gt;= 0 with a.S set, or x.S is set. At x = 0 the result is
        /// Gamma(a), or an error for aInt.
        /// </summary>
        public static void GamUN (MultiC a, MultiC x, int zI) {

            bool aInt, lMeth;
            aInt = MultiFD.ZTestF(a.I) && (MultiFD.ZTestF(a) || (a.C >= 0 && a.S == true));
            lMeth = true;
            if (MultiFD.ZTestF(a.I) && MultiFD.ZTestF(x.I)) {
                if (a.C >= 0 && a.S == true) lMeth = false;
                if (x.S == true) lMeth = false;

                if (lMeth) {
                    XPCalLst.GamUN(a, x, zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }
            if (MultiFD.ZTestF(x) && MultiFD.ZTestF(x.I)) {
                if(aInt) {
                        MultiID.MuWriteErr("Cannot take GamU(a, 0) if a is an integer <= zero");
                        Calc.ClearN(zI);
                        return;
                }
                else {
                    XCCalLst.GamN(a, zI);
                    return;
                }
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            MultiC z = new MultiC(Calc.fMC);
            z &= a + 1;
            MultiF maxUse = new MultiF(1);
            maxUse &= 100;
            // For non-integer a with x < a + 1 or Re x < 100 the result is Gamma(a) − GamLS;
            // otherwise, and always for aInt, it is the continued fraction GamUC.
            if (!aInt && (x < z || (MultiF)x < maxUse)) {
                int tI;
                Common.InitNAdd(1, "GamUN-tI", out tI);

                XCCalLst.GamLS(a, x, z);
                if (MultiID.muAbort || MultiID.muErr) {
                    z &= 0;
                }
                else {
                    XCCalLst.GamN(a, tI);
                    z &= Common.nList[tI] - z;
                }
                Common.LDelete(tI);
            }
            else {
                XCCalLst.GamUC(a, x, z);
            }
            Calc.NormNM(z);
            Calc.SetToN(z, zI);
            MultiCD.DoneC(z);

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        // GamU(a,x) = Integral from x to inf(t^(a-1) x e^-t dt)

        // Generates continued fraction for U(a,x)
        
        public static void GamUC (MultiC a, MultiC x, MultiC z) {
            // Continued fraction for the upper incomplete gamma. Two sequences, phk and psk, with
            // their predecessors follow the same three-term recurrence in x, k and k − a, rescaled
            // by c1 = 1/phk each step so their size stays bounded. The value is psk/phk times
            // exp(a·ln x − x).
            MultiC ratio, Q, lastQ, phkM1, phk, pskM1, psk, c1, akP, pk, cap, xPk;
            int k;

            ratio = new MultiC(Calc.fMC);
            Q = new MultiC(Calc.fMC - 2);
            lastQ = new MultiC(Calc.fMC - 2);
            phkM1 = new MultiC(Calc.fMC);
            phk = new MultiC(Calc.fMC);
            pskM1 = new MultiC(Calc.fMC);
            psk = new MultiC(Calc.fMC);
            c1 = new MultiC(Calc.fMC);
            akP = new MultiC(Calc.fMC);
            pk = new MultiC(Calc.fMC);
            cap = new MultiC(Calc.fMC);
            xPk = new MultiC(Calc.fMC);

            // initialize numerator and denominator terms
            lastQ &= 0;
            phkM1 &= 1;
            phk &= x;
            pskM1 &= 0;
            psk &= 1;
            c1 &= 1;
            pk &= 0;
            k = 1;

            while (true) {
                MultiID.MuInterrupt();
                if (MultiID.statReq2) {
                    Common.SingleSpace();
                    MultiID.WriteT("GamUC: n = " + k);
                    MultiID.TimeDel();
                    MultiID.statReq2 = false;
                }
                if (MultiID.muAbort || MultiID.muErr) {
                    z &= 0;
                    break;
                }

                // pk counts k = 1, 2, ..., and cap = k − a.
                MultiCD.AddC(pk , MultiCD.cOne , pk);    // add 1
                MultiCD.SubC(pk , a , cap);               // pk - a

                // Predecessors: phkM1 ← (phkM1·(k − a) + phk)·c1, and the same for pskM1.
                MultiCD.MulC(phkM1 , cap , phkM1);
                MultiCD.AddC(phkM1 , phk , phkM1);
                MultiCD.MulC(phkM1 , c1 , phkM1);

                MultiCD.MulC(pskM1 , cap , pskM1);
                MultiCD.AddC(pskM1 , psk , pskM1);
                MultiCD.MulC(pskM1 , c1 , pskM1);

                // Current terms: phk ← x·phkM1 + k·c1·phk, and the same for psk.
                MultiCD.MulC(pk , c1 , akP);
                MultiCD.MulC(x , phkM1 , xPk);
                MultiCD.MulC(akP , phk , phk);
                MultiCD.AddC(xPk , phk , phk);
                MultiCD.MulC(x , pskM1 , xPk);
                MultiCD.MulC(akP , psk , psk);
                MultiCD.AddC(xPk , psk , psk);

                // When phk is nonzero the pair is rescaled: c1 = 1/phk and ratio = psk/phk. Q is
                // ratio copied into a value two smaller than Calc.fMC, so convergence is judged
                // just below working precision.
                if (!MultiCD.ZTestC(phk)) {
                    MultiCD.DivC(MultiCD.cOne , phk , c1);   // rescale
                    MultiCD.MulC(psk , c1 , ratio);
                    MultiCD.SetToC(ratio, Q);
                    // On convergence the result is ratio times exp(a·ln x − x), with ln x from LnN
                    // and the exponent formed in pk.
                    if (Q == lastQ && k > 1) {
                        int vI;
                        Common.InitNAdd(1, "GamUC-tI", out vI);
                        XCCalLst.LnN(x, vI);
                        pk &= a * Common.nList[vI] - x;
                        XCCalLst.ExpN(pk, vI);
                        MultiCD.MulC(ratio , Common.nList[vI] , z);
                        Common.LDelete(vI);
                        break;
                    }

                    // After 1000 terms, RDivC(Q, lastQ) and RSubF(fOne, lastQ) turn lastQ into a
                    // comparison with Q. When that is nonzero and lastQ.C + lastQ.N exceeds −2,
                    // the fraction is reported as diverged and z cleared; otherwise lastQ is reset
                    // to Q below.
                    if (k > 1000) {
                        MultiCD.RDivC(Q , lastQ);
                        MultiFD.RSubF(MultiFD.fOne , lastQ);
                        if (lastQ.C + lastQ.N > -2 && MultiFD.ZTestF(lastQ) == false) {
                            MultiID.MuWriteErr("GamU(a, x): Continued fraction diverged");
                            MultiCD.ClearC(z); 
                            break;
                        }
                    }
                    lastQ &= Q;
               }
                k++;
            } // while

            MultiCD.DoneC(xPk);
            MultiCD.DoneC(cap);
            MultiCD.DoneC(pk);
            MultiCD.DoneC(akP);
            MultiCD.DoneC(c1);
            MultiCD.DoneC(psk);
            MultiCD.DoneC(pskM1);
            MultiCD.DoneC(phk);
            MultiCD.DoneC(phkM1);
            MultiCD.DoneC(lastQ);
            MultiCD.DoneC(Q);
            MultiCD.DoneC(ratio);
        }

        /// <summary>
        /// Series for the lower incomplete gamma: x^a·e^−x times the sum of x^n / (a(a+1)···(a+n)).
        /// cc holds the sum and z1 the latest term, and each pass multiplies the term by x/(a + n).
        /// </summary>
        public static void GamLS (MultiC a, MultiC x, MultiC z) 
        {
            int n;
            MultiC cc, z1, s, g1;

            cc = new MultiC(Calc.fMC);
            z1 = new MultiC(Calc.fMC);
            s = new MultiC(Calc.fMC);
            g1 = new MultiC(Calc.fMC);

            // If x is exactly zero, the call writes 'x = 0' (and also 'x <= 0' when x.S is set),
            // sets z to 0 and returns; a nonzero x of any sign goes on to the series.
            if (MultiFD.ZTestF(x.I)) {
                if (x.S == true || MultiFD.ZTestF(x)) {
                    if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(x)) {
                        if (x.S == true)
                            MultiID.MuWriteErr("GamLS: x <= 0");
                        MultiID.MuWriteErr("GamLS: x = 0");
                        z &= 0;
                        return;
                    }
                }
             }
            
            s &= a;
            MultiCD.DivC(MultiCD.cOne, a, cc);
            z1 &= cc;


            n = 1;

            while (true) {
                MultiID.MuInterrupt();
                if (MultiID.statReq2) {
                    Common.SingleSpace();
                    MultiID.Write("GamLS: n = " + n);
                    MultiID.TimeDel();
                    MultiID.statReq2 = false;
                }         

                s += 1;
                MultiCD.DivC(x, s, g1);
                if (MultiID.muAbort || MultiID.muErr) {
                    z &= 0;
                    break;
                }
                MultiCD.MulC(z1, g1, z1);
                // g1 briefly holds the old sum, so z1 becomes the actual change in cc, and a zero
                // change means the term fell below precision. Example a = 1, x = 1: cc runs 1,
                // 1.5, 1.667, 1.708, ... toward e − 1, and e^−1 times that is 1 − e^−1 ≈ 0.632.
                g1 &= cc;
                cc += z1;
                z1 &= cc - g1;

                if (MultiCD.ZTestC(z1)) {
                    int vI;
                    Common.InitNAdd(1, "GamLS-tI", out vI);
                    XCCalLst.LnN(x, vI);
                    s &= a * Common.nList[vI] - x;
                    XCCalLst.ExpN(s, vI);
                    MultiCD.MulC(cc , Common.nList[vI] , z);
                    Common.LDelete(vI);
                    break;
                }
                // Stops with an error when z1.C or z1.I.C exceeds 1000.
                if (z1.C > 1000 || z1.I.C > 1000) {
                    MultiID.MuWriteErr("GamLS: Did not converge");
                    MultiCD.ClearC(z);
                    break;
                }
                n++;
            }
            
            MultiCD.DoneC(g1);
            MultiCD.DoneC(s);
            MultiCD.DoneC(z1);
            MultiCD.DoneC(cc);
        }

        /// <summary>
        /// Binomial C(x, y) with y taken as its integer part; a negative y gives 0. For x passing
        /// the integer test, a negative x uses C(−x, y) = (−1)^y·C(−x + y − 1, y) through odd, y
        /// &gt; x gives 0, and y above x/2 is replaced by x − y. The product x(x−1)··· / (1·2···)
        /// is then formed one factor pair at a time.
        /// </summary>
        public static void BinoN (MultiC x, MultiC y, int zI) {
            MultiC yInt = new MultiC((int)Math.Min(y.N, y.N + y.C), 1);
            MultiCD.IntC(y, yInt);
            if (yInt.S == true) {                // check for negative
                MultiCD.DoneC(yInt);
                Calc.ClearN(zI);
                return;
            }
            bool odd = false;
            bool xyInt = false;
            MultiC xInt = new MultiC(Calc.fMC);
            xInt &= x;
            if (MultiFD.ZTestF(xInt.I) && xInt.C >= 0) {
                xyInt = true;
                if (xInt.S == true) {             // check for negative x
                    MultiCD.ChSC(xInt);
                    xInt &= xInt + yInt - 1;
                    odd = (yInt.C == 0) && ((yInt.V[0] & 1) == 1);
                }
                if (yInt > xInt ) {
                    MultiCD.DoneC(xInt);
                    MultiCD.DoneC(yInt);
                    Calc.ClearN(zI);
                    return;
                }
                MultiC htest = new MultiC(xInt.N + 1, xInt.I.N + 1);
                htest &= xInt / 2;
                // Example: C(7, 5) becomes C(7, 2), since 5 > 3.5.
                if (yInt > htest) yInt &= xInt - yInt;
                    MultiCD.DoneC(htest);
            }
            // y = 0 gives 1, with the sign taken from odd.
            if (MultiCD.ZTestC(yInt)) {
                Calc.SetToN(MultiFD.fOne, zI);
                Common.nList[zI].S = odd;
                MultiCD.DoneC(xInt);
                MultiCD.DoneC(yInt);
                return;
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            MultiC max = new MultiC(Calc.fMC);
            max &= Int32.MaxValue;
            if (yInt > max) {
                    Calc.ClearN(zI);
                    MultiID.MuWriteErr("BinoN: numbers too large for binomial coefficient");
            }
            else {
                MultiC loopBot, loopTop;
                loopBot = new MultiC(Calc.fMC);
                loopTop = new MultiC(Calc.fMC);
                loopBot &= xInt;
                loopTop &= 1;
                max &= loopBot;
                double maxD;
                MultiFD.GetDbF(out maxD, yInt);
                int iMax = (int)maxD;
                // max starts at x, and pass k multiplies by x − k and divides by k + 1. For C(7,
                // 3): 7·6/2 = 21, then 21·5/3 = 35. After pass k the value is C(x, k + 1), so it
                // stays an integer when x is one.
                for (int k = 1; k < iMax; k++) {
                    MultiID.MuInterrupt();
                    // An abort clears the result and odd, so a zero is stored.
                    if (MultiID.muAbort) {
                        MultiCD.ClearC(max);
                        odd = false;
                        break;
                    }
                    MultiFD.AddF(loopBot, MultiFD.fMOne, loopBot);
                    MultiFD.AddF(loopTop, MultiFD.fOne, loopTop);
                    MultiCD.MulC(max, loopBot, max);
                    MultiCD.DivC(max, loopTop, max);
                    if (MultiID.statReq2)
                    {
                        MultiID.nDone = k;
                        MultiID.nToGo = iMax - k - 1;
                        MultiID.WritenDone("BinoN:");
                    }
                }
                Calc.SetToN(max, zI);
                if (xyInt == true) Common.nList[zI].S = odd;
                MultiCD.DoneC(loopTop);
                MultiCD.DoneC(loopBot);
            }
            MultiCD.DoneC(max);
            MultiCD.DoneC(xInt);
            MultiCD.DoneC(yInt);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
            return;
        }

        /// <summary>
        /// Beta function B(x, y) = 1 / (x·C(x + y − 1, y − 1)), with the binomial from BinoGN; two
        /// reals go to XPCalLst.BetaCN. The three flags use the zero-or-negative-integer test: if
        /// only x + y passes it the result is 0, and if x or y passes while x + y does not, or both
        /// pass, it is reported as infinite. Example: x = 2, y = 3 gives 1/(2·C(4, 2)) = 1/12.
        /// </summary>
        public static void BetaCN (MultiC x, MultiC y, int zI) {

            if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(y.I)) {
                XPCalLst.BetaCN(x, y, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            MultiC z;
            z = new MultiC(Calc.fMC);
            z &= x+y;

            bool xInt = (MultiFD.ZTestF(x.I) && ((x.C >= 0 && x.S == true)|| MultiFD.ZTestF(x)));
            bool yInt = (MultiFD.ZTestF(y.I) && ((y.C >= 0 && y.S == true)|| MultiFD.ZTestF(y)));
            bool zInt = (MultiFD.ZTestF(z.I) && ((z.C >= 0 && z.S == true)|| MultiFD.ZTestF(z)));

            if (!xInt && !yInt && zInt) {
                Calc.ClearN(zI);
            }
            else if ((xInt || yInt) && !zInt || (xInt && yInt) == true) {
                    MultiID.MuWriteErr("BetaC(x, y) error: BetaC is infinite");
                    Calc.ClearN(zI);
            }
            else {
                z -= 1;
                MultiC y1 = new MultiC(Calc.fMC);
                y1 &= y - 1;
                int tI;
                Common.InitNAdd(1, "BetaCN-tI", out tI);
                XCCalLst.BinoGN(z, y1, tI);
                z &= x * Common.nList[tI];

                XCCalLst.InvN(z, zI);
                Common.LDelete(tI);
                MultiCD.DoneC(y1);
            }
 
            MultiCD.DoneC(z);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
            return;

        }

        /// <summary>
        /// General binomial Gamma(x+1) / (Gamma(x−y+1)·Gamma(y+1)) for complex x and y. Shortcuts:
        /// two reals go to XPCalLst.BinoGN, y = 0 or y == x gives 1, y == 1 gives x, and a real y
        /// passing the integer test goes to BinoN when it is at most 2001, or gives 0 when y.S is
        /// set.
        /// </summary>
        public static void BinoGN (MultiC x, MultiC y, int zI) {

            if (MultiFD.ZTestF(x.I) && MultiFD.ZTestF(y.I)) {
                XPCalLst.BinoGN(x, y, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            if (MultiCD.ZTestC(y) || x == y) {
                Calc.SetToN(MultiCD.cOne, zI);
                return;
                }
            if (y == MultiCD.cOne) {
                Calc.SetToN(x, zI);
                return;
                }


            bool odd = false;
            MultiC xm = new MultiC(Calc.fMC);       // to check for negative x
            xm &= x;
           
            if (MultiFD.ZTestF(y.I) && y.C >= 0) {               // smaller y methods 
                if (y.S == true) {
                    MultiCD.DoneC(xm);
                    Calc.ClearN(zI);
                    return;
                }
                MultiF lim = new MultiF(1);
                // Sets XPCalLst.limFac to 2000 as a side effect, then uses limFac + 1 as the bound
                // for the BinoN route.
                XPCalLst.limFac = 2000;
                lim &= XPCalLst.limFac + 1;
                if (MultiFD.ZTestF(y.I) && (MultiF)y <= lim) {
                    MultiFD.DoneF(lim);
                    XCCalLst.BinoN(xm, y, zI);
                    MultiCD.DoneC(xm);
                    Common.nList[zI].S = Common.nList[zI].S ^ odd;
                    return;
                }
                MultiFD.DoneF(lim);
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            MultiC sub, temp;
            sub = new MultiC(Calc.fMC);

            sub &= xm - y;                          //  x - y

            // An x − y that passes the negative-integer test gives 0, and x − y = 1 gives x
            // without any Gamma calls.
            if (MultiFD.ZTestF(sub.I) && sub.C >= 0 && sub.S == true)
                Calc.ClearN(zI);
            else if (sub == MultiCD.cOne) 
                Calc.SetToN(xm, zI);
            else {
                sub &= sub + 1;
                xm &= xm + 1;                       // x + 1

                int t0I, t1I;
                Common.InitNAdd(1, "BinoGN-tI", out t0I);

                XCCalLst.GamN(xm, t0I);

                // Gamma(x + 1) is checked for an error before the other two Gamma values are
                // computed.
                if (MultiID.muErr || MultiID.muAbort) {
                    Calc.ClearN(zI);
                }
                else {

                Common.InitNAdd(1, "BinoGN-t2I", out t1I);

                XCCalLst.GamN(sub, t1I);
                temp = new MultiC(Calc.fMC);
                temp &= Common.nList[t0I]/Common.nList[t1I];
                sub &= y + 1;   // y + 1
                XCCalLst.GamN(sub, t1I);

                temp /= Common.nList[t1I];
                Calc.SetToN(temp, zI);

                Common.nList[zI].S = Common.nList[zI].S ^ odd;
                MultiCD.DoneC(temp);
                Common.LDelete(t1I);
                }
                Common.LDelete(t0I);
            }
            MultiCD.DoneC(sub);
            MultiCD.DoneC(xm);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }


        /// <summary>
        /// True when a − b is zero, or a.N + a.C exceeds diff.N + diff.C by at least Calc.fMC −
        /// fMC/2, in both the real and the imaginary part. With fMC = 10 the required gap is 5.
        /// </summary>
        public static bool AlmostEqual (MultiC a, MultiC b) {
            int chk = Calc.fMC / 2;
            MultiC diff = new MultiC();
            Calc.SetToNM(a - b, diff);
            if (MultiFD.ZTestF(diff) == true || a.N + a.C - diff.N - diff.C >= Calc.fMC - chk) {
              if (MultiFD.ZTestF(diff.I) == true || a.I.N + a.I.C - diff.I.N - diff.I.C >= Calc.fMC - chk) {
                return true;
              }
            }
            return false;
        }

        /// <summary>
        /// Euclid's algorithm for complex values; a zero operand returns the other. Otherwise a2
        /// and b2 step to (b2, a2 mod b2), each remainder trimmed by ClearSmall at chk and moved
        /// into a standard quadrant by NormRemC. It stops when b2 is zero or far below a2 by the
        /// AlmostEqual-style gap in both parts.
        /// </summary>
        public static void GCD (MultiC a, MultiC b, MultiC z) {
            if (MultiCD.ZTestC(a)) {
                Calc.SetToNM(b, z);
            }
            else if (MultiCD.ZTestC(b)) {
                Calc.SetToNM(a, z);
            }
            else {
                bool done = false;
                int dftCnt = 0;
                int cnt = 0;
                int ll = 0;
                MultiC a2 = new MultiC();
                MultiC b2 = new MultiC();
                MultiC rem = new MultiC();
                Calc.SetToNM(a, a2);
                Calc.SetToNM(b, b2);
                if (MultiID.debug)
                    Common.SingleSpace();
                int chk = Calc.fMC / 2;    // cutoff tolerance
                while (!done) {
                    cnt++;
                    XCCalLst.Mod(a2, b2, rem);
                    MultiCD.ClearSmall(rem, chk);
                    XCCalLst.NormRemC(rem);
                    // A remainder that almost equals a2 on two passes in a row is returned at once
                    // as the result.
                    if (cnt > 1 && XCCalLst.AlmostEqual(rem, a2)) ll++;
                    else ll = 0;
                    if (ll > 1) {
                        Calc.SetToNM(rem, z);
                        return;
                    }
                    Calc.SetToNM(b2, a2);
                    Calc.SetToNM(rem, b2);

                    // Debug mode prints each pass number with its remainder.
                    if (MultiID.debug) {
                        MultiID.WriteT(cnt + " ", ref dftCnt);
                        MultiCD.WriteC(rem, ref dftCnt);
                        MultiID.WriteLn();
                        dftCnt = 0;
                    }
                    
                    if (MultiFD.ZTestF(b2) || a2.N + a2.C - b2.N - b2.C >= Calc.fMC - chk) {
                      if (MultiFD.ZTestF(b2.I) || a2.I.N + a2.I.C - b2.I.N - b2.I.C >= Calc.fMC - chk) {
                        Calc.SetToNM(a2, z);
                        done = true;
                      }
                    }
                }
            }
            XCCalLst.NormRemC(z);
            return;
        }


        public static void GCDN (MultiC a, MultiC b, int zI) {
            MultiC z = new MultiC();
            XCCalLst.GCD(a, b, z);
            Calc.SetToN(z, zI);
        }

        /// <summary>
        /// a·b / gcd(a, b), with the product and quotient formed at raised precision. Example: 4
        /// and 6 give 24/2 = 12.
        /// </summary>
        public static void LCM (MultiC a, MultiC b, MultiC z) {
            MultiC gcd = new MultiC();
            XCCalLst.GCD(a, b, gcd);
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
    
            Calc.SetToNM(a * b / gcd, z);
            
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormNM(z);
            return;
        }


        public static void LCMN (MultiC a, MultiC b, int zI) {
            MultiC z = new MultiC();
            XCCalLst.LCM(a, b, z);
            Calc.SetToN(z, zI);
        }

        /// <summary>
        /// Real x in [−1, 1] goes to XPCalLst.ASinN. Pure imaginary yi gives i·sign(y)·ln(|y| +
        /// sqrt(y² + 1)). Real x outside [−1, 1] gives ±π/2 plus i·sign(x)·ln(|x| + sqrt(x² − 1));
        /// for x = 2 that is π/2 + 1.317i.
        /// </summary>
        public static void ASinN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I) && MultiFD.fMOne <= (MultiF)x && (MultiF)x <= MultiFD.fOne) {
                XPCalLst.ASinN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }
            
            int tI, t2I, t3I;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "ASinN-xI", out tI);
            Common.InitNAdd(1, "ASinN-tI", out t2I);
            bool degM = Calc.degMode;
            Calc.degMode = false;
            if (MultiFD.ZTestF(x)) {
                Calc.SetToN(x.I, tI);
                Common.nList[tI].S = false;
                XPCalLst.SqN(x.I, t2I);
                XPCalLst.RAddN(MultiFD.fOne, t2I);
                XPCalLst.RSqRtN(t2I);
                XPCalLst.RAddN(Common.nList[t2I], tI);
                XPCalLst.RLnN(tI);
                Common.nList[tI].S = x.I.S;
                Calc.ClearNF(zI);
                MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
            }
            else if (MultiFD.ZTestF(x.I)) {
                Calc.SetToN(x, tI);
                Common.nList[tI].S = false;
                XPCalLst.SqN(x, t2I);
                XPCalLst.RAddN(MultiFD.fMOne, t2I);
                XPCalLst.RSqRtN(t2I);
                XPCalLst.RAddN(Common.nList[t2I], tI);
                XPCalLst.RLnN(tI);
                Common.nList[tI].S = x.S;
                int piI = XPCalLst.GetPiPtr();
                XPCalLst.DivN(Common.nList[piI], MultiFD.fTwo, zI);
                Common.nList[zI].S = Common.nList[tI].S;
                MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);

            }
            else {
                Common.InitNAdd(1, "ASinN-t2I", out t3I);
                XPCalLst.SqN(x.I, tI);                             // y^2
                XPCalLst.AddN(x, MultiFD.fOne, t2I);               // x + 1  
                XPCalLst.RSqN(t2I);
                XPCalLst.RAddN(Common.nList[tI], t2I);
                XPCalLst.RSqRtN(t2I);
                XPCalLst.RDivN(MultiFD.fTwo, t2I);
                XPCalLst.AddN(x, MultiFD.fMOne, t3I);                // x - 1
                XPCalLst.RSqN(t3I);
                XPCalLst.RAddN(Common.nList[tI], t3I);
                XPCalLst.RSqRtN(t3I);
                XPCalLst.RDivN(MultiFD.fTwo, t3I);
                // General case: tI becomes alpha = (|z+1| + |z−1|)/2 and t2I beta = (|z+1| −
                // |z−1|)/2. The real part is asin(beta) and the imaginary part ln(alpha +
                // sqrt(alpha² − 1)) with the sign of Im z; alpha >= 1, so that root is real.
                XPCalLst.AddN(Common.nList[t2I], Common.nList[t3I], tI);
                XPCalLst.RSubN(Common.nList[t3I], t2I);
                XPCalLst.RASinN(t2I);
                XPCalLst.SqN(Common.nList[tI], t3I);
                XPCalLst.RAddN(MultiFD.fMOne, t3I);
                XPCalLst.RSqRtN(t3I);
                XPCalLst.RAddN(Common.nList[t3I], tI);
                XPCalLst.RLnN(tI);
                Common.LDelete(t3I);
                Common.nList[tI].S = x.I.S;
                if (MultiFD.ZTestF(x.I)) Common.nList[tI].S = x.S;
                MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
                MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI]);
            }
            Calc.degMode = degM;
            if (Calc.degMode == true) {
                XCCalLst.RToDegN(zI);
            }

            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RASinN (int zI) {
            XCCalLst.ASinN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Real x in [−1, 1] goes to XPCalLst.ACosN. Pure imaginary yi gives π/2 with imaginary
        /// part ln(|y| + sqrt(y² + 1)), signed opposite to y. Real x outside [−1, 1] gives π for
        /// negative x and 0 otherwise, with the imaginary part signed opposite to x. The general
        /// case is as in ASinN, with acos(beta) and the sign opposite to Im z.
        /// </summary>
        public static void ACosN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I) && MultiFD.fMOne <= (MultiF)x && (MultiF)x <= MultiFD.fOne) {
                XPCalLst.ACosN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }
            
            int tI, t2I, t3I;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "ACosN-xI", out tI);
            Common.InitNAdd(1, "ACosN-tI", out t2I);
            bool degM = Calc.degMode;
            Calc.degMode = false;
            if (MultiFD.ZTestF(x)) {
                Calc.SetToN(x.I, tI);
                Common.nList[tI].S = false;
                XPCalLst.SqN(x.I, t2I);
                XPCalLst.RAddN(MultiFD.fOne, t2I);
                XPCalLst.RSqRtN(t2I);
                XPCalLst.RAddN(Common.nList[t2I], tI);
                XPCalLst.RLnN(tI);
                if (!MultiFD.ZTestF(Common.nList[tI])) 
                    Common.nList[tI].S = !x.I.S ;

                int piI = XPCalLst.GetPiPtr();
                XPCalLst.DivN(Common.nList[piI], MultiFD.fTwo, zI);
                MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
            }
            else if (MultiFD.ZTestF(x.I)) {
                Calc.SetToN(x, tI);
                Common.nList[tI].S = false;
                XPCalLst.SqN(x, t2I);
                XPCalLst.RAddN(MultiFD.fMOne, t2I);
                XPCalLst.RSqRtN(t2I);
                XPCalLst.RAddN(Common.nList[t2I], tI);
                XPCalLst.RLnN(tI);
                Common.nList[tI].S = !x.S;
                if (x.S) {
                    int piI = XPCalLst.GetPiPtr();
                    MultiFD.SetToFS(Common.nList[piI], Common.nList[zI]);

                }
                else {
                    Calc.ClearNF(zI);
                }
                MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);

            }
            else {
                Common.InitNAdd(1, "ACosN-t2I", out t3I);

                XPCalLst.SqN(x.I, tI);                             // y^2
                XPCalLst.AddN(x, MultiFD.fOne, t2I);               // x + 1  
                XPCalLst.RSqN(t2I);
                XPCalLst.RAddN(Common.nList[tI], t2I);
                XPCalLst.RSqRtN(t2I);
                XPCalLst.RDivN(MultiFD.fTwo, t2I);
                XPCalLst.AddN(x, MultiFD.fMOne, t3I);                // x - 1
                XPCalLst.RSqN(t3I);
                XPCalLst.RAddN(Common.nList[tI], t3I);
                XPCalLst.RSqRtN(t3I);
                XPCalLst.RDivN(MultiFD.fTwo, t3I);
                XPCalLst.AddN(Common.nList[t2I], Common.nList[t3I], tI);
                XPCalLst.RSubN(Common.nList[t3I], t2I);
                XPCalLst.RACosN(t2I);
                XPCalLst.SqN(Common.nList[tI], t3I);
                XPCalLst.RAddN(MultiFD.fMOne, t3I);
                XPCalLst.RSqRtN(t3I);
                XPCalLst.RAddN(Common.nList[t3I], tI);
                XPCalLst.RLnN(tI);
                Common.LDelete(t3I);

                if (!MultiFD.ZTestF(Common.nList[tI])) 
                    Common.nList[tI].S = !x.I.S ;

                if (MultiFD.ZTestF(x.I) && !MultiFD.ZTestF(Common.nList[tI])) 
                    Common.nList[tI].S = !x.S ;

                MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
                MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI]);
            }
            Calc.degMode = degM;
            if (Calc.degMode == true) {
                XCCalLst.RToDegN(zI);
            }
            
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RACosN (int zI) {
            XCCalLst.ACosN(Common.nList[zI] , zI);
        }


        /// <summary>
        /// e^a·(cos b + i·sin b) for x = a + bi, minus 1 on the real part when bL1 is set. Real x
        /// goes to XPCalLst.ExpLN, and the trigonometric parts are taken with degMode off.
        /// </summary>
        public static void ExpLN (MultiC x, bool bL1, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.ExpLN(x, bL1, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI, t2I, t3I;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool degM = Calc.degMode;
            Calc.degMode = false;
            int piI = XPCalLst.GetPiPtr();
            Common.InitNAdd(1, "ExpLN-xI", out tI);
            Common.InitNAdd(1, "ExpLN-tI", out t2I);
            Common.InitNAdd(1, "ExpLN-t2I", out t3I);
            XPCalLst.ExpN(x, tI);
            MultiF piLow = new MultiF(fMC);
            piLow &= (MultiF)Common.nList[piI];
            // When b equals π at working precision, or its copy at the caller's fMC size, cos and
            // sin are set to exactly −1 and 0, so e^(iπ) gives −1 with no stray imaginary digits.
            if (x.I ==  (MultiF)Common.nList[piI] || x.I == piLow) {
                MultiFD.SetToFS(MultiFD.fMOne, Common.nList[t2I]);
                MultiFD.SetToFS(MultiFD.fZero, Common.nList[t3I]);
            }
            else {
                XPCalLst.CosN(x.I, t2I);
                XPCalLst.SinN(x.I, t3I);
            }
            MultiFD.DoneF(piLow);
            XPCalLst.RMulN(Common.nList[tI], t2I);
            XPCalLst.RMulN(Common.nList[tI], t3I);

            if (bL1) {
                XPCalLst.RAddN(MultiFD.fMOne, t2I);
            }
            MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI]);
            MultiFD.SetToFS(Common.nList[t3I], Common.nList[zI].I);
            Calc.degMode = degM;
            Common.LDelete(t3I);
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RExpLN (int zI) {
            XCCalLst.ExpLN(Common.nList[zI], true, zI);
        }

        public static void ExpN (MultiC x, int zI) {
            XCCalLst.ExpLN(x, false, zI);
        }

        public static void RExpN (int zI) {
            XCCalLst.ExpN(Common.nList[zI], zI);
        }

        // natural log with argument of 1 + X, Argument is L1  for Log1
        public static void LnLN (MultiC y, bool bL1, int zI) {

            // Complex log of w = y, or 1 + y when bL1 is set: the real part is ln|w| and the
            // imaginary part atan2(Im w, Re w), with degMode off. Real y goes to XPCalLst.LnLN
            // when y >= 0, or y >= −1 with bL1.
            if (MultiFD.ZTestF(y.I)) {
                if ((MultiF)y >= MultiFD.fZero || (bL1 && (MultiF)y >= MultiFD.fMOne)) {
                    XPCalLst.LnLN(y, bL1, zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            bool degM = Calc.degMode;
            Calc.degMode = false;
            Common.InitNAdd(1, "LnLN-xI", out tI);
            Common.InitNAdd(1, "LnLN-tI", out t2I);
            Common.InitNAdd(1, "LnLN-t2I", out vI);
            Calc.SetToN(y, vI);
            if (bL1) {
                XPCalLst.RAddN(MultiFD.fOne, vI);
            }
            // ln|w| is taken from |Im y| when Re w is zero, from |Re w| when y is real, and
            // otherwise as ½·ln(Re w² + Im y²).
            if (MultiFD.ZTestF(Common.nList[vI])) {
                Calc.SetToN(y.I, tI);
                Common.nList[tI].S = false;
                XPCalLst.RLnN(tI);
            }
            else if (MultiFD.ZTestF(y.I)) {
                Calc.SetToN(Common.nList[vI], tI);
                Common.nList[tI].S = false;
                XPCalLst.RLnN(tI);
            }
            else {
                XPCalLst.SqN(Common.nList[vI], tI);
                XPCalLst.SqN(y.I, t2I);
                XPCalLst.RAddN(Common.nList[t2I], tI);
                XPCalLst.RLnN(tI);
                XPCalLst.RDivN(MultiFD.fTwo, tI);
            }
            XPCalLst.ATan2N(y.I, Common.nList[vI], t2I);
            MultiFD.SetToFS(Common.nList[tI], Common.nList[zI]);
            MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI].I);
            Calc.degMode = degM;
            Common.LDelete(vI);
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RLnLN (int zI) {
            XCCalLst.LnLN(Common.nList[zI], true, zI);
        }


        public static void LnN (MultiC x, int zI) {
            XCCalLst.LnLN(x, false, zI);
        }

        public static void RLnN (int zI) {
            XCCalLst.LnN(Common.nList[zI], zI);
        }


        /// <summary>
        /// Base-10 logarithm as ln x / ln 10, dividing by the stored ln 10 only when LnN left muErr
        /// clear.
        /// </summary>
        public static void LogN (MultiC x, int zI) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.LnN(x, zI);
            if (!MultiID.muErr) {
                int ln10I = XPCalLst.GetLn10Ptr();
                XCCalLst.RDivNF(Common.nList[ln10I], zI);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RLogN (int zI) {
            XCCalLst.LogN(Common.nList[zI] , zI);
        }


        /// <summary>
        /// sinh(a + bi) = sinh a·cos b + i·cosh a·sin b, with degMode off for the inner sine and
        /// cosine. Pure imaginary bi gives i·sin b with the real part cleared.
        /// </summary>
        public static void SinHN (MultiC x, int zI) {
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.SinHN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool degM = Calc.degMode;
            Calc.degMode = false;
            if (MultiFD.ZTestF(x)) {
                XPCalLst.SinN(x.I, zI);
                MultiFD.SetToFS(Common.nList[zI], Common.nList[zI].I);
                Calc.ClearNF(zI);
                Calc.degMode = degM;
 
                return;
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "SinHN-xI", out tI);
            Common.InitNAdd(1, "SinHN-tI", out t2I);
            Common.InitNAdd(1, "SinHN-t2I", out vI);

            XPCalLst.SinHN(x, tI);

            XPCalLst.CosN(x.I, t2I);
            XPCalLst.RMulN(Common.nList[tI], t2I);

            XPCalLst.CosHN(x, tI);
            XPCalLst.SinN(x.I, vI);
            XPCalLst.RMulN(Common.nList[vI], tI);

            MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
            MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI]);
            Calc.degMode = degM;

            Common.LDelete(vI);
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RSinHN (int zI) {

            XCCalLst.SinHN(Common.nList[zI], zI);
        }

        // Integral of from 0 to x(dt/(ln t))  http://en.wikipedia.org/wiki/Logarithmic_integral_function

        public static void LiN (MultiC x, int zI) {
            // Logarithmic integral li(x) = Ei(ln x) for complex x and for reals with x.S set;
            // reals with x.S clear go to XPCalLst.LiN.
            if (MultiFD.ZTestF(x.I) && x.S == false) {  //  x > 0
                XPCalLst.LiN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            int tI;
            Common.InitNAdd(1, "LiN-tI", out tI);
            XCCalLst.LnN(x, tI);
            XCCalLst.EiN(Common.nList[tI], zI);
            Common.LDelete(tI);

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Ei(x) = -E1(-x) plus a log correction, (ln x - ln(1/x))/2 - ln(-x), which selects the
        /// branch, for complex x.
        /// </summary>
        public static void EiN (MultiC x, int zI) {

            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.EiN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            // z = −x, in a MultiC sized like x.
            MultiC z = new MultiC(x.N, x.I.N);
            z &= x;
            MultiCD.ChSC(z);

            // zR = 1/x for the ln(1/x) term.
            MultiC zR = MultiCD.cOne / x;

            int tI;
            Common.InitNAdd(1, "EiN-tI", out tI);
            XCCalLst.LnN(x, tI);

            int rI;
            Common.InitNAdd(1, "EiN-t1I", out rI);

            // tI becomes (ln x − ln(1/x))/2, and rI then becomes ln(−x) minus it.
            XCCalLst.LnN(zR, rI);
            XCCalLst.RSubN(Common.nList[rI], tI);
            XCCalLst.RDivN(MultiCD.cTwo, tI);
            XCCalLst.LnN(z, rI);  // w
            XCCalLst.RSubN(Common.nList[tI], rI);               // w - .5 * (ln x - ln 1/x)
            XCCalLst.E1N(z, tI);            // w - .5 * (ln x - ln 1/x) + E1(-x)
            // Adding E1(−x) and negating gives −E1(−x) − ln(−x) + (ln x − ln(1/x))/2.
            XCCalLst.RAddN(Common.nList[tI], rI);
            MultiCD.ChSCN(rI);

            Calc.SetToN(Common.nList[rI], zI);
            Common.LDelete(rI);
            Common.LDelete(tI);
            MultiCD.DoneC(zR);

            MultiCD.DoneC(z);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// E1(x) = Gamma(0, x) for complex x.
        /// </summary>
        public static void E1N (MultiC x, int zI) {

            // Real x goes to XPCalLst.E1N; complex x uses GamUN(0, x).
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.E1N(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            XCCalLst.GamUN(MultiCD.cZero, x, zI);
        }    


        /// <summary>
        /// Li2 for points to the right: Re x &gt;= 2 with |Im x| &lt;= Re x, or Re x &gt; 1 with
        /// |Im x| &lt;= Re x/2, using Li2(x) = π²/6 − Li2(1 − x) − ln x·ln(1 − x). Returns true
        /// when it wrote zI, and false otherwise so the caller computes the value another way.
        /// </summary>
        public static bool DilogSN (MultiC x, int zI) {
            if (((MultiF)x >= MultiFD.fTwo && (MultiF)x >= x.I && (MultiF)x >= -x.I) || ((MultiF)x > MultiFD.fOne && (MultiF)x >= 2 * x.I && (MultiF)x >= -2 * x.I)) {
                    bool expan = MultiFD.expanded;
                    int fMC = Calc.fMC;
                    int mMx = MultiID.mMax;
                    XPCalLst.Expand();
                    int piI = XPCalLst.GetPiPtr();

                    int t1I, t2I;
                    Common.InitNAdd(1, "DilogSN-tI", out t1I);
                    Common.InitNAdd(1, "DilogSN-t2I", out t2I);

                    SubN(MultiCD.cOne, x, t1I);               // 1 - x
                    LnN(x, t2I);                                    // ln x
                    LnN(Common.nList[t1I], zI);             // ln(1 - x)
                    PolylogN(MultiCD.cTwo, Common.nList[t1I], t1I);   // Li2(1 - x)
                    RMulN(Common.nList[zI], t2I);      // ln x * ln(1 - x)
                    SqN(Common.nList[piI], zI);              // pi^2/6
                    RDivN(MultiCD.cSix, zI);
                    RSubN(Common.nList[t1I], zI);               // pi^2/6 - dilog(1-x)
                    RSubN(Common.nList[t2I], zI);

                    Common.LDelete(t2I);
                    Common.LDelete(t1I);
                    MultiFD.expanded = expan;
                    Calc.fMC = fMC;
                    MultiID.mMax = mMx;
                    Calc.NormN(zI);
                    return true;
            } 
            return false;
        }

        
        /// <summary>
        /// Li2(x), trying DilogSN before PolylogN with s = 2.
        /// </summary>
        public static void DilogN (MultiC x, int zI) {

           if (DilogSN(x, zI) == true) return;

            XCCalLst.PolylogN(MultiCD.cTwo, x, zI);
        }

        /// <summary>
        /// Li_s(x). Real s with real x &lt;= 1 goes to XPCalLst.PolylogN, and s == 2 tries DilogSN
        /// first. Re x &gt; 1 with s ≠ 2 is refused; otherwise Li_s(x) = x·Phi(x, s, 1) from Lerch.
        /// </summary>
        public static void PolylogN (MultiC s, MultiC x, int zI) {


            if (MultiFD.ZTestF(s.I) && MultiFD.ZTestF(x.I) && (MultiF)x <= MultiFD.fOne) {
                XPCalLst.PolylogN(s, x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            if (s == MultiCD.cTwo) if(DilogSN(x, zI) == true) return;

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            // Li2 with Re x < −1 uses Li2(x) = −(Li2(1 − 1/(1 − x)) + ½·ln²(1/(1 − x))); for real
            // x < −1 the new argument lies in (1/2, 1).
            if (s == MultiCD.cTwo && (MultiF)x < MultiFD.fMOne) {    // Reflect if Li2[x] and x < -1
                MultiC dT = new MultiC(Calc.fMC);
                dT &= MultiCD.cOne/(1 - x);
                int tI;
                Common.InitNAdd(1, "PolylogN-tI", out tI);
                SubN(MultiCD.cOne, dT, zI);
                PolylogN(MultiCD.cTwo, Common.nList[zI], zI);
                LnN(dT, tI);
                RSqN(tI);
                RMulN(MultiCD.cHalf, tI);
                RAddN(Common.nList[tI], zI);
                MultiCD.ChSC(Common.nList[zI]);
                Common.LDelete(tI);
                MultiCD.DoneC(dT);

            }
            else if ((MultiF)x > MultiFD.fOne && s != MultiCD.cTwo) {
                Calc.ClearN(zI);
                MultiID.MuWriteErr("Cannot always compute Polylog(s, x) for x > 1 and s != 2");
            }
            else {
                MultiC tr1 = new MultiC(x.N, x.I.N);
                tr1 &= x;
                XCCalLst.Lerch(x, s, MultiCD.cOne, zI);
                XCCalLst.RMulN(tr1, zI);
                MultiCD.DoneC(tr1);
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Hurwitz zeta(s, a) as Lerch(1, s, a), which Lerch accepts only for Re s &gt; 1.
        /// </summary>
        public static void ZetaHN (MultiC s, MultiC a, int zI) {
            XCCalLst.Lerch(MultiCD.cOne, s, a, zI);
        }


        /// <summary>
        /// cosh(a + bi) = cosh a·cos b + i·sinh a·sin b; pure imaginary bi gives cos b, a real
        /// value.
        /// </summary>
        public static void CosHN (MultiC x, int zI) {
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.CosHN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool degM = Calc.degMode;
            Calc.degMode = false;
            if (MultiFD.ZTestF(x)) {
                XPCalLst.CosN(x.I, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                Calc.degMode = degM;
                return;
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "CosHN-xI", out tI);
            Common.InitNAdd(1, "CosHN-tI", out t2I);
            Common.InitNAdd(1, "CosHN-t2I", out vI);

            XPCalLst.CosHN(x, tI);

            XPCalLst.CosN(x.I, t2I);
            XPCalLst.RMulN(Common.nList[tI], t2I);

            XPCalLst.SinHN(x, tI);
            XPCalLst.SinN(x.I, vI);
            XPCalLst.RMulN(Common.nList[vI], tI);

            MultiFD.SetToFS(Common.nList[tI], Common.nList[zI].I);
            MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI]);
            Calc.degMode = degM;

            Common.LDelete(vI);
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RCosHN (int zI) {

            XCCalLst.CosHN(Common.nList[zI], zI);
        }

        /// <summary>
        /// tanh(a + bi) = (sinh 2a + i·sin 2b) / (cosh 2a + cos 2b), doubling the copy in tI first;
        /// pure imaginary bi gives i·tan b.
        /// </summary>
        public static void TanHN (MultiC x, int zI) {
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.TanHN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            int tI, t2I, vI;
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            Common.InitNAdd(1, "TanHN-xI", out tI);
            Common.InitNAdd(1, "TanHN-tI", out t2I);

            Calc.SetToN(x, tI);
            bool degM = Calc.degMode;
            Calc.degMode = false;
            if (MultiFD.ZTestF(x)) {
                XPCalLst.TanN(Common.nList[tI].I, t2I);
                Calc.ClearNF(zI);
                MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI].I);
            }
            else {
                Common.InitNAdd(1, "TanHN-t2I", out vI);
                XCCalLst.RAddN(Common.nList[tI], tI);
                XPCalLst.CosHN(Common.nList[tI], t2I);
                XPCalLst.CosN(Common.nList[tI].I, vI);
                XPCalLst.RAddN(Common.nList[t2I], vI);

                XPCalLst.SinHN(Common.nList[tI], t2I);
                XPCalLst.DivN(Common.nList[t2I], Common.nList[vI], zI);

                XPCalLst.SinN(Common.nList[tI].I, t2I);
                XPCalLst.RDivN(Common.nList[vI], t2I);
                MultiFD.SetToFS(Common.nList[t2I], Common.nList[zI].I);
                Common.LDelete(vI);
            }
            Common.LDelete(t2I);
            Common.LDelete(tI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.degMode = degM;
            Calc.NormN(zI);
        }

        public static void RTanHN (int zI) {

            XCCalLst.TanHN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// asinh z = i·asin(−i·z): tI is built as Im z − i·Re z, ASinN runs on it in place, and the
        /// parts are swapped back with the new real part negated. Real x goes to XPCalLst.ASinHN.
        /// </summary>
        public static void ASinHN (MultiC x, int zI) {
            if (MultiFD.ZTestF(x.I)) {
                XPCalLst.ASinHN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            } 

            int tI;
            bool degM = Calc.degMode;
            Calc.degMode = false;
            Common.InitNAdd(1, "ASinHN-xI", out tI);
            XPCalLst.SetToNM(x.I, (MultiF)Common.nList[tI]);
            XPCalLst.SetToNM((MultiF)x, Common.nList[tI].I);
            MultiFD.ChSF(Common.nList[tI].I);
            XCCalLst.RASinN(tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            XPCalLst.SetToNM(Common.nList[tI].I, (MultiF)Common.nList[zI]);
            MultiFD.ChSF(Common.nList[zI]);
            Common.LDelete(tI);
            Calc.degMode = degM;
        }

        public static void RASinHN (int zI) {

            XCCalLst.ASinHN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// acosh through ACosN: w = acos z, then zI = i·w, formed by swapping the parts and
        /// negating the new real part. If that real part is negative the whole value is negated,
        /// and when it is zero or x is real the imaginary sign is cleared. Real x &gt;= 1 goes to
        /// XPCalLst.ACosHN.
        /// </summary>
        public static void ACosHN (MultiC x, int zI) {
            bool xZero = MultiFD.ZTestF(x.I);
            if (xZero && MultiFD.fOne <= (MultiF)x) {
                XPCalLst.ACosHN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            } 

            int tI;
            bool degM = Calc.degMode;
            Calc.degMode = false;
            Common.InitNAdd(1, "ACosHN-xI", out tI);
            XCCalLst.ACosN(x, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            XPCalLst.SetToNM(Common.nList[tI].I, (MultiF)Common.nList[zI]);
            MultiFD.ChSF(Common.nList[zI]);
            Common.LDelete(tI);

            if (Common.nList[zI].S) {        
                Common.nList[zI].S = false;
                MultiFD.ChSF(Common.nList[zI].I);
            }
            if (MultiFD.ZTestF(Common.nList[zI]) || xZero) {
                Common.nList[zI].I.S = false;
            }
            Calc.degMode = degM;
        }


        public static void RACosHN (int zI) {
            XCCalLst.ACosHN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// acot z = atan(1/z) in place at raised precision; real values go to XPCalLst.RACotN.
        /// </summary>
        public static void RACotN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RACotN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.ATanN(MultiCD.cOne/Common.nList[zI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// acoth z = atanh(1/z); the real shortcut applies only outside [−1, 1].
        /// </summary>
        public static void RACotHN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                if ((MultiF)Common.nList[zI] < MultiFD.fMOne || MultiFD.fOne < (MultiF)Common.nList[zI]) {
                    XPCalLst.RACotHN(zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }

              
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.ATanHN(MultiCD.cOne/Common.nList[zI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// acsc z = asin(1/z); the real shortcut applies for |x| &gt;= 1.
        /// </summary>
        public static void RACscN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                if ((MultiF)Common.nList[zI] <= MultiFD.fMOne || MultiFD.fOne <= (MultiF)Common.nList[zI]) {
                    XPCalLst.RACscN(zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.ASinN(MultiCD.cOne/Common.nList[zI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// acsch z = asinh(1/z); every real value takes the XPCalLst shortcut.
        /// </summary>
        public static void RACscHN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RACscHN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.ASinHN(MultiCD.cOne/Common.nList[zI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// asec z = acos(1/z); the real shortcut applies for |x| &gt;= 1.
        /// </summary>
        public static void RASecN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                if ((MultiF)Common.nList[zI] <= MultiFD.fMOne || MultiFD.fOne <= (MultiF)Common.nList[zI]) {
                    XPCalLst.RASecN(zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.ACosN(MultiCD.cOne/Common.nList[zI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// asech z = acosh(1/z); the real shortcut applies for 0 &lt; x &lt;= 1.
        /// </summary>
        public static void RASecHN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                if (MultiFD.fZero < (MultiF)Common.nList[zI] && (MultiF)Common.nList[zI] <= MultiFD.fOne) {
                    XPCalLst.RASecHN(zI);
                    MultiFD.ClearF(Common.nList[zI].I);
                    Calc.NormN(zI);
                    return;
                }
            }


            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.ACosHN(MultiCD.cOne/Common.nList[zI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// cot as 1/tan in place for complex values.
        /// </summary>
        public static void RCotN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RCotN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.TanN(Common.nList[zI], zI);
            XCCalLst.RInvN(zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// coth as 1/tanh in place for complex values.
        /// </summary>
        public static void RCotHN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RCotHN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.TanHN(Common.nList[zI], zI);
            XCCalLst.RInvN(zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// csc as 1/sin in place for complex values.
        /// </summary>
        public static void RCscN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RCscN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.SinN(Common.nList[zI], zI);
            XCCalLst.RInvN(zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// csch as 1/sinh in place for complex values.
        /// </summary>
        public static void RCscHN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RCscHN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.SinHN(Common.nList[zI], zI);
            XCCalLst.RInvN(zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// sec as 1/cos in place for complex values.
        /// </summary>
        public static void RSecN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RSecN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.CosN(Common.nList[zI], zI);
            XCCalLst.RInvN(zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// sech as 1/cosh in place for complex values.
        /// </summary>
        public static void RSecHN (int zI) {
            if (MultiFD.ZTestF(Common.nList[zI].I)) {
                XPCalLst.RSecHN(zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }

            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            XCCalLst.CosHN(Common.nList[zI], zI);
            XCCalLst.RInvN(zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }


        /// <summary>
        /// atanh z = i·atan(−i·z), built like ASinHN. z = ±1 is refused with zI unchanged, and real
        /// z in (−1, 1) goes to XPCalLst.ATanHN.
        /// </summary>
        public static void ATanHN (MultiC x, int zI) {
            if (x == MultiCD.cOne || x == MultiCD.cMOne) {
                MultiID.MuWriteErr("ATanH(x) error: x = +/-1");
                return;
            }

            if (MultiFD.ZTestF(x.I) && MultiFD.fMOne < (MultiF)x && (MultiF)x < MultiFD.fOne) {
                XPCalLst.ATanHN(x, zI);
                MultiFD.ClearF(Common.nList[zI].I);
                Calc.NormN(zI);
                return;
            }  

            int tI;
            bool degM = Calc.degMode;
            Calc.degMode = false;
            Common.InitNAdd(1, "ATanHN-xI", out tI);
            XPCalLst.SetToNM(x.I, (MultiF)Common.nList[tI]);
            XPCalLst.SetToNM((MultiF)x, Common.nList[tI].I);
            MultiFD.ChSF(Common.nList[tI].I);
            XCCalLst.RATanN(tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            XPCalLst.SetToNM(Common.nList[tI].I, (MultiF)Common.nList[zI]);
            MultiFD.ChSF(Common.nList[zI]);
            Common.LDelete(tI);
            Calc.degMode = degM;
   
        }

        public static void RATanHN (int zI) {

            XCCalLst.ATanHN(Common.nList[zI] , zI);
        }



        //////////////////////////////////////////////////////////
        //
        //  Conversions
        //
        //////////////////////////////////////////////////////////
        public static void CeilingN (MultiC x, int zI) {
            // Works on each part separately through the real XPCalLst routine and a scratch
            // register: ceil(2.3 − 1.7i) = 3 − 1i.
            int tI;
            Common.InitNAdd(1, "CeilingN-xI", out tI);
            XPCalLst.CeilingN(x, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], (MultiF)Common.nList[zI]);

            XPCalLst.CeilingN(x.I, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            Common.LDelete(tI);
        }

        public static void RCeilingN (int zI) {
            XCCalLst.CeilingN(Common.nList[zI], zI);
        }

        /// <summary>
        /// Per-part floor: floor(2.3 − 1.7i) = 2 − 2i. Mod and ModCheck depend on this when they
        /// take floor(x/y).
        /// </summary>
        public static void FloorN (MultiC x, int zI) {
            int tI;
            Common.InitNAdd(1, "FloorN-xI", out tI);
            XPCalLst.FloorN(x, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], (MultiF)Common.nList[zI]);

            XPCalLst.FloorN(x.I, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            Common.LDelete(tI);
        }

        public static void RFloorN (int zI) {
            XCCalLst.FloorN(Common.nList[zI], zI);
        }

        /// <summary>
        /// Per-part rounding through XPCalLst.RoundN, real part first and then the imaginary part.
        /// </summary>
        public static void RoundN (MultiC x, int zI) {
            int tI;
            Common.InitNAdd(1, "RoundN-xI", out tI);
            XPCalLst.RoundN(x, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], (MultiF)Common.nList[zI]);

            XPCalLst.RoundN(x.I, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            Common.LDelete(tI);
        }

        public static void RRoundN (int zI) {
            XCCalLst.RoundN(Common.nList[zI], zI);
        }

        /// <summary>
        /// Per-part integer part through XPCalLst.IntN.
        /// </summary>
        public static void IntN (MultiC x, int zI) {
            int tI;
            Common.InitNAdd(1, "IntN-xI", out tI);
            XPCalLst.IntN(x, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], (MultiF)Common.nList[zI]);

            XPCalLst.IntN(x.I, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            Common.LDelete(tI);
        }

        public static void RIntN (int zI) {
            XCCalLst.IntN(Common.nList[zI], zI);
        }

        /// <summary>
        /// Per-part fractional part through XPCalLst.FracN.
        /// </summary>
        public static void FracN (MultiC x, int zI) {
            int tI;
            Common.InitNAdd(1, "FracN-xI", out tI);
            XPCalLst.FracN(x, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], (MultiF)Common.nList[zI]);

            XPCalLst.FracN(x.I, tI);
            XPCalLst.SetToNM((MultiF)Common.nList[tI], Common.nList[zI].I);
            Common.LDelete(tI);
        }

        public static void RFracN (int zI) {
            XCCalLst.FracN(Common.nList[zI], zI);
        }

        /// <summary>
        /// Applies MultiCD.LopC into register zI and normalises; RLopN works in place.
        /// </summary>
        public static void LopN (MultiC x, int zI) {

            MultiCD.LopC(x, Common.nList[zI]);
            Calc.NormN(zI);
        }

        public static void RLopN (int zI) {

            MultiCD.RLopC(Common.nList[zI]);
            Calc.NormN(zI);
        }

        /// <summary>
        /// x·180/π at raised precision, using the stored value of π.
        /// </summary>
        public static void ToDegN (MultiC x, int zI) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int piI = XPCalLst.GetPiPtr();
            XCCalLst.Mul1N(x, 180, zI);
            XCCalLst.RDivNF(Common.nList[piI] , zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RToDegN (int zI) {
            XCCalLst.ToDegN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// x·π/180; SinQuadN, CosN and TanN call RToRadN in degree mode.
        /// </summary>
        public static void ToRadN (MultiC x, int zI) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
            int piI = XPCalLst.GetPiPtr();
            XCCalLst.MulNF(x, Common.nList[piI], zI);
            XCCalLst.RDiv1N(180, zI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        public static void RToRadN (int zI) {
            XCCalLst.ToRadN(Common.nList[zI] , zI);
        }

        /// <summary>
        /// Sets MultiFD.fTn from the register value v, read as a double clamped to [0,
        /// Int32.MaxValue]: fTn = 1 + floor((v − 1)/muDMax), which is ceil(v/muDMax) for v &gt;= 1.
        /// With muDMax = 9, v = 20 gives 3, v = 9 gives 1 and v = 0 gives 0. XPCalLst.CheckNMax
        /// runs afterwards.
        /// </summary>
        public static void CalSFTn (int zI) {
            double dbl;
            MultiCD.GetDbInC(out dbl, 0d, Int32.MaxValue, Common.nList[zI]);
            dbl = 1 + Math.Floor((dbl - 1) / MultiID.muDMax);
            MultiFD.fTn = (int)dbl;
            XPCalLst.CheckNMax();
        }

        //  NORMC, NORMS and other normal distribution functions

        public static void NormC (MultiC x, MultiC m, MultiC s, int zI) 
        {

            // Normal distribution function with mean m and deviation s: erfc((m − x)/(s·sqrt
            // 2))/2. A zero s is a step: 0 below m, 1 above it, 1/2 at m. Example: x = m gives
            // erfc(0)/2 = 1/2.
            if (s == MultiCD.cZero) {
                if (x < m) {
                    Calc.SetToN(MultiCD.cZero, zI);
                    return;
                }
                else if (x > m) {
                    Calc.SetToN(MultiCD.cOne, zI);
                    return;
                }
                else {
                    Calc.SetToN(MultiCD.cHalf, zI);
                    return;
                }
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();
 
            MultiC m2s = new MultiC(Calc.fMC);
            MultiCD.SqRootC(MultiCD.cTwo, m2s);
            m2s &= (m - x) / (s * m2s);
            XCCalLst.ErfCN(m2s, zI);
            XCCalLst.RDiv1N(2, zI);

            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
            Calc.NormN(zI);
        }

        /// <summary>
        /// Standard normal: mean 0, deviation 1.
        /// </summary>
        public static void NormS(int zI) {
            XCCalLst.NormC(Common.nList[zI], MultiCD.cZero, MultiCD.cOne, zI);
        }

        /// <summary>
        /// Roots of a·x² + b·x + c into registers X1 and X2, with zI left holding a copy of X2.
        /// Real coefficients with a nonnegative discriminant go to XPCalLst.QuadRoot; a zero a
        /// gives −c/b in both registers. The general case uses q = −(b + r)/2 with r = sqrt(b² −
        /// 4ac) and takes x1 = q/a and x2 = c/q, each polished by QuadNewton.
        /// </summary>
        public  static void QuadRoot (MultiC a, MultiC b, MultiC c, int zI) {
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            int x1I, x2I;
            Common.LFindAdd("X1", out x1I);
            Common.LFindAdd("X2", out x2I);

            MultiC dM = new MultiC(Calc.fMC);
            dM &= b*b - 4*a*c;
            if (a.I == 0 && b.I == 0 && c.I == 0)  { // real a, b, and c
                if (dM >= MultiCD.cZero) {      // 4ac <=b^2
                    XPCalLst.QuadRoot(a, b, c, zI);
                }
                else {
                    dM.S = false;               // -dM
                    MultiFD.RSqRtF(dM);       // sqrt(-dM)
                    // Negative discriminant with real coefficients: X1 gets real part −b/2a and
                    // imaginary part sqrt(4ac − b²)/2a, and X2 is a copy with the imaginary sign
                    // flipped. Example: a = 1, b = 2, c = 5 gives −1 ± 2i.
                    XPCalLst.DivN(b, -2*a, x1I);  // -b/2a
                    XPCalLst.DivN(dM, 2*a, x2I);   // sqrt(4ac - b^2)/2a

                    XPCalLst.SetToNM((MultiF)Common.nList[x2I], Common.nList[x1I].I);
                    Calc.SetToII(x1I, x2I);
                    Common.nList[x2I].I.S = !Common.nList[x2I].I.S;
                }
            }
            else if (a == 0 && b == 0) {
                MultiID.MuWriteErr("QuadR: No solutions");

            }
            else if (x1I == zI || x2I == zI || x1I == Common.iTop || x2I == Common.iTop)
            {
                MultiID.MuWriteErr("QuadR: Cannot set X1 or X2");
            }
            else if (a == 0) {
                XCCalLst.DivN(c, b, x1I);
                MultiCD.ChSC(Common.nList[x1I]);
                Calc.SetToII(x1I, x2I);
            }
            else {
                MultiCD.RSqRtC(dM);       // sqrt(b^2 - 4 * a * c)
                // The root's sign is flipped when Re b·Re r + Im b·Im r < 0, so that b + r adds
                // rather than cancels. Example a = 1, b = −3, c = 2: r = 1 is flipped to −1, dM =
                // −4, q = 2, x1 = 2/1 = 2 and x2 = 2/2 = 1.
                if ((MultiF)b * (MultiF)dM + b.I * dM.I < MultiFD.fZero) MultiCD.ChSC(dM);
                dM += b;                        // b + sqrt(b^2 - 4 * a * c)

                // With the sign chosen above, b + r is zero only when b and r are both zero, that
                // is b = 0 and c = 0, so both roots are 0.
                if (dM == 0) {
                    Calc.SetToN(MultiCD.cZero, x1I);
                    Calc.SetToN(MultiCD.cZero, x2I);
                }
                
                else {
                    MultiC t1, t2;
                    t1 = new MultiC(Calc.fMC);
                    t2 = new MultiC(Calc.fMC);
                    dM *= MultiCD.cMHalf;

                    MultiCD.DivC(dM, a, t1);
                    XCCalLst.QuadNewton(a, b, c, t1, "X1");
                    MultiCD.DivC(c, dM, t2);
                    XCCalLst.QuadNewton(a, b, c, t2, "X2");
                    Calc.SetToN(t1, x1I);
                    Calc.SetToN(t2, x2I);
                }
            }
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;

            Calc.NormN(x1I);
            Calc.NormN(x2I);
            Calc.SetToII(x2I, zI); 

        }

            /// <summary>
            /// Newton steps r ← r − (a·r² + b·r + c)/(2a·r + b) on r0 in place, with QuadZero
            /// dropping a negligible part after each step. It converges when the old and new values
            /// agree in copies two smaller than Calc.fMC; at 1000 steps it reports failure and
            /// keeps the last value. root only labels the messages.
            /// </summary>
            private static void QuadNewton(MultiC a, MultiC b, MultiC c, MultiC r0, string root) {
                MultiC r1 , lastR , lastR1;
                r1 = new MultiC(Calc.fMC);
                lastR = new MultiC(Calc.fMC - 2);
                lastR1 = new MultiC(Calc.fMC - 2);
                int iCnt = 1;
                while (true) {
                    r1 &= r0 - (a * r0 * r0 + b * r0 + c) / (2 * a * r0 + b);
                    XCCalLst.QuadZero(r1);
                    MultiCD.SetToC(r0, lastR);
                    MultiCD.SetToC(r1, lastR1);
                    MultiCD.SetToC(r1, r0);
                    if (lastR1 == lastR) {
                        MultiID.ADiag("QuadNewton: " + root + " converged in " + iCnt + " iterations");
                        break;
                    }
                    else {
                        MultiID.MuInterrupt();
                        if (MultiID.statReq3 || iCnt >= 1000) {
                        MultiID.WriteT("QuadNewton: Iteration = " + iCnt);
                        MultiID.TimeDel();
                        MultiID.statReq3 = false;
                            if (iCnt >= 1000) {
                                MultiID.WriteT("QuadNewton: " + root + " Did not converge");
                                break;
                            }
                        }
                        if (MultiID.muAbort) break;
                        if (MultiID.muErr) break;
                    }
                    iCnt++;
                }
            }

             /// <summary>
             /// Zeros the imaginary part when r.N + r.C exceeds r.I.N + r.I.C by more than Calc.fMC
             /// and the real part is nonzero, and zeros the real part in the mirror case; otherwise
             /// r is unchanged.
             /// </summary>
             public static void  QuadZero (MultiC r) {
                if (r.N + r.C > r.I.N + r.I.C + Calc.fMC && MultiFD.ZTestF(r) == false) {
                    MultiFD.SetToF(MultiFD.fZero, r.I);
                }
                else if (r.I.N + r.I.C > r.N + r.C + Calc.fMC && MultiFD.ZTestF(r.I) == false) {
                     MultiFD.SetToF(MultiFD.fZero, r);
                }
                return;
        }


        // Write the value Z in fixed format in Base baseO

        public static void WriteFixedB (RichTextBox outB, StreamWriter outF, MultiC z, int tot, int width) {
            // Writes z in fixed notation in base MultiID.baseO: sign, integer part, point, then
            // fraction digits made by multiplying the fraction by baseO and taking the integer
            // part each time, with commas every muDpG digits. A footer gives the digit counts and
            // base, and on screen a bracketed figure computed from z.V and z.N.
            string sW;
            int Z0, ll, nB4n, chr, nW, nDt, nBlnk;
            string st, str;
            MultiC z2 = new MultiC();
            chr = 55;
            nB4n = 0;
            nW = 0;
            nBlnk = 0;
            if (outB == null)
            {
                // tot is a value parameter here, so the column counts kept inside do not reach the
                // caller.
                MultiID.WriteTLn2(outB, outF, "", ref tot, width);
            }
            // dec is a copy one larger in each part with its sign cleared, so the digit loop works
            // on |z| after the minus sign has been written.
            MultiC dec = new MultiC(z.N + 1, z.I.N + 1);
            MultiCD.SetToC(z, dec);

            if (z.S == true)
            {
                MultiID.WriteT(outB, outF, "-", ref tot, width);
            }
            dec.S = false;

            // With a nonzero integer part, z2 takes it and dec keeps the fraction. The integer
            // part prints as '1' directly when it equals 1, else through WriteSI, and nB4n records
            // how many digits it used.
            if (z.N + z.C > 0)
            {
                MultiCD.ReSizeC((int)(z.N + z.C), z2);
                MultiCD.IntC(dec, z2);
                MultiCD.RFracC(dec);
                if (MultiID.EQ1SI(1, z2))
                {
                    MultiID.WriteT(outB, outF, "1", ref tot, width);
                    nB4n = 1;
                }
                else
                {
                    MultiID.WriteSI(outB, outF, z2, ref tot, width, false);
                    nB4n = MultiID.nOutSI;
                }
              
                MultiCD.DoneC(z2);
            }
            else
            {
                MultiID.WriteT(outB, outF, "0", ref tot, width);
            }

            MultiID.WriteT(outB, outF, ".", ref tot, width);
            MultiCD.ReSizeC(1, z2);

            if (outB == null) {
                // Digit budget nDt: the precision in digits over log10(baseO), plus one, with
                // MultiFD.fTn deducted for the screen, then clipped to [2, maxDis]. With 70 digits
                // in base 16: 70/1.204 ≈ 58.1 rounds to 58, so nDt = 59 before the clip.
                nDt = 1 + (int)Math.Round(Calc.fMC * MultiID.muDMax / Math.Log10(MultiID.baseO));
            }
            else  { 
                nDt = 1 + (int)Math.Round((Calc.fMC - MultiFD.fTn) * MultiID.muDMax / Math.Log10(MultiID.baseO));
            }
            nDt = Math.Min(nDt, MultiID.maxDis);
            nDt = Math.Max(nDt, 2);

            // Each pass moves one base-baseO digit out of the fraction; digits below 10 print as
            // numerals and larger ones as the character Z0 + chr. The loop ends when the fraction
            // is zero or nB4n + nW reaches nDt.
            do
            {
                MultiCD.RMul1C(MultiID.baseO, dec);
                MultiCD.IntC(dec, z2);
                MultiCD.RFracC(dec);
                MultiCD.Get1C(out Z0, z2);
                if (Z0 < 10) {
                    st = Z0.ToString();
                }
                else  {
                    char ch = (char)(Z0 + chr);
                    st = ch.ToString();
                }

                if (MultiID.muDpG > 0) {
                    if (nBlnk > 0) {
                        if ((nBlnk % MultiID.muDpG) == 0) {
                            MultiID.WriteT(outB, outF, ",", ref tot, width);
                        }
                    }
                }
                MultiID.WriteT(outB, outF, st, ref tot, width);
                nBlnk++;
                // nW counts fraction digits only from the first nonzero one when the integer part
                // is 0, so leading zeros after the point do not use up the budget. Example: 0.001
                // in base 10 prints '001' with nW = 1.
                if (0 != String.Compare(st, "0", StringComparison.CurrentCultureIgnoreCase) || (nB4n + nW) > 0)
                {
                    nW++;
                }

            } while (!(MultiCD.ZTestC(dec) || (nB4n + nW) >= nDt));
    
            nBlnk = nB4n + nW;
            if (outF != null) {
                MultiID.Write(outB, outF, "\n");
                tot = 0;
                st = "";
            }
            else {
                st = " ";
            }
            str = "";
            // Digit counts appear in the footer only when the total exceeds MultiID.muLenD.
            if (nBlnk > MultiID.muLenD) {
                str = nB4n + "." + nW + " Digits ";
            }
            MultiID.WriteT(outB, outF, st + "(" + str + "Base " + MultiID.baseO + ")", ref tot, width);
            if (outF == null) {
                // Screen only: ll starts as the decimal length of z.V[z.N − 1], plus the length of
                // baseM + V[0] with trailing zeros removed, less 1 + muDMax. The bracketed number
                // is ll + (z.N − 1)·muDMax.
                ll = z.V[z.N - 1].ToString().Length;
                sW = (MultiID.baseM + z.V[0]).ToString();
                while (sW[sW.Length - 1] == '0') {
                    sW = sW.Remove(sW.Length - 1, 1);
                }

                ll += sW.Length - 1 - MultiID.muDMax;
                sW = (ll + (z.N - 1) * MultiID.muDMax).ToString();
                MultiID.WriteT(outB, outF, " [" + sW + "]", ref tot, width);
            }
            MultiCD.DoneC(z2);
            MultiCD.DoneC(dec);
        }

        /// <summary>
        /// Writes z in base baseO as mantissa and exponent. The exponent is estimated from z's
        /// size, z is scaled by a power of baseO into [1, baseO) and optionally rounded, and digits
        /// are taken one at a time with Save1. Trailing zeros and commas are trimmed before the
        /// mantissa, the exponent from FormatStE and a footer are written.
        /// </summary>
        public static void WriteFB (RichTextBox outB, StreamWriter outF, MultiC z, ref int tot, int width) {
            int Z0;
            string sI;
            int ll, drD, lim, chr;
            bool change;
            int jA, iLen, i; 
            string sLe, str;
            MultiC z2 = new MultiC();
            MultiC bInt = new MultiC(1);
            int startOffset = 2;  // for finding exponent, compromise of speed and accuracy

            // Fixed format is used instead when MultiFD.scieN is clear, z.N + z.C <= 2 and z.C >=
            // −2.
            change = !MultiFD.scieN && (z.N + z.C) <= startOffset && !(z.C < -startOffset);

            if (change == true) {
                WriteFixedB(outB, outF, z, tot, 0);
                return;
            }
            if (outF != null) {
                // Digit count drD: for a file, the full precision; for the screen, less
                // MultiFD.fTn and clipped to [2, maxDis].
                drD = (int)Math.Round((Calc.fMC) * MultiID.muDMax / Math.Log10(MultiID.baseO));
            }
            else { 
                drD = (int)Math.Round((Calc.fMC - MultiFD.fTn) * MultiID.muDMax / Math.Log10(MultiID.baseO));
                drD = Math.Min(drD, MultiID.maxDis); 
                drD = Math.Max(drD, 2); 
            }
            bool expan = MultiFD.expanded;
            int fMC = Calc.fMC;
            int mMx = MultiID.mMax;
            XPCalLst.Expand();

            double dbl = MultiID.maxDis * Math.Log10(MultiID.baseO);
            // iEnd is how much smaller than Calc.fMC the screen copy z2 is made: fMC −
            // (maxDis·log10(baseO) + 12)/7, but at least fTn and at most fMC − 2. File output
            // keeps the full size.
            int iEnd = (int)Math.Round( Math.Max((double)Calc.fMC - (dbl + 12) / 7, MultiFD.fTn));
            iEnd = Math.Min(iEnd, Calc.fMC-2);               // don't let it be larger than fMC-2
 
            
            if ((iEnd > 0) && outF == null)
            {
                MultiCD.ReSizeC(Calc.fMC - iEnd, z2);
            }
            else
            {
                MultiCD.ReSizeC(Calc.fMC, z2);
            }
            MultiCD.SetToC(z, z2);
            z2.S = false;

            MultiC bMax = new MultiC(Calc.fMC);
            MultiCD.SetTo1C(MultiID.baseO, bMax);
            //          Base loop
            int tI, vI;
            Common.InitNAdd(6, "WriteFB-nI", out vI);
            Common.InitNAdd(1, "WriteFB-bI", out tI);

            // Try using N and V.I. infor to get an approximte location

            iLen = z2.V[z2.N - 1].ToString().Length;
            // dLoc estimates the exponent in base baseO: ((z2.C + z2.N − 1)·muDMax + iLen) /
            // log10(baseO), floored, where iLen is the decimal length of z2.V[z2.N − 1]. z2 is
            // then divided by baseO^dLoc, or multiplied by baseO^−dLoc when dLoc is negative.
            decimal dLoc = (decimal.Floor((((decimal)z2.C + (decimal)z2.N - 1) * MultiID.muDMax + iLen) / (decimal)(Math.Log10(MultiID.baseO))));
            MultiCD.SetToDeC(dLoc, Common.nList[vI]);
            MultiCD.SetTo1C(MultiID.baseO, Common.nList[tI]);
            bool powErr = false;
            if (dLoc < 0) {
                Common.nList[vI].S = false;
                XCCalLst.RPowN(Common.nList[vI], tI);
                // If the power sets muErr nothing is written; the routine only releases its
                // scratch values and restores the settings.
                if (MultiID.muErr) powErr = true;                     // if too low
                else MultiCD.MulC(z2, Common.nList[tI], z2);
            }
            else if (dLoc > 0) {
                XCCalLst.RPowN(Common.nList[vI], tI);
                if (MultiID.muErr) powErr = true;                     // if too high
                else MultiCD.DivC(z2, Common.nList[tI], z2);
            }

            if (!powErr) {
                // The estimate can be off by a few places, so these loops finish the scaling into
                // [1, baseO) and keep dLoc in step.
                while ((MultiF)z2 < MultiFD.fOne) {             // z2 is mantissa values

                    MultiCD.RMul1C(MultiID.baseO, z2);
                    dLoc--;
                }
                while (z2 >= bMax) {
                    MultiCD.RDiv1C(MultiID.baseO, z2);
                    dLoc++;
                }
            
                MultiCD.ReSizeC(1, bInt);
                // With MultiFD.fRound > 0, baseO^(1 − drD)/2 is added, half a unit in the last
                // printed place. Base 10 with drD = 5 adds 0.00005.
                if (MultiFD.fRound > 0) {
                    SetTo1N(MultiID.baseO, tI);
                    MultiCD.SetTo1C(1 - drD, bInt);
                    XCCalLst.RPowN(bInt, tI);
                    XCCalLst.RDiv1N(2, tI);
                    MultiCD.RAddC(Common.nList[tI], z2);
                 }
                MultiCD.IntC(z2, bInt);
                MultiCD.Get1C(out Z0, bInt);
                // Rounding can carry the leading digit up to baseO, for example 9.99996 + 0.00005
                // in base 10; one more division and dLoc + 1 put it back in range.
                if (Z0 == MultiID.baseO) {                // handle rounding errors
                    MultiCD.RDiv1C(MultiID.baseO, z2);   // back off one factor of baseO
                    dLoc++;                         // update exponent
                    MultiCD.IntC(z2, bInt);
                    MultiCD.Get1C(out Z0, bInt);
                }
                FormatStE(out sLe, dLoc);                 // sLe is exponent
                if (outF != null) {
                    // File output starts with a header line that names the exponent.
                    MultiID.WriteLn2(null, outF, " m.n " + sLe + ", m.n =");
                }

            

                MultiCD.RFracC(z2);                     // keep remainder
                lim = drD;
                drD = 0;
                chr = 55;
                jA = 1;
                str = "";
                // The leading digit goes in first, then further digits until drD reaches lim or
                // the fraction runs out.
                Save1(ref str, ref drD, Z0, chr);
                do {
                    MultiCD.RMul1C(MultiID.baseO, z2);
                    MultiCD.IntC(z2, bInt);
                    MultiCD.RFracC(z2);
                    MultiCD.Get1C(out Z0, bInt);

                    Save1(ref str, ref drD, Z0, chr);
                } while (drD < lim && !MultiCD.ZTestC(z2));

                iEnd = str.Length-1;
                // Trims trailing zeros and commas from the end, keeping at least str[0] and str[1]
                // because i stops above jA = 1, and lowers drD for each zero removed.
                for (i = iEnd; i > jA; i--)
                {

                   sI = str.Substring(i, 1);

                   if (sI == "0") {
                      str = str.Substring(0, i);
                      drD = drD - 1;
                   } 
                   else {
                      if (sI != ",") break;
                      str = str.Substring(0, i);
                   }
                }

                if (z.S == true) {
                    MultiID.WriteT(outB, outF, "-", ref tot, width);
                }
                // A leading digit above '9' is a letter, so a '0' is written before it.
                if (str[0] > '9') {
                    MultiID.WriteT(outB, outF, "0", ref tot, width);
                }
                // Mantissa as the first digit, a point, then the rest; file output breaks the line
                // after the point and again after the digits.
                MultiID.WriteT(outB, outF, str.Substring(0, 1) + ".", ref tot, width);
                if (outF != null)
                {
                    MultiID.WriteTLn(null, outF, "", ref tot);
                }
                MultiID.WriteT(outB, outF, str.Substring(1), ref tot, width);


                if (outF != null)
                {
                    MultiID.WriteTLn(null, outF, "", ref tot);
                }

                str = "";
                if (drD > MultiID.muLenD) {
                    str = drD + " Digits ";
                }

                MultiID.WriteT(outB, outF, sLe + " (" + str + "Base " + MultiID.baseO + ")", ref tot, width);

                // Screen footer, computed from z.V and z.N the same way as in WriteFixedB.
                if (outF == null) {
                    ll = z.V[z.N - 1].ToString().Length;
                    sI = (MultiID.baseM + z.V[0]).ToString();
                    while (sI[sI.Length - 1] == '0') {                    
                        sI = sI.Remove(sI.Length-1, 1);
                    }
                    ll += sI.Length - 1 - MultiID.muDMax;
                    sI = (ll + (z.N - 1) * MultiID.muDMax).ToString();
                    MultiID.WriteT(outB, outF, " [" + sI + "]", ref tot, width);
                }
            }

            MultiCD.DoneC(bInt);
            MultiCD.DoneC(bMax);
            MultiCD.DoneC(z2);
            Common.LDelete(tI);
            Common.LDelete(vI);
            MultiFD.expanded = expan;
            Calc.fMC = fMC;
            MultiID.mMax = mMx;
        }

        /// <summary>
        /// Exponent text: '`' for bases above 10, else 'E', then an explicit sign and |dE| with
        /// commas every muDpG digits counted from the right. Example: dE = −1234567 with muDpG = 3
        /// gives 'E-1,234,567'.
        /// </summary>
        private static void FormatStE (out string stE, decimal dE) {

            if (MultiID.baseO > 10) {
                stE = "`";
            }
            else {
                stE = "E";
            }

            if (dE >= 0) {
                stE +="+";
            }
            else  {
                stE +="-";
            }

            string stT = Math.Abs(dE).ToString();
            int nT = stT.Length;
            if ((nT > MultiID.muDpG && MultiID.muDpG != 0))  {
                int jND = nT + 1;
                int NN = (nT - 1) / MultiID.muDpG;
                // Each pass moves jND muDpG places to the left and inserts a comma at position jND
                // − 1: for '1234567', jND goes 8 → 5 → 2, giving '1234,567' and then '1,234,567'.
                for (int j = 1; j <= NN; j++) {
	                jND -= MultiID.muDpG;
	                stT = stT.Substring(0, (jND - 1)) + ("," + stT.Substring(jND - 1));
                }
            }

            stE += stT;
            stT = "";
        }

        /// <summary>
        /// Appends digit d to st, as a numeral below 10 or as the character d + k otherwise, and
        /// counts it in did. With muDpG &gt; 0 a comma goes in front when did &gt; 1 and did − 1 is
        /// a multiple of muDpG. Since did counts the leading digit too, muDpG = 3 groups the output
        /// as d.ddd,ddd,...
        /// </summary>
        private static void Save1 (ref string st, ref int did, int d, int k) {
            if (MultiID.muDpG > 0) {
                if (did > 1 && ((did - 1) % MultiID.muDpG) == 0 ) {
                    st += ",";
                }
            }
            string strC;
            if (d < 10)
            {
                strC = d.ToString();
            }
            else
            {
                strC = ((char)(d + k)).ToString();
            }
            st += strC;
            did++;
        }
 
    }
}
