/*
 * Acts as a persistable graphic table updater that hands table building to a builder chosen by the
 * kind of aero preference it holds. Initialize and Uninitialize bracket its use by storing and
 * then clearing the graphic table reference, and Uninitialize also drops the preference. Save and
 * Load stream the preference, if any, and the map ID behind a version number, so streams written
 * with older versions still load.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements
{

    [ComVisible(true)]
    [Guid("4CC54670-E0CA-4CF2-B738-B4A20B1336BC")]
    public class AeroTerminalElementUpdater : StorableObject, IGteTableUpdater, IGteTableUpdaterGenerate, ITerminalElementsUpdater, IClone
    {
        #region IGteTableUpdater Implementation
        /// <see cref="ESRI.Production.Engine.IGteTableUpdater.GraphicTableRef"/>
        public IGraphicTableRef GraphicTableRef { get; private set; }
        #endregion

        /// <summary>
        ///     Current stream version
        /// </summary>
        int m_iVersion = 2;

        /// <see cref="ITerminalElementsUpdater.AeroPreference"/>
        public IAeroPreference AeroPreference { get; set; }

        /// <see cref="ITerminalElementsUpdater.MapID"/>
        public string MapID { get; private set; }

        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public AeroTerminalElementUpdater()
        {
            m_guidCLSID = GetType().GUID;
            // The preference stays null until Load or the property setter supplies one; with no
            // preference, UpdateTableBuilder does nothing.
            AeroPreference = null;
        }

        /// <summary>
        ///     Custom constructor
        ///     </summary>
        ///     <param name="oAeroPreference">Aero Preference to be used the business logic to update content of charts</param>
        /// <param name="sMapid">MAP ID the AeroPreference is constructed to be used for..</param>
        internal AeroTerminalElementUpdater(IAeroPreference oAeroPreference, string sMapid)
        {
            m_guidCLSID = GetType().GUID;
            AeroPreference = oAeroPreference;
            // MapID has a private setter, so it can only be set here or restored by Load.
            MapID = sMapid;
        }

        #endregion

        #region IGTeTableUpdater Implementation

        /// <see cref="IGteTableUpdater.Initialize"/>
        public void Initialize(ESRI.Production.Engine.IGraphicTableRef ipTableRef)
        {
            GraphicTableRef = ipTableRef;
        }

        /// <see cref="IGteTableUpdater.Uninitialize"/>
        public void Uninitialize()
        {
            GraphicTableRef = null;
            // Clearing the preference as well means a later UpdateTableBuilder leaves the builder
            // untouched until a new preference is assigned.
            AeroPreference = null;
        }

        #endregion

        #region IGTeTableUpdaterGenerate Implementation

        /// <see cref="IGteTableUpdaterGenerate.UpdateDataDefinition"/>
        public void UpdateDataDefinition(ESRI.Production.Engine.IGteDataContentDefinition ipDcd)
        {

        }

        /// <see cref="IGteTableUpdaterGenerate.UpdateGeneratedTable"/>
        public void UpdateGeneratedTable(ESRI.Production.Engine.IGteGenericTable ipTable)
        {
        }

        /// <see cref="IGteTableUpdaterGenerate.UpdateTableBuilder"/>
        public void UpdateTableBuilder(ESRI.Production.Engine.IGteTableBuilder ipBuilder)
        {
            if (AeroPreference != null)
            {
                ITerminalElementsCreator oTerminalElements = null;
                // The checks run in this order and the first interface matched wins, so a
                // preference implementing several of them is treated as a comm-row preference
                // before any other kind.
                if (AeroPreference is IAeroCommRowSettings) // Comm Row 
                {
                    oTerminalElements = new AeroCommRowBuilder(AeroPreference);
                }
                else if (AeroPreference is IAeroPilotBriefingBarSettings) // Pilot Briefing Bar
                {
                    oTerminalElements = new AeroPilotBriefingBarBuilder(AeroPreference);
                }
                else if (AeroPreference is IAeroAncillaryInformationSettings) // Ancillary Information
                {
                    oTerminalElements = new AeroAncillaryInformationBuilder(AeroPreference);
                }
                else if (AeroPreference is Interfaces.IMinimaTableSettings) // Minima Table
                {
                    oTerminalElements = new MinimaTableBuilder(AeroPreference);
                }
                // A preference matching none of the four interfaces leaves the builder unchanged.
                if (oTerminalElements != null)
                {
                    oTerminalElements.UpdateTableBuilder(ipBuilder);
                }
            }
        }
        #endregion

        /// <see cref="ESRI.ArcGIS.esriSystem.IPersist.Load"/>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            int m_iStrVersion = m_oPersistStreamHelper.ReadInt32(pstm);
            // Version 0 streams hold no preference data and version 1 streams hold no map ID; for
            // those, MapID stays as the constructor left it.
            if (m_iStrVersion > 0)
            {
                bool bHasPreference = m_oPersistStreamHelper.ReadBoolean(pstm);
                if (bHasPreference)
                {
                    // The as-cast yields null if the stored object does not implement
                    // IAeroPreference.
                    AeroPreference = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IAeroPreference;
                }
            }
            if (m_iStrVersion > 1)
            {
                MapID = m_oPersistStreamHelper.ReadString(pstm);
            }
        }

        /// <see cref="ESRI.ArcGIS.esriSystem.IPersist.Save(ESRI.ArcGIS.esriSystem.IStream,System.Int32)"/>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);
            m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
            // The flag tells Load whether an object follows, since nothing is written for a null
            // preference.
            m_oPersistStreamHelper.SaveBoolean(pstm, AeroPreference != null);
            if (AeroPreference != null)
            {
                m_oPersistStreamHelper.SaveObjectSafely(pstm, AeroPreference as IPersist);
            }
            // A null MapID is stored as an empty string, so after a round trip it comes back as
            // empty rather than null.
            m_oPersistStreamHelper.SaveString(pstm, MapID ?? string.Empty);
        }

    }
}
