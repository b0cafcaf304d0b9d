using System.Windows.Forms;
using MyNamespace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MultiCalc.Tests
{
    /// <summary>
    /// The host's part: the shared state, the output box, and a clean start for each command.
    /// </summary>
    public class Calculator
    {
        static Calculator()
        {
            new MultiFD(); new MultiCD(); new Common(); new XCCalLst();
            MultiID.outS = new RichTextBox();
        }

        public Calculator()
        {
            Calc.fMC = 6; MultiID.mMax = 6; MultiFD.fTn = 1; MultiFD.expanded = false;
            Calc.degMode = false; MultiID.baseO = 10; MultiID.muDpG = 0; MultiFD.fRound = 1; MultiFD.scieN = false;
            MultiID.muErr = false; MultiID.muAbort = false;
            MultiID.outS.Clear();
        }

        /// <summary>
        /// The named entry, set to the decimal text re + im i; returns its index.
        /// </summary>
        public static int Set(string name, string re, string im = "0")
        {
            int i, n;
            Common.LFindAdd(name, out i);
            MultiC t = new MultiC(Calc.fMC + 4);
            MultiFD.ValueF10(re, out n, t);
            MultiFD.ValueF10(im, out n, t.I);
            Calc.SetToN(t, i);
            return i;
        }

        public static MultiN N(string name)
        {
            int i;
            Common.LFindAdd(name, out i);
            return Common.nList[i];
        }

        /// <summary>
        /// Every digit of a real value, fixed point, no groups.
        /// </summary>
        public static string Str(MultiF x)
        {
            int tot = 0;
            MultiID.outS.Clear();
            MultiFD.WriteFixedL(MultiID.outS, null, x, ref tot, 0);
            string s = MultiID.outS.Text;
            MultiID.outS.Clear();
            return s;
        }
    }
}
