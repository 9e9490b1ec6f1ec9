/*
 * Holds three values that describe an item definition: a group flag, an identifier string and a
 * subtype number. They sit behind the IItemDef properties, each a plain get/set over a private
 * field with no checks. The two-argument constructor chains to the three-argument one with a
 * subtype of 0.
 */
using System.Windows.Forms;

using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
	public class ItemDefInfo : IItemDef
	{
		private bool m_bGroup;
		private string m_sId = "";
		private int m_iSubtype;

		#region Constructors

		public ItemDefInfo(bool group, string id) : this(group, id, 0)
		{
		}

		public ItemDefInfo(bool group, string id, int subtype)
		{
			m_bGroup = group;
			m_sId = id;
			m_iSubtype = subtype;
		}

		#endregion

		#region IItemDef Members

		public bool Group
		{
			get
			{
				return m_bGroup;
			}
			set
			{
				m_bGroup = value;
			}
		}

		public string ID
		{
			get
			{
				return m_sId;
			}
			set
			{
				m_sId = value;
			}
		}

		public int SubType
		{
			get
			{
				return m_iSubtype;
			}
			set
			{
				m_iSubtype = value;
			}
		}

		#endregion
	}
}
