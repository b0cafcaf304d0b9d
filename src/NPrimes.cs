/*
 * Lists primes in order with a segmented sieve over odd numbers, keeping all state in static
 * fields. A later NPrime call with a larger mC therefore continues where the last one stopped. The
 * sizing constructor must allocate iP, iQ and jQ first. NPrime fills iP[1..mC] and adds sieving
 * primes to jQ by trial division as segments need them. The snapshot methods save and reload the
 * scalars and the sieving table.
 */
using System;
using System.Windows.Forms;

using System.IO;

namespace MyNamespace
{
	public class NPrimes
	{
		/// <summary>
		/// Index j of iP stands for the odd number ni + 2j. nj is the last trial-division
		/// candidate, and inc alternates between 2 and 4.
		/// </summary>
		static double jj, maxT, ni, njD;
		
		static int ij, ik, inc, j, nj;

        static int qSize;

		public static bool first;
		public static double jjLim;
		/// <summary>
		/// Primes found so far sit at 1..count and the current segment's marks above them; a
		/// nonzero mark means composite.
		/// </summary>
		public static double[] iP;
		/// <summary>
		/// iQ[i] is the next odd multiple of jQ[i] to mark, starting at its square; iQ[1] instead
		/// holds the value just past the segment.
		/// </summary>
		public static double[] iQ;
		public static int jLim;
		public static int jLimM;
		public static int mCMaxS;
		public static int[] jQ;
		
		public NPrimes()
		{
			NPrimeDone();
			mCMaxS = 1000000;
			//	Established by NPrime:			
			maxT = 2750159;
			maxT *= maxT;
			//	From top of NPrime:
			jLimM = 0;
			first = true;
		}

		public NPrimes( int iJLim, int iQSize )
		{
			first = true;

			// Index jLim is a sentinel whose mark stays zero and triggers a new segment.
			jLim = iJLim + 1; jjLim = jLim; jLimM = iJLim;

			iP = new double[jLim + 1];

            qSize = iQSize;

            iQ = new double[qSize + 1];

            jQ = new int[qSize + 1];
		}

		public static void NPrimeDone()
		{
			iP = new double[0]; iQ = new double[0]; jQ = new int[0];
			jLim = 0; jjLim = 0; jLimM = 0; first = true;
		}

		public static void WriteSnapShotNP( StreamWriter writeSSFile )
		{
            writeSSFile.WriteLine( "NPrime Function SnapShot: ij; ik; inc; j; nj; ni; njD" );
			writeSSFile.WriteLine( " " + ij + " " + ik + " " + inc + " " + j
				+ " " + nj + " " + ni + " " + njD );

            for ( int i = 1; i <= ij; i++ )
				writeSSFile.WriteLine( i + " " + iQ[i] + " " + jQ[i] );
		}

		/// <summary>
		/// Fills arrays already sized by the constructor, resets the sentinel, and returns false
		/// when the stored j differs from jLimM.
		/// </summary>
		public static bool ReadSnapShotNP( StreamReader readSSFile )
		{
			//	Expected: first == false here.
			string st = readSSFile.ReadLine(); Global.PLn( st );

			//	File line 1: NPrime Function SnapShot
			st = readSSFile.ReadLine(); st = Global.DeleteExtraDelimiters( st );
			string[] sa = st.Split( ' ' );
			int i;

			//	File line 2-1: 
			ij = Convert.ToInt32( sa[0] );
			ik = Convert.ToInt32( sa[1] );
			inc = Convert.ToInt32( sa[2] );
			j = Convert.ToInt32( sa[3] );
			nj = Convert.ToInt32( sa[4] );
			ni = Convert.ToDouble( sa[5] );
			njD = Convert.ToDouble( sa[6] );

			Global.PLn( " " + ij + " " + ik + " " + inc + " " + j
				+ " " + nj + " " + ni + " " + njD );

			int k = 0;

            for ( i = 1; i <= ij; i++ )
			{
				st = readSSFile.ReadLine(); sa = st.Split( ' ' );

				k = Convert.ToInt32( sa[0] );
				iQ[i] = Convert.ToDouble( sa[1] );
				jQ[i] = Convert.ToInt32( sa[2] );

                if ( i == 1 || i == ij )
                    Global.PLn( k + " " + iQ[i] + " " + jQ[i] );

				if ( i == 1 ) Global.PLn( " . . ." );
			}

			iP[jLim] = 0;
			
			if ( j != jLimM )
			{
				Global.PLn(""); Global.PLn("   <><><><><> SnapShot File Has Wrong j Value <><><><><>");
				Global.PLn( "SnapShot j = " + j + ", Should be " + jLimM );
				Global.PLn("");
				return false;
			}

			return true;
		}


