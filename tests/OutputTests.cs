/*
 * Checks the text that the MultiCD and XCCalLst writers produce. The same call goes either to the
 * RichTextBox MultiID.outS or to a StreamWriter on a temporary file, with null passed for the one
 * not in use. The ref tot argument carries the count of characters since the last line break,
 * which a nonzero width uses to wrap. MultiID.muDpG and MultiID.baseO select digit grouping and
 * the output base.
 */
using System;
using System.IO;
using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    /// <summary>
    /// Writing values to the output box and to a file.
    /// </summary>
    public class OutputTests : Calculator
    {
        static MultiN L(int i) { return Common.nList[i]; }

        /// <summary>
        /// Returns the text write put in a temporary file; the file is deleted even if write
        /// throws.
        /// </summary>
        static string ToFile(Action<StreamWriter> write)
        {
            string p = Path.GetTempFileName();
            try
            {
                using (StreamWriter f = new StreamWriter(p)) write(f);
                return File.ReadAllText(p);
            }
            finally
            {
                File.Delete(p);
            }
        }

        static string ToBox(Action write)
        {
            MultiID.outS.Clear();
            write();
            string s = MultiID.outS.Text;
            MultiID.outS.Clear();
            return s;
        }

        [Fact]
        public void WriteComplexToBoxAndFile()
        {
            MultiC z = L(Set("z", "-1.5", "-2.25")), r = L(Set("r", "123456789.5"));
            int tot = 0;
            // WriteFLn alone adds a line break.
            Action<System.Windows.Forms.RichTextBox, StreamWriter> all = (b, f) =>
            {
                MultiCD.WriteC(b, f, z, ref tot, 0);
                MultiCD.WriteFLn(b, f, z, ref tot);
                MultiCD.WriteFixedL(b, f, z, ref tot, 0);
                MultiCD.WriteFixed(b, f, r, ref tot, 0);
            };
            string e = "-1.5 - 2.25 * i-1.5 - 2.25 * i\n-1.5 - 2.25 * i123456789.5";
            Assert.Equal(e, ToBox(() => all(MultiID.outS, null)));
            // 15 characters from WriteFixedL plus 11 from WriteFixed after the last break.
            Assert.Equal(26, tot);
            Assert.Equal(e, ToFile(f => all(null, f)));
            Assert.Equal("-2.25", Str(z.I));
            // The width check counts from tot, so it must restart at 0.
            tot = 0;
            // At width 8 the line breaks before "2.25 * i", and tot ends at its 8 characters.
            Assert.Equal("-1.5 - \n2.25 * i", ToBox(() => MultiCD.WriteC(MultiID.outS, null, z, ref tot, 8)));
            Assert.Equal(8, tot);
            Assert.Equal("-1.5 - 2.25 * i\n", ToBox(() => MultiCD.WriteFLn(z)));
        }

        [Fact]
        public void WriteGroupsAndFixedForms()
        {
            MultiID.muDpG = 3;
            MultiC r = L(Set("r", "123456789.12345"));
            int tot = 0;
            Assert.Equal("123,456,789.123,45", ToBox(() => MultiCD.WriteFixed(MultiID.outS, null, r, ref tot, 0)));
            Assert.Equal("123,456,789.123,45", ToBox(() => MultiCD.WriteC(r, ref tot)));
            MultiID.muDpG = 0;
            // WriteFixed shows a fraction digit even for an integer.
            Assert.Equal("-7.0", ToBox(() => MultiCD.WriteFixed(MultiID.outS, null, L(Set("r", "-7")), ref tot, 0)));
            Assert.Equal("2.5 * i", ToBox(() => MultiCD.WriteC(L(Set("r", "0", "2.5")), ref tot)));
            // WriteC shows 40 fraction digits and rounds the 41st, a 5, up.
            Assert.Equal("0.1234567890123456789012345678901234567891",
                ToBox(() => MultiCD.WriteC(L(Set("r", "0.12345678901234567890123456789012345678905")), ref tot)));
            // The entry keeps its old limbs above N: none of them may show.
            Assert.Equal("0.00000000012", ToBox(() => MultiCD.WriteFixed(MultiID.outS, null, L(Set("r", "1.2E-10")), ref tot, 0)));
            Assert.Equal("1E-30 -1.5E+70", ToBox(() =>
            {
                MultiCD.WriteC(L(Set("r", "1E-30")), ref tot);
                MultiID.Write(" ");
                MultiCD.WriteC(L(Set("r", "-1.5E+70")), ref tot);
            }));
        }

        [Fact]
        public void FormatNBWritesAFile()
        {
            int t = Set("t", "1");
            XCCalLst.RDiv1N(3, t);
            // The file form keeps all 48 digits of 1/3 after the Base(10) line and the name.
            Assert.Equal("\nBase(10)\nt =0." + new string('3', 48) + "\n", ToFile(f => XCCalLst.FormatNB(f, t)));
            int a = Set("a", "-255.5", "0.125");
            Assert.Equal("\nBase(10)\na =-255.5 + 0.125 * i\n", ToFile(f => XCCalLst.FormatNB(f, a)));
            int tot = 0;
            // WriteC shows 40 of them.
            Assert.Equal("0." + new string('3', 40), ToBox(() => MultiCD.WriteC(L(t), ref tot)));
        }

        [Fact]
        public void WriteFixedBInBases()
        {
            int r = Set("r", "1234567890.0625"), a = Set("a", "-255.5"), t = Set("t", "1");
            XCCalLst.RDiv1N(3, t);
            string[] box = {
                "1234567890.0625 (Base 10) [14]",
                "1001001100101100000001011010010.0001 (31.4 Digits Base 2) [14]",
                "499602D2.1 (Base 16) [14]" };
            string[] file = {
                "\n1234567890.0625\n(Base 10)",
                "\n1001001100101100000001011010010.0001\n(31.4 Digits Base 2)",
                "\n499602D2.1\n(Base 16)" };
            int[] bases = { 10, 2, 16 };
            for (int k = 0; k < bases.Length; k++)
            {
                MultiID.baseO = bases[k];
                Assert.Equal(box[k], ToBox(() => XCCalLst.WriteFixedB(MultiID.outS, null, L(r), 0, 0)));
                Assert.Equal(file[k], ToFile(f => XCCalLst.WriteFixedB(null, f, L(r), 0, 0)));
            }
            Assert.Equal("-FF.8 (Base 16) [4]", ToBox(() => XCCalLst.WriteFixedB(MultiID.outS, null, L(a), 0, 0)));
            Assert.Equal("\n2386F26FC10000.0\n(Base 16)", ToFile(f => XCCalLst.WriteFixedB(null, f, L(Set("e", "1E+16")), 0, 0)));
            // In base 16 the box shows 34 digits and the file 41.
            Assert.Equal("0." + new string('5', 34) + " (0.34 Digits Base 16) [48]",
                ToBox(() => XCCalLst.WriteFixedB(MultiID.outS, null, L(t), 0, 0)));
            Assert.Equal("\n0." + new string('5', 39) + "4D\n(0.41 Digits Base 16)",
                ToFile(f => XCCalLst.WriteFixedB(null, f, L(t), 0, 0)));
        }
    }
}
