/*
 * Sets up the library's shared state, stores four complex values under the names a to d, and runs
 * multiply, divide, absolute value and gcd into one entry z. Each result is printed to a
 * RichTextBox, whose text goes to the console at the end. The constructors and fMC must be set
 * before Put runs.
 */
using System;
using System.Windows.Forms;
using MyNamespace;

namespace Example
{
    /// <summary>
    /// Does the host's part: sets the library up, puts values into named list entries, runs a few
    /// list functions on them and prints what they wrote.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Reads re into t and im into t.I, then copies t whole into the named entry, which is
        /// created when absent, and returns its index.
        /// </summary>
        static int Put(string name, string re, string im)
        {
            int i, cnt;
            Common.LFindAdd(name, out i);
            MultiC t = new MultiC(Calc.fMC);
            MultiFD.ValueF10(re, out cnt, t);
            MultiFD.ValueF10(im, out cnt, t.I);
            Calc.SetToN(t, i);
            return i;
        }

        static void Show(string what, int zI)
        {
            int tot = 0;
            MultiID.WriteT(what + " = ", ref tot);
            MultiCD.WriteFLn(Common.nList[zI], ref tot);
        }

        static void Main()
        {
            // These fill the shared constants and Common's list of 2001 slots.
            new MultiFD(); new MultiCD(); new Common(); new XCCalLst();
            MultiID.outS = new RichTextBox();
            // Six limbs of 8 digits give 48 digits, so the 20-digit inputs fit in 3 limbs.
            Calc.fMC = 6;

            int a = Put("a", "12345678901234567890", "0");
            int b = Put("b", "98765432109876543210", "0");
            int c = Put("c", "1", "2");
            int d = Put("d", "3", "-4");
            int z;
            Common.LFindAdd("z", out z);

            // MuWriteErr sets muErr, and routines stop early while it is set.
            MultiID.muErr = false; MultiID.muAbort = false;
            XCCalLst.MulN(Common.nList[a], Common.nList[b], z);
            Show("a * b", z);
            XCCalLst.DivN(Common.nList[c], Common.nList[d], z);
            Show("c / d", z);
            XCCalLst.AbsN(Common.nList[d], z);
            Show("|d|", z);
            XCCalLst.GCDN(Common.nList[a], Common.nList[b], z);
            Show("gcd(a, b)", z);

            Console.Write(MultiID.outS.Text);
        }
    }
}