		public static int NPrime( int mC ) { return NPrime( mC, false ); }

        public static int NPrime( int mC, bool flagOnlyATest )
		{
			if ( flagOnlyATest )
                iQ[qSize + 1] = 0;

			int i, p;
			int count = 0;
			int jT;
			bool newSegment = first;

			if ( first )
			{
				if ( mC < 2 )
					return 0;

				first = false;

				for ( i = 1; i <= qSize; i++ )
				{
					iQ[i] = 0; jQ[i] = 0;
				}

				iP[1] = 2; jQ[1] = ik = inc = 2; jQ[2] = ij = 3; jQ[3] = nj = 5; 
				iQ[1] = 3; iQ[2] = 9; iQ[3] = 25;

				count = 1;
			}

			while ( true )
			{
				if ( newSegment )
				{
					newSegment = false;

					j = count + 1;
					// The new segment begins at the old end value, stored in iQ[1], with index
					// count+1 mapped to it. On the first call ni = 3 - 4 = -1, so index 2 stands
					// for 3.
					ni = iQ[1] - j - j; iQ[1] = ni + jjLim + jjLim;

					for ( i = j; i <= jLim; i++ )
						iP[i] = 0;

					for (;;)
					{
						i = ij;

						// Sieving primes are added until the largest one's square reaches the
						// segment end.
						if ( iQ[ij] >= iQ[1] )
							break;

						//  Steps through candidates congruent to 1 or 5 mod 6
						//   until the next prime is found.
						bool composite;

						do
						{
							nj = nj + inc;
							inc = 6 - inc;

							jT = jQ[ik + 1];

							if ( jT * jT <= nj )
								ik++;

							composite = false;

							for ( j = 3; j <= ik; j++ )
							{
								if ( nj % jQ[j] == 0 )
								{
									composite = true;
									break;
								}
							}
						} while ( composite );

						ij++; jQ[ij] = nj;
						njD = nj;
						iQ[ij] = njD * njD;
					}

					//  Follow multiples tags of primes, update tags.

					do
					{
						// Starts below ij, whose square lies past the segment. For prime 2, iQ[1]
						// maps to jjLim and is never marked.
						i--;

						jj = Math.Floor( (iQ[i] - ni) / 2 );

						if ( jj < jjLim )
						{
							j = (int) jj;
							p = jQ[i];

							do
							{
								iP[j] = p;
								j += p;
							} while ( j < jLim );

							iQ[i] = ni + j + j;
						}
					} while ( i != 1 );

					j = count;
				}

				j++;
				
				// An unmarked index is prime. It is stored at iP[count], which never exceeds j, so
				// only entries already scanned are overwritten.
				if ( iP[j] == 0 )
				{
                    if ( j == jLim )
					{
						newSegment = true;
						continue;
					}

					count++;
					iP[count] = ni + j + j;

					if ( count % 5000 == 0 )
						Application.DoEvents();
						
					if ( count == mC )
						break;
				}
			}

			// Returns ij, the number of sieving primes, not the prime count.
			return ij;
		}
	}
}
