/*
 * Holds one survey point as plain fields behind read-write properties: an identifier, X, Y and Z
 * coordinates, a hit counter and two integer bin indexes. The two OverLap methods compare this
 * point with another IHydroPoint in the XY plane only and ignore Z. DepthSorter orders these
 * points by Z from largest to smallest and puts nulls last.
 */
using System;
using System.Runtime.InteropServices;
namespace ESRI.Production.Nautical.Geoprocessing
{
    [Guid("75EF5AF7-9F90-493a-B59F-F4D4438EB6C1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
	public class HydroPoint : IHydroPoint
    {
		#region Private Members
		private double m_dOID;
        private double m_dX;
        private double m_dY;
        private double m_dZ;
        private double m_dHit;
        private int m_iXBin;
        private int m_iYBin;
        #endregion

		//constructor
		public HydroPoint() { }
		/// <summary>
		/// Arguments arrive as OID, y, x, z, so y comes before x. hit starts at 0, and xbin and
		/// ybin keep their default 0, as every field does under the parameterless constructor.
		/// </summary>
		public HydroPoint(double OID,double y,double x,double z)
        {
            this.OID = OID;
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.hit = 0;
        }
		
		#region Public Properties
		public double OID
		{
			get{return m_dOID;}
			set{m_dOID = value;}
		}
		public double X
		{
			get{return m_dX;}
			set{m_dX = value;}	
		}
		public double Y
		{
			get{return m_dY;}	
			set{m_dY=value;}
		}
		public double Z
		{
			get{return m_dZ;}
			set{m_dZ = value;}
		}
		public double hit
		{
			get{return m_dHit;}
			set{m_dHit = value;}
		}
		public int xbin
		{
			get{return m_iXBin;}
			set{m_iXBin=value;}
		}
		public int ybin
		{
			get{return m_iYBin;}
			set {m_iYBin = value;}
		}
		#endregion

		#region Public Methods
        /// <summary>
        /// True only when the other point is strictly closer than dWidth in X and strictly closer
        /// than dHeight in Y. With this point at (0,0), the point (2,1) with width 2 and height 3
        /// gives false, because dx equals the width.
        /// </summary>
        public bool OverLapRectangle(IHydroPoint ipPoint, double dWidth, double dHeight)
        {
            try
            {
                double dy = Math.Abs(Y - ipPoint.Y);
                double dx = Math.Abs(X - ipPoint.X);
                if ((dx < dWidth) && (dy < dHeight))
                {
                    return true;
                }
                return false;
            }
            catch (COMException exception)
            {
                throw exception;
            }
            catch (Exception exception2)
            {
                throw exception2;
            }
        }

        /// <summary>
        /// Compares the straight-line XY distance against the radius, and the bound is strict. From
        /// (0,0), the point (3,4) is exactly 5 away, so radius 5 returns false and radius 5.1
        /// returns true.
        /// </summary>
        public bool OverLapCircle(IHydroPoint ipPoint, double dRadius)
        {
            try
            {
                double d1 = Y-ipPoint.Y ;
                double d2 = X-ipPoint.X;
                if (Math.Sqrt(d1*d1+d2*d2) < dRadius)
                {
                    return true;
                }
                return false;
            }
            catch (COMException exception)
            {
                throw exception;
            }
            catch (Exception exception2)
            {
                throw exception2;
            }
        }
		#endregion
    }

}
