using System;
using System.Windows.Forms;

using System.IO;

namespace MyNamespace
{
	public class MultiCD
	{
		/// <summary>
		/// ci holds the imaginary unit, with real part 0 and imaginary part 1.
		/// </summary>
		public static MultiC ci;		
		public static MultiC cMOne, cMHalf, cZero, cHalf, cOne, cTwo, cFour, cSix;
		
		public MultiCD()
		{
			//  Initialize constants.
			
			ci = new MultiC(1);		SetTo1C( 0, 1, ci );

            cZero = new MultiC( 1 );
            cOne = new MultiC( 1 ); SetTo1C( 1, 0, cOne );
            cTwo = new MultiC( 1 ); SetTo1C( 2, 0, cTwo );
            cFour = new MultiC( 1 ); SetTo1C( 4, 0, cFour );
            cSix = new MultiC( 1 ); SetTo1C( 6, 0, cSix );

			cMOne = new MultiC(1); SetTo1C(-1, 0, cMOne);

			cHalf = new MultiC(1); int exact;
			// The exactness flag that ValueF returns in exact is not checked.
			MultiFD.ValueF( "0.5", out exact, cHalf );
			cMHalf = new MultiC(1); MultiFD.ValueF( "-0.5", out exact, cMHalf );
		}
		
		public static void DoneC(MultiC z)
        {
            MultiID.DoneSI(z); MultiID.DoneSI(z.I); z.C = z.I.C = 0;
        }

		public static void ReSizeC(int m, MultiC z)
		{
            MultiID.ReSizeSI(m, z); MultiID.ReSizeSI(m, z.I); z.C = z.I.C = 0;
		}
		
		public static void ClearC(MultiC z)
		{
            MultiID.ClearSI(z); MultiID.ClearSI(z.I); z.C = z.I.C = 0;
		}
		
		public static void ChSC(MultiC z)
		{
			MultiFD.ChSF(z); MultiFD.ChSF(z.I);
		}

		/// <summary>
		/// Negates the entry at index zI of Common.nList in place.
		/// </summary>
		public static void ChSCN(int zI)
		{
			ChSC(Common.nList[zI]);
		}

		public static void SetToC(MultiC x, MultiC z)
		{
			MultiFD.SetToF(x, z); MultiFD.SetToF(x.I, z.I);
		}
		
		public static void SetToSIC(MultiSI x, MultiC z)
		{
			// The integer goes into the real part, and the imaginary part is set to zero.
			MultiFD.SetToSIF(x, z); z.I &= 0;
		}

		public static void SetToCS(MultiC x, MultiC z)
		{
			MultiFD.SetToFS(x, z); MultiFD.SetToFS(x.I, z.I);
		}

		public static void SetToFC(MultiF x, MultiC z)
		{
			MultiFD.SetToF(x, z); z.I &= 0;
		}

		/// <summary>
		/// Clears a part whose top, measured as N + C, is at least Calc.fMC - n word positions
		/// below the larger top of the two parts, so a larger n clears more readily. Example: with
		/// fMC 10 and n 0, a real top of 12 and an imaginary top of 1 give maxTop 12 and a gap of
		/// 11, so only the imaginary part is cleared.
		/// </summary>
		public static void ClearSmall(MultiC z, int n )
		{
			if ( z == MultiFD.fZero || z.I == MultiFD.fZero ) return;

			//	Trick is, mod for clearing a single f type,
			//	 it will NOT be appropriate for clearing a z type.

			long maxTop = Math.Max( z.N + z.C, z.I.N + z.I.C );
			
			long partTop = z.N + z.C;
            if ( (maxTop - partTop) >= Calc.fMC - n )
				MultiFD.ClearF(z);

			partTop = z.I.N + z.I.C;
            if ( (maxTop - partTop) >= Calc.fMC - n )
				MultiFD.ClearF(z.I);
		}
		
		public static void ClearSmall(MultiC z)
		{
            ClearSmall( z, 0 );
		}
		
		public static void NormC(MultiC z)
		{
			MultiFD.NormF(z); MultiFD.NormF(z.I);
			// After normalizing, a part that is negligible beside the other is dropped.
			ClearSmall(z);
		}
		
