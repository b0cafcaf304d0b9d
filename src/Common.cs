using System;

namespace MyNamespace
{
	/// <summary>
	/// The list of named values. nList has one spare slot at iTop: InitNAdd and LFindAdd answer
	/// iTop when the list is full, and that slot always holds an entry that may be written.
	/// </summary>
	public class Common
	{
		public static MultiN[] nList;
		public static int iTop;
		public static int saveI;

		public Common()
		{
			iTop = 2000;
			nList = new MultiN[iTop + 1];
			nList[iTop] = new MultiN(1, "");
		}

		/// <summary>
		/// A new zero entry of capacity nMax in the first free slot.
		/// </summary>
		public static void InitNAdd(int nMax, string name, out int i)
		{
			for (i = 0; i < iTop; i++)
				if (ReferenceEquals(nList[i], null)) break;
			nList[i] = new MultiN(nMax, name);
		}

		/// <summary>
		/// Frees entry i; the other indices stay as they are.
		/// </summary>
		public static void LDelete(int i)
		{
			if (i != iTop) nList[i] = null;
		}

		static int Find(string name)
		{
			for (int i = 0; i < iTop; i++)
				if (!ReferenceEquals(nList[i], null) && nList[i].Nm == name) return i;
			return -1;
		}

		/// <summary>
		/// The variable of that name, added as zero when it is absent.
		/// </summary>
		public static void LFindAdd(string name, out int i)
		{
			i = Find(name);
			if (i < 0) InitNAdd(1, name, out i);
		}

		/// <summary>
		/// The modulus variable FMB that SetFMBN stores; false when there is none.
		/// </summary>
		public static bool FMBIok(int zI, out int i)
		{
			i = Find("FMB");
			return i >= 0;
		}

		/// <summary>
		/// Starts the output box on a new line unless it already stands at one.
		/// </summary>
		public static void SingleSpace()
		{
			System.Windows.Forms.RichTextBox b = MultiID.outS;
			if (b != null && b.TextLength > 0 && !b.Text.EndsWith("\n")) MultiID.WriteLn();
		}

		public static void GenBernI(int n)
		{
			MultiID.MuWriteErr("Common.GenBernI is not written yet");
		}
	}
}
