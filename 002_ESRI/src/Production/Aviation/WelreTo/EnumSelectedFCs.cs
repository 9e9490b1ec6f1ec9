/*
 * Keeps a list of feature classes and hands them out one by one as an IEnumFeatureClass:
 * AddFeatureClass fills the list, Next walks it from the front, and Reset rewinds the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
	internal class EnumSelectedFCs : IEnumFeatureClass, ESRI.Production.Aeronautical.Engine.ISetupEnumFeatureClass
	{
		#region class members

		private List<IFeatureClass> m_ipFeatureClassList;
		/// <summary>
		/// Counts items handed out by Next, so item n sits at list index n-1 and 0 means before the
		/// first.
		/// </summary>
		private int m_lCollectionIndex;
		private const int RESET_VALUE = 0;

		#endregion

		#region constructors / destructors

		public EnumSelectedFCs()
		{
			this.m_ipFeatureClassList = new List<IFeatureClass>();
			this.m_lCollectionIndex =  0;
		}

		~EnumSelectedFCs()
		{

		}

		#endregion

		#region IEnumFeatureClass Members

		public ESRI.ArcGIS.Geodatabase.IFeatureClass Next()
		{
			try
			{
				// increment collection pointer
				this.m_lCollectionIndex++;
		
				// return next element if any
				if(this.m_lCollectionIndex <= this.m_ipFeatureClassList.Count)
					return this.m_ipFeatureClassList[this.m_lCollectionIndex - 1];
			}
			catch(Exception e)
			{
				ExceptionHandler.HandleException(this.GetType().Namespace, e);
			}

			// return nothing since we did't enter the above block
			return null;
		}

		public void Reset()
		{
			this.m_lCollectionIndex = RESET_VALUE;
		}

		#endregion

		public void AddFeatureClass(IFeatureClass pFeatureClass)
		{
			// Nulls are skipped, so a null from Next signals the end or a handled error.
			if(pFeatureClass != null)
			{
				this.m_ipFeatureClassList.Add(pFeatureClass);
			}
		}
	}
}