		public static void RAddC(MultiC x, MultiC z)
		{
			AddC(z, x, z);
		}
		
		public static void RSubC(MultiC x, MultiC z)
		{
			// z - z is zero, so it is cleared directly rather than subtracted.
			if (ReferenceEquals(x, z)) { ClearC(z); return; }
			
			MultiFD.RSubF(x, z); MultiFD.RSubF(x.I, z.I);
		}
		
		public static void AddC(MultiC x, MultiC y, MultiC z) //  z = x + y
		{
			MultiFD.AddF(x, y, z); MultiFD.AddF(x.I, y.I, z.I);
		}
		
		/// <summary>
		/// Computes z = x - y. When z is x, RSubC subtracts y in place; when z is y, z - x is
		/// formed and then negated.
		/// </summary>
		public static void SubC(MultiC x, MultiC y, MultiC z)
		{
			if (ReferenceEquals(x, y)) { ClearC(z); return; }
			
			if (ReferenceEquals(x, z)) { RSubC(y, z); return; }
			if (ReferenceEquals(y, z)) { RSubC(x, z); ChSC(z); return; }
			
			// y is negated, added and negated back, so it ends unchanged; the checks above ensure
			// y is not z here.
			ChSC(y); AddC(x, y, z); ChSC(y);
		}

		/// <summary>
		/// True when the upper-cased first character of st lies between '0' and the first character
		/// of maxD, excluding the characters between '9' and 'A'. For example, with maxD "F" the
		/// string "b" passes and "G" fails. Neither string may be empty.
		/// </summary>
		public static bool aDigit( string st, string maxD )
		{
			char ch = char.ToUpper( st[0] );
			return ( ch >= '0' && ch <= maxD[0] && ( ch <= '9' || ch >= 'A' ) );
		}
		
		public static void SetTo1C(int d1, MultiC z)
		{
			SetTo1C(d1, 0, z);
		}

		public static void SetTo1C(int d1, int d2, MultiC z)
		{
			MultiFD.SetTo1F(d1, z); MultiFD.SetTo1F(d2, z.I);
		}

		public static void SetToExC(long ext, MultiC z)
		{
            // NormC runs after C and the imaginary part are zeroed; SetToDbC and SetToDeC follow
            // the same steps.
            MultiID.SetToExSI(ext, z); z.C = 0; z.I &= 0; NormC(z);
		}
		
		public static void SetToDbC(double db, MultiC z)
		{
			MultiID.SetToDbSI(db, z); z.C = 0; z.I &= 0; NormC(z);
		}

		public static void SetToDeC(decimal de, MultiC z)
		{
			MultiID.SetToDeSI(de, z); z.C = 0; z.I &= 0; NormC(z);
		}

		public static void Get1C(out int d1, MultiC z)
		{
			// This getter and the three that follow convert the real part only; z.I is never read.
			MultiFD.Get1F(out d1, z);
		}
		
		public static void GetDeC(out decimal ext, MultiC z)
		{
			MultiFD.GetDeF(out ext, z);
		}

		public static void GetDbC(out double db, MultiC z)
		{
			MultiFD.GetDbF(out db, z);
		}

        public static void GetDbA(out double db, MultiC z)
        {
            MultiFD.GetDbA(out db, z);
        }

        public static void GetDbInC(out double db, double low, double high, MultiC z)
		{
			//	Retrieves doubles bounded by low and high.

			if ( z.N + z.C >= 5 )
			{
				if ( z.S ) db = low; else db = high;
			}
			else
			{
				GetDbC(out db, z);
				if ( db < low )	db = low;
				if ( db > high ) db = high;
			}
		}
        
        public static void RAdd1C(int d1, MultiC z)
		{
			// A temporary sized MultiID.sdInInt holds d1 and is released with DoneF; only z, not
			// z.I, is passed to RAddF.
			MultiF t = new MultiF(MultiID.sdInInt);

			MultiFD.SetTo1F(d1, t); MultiFD.RAddF(t, z);
			
			MultiFD.DoneF(t);
		}
		
