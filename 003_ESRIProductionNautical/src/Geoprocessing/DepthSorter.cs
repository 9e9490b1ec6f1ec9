using System;
using System.Runtime.InteropServices;
using System.Collections;
namespace ESRI.Production.Nautical.Geoprocessing
{
	/// <summary>
	/// Sorts hydro points by depth value in descending order, with nulls last.
	/// </summary>
	[ComVisibleAttribute(false)]
	public class DepthSorter : IComparer
	{
		// A DepthSorter instance compares HydroPoints depending on Z value. 
		public int Compare(object obj1, object obj2)
		{
			//inputs are not valid equality is true;
			if (obj1 == null && obj2 == null)
				return 0;
			//if only one is null the other comes first
			if (obj2 == null) 
				return -1;
			if (obj1 == null)
				return 1;
			
			//both inputs are now valid
			if (!(obj1 is IHydroPoint) || !(obj2 is IHydroPoint))
				throw new ArgumentException();

			IHydroPoint point1 = obj1 as IHydroPoint;
			IHydroPoint point2 = obj2 as IHydroPoint;

			double Z1 = point1.Z;
			double Z2 = point2.Z;
			// The arguments are swapped so that the larger Z sorts first.
			return (Z2.CompareTo(Z1));
		}

	}
}
