/*
 * Provides a COM-visible list of batch statistics objects backed by a generic List. Every member
 * delegates to that list, so indexes are zero-based, and an out-of-range index throws just as List
 * throws.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
	/// <summary>
	/// Collection for IAnnotateMapBatchStatistics.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("DDA4A6C4-9886-4410-8571-F529355C7017")]
	[ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotateMapBatchStatisticsCollection")]
	internal sealed class AnnotateMapBatchStatisticsCollection : IAnnotateMapBatchStatisticsCollection
	{
		/// <summary>
		/// Items are kept in insertion order, and null entries are accepted.
		/// </summary>
		private System.Collections.Generic.IList<IAnnotateMapBatchStatistics> m_ipInnerList = new System.Collections.Generic.List<IAnnotateMapBatchStatistics>();

		public void SetItem(IAnnotateMapBatchStatistics ipValue, int iIndex)
		{
			m_ipInnerList[iIndex] = ipValue;
		}

		public IAnnotateMapBatchStatistics GetItem(int iIndex)
		{
			return m_ipInnerList[iIndex];
		}

		public int Add(IAnnotateMapBatchStatistics ipValue)
		{
			m_ipInnerList.Add(ipValue);
			// Returns the new count, not the index of the added item. Adding to an empty
			// collection returns 1, while the item sits at index 0.
			return m_ipInnerList.Count;
		}

		public void Insert(int iIndex, IAnnotateMapBatchStatistics ipValue)
		{
			m_ipInnerList.Insert(iIndex, ipValue);
		}

		public int Count
		{
			get { return m_ipInnerList.Count; }
		}

        public void RemoveAt(int iIndex)
        {
            m_ipInnerList.RemoveAt(iIndex);
        }

		public void CopyTo(IAnnotateMapBatchStatistics[] ipArray, int iIndex)
		{
			m_ipInnerList.CopyTo(ipArray, iIndex);
		}

		/// <summary>
		/// Hidden from COM. The loop walks by index and rereads Count on each step, so the
		/// collection can be changed during enumeration without the exception that List's own
		/// enumerator throws.
		/// </summary>
		[ComVisible(false)]
		public System.Collections.Generic.IEnumerator<IAnnotateMapBatchStatistics> GetEnumerator()
		{
			for (int i = 0; i < m_ipInnerList.Count; i++)
				yield return m_ipInnerList[i];
		}
	}
}