		public static void RSub1C(int d1, MultiC z)
		{   //Really add 1 for d1 = -1
			MultiF t = new MultiF(MultiID.sdInInt);

			MultiFD.SetTo1F(d1, t); MultiFD.RSubF(t, z);
			
			MultiFD.DoneF(t);
		}

		public static void Add1C(MultiC x, int d1, MultiC z)
		{
			SetToC(x, z);
			MultiFD.RAdd1F(d1, z);
		}
		
		public static void Abs(MultiC x, MultiC z)
		{
			// The squares of the two parts go into z and z.I, are summed into z and rooted, and
			// then z.I is cleared. For example, 3+4i gives 9 + 16 = 25 and then 5.
			MultiFD.SqF( x, z); MultiFD.SqF( x.I, z.I );
			MultiFD.RAddF( z.I, z ); MultiFD.RSqRtF( z ); MultiFD.ClearF( z.I );
		}
		
		public static void SignC(MultiC x, MultiC z)
		{
			// A real x takes MultiFD.SignF of its real part. Otherwise the result is x / |x|; for
			// example, 3+4i gives 0.6+0.8i.
			if ( MultiFD.ZTestF( x.I ) )
			{
				z &= MultiFD.SignF(x);
				return;
			}
			
			MultiC t = new MultiC( Calc.fMC );
			Abs( x, t ); DivC( x, t, z );
		}

		/// <summary>
		/// Returns the sign of z - x, computed into a work value one word longer in each part. A
		/// negative real difference gives -1 and a nonzero real difference gives 1; only a zero
		/// real difference lets the imaginary sign decide. For example, x = 2+5i and z = 1+9i give
		/// w = -1+4i and -1.
		/// </summary>
		public static int CompCC(MultiC x, MultiC z)       //  Compare x with z
		{
			int r;
			MultiC w = new MultiC( Math.Max( z.N, x.N ) + 1, Math.Max( z.I.N, x.I.N ) + 1 );
			
			SubC(z, x, w);
			
			if ( MultiFD.ZTestF( w.I ) ) r = MultiFD.SignF(w);
			
			else
			{
				bool b = MultiFD.ZTestF(w);
				
				if ( w.S ) r = -1;
				else if ( !b ) r = 1;
				else if ( w.I.S ) r = -1;
				else r = 1;				
			}

			DoneC(w);
			
			return r;
		}

		public static void WriteFixedL( RichTextBox outB, StreamWriter outF, MultiC z, ref int tot, int width )
		{
			if ( z.I == 0 ) { MultiFD.WriteFixedL( outB, outF, z, ref tot, width ); return; }
			
			if ( (MultiF) z == 0 )
			{
				MultiFD.WriteFixedL(outB, outF, z.I, ref tot, width);
				MultiID.WriteT(outB, outF, " * i", ref tot, width);
			}
			else
			{
				MultiFD.WriteFixedL(outB, outF, z, ref tot, width);
				string p = " + ";
				// The imaginary sign becomes the separator and is cleared so the magnitude prints;
				// it is restored below, leaving z as it was.
				if ( z.I.S ) p = " - "; z.I.S = false;
				MultiID.WriteT( outB, outF, p, ref tot, width);
				MultiFD.WriteFixedL(outB, outF, z.I, ref tot, width);
				MultiID.WriteT(outB, outF, " * i", ref tot, width);
				z.I.S = p == " - ";
			}
		}

