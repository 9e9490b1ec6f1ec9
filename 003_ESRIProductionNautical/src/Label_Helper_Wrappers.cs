/*
 * Wraps engine rounding and unit-conversion objects in COM-visible classes, reached through
 * LabelHelperClass. LabelHelperClass looks up an edit extension by name from the running
 * application and caches it in a static field shared by all its instances. GetUnitsRounder and
 * GetUnitsConverter ask that extension for an engine object, place it in a new wrapper through the
 * write-only COMInterface setter, and return the wrapper. UnitsRounderWrapperClass.Round in turn
 * wraps each engine result in a RoundedValueWrapperClass, whose members forward straight to the
 * wrapped value. Every wrapper needs COMInterface set before any other member is used, since each
 * member calls the stored object without a null check.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.Production.Desktop;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Implementation of IRoundedValueWrapper
    /// <note type="">This is a COM friendly wrapper</note>
    /// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid("9676EB47-856F-44b0-9B15-F1632BC1187C"), ComVisible(true)]
	public class RoundedValueWrapperClass : IRoundedValueWrapper
	{
        /// <summary>
        /// Engine value that every getter forwards to. It is null until COMInterface is set, and
        /// reading any member before then throws a NullReferenceException.
        /// </summary>
        private ESRI.Production.Engine.IRoundedValue m_ipRoundedValue;

		/// <summary>
		/// Has no getter, so holders of this wrapper cannot read the engine object back through it;
		/// Round below is where it gets set.
		/// </summary>
		public ESRI.Production.Engine.IRoundedValue COMInterface
        {
			set
			{
				m_ipRoundedValue = value;
			}
		}

		public int Fractional
		{
			get
			{
				return m_ipRoundedValue.Fractional;
			}
		}

		public string FractionalString
		{
			get
			{
				return m_ipRoundedValue.FractionalString;
			}
		}

		public int FractionalUnits
		{
			get
			{
				return m_ipRoundedValue.FractionalUnits;
			}
		}

		public int Integer
		{
			get
			{
				return m_ipRoundedValue.Integer;
			}
		}

		public string IntegerString
		{
			get
			{
				return m_ipRoundedValue.IntegerString;
			}
		}

		public int IntegerUnits
		{
			get
			{
				return m_ipRoundedValue.IntegerUnits;
			}
		}

		public double Value
		{
			get
			{
				return m_ipRoundedValue.Value;
			}
		}

		public string ValueString
		{
			get
			{
				return m_ipRoundedValue.ValueString;
			}
		}

		/// <summary>
		/// Passes the delimiter through and hands the engine's formatted string back unchanged in
		/// the out parameter.
		/// </summary>
		public void GetDelimitedValueString(string sDelim, out string sDelimValue)
		{
			m_ipRoundedValue.GetDelimitedValueString(sDelim, out sDelimValue);
		}
	}

    /// <summary>
    /// Implementation of IUnitsRounderWrapper
    /// <note type="">This is a COM friendly wrapper</note>
    /// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid("7183B665-369C-4d6d-8BF9-99C638A65726"), ComVisible(true)]
	public class UnitsRounderWrapperClass : IUnitsRounderWrapper
	{
        private ESRI.Production.Engine.IUnitsRounder m_ipUnitsRounder;

		public ESRI.Production.Engine.IUnitsRounder COMInterface
        {
			set
			{
				m_ipUnitsRounder = value;
			}
		}

		/// <summary>
		/// Each call asks the engine rounder for a new rounded value and wraps it in a fresh
		/// RoundedValueWrapperClass, setting COMInterface through the IRoundedValueWrapper
		/// interface before returning it.
		/// </summary>
		public IRoundedValueWrapper Round(double dValue)
		{
			ESRI.Production.Engine.IRoundedValue ipRoundedValue = m_ipUnitsRounder.Round(dValue);

			RoundedValueWrapperClass ipRoundedValueWrapperClass = new RoundedValueWrapperClass();
			((IRoundedValueWrapper)ipRoundedValueWrapperClass).COMInterface = ipRoundedValue;

			return (IRoundedValueWrapper)ipRoundedValueWrapperClass;
		}
	}	

    /// <summary>
    /// Implementation of IUnitsConverterWrapper
    /// <note type="">This is a COM friendly wrapper</note>
    /// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid("DE88FE05-92D2-4d40-8893-75258075670D"), ComVisible(true)]
	public class UnitsConverterWrapperClass : IUnitsConverterWrapper
	{
        private ESRI.Production.Engine.IUnitsConverter m_ipUnitsConverter;

		public ESRI.Production.Engine.IUnitsConverter COMInterface
        {
			set
			{
				m_ipUnitsConverter = value;
			}
		}

		/// <summary>
		/// Write-only pass-through to the engine converter's Default setting; nothing is stored in
		/// this wrapper.
		/// </summary>
		public int Default
		{
			set
			{
				m_ipUnitsConverter.Default = value;
			}
		}

		public double Convert(double dValue)
		{
			return m_ipUnitsConverter.Convert(dValue);
		}
		public double ConvertSpecial(int lConversionID, double dValue)
		{
			return m_ipUnitsConverter.ConvertSpecial(lConversionID, dValue);
		}
	}

    /// <summary>
    /// Implementation of ILabelHelper
    /// <note type="">This is a COM friendly wrapper</note>
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("CA54E8F3-F941-4de1-970A-4C23EACB6B3F"), ComVisible(true)]
	public class LabelHelperClass : ILabelHelper
	{
        /// <summary>
        /// Static, so one extension reference is shared by every LabelHelperClass instance for the
        /// life of the process. It stays null until EditInstance first finds the extension.
        /// </summary>
        private static IEditExtension m_ipEditExtension;

        #region Constructor

		public LabelHelperClass()
		{
		}

        #endregion

        #region Interface implementations

		/// <summary>
		/// Returns null instead of throwing when GetUnitsRounder fails. That includes the case
		/// where EditInstance is null because no extension was found, since the resulting null
		/// dereference is caught here too.
		/// </summary>
		public IUnitsRounderWrapper GetUnitsRounder(int iRoundingRule)
		{
			ESRI.Production.Engine.IUnitsRounder ipUnitsRounder = null;
			try
			{
				ipUnitsRounder = EditInstance.GetUnitsRounder(iRoundingRule);
			}
			catch (System.Exception)
			{
				return null;
			}

			UnitsRounderWrapperClass ipUnitsRounderWrapperClass = new UnitsRounderWrapperClass();
			((IUnitsRounderWrapper)ipUnitsRounderWrapperClass).COMInterface = ipUnitsRounder;

			return (IUnitsRounderWrapper)ipUnitsRounderWrapperClass;
		}

		/// <summary>
		/// Unlike GetUnitsRounder, nothing is caught here: a missing extension or a failing engine
		/// call throws to the caller.
		/// </summary>
		public IUnitsConverterWrapper GetUnitsConverter()
		{
			ESRI.Production.Engine.IUnitsConverter ipUnitsConverter = EditInstance.GetUnitsConverter();

			UnitsConverterWrapperClass ipUnitsConverterWrapperClass = new UnitsConverterWrapperClass();
			((IUnitsConverterWrapper)ipUnitsConverterWrapperClass).COMInterface = ipUnitsConverter;

			return (IUnitsConverterWrapper)ipUnitsConverterWrapperClass;
		}

        #endregion

        #region Private instances and methods

		/// <summary>
		/// Lazy lookup. If GetEditExtension returns null, the field stays null and the lookup is
		/// tried again on the next access.
		/// </summary>
		private static IEditExtension EditInstance
		{
			get
			{
                if (m_ipEditExtension == null)
                {
				    m_ipEditExtension = GetEditExtension();
                }
				return m_ipEditExtension;
			}
		}

		/// <summary>
		/// The 'as' cast yields null both when no extension has that name and when the one found
		/// does not implement IEditExtension.
		/// </summary>
		private static IEditExtension GetEditExtension()
		{
			return ArcApplication.Application.FindExtensionByName(Constants.HC_EXTENSION_NAUTICAL_EDIT) as IEditExtension;           
		}

		/// <summary>
		/// Walks the map's layers of the type given by the UID below, descending into group layers
		/// because the recursive flag is true. Returns the workspace of the first layer whose
		/// feature class lies in a feature dataset, or null if none does.
		/// </summary>
		private static IFeatureWorkspace FindFeatureWorkspace(ESRI.ArcGIS.Carto.IMap ipMap)
		{
			IFeatureWorkspace ipFeatureWorkspace = null;
			ESRI.ArcGIS.esriSystem.UID ipFeatureLayerClassId = new ESRI.ArcGIS.esriSystem.UIDClass();
			ipFeatureLayerClassId.Value = "{40A9E885-5533-11d0-98BE-00805F7CED21}";
			ESRI.ArcGIS.Carto.IEnumLayer ipEnumLayer = ipMap.get_Layers(ipFeatureLayerClassId, true);

			ILayer ipLayer = null;
			// Next() runs before the workspace check, so one further layer is fetched after a
			// workspace is found; the loop then stops without examining that layer.
			while ((ipLayer = ipEnumLayer.Next()) != null && ipFeatureWorkspace == null)
			{
				// Layers with no feature class, and feature classes outside a feature dataset, are
				// skipped.
				IFeatureClass ipFeatureClass = (ipLayer as IFeatureLayer).FeatureClass;
				if (ipFeatureClass != null)
				{
					IFeatureDataset ipFeatureDataset = ipFeatureClass.FeatureDataset;
					if (ipFeatureDataset != null)
					{
						ESRI.ArcGIS.Geodatabase.IWorkspace ipWks = ipFeatureDataset.Workspace;
						if (ipWks != null)
						{
							ipFeatureWorkspace = ipWks as IFeatureWorkspace;
						}
					}
				}
			}

			return ipFeatureWorkspace;
		}

        #endregion
	}
}
