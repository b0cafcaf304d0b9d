/*
 * Wraps limb arrays in number classes with operator syntax: MultiSI holds the limbs and sign,
 * MultiF adds a long field C, MultiC adds a second MultiF in I, and MultiN adds a name string.
 * Each operator only allocates temporaries or results and forwards the work to static routines of
 * MultiFD, MultiCD or Calc, so the arithmetic itself lives there. Binary arithmetic builds a fresh
 * result whose capacity comes from Calc.fMC. The & operators and ++/-- instead pass in and return
 * their left operand itself. Comparisons against int or long first load the scalar into a
 * temporary sized by MultiID.sdInInt or MultiID.sdInLong.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MyNamespace
{
	/// <summary>
	/// The limbs of a number: V holds N digits of base MultiID.baseM, least significant first, and
	/// S is the sign. The capacity is V.Length. A new number is zero.
	/// </summary>
	public class MultiSI
	{
		public int[] V;
		public int N;
		public bool S;
		public MultiSI()
		{
			V=new int[1]; N=1;
		}
		public MultiSI(int nMaxI)
		{
			// Max keeps at least one limb, so a capacity of 0 or -5 still yields V.Length 1; with
			// N set to 1, a fresh number always has room for its single limb.
			V=new int[System.Math.Max(nMaxI,1)]; N=1;
		}
	}
	/// <summary>
	/// Extends the limbs with C, which both constructors set to zero, and gives the type its
	/// operator syntax; MultiC and MultiN inherit this layout, so any method taking a MultiF also
	/// accepts them.
	/// </summary>
	public class MultiF:MultiSI
	{
		public long C;
		public MultiF()
		{
			C=0;
		}
		public MultiF(int nMaxI):base(nMaxI)
		{
			C=0;
		}

		/// <summary>
		/// The &amp; overloads act as assignment into an existing object: right and left go to a
		/// MultiFD setter chosen by right's type (MultiF, MultiSI, int, long, double or decimal),
		/// and left itself is returned, so x&amp;y reuses x's storage instead of allocating.
		/// </summary>
		public static MultiF operator &(MultiF left,MultiF right)
		{
			MultiFD.SetToF(right,left);
			return left;
		}
		public static MultiF operator &(MultiF left,MultiSI right)
		{
			MultiFD.SetToSIF(right,left);
			return left;
		}
		public static MultiF operator &(MultiF left,int right)
		{
			MultiFD.SetTo1F(right,left);
			return left;
		}
		public static MultiF operator &(MultiF left,long right)
		{
			MultiFD.SetToExF(right,left);
			return left;
		}
		public static MultiF operator &(MultiF left,double right)
		{
			MultiFD.SetToDbF(right,left);
			return left;
		}
		public static MultiF operator &(MultiF left,decimal right)
		{
			MultiFD.SetToDeF(right,left);
			return left;
		}

		/// <summary>
		/// Each binary operator allocates its result with Calc.fMC limbs before the MultiFD routine
		/// fills it, so the result's capacity depends on that shared value, not on the sizes of the
		/// operands.
		/// </summary>
		public static MultiF operator +(MultiF left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.AddF(left,right,r);
			return r;
		}
		public static MultiF operator +(MultiF left,int right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Add1F(left,right,r);
			return r;
		}
		public static MultiF operator +(int left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Add1F(right,left,r);
			return r;
		}

		public static MultiF operator -(MultiF left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.SubF(left,right,r);
			return r;
		}
		/// <summary>
		/// Subtracting an int reuses Add1F with the negated value, e.g. x-3 becomes Add1F(x,-3,r).
		/// </summary>
		public static MultiF operator -(MultiF left,int right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Add1F(left,-right,r);
			return r;
		}
		/// <summary>
		/// For int minus MultiF, Add1F first combines right with -left, then ChSF is applied to r;
		/// for 5-x this is Add1F(x,-5,r) followed by ChSF(r).
		/// </summary>
		public static MultiF operator -(int left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Add1F(right,-left,r);
				MultiFD.ChSF(r);
			return r;
		}
		/// <summary>
		/// Unary minus sizes its result to x.N rather than Calc.fMC, passes x and r to SetToF, then
		/// applies ChSF to r only, so x itself is not handed to ChSF.
		/// </summary>
		public static MultiF operator -(MultiF x)
		{
			MultiF r=new MultiF(x.N);
			MultiFD.SetToF(x,r);
				MultiFD.ChSF(r);
			return r;
		}

		public static MultiF operator *(MultiF left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.MulF(left,right,r);
			return r;
		}
		public static MultiF operator *(MultiF left,int right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Mul1F(left,right,r);
			return r;
		}
		public static MultiF operator *(int left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Mul1F(right,left,r);
			return r;
		}

		public static MultiF operator /(MultiF left,MultiF right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.DivF(left,right,r);
			return r;
		}
		public static MultiF operator /(MultiF left,int right)
		{
			MultiF r=new MultiF(Calc.fMC);
			MultiFD.Div1F(left,right,r);
			return r;
		}

		/// <summary>
		/// Scalar comparisons build a throwaway MultiF of MultiID.sdInInt limbs, load d1 into it
		/// with SetTo1F and compare via CompFF, so each call allocates; both operand orders run the
		/// same code, with the temporary passed to CompFF first.
		/// </summary>
		public static bool operator ==(int d1,MultiF z)
		{
			MultiF z1=new MultiF(MultiID.sdInInt);
			MultiFD.SetTo1F(d1,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q==0);
		}
		public static bool operator !=(int d1,MultiF z)
		{
			MultiF z1=new MultiF(MultiID.sdInInt);
			MultiFD.SetTo1F(d1,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q!=0);
		}
		public static bool operator ==(MultiF z,int d1)
		{
			MultiF z1=new MultiF(MultiID.sdInInt);
			MultiFD.SetTo1F(d1,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q==0);
		}

		public static bool operator !=(MultiF z,int d1)
		{
			MultiF z1=new MultiF(MultiID.sdInInt);
			MultiFD.SetTo1F(d1,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q!=0);
		}
		/// <summary>
		/// The long overloads follow the same pattern with a temporary of MultiID.sdInLong limbs
		/// loaded by SetToExF.
		/// </summary>
		public static bool operator ==(long ex,MultiF z)
		{
			MultiF z1=new MultiF(MultiID.sdInLong);
			MultiFD.SetToExF(ex,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q==0);
		}
		public static bool operator !=(long ex,MultiF z)
		{
			MultiF z1=new MultiF(MultiID.sdInLong);
			MultiFD.SetToExF(ex,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q!=0);
		}
		public static bool operator ==(MultiF z,long ex)
		{
			MultiF z1=new MultiF(MultiID.sdInLong);
			MultiFD.SetToExF(ex,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q==0);
		}
		public static bool operator !=(MultiF z,long ex)
		{
			MultiF z1=new MultiF(MultiID.sdInLong);
			MultiFD.SetToExF(ex,z1);
			int q=MultiFD.CompFF(z1,z);
			return (q!=0);
		}

		/// <summary>
		/// All MultiF-to-MultiF comparisons call CompFF with the right operand y first and x
		/// second, and each operator then tests the sign of that one result: &lt; takes q&lt;0,
		/// &gt; takes q&gt;0, and the equality pair tests q against zero.
		/// </summary>
		public static bool operator ==(MultiF x,MultiF y)
		{
			int q=MultiFD.CompFF(y,x);
			return (q==0);
		}
		public static bool operator !=(MultiF x,MultiF y)
		{
			int q=MultiFD.CompFF(y,x);
			return (q!=0);
		}
		public static bool operator <(MultiF x,MultiF y)
		{
			int q= MultiFD.CompFF(y,x);
			return (q<0);
		}

		public static bool operator >(MultiF x,MultiF y)
		{
			int q= MultiFD.CompFF(y,x);
			return (q>0);
		}
		public static bool operator <=(MultiF x,MultiF y)
		{
			int q= MultiFD.CompFF(y,x);
			return (q<=0);
		}

		public static bool operator >=(MultiF x,MultiF y)
		{
			int q= MultiFD.CompFF(y,x);
			return (q>=0);
		}
		/// <summary>
		/// ++ and -- pass the shared MultiFD.fOne or MultiFD.fMOne together with x itself to RAddF
		/// and return x, so no new object is created.
		/// </summary>
		public static MultiF operator ++(MultiF x)
		{
			MultiFD.RAddF(MultiFD.fOne,x);
			return x;
		}
		public static MultiF operator --(MultiF x)
		{
			MultiFD.RAddF(MultiFD.fMOne,x);
			return x;
		}
		/// <summary>
		/// Equals and GetHashCode are overridden alongside the == and != operators. Equals compares
		/// values as == does; GetHashCode is the same for every value.
		/// </summary>
		public override bool Equals(object o)
		{
			// The is test makes a null or non-MultiF argument return false before CompFF is
			// reached; the argument is passed first, matching the order used by ==.
			return (o is MultiF) && (MultiFD.CompFF((MultiF)o,this)==0);
		}
		
		public override int GetHashCode()
		{
			return 0;
		}

	}
	/// <summary>
	/// Pairs the inherited limbs and C with a second MultiF held in I, each with its own capacity;
	/// the operators mirror MultiF's but forward to MultiCD routines.
	/// </summary>
	public class MultiC:MultiF
	{
		/// <summary>
		/// Every constructor assigns I, so code that reads x.I.N, as unary minus does, finds an
		/// object there after construction.
		/// </summary>
		public MultiF I;
		public MultiC()
		{
			C=0;
			I=new MultiF();
		}
		/// <summary>
		/// One capacity sizes both the inherited limbs and I, e.g. MultiC(8) gives V and I.V eight
		/// limbs each.
		/// </summary>
		public MultiC(int nMaxI):base(nMaxI)
		{
			I=new MultiF(nMaxI);
		}
		public MultiC(int nMaxIr,int nMaxIi):base(nMaxIr)
		{
			I=new MultiF(nMaxIi);
		}

		public static MultiC operator &(MultiC left,MultiC right)
		{
			MultiCD.SetToC(right,left);
			return left;
		}
		/// <summary>
		/// These mirror MultiF's &amp; overloads: a MultiCD setter picked by right's type receives
		/// right and left, and left is returned.
		/// </summary>
		public static MultiC operator &(MultiC left,MultiF right)
		{
			MultiCD.SetToFC(right,left);
			return left;
		}
		public static MultiC operator &(MultiC left,MultiSI right)
		{
			MultiCD.SetToSIC(right,left);
			return left;
		}
		public static MultiC operator &(MultiC left,int right)
		{
			MultiCD.SetTo1C(right,left);
			return left;
		}
		public static MultiC operator &(MultiC left,long right)
		{
			MultiCD.SetToExC(right,left);
			return left;
		}
		public static MultiC operator &(MultiC left,double right)
		{
			MultiCD.SetToDbC(right,left);
			return left;
		}
		public static MultiC operator &(MultiC left,decimal right)
		{
			MultiCD.SetToDeC(right,left);
			return left;
		}

		public static MultiC operator +(MultiC left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.AddC(left,right,r);
			return r;
		}
		public static MultiC operator +(MultiC left,int right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Add1C(left,right,r);
			return r;
		}
		public static MultiC operator +(int left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Add1C(right,left,r);
			return r;
		}

		public static MultiC operator -(MultiC left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.SubC(left,right,r);
			return r;
		}
		public static MultiC operator -(MultiC left,int right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Add1C(left,-right,r);
			return r;
		}
		public static MultiC operator -(int left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Add1C(right,-left,r);
				MultiCD.ChSC(r);
			return r;
		}
		public static MultiC operator -(MultiC x)
		{
			// The result copies both capacities from x, x.N for the inherited limbs and x.I.N for
			// I, instead of using Calc.fMC.
			MultiC r=new MultiC(x.N,x.I.N);
			MultiCD.SetToC(x,r);
				MultiCD.ChSC(r);
			return r;
		}

		public static MultiC operator *(MultiC left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.MulC(left,right,r);
			return r;
		}
		/// <summary>
		/// Both mixed MultiC and MultiF products route to MulCF with the MultiC argument first, so
		/// the same routine runs whichever side the MultiF is on.
		/// </summary>
		public static MultiC operator *(MultiC left,MultiF right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.MulCF(left,right,r);
			return r;
		}
		public static MultiC operator *(MultiF left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.MulCF(right,left,r);
			return r;
		}
		public static MultiC operator *(MultiC left,int right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Mul1C(left,right,r);
			return r;
		}
		public static MultiC operator *(int left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Mul1C(right,left,r);
			return r;
		}

		public static MultiC operator /(MultiC left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.DivC(left,right,r);
			return r;
		}
		public static MultiC operator /(MultiC left,MultiF right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.DivCF(left,right,r);
			return r;
		}
		public static MultiC operator /(MultiC left,int right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Div1C(left,right,r);
			return r;
		}
		/// <summary>
		/// Unlike int minus MultiC, which reuses Add1C, int divided by MultiC has its own routine,
		/// Div1CC.
		/// </summary>
		public static MultiC operator /(int left,MultiC right)
		{
			MultiC r=new MultiC(Calc.fMC);
			MultiCD.Div1CC(left,right,r);
			return r;
		}

		public static bool operator ==(int d1,MultiC z)
		{
			// The int and long comparisons mirror MultiF's, using MultiCD setters and CompCC with
			// the temporary passed first.
			MultiC z1=new MultiC(MultiID.sdInInt,1);
			MultiCD.SetTo1C(d1,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q==0);
		}
		public static bool operator !=(int d1,MultiC z)
		{
			MultiC z1=new MultiC(MultiID.sdInInt,1);
			MultiCD.SetTo1C(d1,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q!=0);
		}
		public static bool operator ==(MultiC z,int d1)
		{
			MultiC z1=new MultiC(MultiID.sdInInt,1);
			MultiCD.SetTo1C(d1,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q==0);
		}

		public static bool operator !=(MultiC z,int d1)
		{
			MultiC z1=new MultiC(MultiID.sdInInt,1);
			MultiCD.SetTo1C(d1,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q!=0);
		}
		public static bool operator ==(long ex,MultiC z)
		{
			MultiC z1=new MultiC(MultiID.sdInLong,1);
			MultiCD.SetToExC(ex,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q==0);
		}
		public static bool operator !=(long ex,MultiC z)
		{
			MultiC z1=new MultiC(MultiID.sdInLong,1);
			MultiCD.SetToExC(ex,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q!=0);
		}
		public static bool operator ==(MultiC z,long ex)
		{
			MultiC z1=new MultiC(MultiID.sdInLong,1);
			MultiCD.SetToExC(ex,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q==0);
		}
		public static bool operator !=(MultiC z,long ex)
		{
			MultiC z1=new MultiC(MultiID.sdInLong,1);
			MultiCD.SetToExC(ex,z1);
			int q=MultiCD.CompCC(z1,z);
			return (q!=0);
		}

		public static bool operator ==(MultiC x,MultiC y)
		{
			int q=MultiCD.CompCC(y,x);
			return (q==0);
		}
		public static bool operator !=(MultiC x,MultiC y)
		{
			int q=MultiCD.CompCC(y,x);
			return (q!=0);
		}
		public static bool operator <(MultiC x,MultiC y)
		{
			int q= MultiCD.CompCC(y,x);
			return (q<0);
		}

		public static bool operator >(MultiC x,MultiC y)
		{
			int q= MultiCD.CompCC(y,x);
			return (q>0);
		}
		public static bool operator <=(MultiC x,MultiC y)
		{
			int q= MultiCD.CompCC(y,x);
			return (q<=0);
		}

		public static bool operator >=(MultiC x,MultiC y)
		{
			int q= MultiCD.CompCC(y,x);
			return (q>=0);
		}
		/// <summary>
		/// ++ and -- reuse MultiFD.RAddF on x, which a MultiC satisfies through inheritance, and
		/// return x itself.
		/// </summary>
		public static MultiC operator ++(MultiC x)
		{
			MultiFD.RAddF(MultiFD.fOne,x);
			return x;
		}
		public static MultiC operator --(MultiC x)
		{
			MultiFD.RAddF(MultiFD.fMOne,x);
			return x;
		}
		/// <summary>
		/// A MultiF that is not a MultiC fails the is test, so this returns false for it even where
		/// == between two MultiF operands would call CompFF.
		/// </summary>
		public override bool Equals(object o)
		{
			return (o is MultiC) && (MultiCD.CompCC((MultiC)o,this)==0);
		}
		
		public override int GetHashCode()
		{
			return 0;
		}

	}
	/// <summary>
	/// Adds the string Nm to MultiC; the parameterless constructor sets it to an empty string, and
	/// the other passes nMaxI to MultiC so both parts share one capacity.
	/// </summary>
	public class MultiN:MultiC
	{
		public string Nm;
		public MultiN()
		{
			Nm="";
		}
		public MultiN(int nMaxI,string nm):base(nMaxI)
		{
			Nm=nm;
		}
		/// <summary>
		/// This is MultiN's only operator: Calc.SetToNM receives right and left, and left is
		/// returned. All other operators are inherited and produce MultiC or MultiF results, not
		/// MultiN.
		/// </summary>
		public static MultiN operator &(MultiN left,MultiC right)
		{
			Calc.SetToNM(right,left);
			return left;
		}
	}
}