		/// <summary>
		/// Writes the real part in fixed notation, with "-" for a negative sign. Each word is made
		/// text by adding baseM, and st is read as one leading character followed by muDMax digits.
		/// The integer part uses the top word and, when N + C exceeds 1, a second word (all zeros
		/// when N is 1). The fraction uses V[1] when -C is 2, then V[0] with trailing zeros
		/// dropped.
		/// </summary>
		public static void WriteFixed( RichTextBox outB, StreamWriter outF, MultiC z, ref int tot, int width )
		{
			int j;
			int k = 0;
			if (z.S) MultiID.WriteT(outB, outF, "-", ref tot, width);
			int didZ;

			if (z.N + z.C > 0)
			{
				string st = (MultiID.baseM + z.V[z.N - 1]).ToString();
				j = 1;
				do
				{
					j++;
				} while (st[j - 1] == '0' && j != MultiID.muDMax + 1);
				// k starts at minus the number of integer digits and is reduced into 0..muDpG-1,
				// so commas fall every muDpG digits counted back from the point. For example, 5
				// digits with muDpG 3 give -5 % 3 = -2, then 1, and Write1C prints 12,345.
				k = j - 2 - MultiID.muDMax;
				if ( z.N + z.C > 1) k -= MultiID.muDMax;
				if (MultiID.muDpG > 0)
					k %= MultiID.muDpG;
				if (k < 0)
					k += MultiID.muDpG;
				didZ = k;
				int t = MultiID.muDMax + 1;
				j--;
				Write1C(st, ref j, t, ref k, didZ, outB, outF, ref tot, width);
				if ( z.N + z.C > 1 )
				{
					if ( z.N > 1 )
					{
						st = (MultiID.baseM + z.V[z.N - 2]).ToString();
					}
					else
						st = MultiID.baseM.ToString();
					t = MultiID.muDMax + 1;
					j = 1;
					Write1C(st, ref j, t, ref k, didZ, outB, outF, ref tot, width);
				}
			}
			else MultiID.WriteT(outB, outF, "0", ref tot, width);

			MultiID.WriteT(outB, outF, ".", ref tot, width);

			// At the point the count is a multiple of muDpG, so resetting didZ keeps a comma from
			// following "." while fraction groups still count from the point.
			didZ = k;
			if (-z.C == 2)
			{
				string st = (MultiID.baseM + (z.N > 1 ? z.V[1] : 0)).ToString();
				int t = MultiID.muDMax + 1;
				j = 1;
				Write1C(st, ref j, t, ref k, didZ, outB, outF, ref tot, width);
			}
			if (-z.C > 0)
			{
				string st = (MultiID.baseM + z.V[0]).ToString();
				j = MultiID.muDMax + 2;
				do
				{
					j--;
				} while (st[j - 1] == '0');
				int t = j;
				j = 1;
				Write1C(st, ref j, t, ref k, didZ, outB, outF, ref tot, width);
			}
			else MultiID.WriteT(outB, outF, "0", ref tot, width);
		}
		
		/// <summary>
		/// Writes characters j+1 through k of st (1-based). A comma goes before a character when
		/// the running count did is a multiple of muDpG and differs from didZ. did is passed by
		/// ref, so grouping carries across words.
		/// </summary>
		private static void Write1C(string st, ref int j, int k, ref int did, int didZ, RichTextBox outB, StreamWriter outF, ref int tot, int width)
		{
			while (j < k)
			{
				j = j + 1;
				if (did != didZ && MultiID.muDpG > 0 && did % MultiID.muDpG == 0)
					MultiID.WriteT(outB, outF, ",", ref tot, width);
				MultiID.WriteT(outB, outF, st.Substring(j - 1, 1), ref tot, width);
				did = did + 1;
			}
		}
		
		public static void WriteC(MultiC z, ref int tot)
		{
			WriteC(MultiID.outS, null, z, ref tot, 0);
		}

		public static void WriteC( RichTextBox outB, StreamWriter outF, MultiC x, ref int tot, int width )
		{
			if ( MultiFD.ZTestF( x.I ) ) { MultiFD.WriteF( outB, outF, (MultiF) x, ref tot, width ); return; }

			bool yI, saveD;

			// writeBool and the imaginary sign are saved and restored at the end. The sign is
			// cleared only when a real part precedes it and supplies the separator; a zero real
			// part lets the imaginary part print with its own sign.
			yI = x.I.S;
			saveD = MultiID.writeBool;
			MultiID.writeBool = false;

			if ( !MultiFD.ZTestF( x ) )
			{
				MultiFD.WriteF( outB, outF, (MultiF) x, ref tot, width );
				string p = " + ";
				if (yI) p = " - ";
				x.I.S = false;
				MultiID.WriteT( outB, outF, p, ref tot, width);
			}

			MultiFD.WriteF( outB, outF, x.I, ref tot, width );

			MultiID.WriteT( outB, outF, " * i", ref tot, width);

			MultiID.writeBool = saveD;
			x.I.S = yI;
		}

