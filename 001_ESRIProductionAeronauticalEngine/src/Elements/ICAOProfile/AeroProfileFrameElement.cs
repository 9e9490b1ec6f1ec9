/*
 * Represents the non-editable polygon frame of a profile, drawn with a fill symbol. It also
 * carries the terminal procedure data, its list of procedure leg fixes and the query text that
 * selects the procedure. Save writes these at version 2 and Load reads them by version, so streams
 * from versions 0 and 1 still load; a version 1 stream gets a query built from the procedure's
 * GFID. BuildElement applies the fill symbol to the polygon element, adds it to this element and
 * sets Geometry to the resulting bounds. The ElementGeometry setter refreshes those bounds the
 * same way whenever the polygon's shape changes.
 */
namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    using System;
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Aeronautical.Engine.Utilities;
    using ESRI.Production.Engine;
    using System.Collections.Generic;

    [Guid("D59F0ECE-A7AE-4058-A2BB-407925D37F44"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class AeroProfileFrameElement : AeroProfileBaseElement
    {
        #region Member Variables

        /// <remarks>Version 0: Initial version</remarks>
        /// <remarks>Version 1: Add TerminalProcedureData and ProcedureLegFixData support</remarks>
        /// <remarks>Version 2: Add m_sTerminalProcedureQuery</remarks>
        private int m_iVersion = 2;

        private ElementConstrainerEnvironment m_oElementConstrainerEnvironment = null;
        private IFillSymbol m_ipFillSymbol = null;
        private IPolygonElement m_ipPolygonElement = null;

        AeroProfileTerminalProcedureData m_oTerminalProcedureDatabaseData;
        List<AeroProfileProcedureLegFixData> m_oProcedureLegFixDatabaseData;
        /// <summary>
        /// Stays empty for an instance built by the default constructor and loaded from a version 0
        /// stream.
        /// </summary>
        string m_sTerminalProcedureQuery = "";
        #endregion

        #region Constructor and Destructor
        /// <summary>
		/// Constructor.
		/// </summary>
		public AeroProfileFrameElement()
		{
            base.IsEditable = false;
            DisplayName = AeronauticalEngine.ProfileFrameElementName;
            // Load appends leg fixes to this list, so it must exist before Load runs.
            m_oProcedureLegFixDatabaseData = new List<AeroProfileProcedureLegFixData>();
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public AeroProfileFrameElement(
            ElementConstrainerEnvironment oElementConstrainerEnvironment,
            AeroProfileTerminalProcedureData oTerminalProcedureDatabaseData,
            List<AeroProfileProcedureLegFixData> oProcedureLegFixDatabaseData,
            string sGFID,
            string sTerminalProcedureQuery) : base(sGFID)
        {
            base.IsEditable = false;
            DisplayName = AeronauticalEngine.ProfileFrameElementName;
            m_oElementConstrainerEnvironment = oElementConstrainerEnvironment;
            m_oTerminalProcedureDatabaseData = oTerminalProcedureDatabaseData;
            // Keeps the caller's list object itself, so ProcedureLegList and the caller's
            // reference share it.
            m_oProcedureLegFixDatabaseData = oProcedureLegFixDatabaseData;
            m_sTerminalProcedureQuery = sTerminalProcedureQuery;
        }
        #endregion

        #region Support Methods

        #endregion Support Methods



        #region Overriden MetadataElement Methods

        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            try
            {
                // The field order here is the stream format, currently version 2. Load reads in
                // the same order, and a newly written field must be appended after the existing
                // ones with a matching version branch in Load.
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_oElementConstrainerEnvironment);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipFillSymbol as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipPolygonElement as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, m_oTerminalProcedureDatabaseData);
                // The count tells Load how many leg fix objects follow.
                m_oPersistStreamHelper.SaveInt32(pstm, m_oProcedureLegFixDatabaseData.Count);
                for (int i = 0; i < m_oProcedureLegFixDatabaseData.Count; i++)
                {
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, m_oProcedureLegFixDatabaseData[i]);
                }
                m_oPersistStreamHelper.SaveString(pstm, m_sTerminalProcedureQuery);
            }
            catch (System.Exception ex)
            {
                // An exception stops writing partway through and goes to the handler rather than
                // to the caller.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            try
            {
                // Each branch reads only the fields added in that version. A version 1 stream runs
                // the first two branches and has no query string to read, because Save writes it
                // only from version 2 on.
                Int32 version = m_oPersistStreamHelper.ReadInt32(pstm);
                if (version >= 0)
                {
                    m_oElementConstrainerEnvironment = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ElementConstrainerEnvironment;
                    // The fill symbol is cast to IFillSymbol here, matching what Save accepts.
                    m_ipFillSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IFillSymbol;
                    m_ipPolygonElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPolygonElement;
                }

                if (version >= 1)
                {
                    m_oTerminalProcedureDatabaseData = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroProfileTerminalProcedureData;
                    int iSize = m_oPersistStreamHelper.ReadInt32(pstm);
                    for (Int32 ii = 0; ii < iSize; ii++)
                    {
                        // Items are appended to the current list rather than replacing it.
                        m_oProcedureLegFixDatabaseData.Add(m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroProfileProcedureLegFixData);
                    }
                    if (version == 1)
                    {
                        // A version 1 stream has no stored query, so one is rebuilt from the GFID
                        // with single quotes doubled. For example, GFID ab'c gives GFID = 'ab''c',
                        // and a null GFID gives GFID = ''.
                        m_sTerminalProcedureQuery = "GFID = '" + (m_oTerminalProcedureDatabaseData.GFID ?? string.Empty).Replace("'", "''") + "'";
                    }
                }

                if (version >= 2)
                {
                    m_sTerminalProcedureQuery = m_oPersistStreamHelper.ReadString(pstm);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion Overriden MetadataElement Methods

        public override void BuildElement()
        {
            base.BuildElement();

            try
            {
                //Build symbol layers
                (m_ipPolygonElement as IFillShapeElement).Symbol = m_ipFillSymbol;
                // The symbol is set on the polygon element before it is added, so the element is
                // added already carrying it.
                Add(m_ipPolygonElement as IElement);

                IEnvelope ipEnvelope = new EnvelopeClass();
                // Bounds are taken against CachedDisplay after Add, so Geometry becomes the
                // envelope of what this element now holds.
                QueryBounds(CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #region IAeroProfileBaseElement Implementation

        public override ElementConstrainerEnvironment Constrainer
        {
            get { return m_oElementConstrainerEnvironment; }
        }

        public override IGeometry ElementGeometry
        {
            get
            {
                return (m_ipPolygonElement as IElement).Geometry;
            }
            set
            {
                (m_ipPolygonElement as IElement).Geometry = value;
                // Reshaping the polygon recomputes the envelope, so Geometry keeps matching the
                // frame.
                IEnvelope ipEnvelope = new EnvelopeClass();
                QueryBounds(CachedDisplay, ipEnvelope);
                Geometry = ipEnvelope;
            }
        }

        public override IElement Element
        {
            get { return m_ipPolygonElement as IElement; }
        }

        public override string DisplayName
        {
            // The getter always returns the engine's frame name. A value that is set goes to the
            // base and is not read back here.
            get => AeronauticalEngine.ProfileFrameElementName;
            set => base.DisplayName = value;
        }
        #endregion

        #region IAeroProfileFrameElement Implementation

        public ElementConstrainerEnvironment ElementConstrainerEnvironment
        {
            get { return m_oElementConstrainerEnvironment; }
        }

        public IFillSymbol FillSymbol
        {
            get { return m_ipFillSymbol; }
            set { m_ipFillSymbol = value; }
        }

        public IPolygonElement PolygonElement
        {
            get { return m_ipPolygonElement; }
            set { m_ipPolygonElement = value; }
        }

        public List<AeroProfileProcedureLegFixData> ProcedureLegList
        {
            get => m_oProcedureLegFixDatabaseData;
            set => m_oProcedureLegFixDatabaseData = value;
        }

        public AeroProfileTerminalProcedureData TerminalProcedure
        {
            get => m_oTerminalProcedureDatabaseData;
            set => m_oTerminalProcedureDatabaseData = value;
        }

        /// <summary>
        /// Read-only; it is set only by the constructor or by Load.
        /// </summary>
        public string TerminalProcedureQuery
        {
            get => m_sTerminalProcedureQuery;
        }
        #endregion
    }
}