		public static void WriteFLn( RichTextBox outB, StreamWriter outF, MultiC z, ref int tot )
		{
			WriteC( outB, outF, z, ref tot, 0 );
			MultiID.Write( outB, outF, "\n" );
			// A new line has begun, so the running count restarts.
			tot = 0;
		}

		public static void WriteFLn( MultiC z, ref int tot )
		{
			WriteFLn( MultiID.outS, null, z, ref tot );
		}

		public static void WriteFLn( MultiC z )
		{
			int j = 0;
			WriteFLn( MultiID.outS, null, z, ref j );
		}

		public static void RMul1C( int d1, MultiC z)
		{
			MultiFD.RMul1F( d1, z); MultiFD.RMul1F( d1, z.I );
		}
		
		public static void Mul1C(MultiC x, int d1, MultiC z)
		{
			SetToC(x, z); RMul1C( d1, z );
		}
		
		/// <summary>
		/// Uses (a+bi)(c+di) = (ac - bd) + (ad + bc)i; for example, (1+2i)(3+4i) = -5+10i. When one
		/// factor is real, two products are enough. The new imaginary part is formed in t before z
		/// is written, so z may be x or y, as RMulC, SqC and RSqC require.
		/// </summary>
		public static void MulC(MultiC x, MultiC y, MultiC z)
		{
			if ( MultiFD.ZTestF( x.I ) && MultiFD.ZTestF( y.I ) )
			{
				MultiFD.MulF( x, y, z); z.I &= 0;
				return;
			}
			
			MultiF t = new MultiF( Calc.fMC );

			if ( MultiFD.ZTestF( x.I ) )
			{
				MultiFD.MulF( x, y.I, t ); MultiFD.MulF( x, y, z );
			}
			
			else if ( MultiFD.ZTestF( y.I ) )
			{  
				MultiFD.MulF( x.I, y, t ); MultiFD.MulF( x, y, z );
			}

			else
			{
				MultiF u = new MultiF( Calc.fMC );
				u &= (MultiF) x * (MultiF) y; u -= x.I * y.I;
				t &= (MultiF) x * y.I; t += x.I * (MultiF) y;
				z &= u;
				MultiFD.DoneF(u);
			}
			
			z.I &= t;
			MultiFD.DoneF(t);
		}
		
		public static void MulCF(MultiC x, MultiF y, MultiC z)
		{
			// The imaginary product is formed first, so z may be x.
			MultiF t = new MultiF( Calc.fMC ); MultiFD.MulF( x.I, y, t ); MultiFD.MulF( x, y, z ); z.I &= t;
			MultiFD.DoneF(t);
		}
		
		public static void RMulC(MultiC x, MultiC z )
		{
			MulC(z, x, z);
		}
		
		public static void SqC(MultiC x, MultiC z)
		{
			MulC(x, x, z);
		}
		
		public static void RSqC(MultiC z)
		{
			MulC(z, z, z);
		}
		
		public static void RDivCF(MultiF x, MultiC z)
		{
			MultiFD.RDivF(x, z); MultiFD.RDivF(x, z.I);
		}
		
		public static void RDiv1C(int d1, MultiC z)
		{
			MultiF t = new MultiF(MultiID.sdInInt);
			
			MultiFD.SetTo1F(d1, t); RDivCF(t, z);
			
			MultiFD.DoneF(t);
		}
		
		public static void Div1C(MultiC u, int d1, MultiC z)
		{
			SetToC(u, z); RDiv1C(d1, z);
		}

		/// <summary>
		/// Forms d / u1 and then 1 / (d / u1), giving u1 / d. For example, u1 = 2 and d = 4 give 2
		/// and then 0.5.
		/// </summary>
		public static void Div1CC(int u1, MultiC d, MultiC z)
		{
			SetToC(d, z);
			RDiv1C(u1, z);
			DivC(cOne, z, z);
		}
		
		/// <summary>
		/// For u = a+bi and d = c+ei, w = c² + e², the real part is (ac + be) / w and the imaginary
		/// part is (bc - ae) / w. For example, (1+2i)/(3+4i) gives w 25, real 0.44 and imaginary
		/// 0.08.
		/// </summary>
		public static void DivC(MultiC u, MultiC d, MultiC z)
		{
			if ( MultiFD.ZTestF( u.I ) && MultiFD.ZTestF( d.I ) )
			{
				MultiFD.DivF(u, d, z); z.I &= 0;
				return;
			}
			
			MultiF t = new MultiF( Calc.fMC );
	
			if (MultiFD.ZTestF( d.I ) )
			{
				MultiFD.DivF( u.I, d, t ); MultiFD.DivF( u, d, z ); z.I &= t;
			}
			
			else
			{
				MultiF w = new MultiF( Calc.fMC ); w &= (MultiF) d * (MultiF) d + d.I * d.I;
				t &= ( u.I * (MultiF) d  - (MultiF) u * d.I ) / w;
				z &= ( (MultiF) u * (MultiF) d + u.I * d.I ) / w;
				z.I &= t;
				MultiFD.DoneF(w);
			}
			MultiFD.DoneF(t);
		}
		
		public static void DivCF(MultiC u, MultiF d, MultiC z)
		{
			// The three globals saved here are put back after the division, so NormC runs under
			// the caller's settings.
			bool expan = MultiFD.expanded; int fMC = Calc.fMC, mMx = MultiID.mMax;
			XPCalLst.Expand();
			z &= (MultiF) u / d; z.I &= u.I / d;
			MultiFD.expanded = expan; Calc.fMC = fMC; MultiID.mMax = mMx;
			NormC(z);
		}
		
		public static void RDivC(MultiC d, MultiC z)
		{
			DivC( z, d, z );
		}

		public static void SqRootC(MultiC x, MultiC z)
		{
			// A negative or complex x is raised to cHalf by XCCalLst.PowNC.
			if ( MultiFD.ZTestF( x.I ) && !x.S )
			{
				MultiFD.SqRootF( (MultiF) x, (MultiF) z ); z.I &= 0;
				return;
			}

			XCCalLst.PowNC(x, cHalf, z);
		}

		public static void RSqRtC(MultiC z)
		{
			SqRootC(z, z);
		}
		
		public static void IntC(MultiC x, MultiC z)
		{
			// Unlike FracC and FloorC, only the real part is used; the imaginary part becomes
			// zero.
			MultiFD.IntF(x, z); z.I &= 0;
		}
		
		public static void RIntC(MultiC z)
		{
			IntC(z, z);
		}

		public static void FracC(MultiC x, MultiC z)
		{
			MultiFD.FracF(x, z); MultiFD.FracF(x.I, z.I);
		}
		
		public static void RFracC(MultiC z)
		{
			FracC(z, z);
		}
		
		public static void FloorC(MultiC x, MultiC z)
		{
			MultiFD.FloorF(x, z); MultiFD.FloorF(x.I, z.I);
		}
		
		public static void LopC(MultiC x, MultiC z)
		{
			if (MultiFD.ZTestF(x.I))
			{
				MultiFD.LopF(x, z); MultiFD.ClearF(z.I);
				return;
			}
			if (MultiFD.ZTestF(x))
			{
				MultiFD.LopF(x.I, z.I); MultiFD.ClearF(z);
				return;
			}
			// When both parts are nonzero, LopF applies to the part with the smaller C and the
			// other is copied; equal C values lop both.
			bool b = x.C >= x.I.C;
			if (x.C <= x.I.C)
				MultiFD.LopF(x, z);
			else MultiFD.SetToF(x, z);
			if (b)
				MultiFD.LopF(x.I, z.I);
            else MultiFD.SetToF( x.I, z.I );
        }
		
		public static void RLopC(MultiC z)
		{
			LopC(z, z);
		}
		
		public static bool ZTestC( MultiC z )
		{
			return MultiFD.ZTestF(z) && MultiFD.ZTestF(z.I);
		}

		public static bool ZTestN( int zI )
		{
			return ZTestC( Common.nList[zI] );
		}

		public static void ReducePrecisionC( int ps, MultiC d, MultiC dL )
		{
			MultiFD.ReducePrecisionF(ps, d, dL);
			MultiFD.ReducePrecisionF(ps, d.I, dL.I);
		}
	}
}
