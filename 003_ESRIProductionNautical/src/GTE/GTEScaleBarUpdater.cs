/*
 * Stores the scale-bar and style settings for a custom graphic table and persists them in a
 * stream. The table calls Initialize with its reference and Uninitialize to release it together
 * with both settings objects. The data, table and builder update hooks do nothing, so the updater
 * only carries settings for the property page and its worker. Clone deep-copies the settings but
 * shares the table reference, whereas Assign shares the source's objects. Save writes a version
 * number and then the fields in a fixed order, and Load reads them back in that order into the
 * existing settings objects.
 */
#region

using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;

#endregion

namespace ESRI.Production.Nautical.GTE
{
    [ComVisible(true)]
    [Guid("B8A77737-C8D8-46F7-9B37-1641CBE6D1D4")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class GTEScaleBarUpdater : IGTEScaleBarUpdater, IGteTableUpdater, IGteTableUpdaterGenerate, IClone, IPersistStream, IPersist
    {
        /// <summary>
        /// Written first in the stream. Load reads the background color only from version 2 on,
        /// which version 1 did not write.
        /// </summary>
        private const short c_gteSCaleBarVersion = 2;

        #region IGTEScaleBarUpdater Members

        /// <summary>
        /// Set only by Initialize and Uninitialize, including through Assign and Clone. IsEqual
        /// compares it by reference.
        /// </summary>
        [ComVisible(false)]
        public IGraphicTableRef GraphicTableRef { get; private set; }
        [ComVisible(false)]
        public GTEScaleBarSettings GteScaleBarSettings { get; private set; }
        [ComVisible(false)]
        public GTEScaleBarStyleSettings GteScaleBarStyleSettings { get; private set; }

        #endregion

        /// <summary>
        /// Creates default settings objects. Load needs them because it writes into them rather
        /// than creating new ones.
        /// </summary>
        public GTEScaleBarUpdater()
        {
            // Default...
            GteScaleBarSettings = new GTEScaleBarSettings();
            GteScaleBarStyleSettings = new GTEScaleBarStyleSettings();
        }

        /// <summary>
        /// Keeps the given objects without copying them. The property page passes clones, so its
        /// later edits do not reach this updater.
        /// </summary>
        internal GTEScaleBarUpdater(GTEScaleBarSettings oGteScaleBarSettings, GTEScaleBarStyleSettings oGteScaleBarStyleSettings)
        {
            GteScaleBarSettings = oGteScaleBarSettings;
            GteScaleBarStyleSettings = oGteScaleBarStyleSettings;
        }

        #region IGteTableUpdater Members

        public void Initialize(IGraphicTableRef ipTableRef)
        {
            // Set the table ref.
            GraphicTableRef = ipTableRef;
        }

        /// <summary>
        /// Drops the table reference and both settings objects. Clone still works afterwards,
        /// because it substitutes default settings for null ones.
        /// </summary>
        public void Uninitialize()
        {
            // No longer needed.
            GraphicTableRef = null;
            GteScaleBarSettings = null;
            GteScaleBarStyleSettings = null;
        }

        /// <summary>
        /// Adds nothing to the data content definition, so the table draws on no data sources.
        /// </summary>
        public void UpdateDataDefinition(IGteDataContentDefinition ipDcd)
        {
            // No other sources needed.
        }

        /// <summary>
        /// The table content comes from GTEScaleBarWoker.BuildGraphicTable when the property page
        /// applies changes, not from this hook.
        /// </summary>
        public void UpdateGeneratedTable(IGteGenericTable ipTable)
        {
        }

        public void UpdateTableBuilder(IGteTableBuilder ipBuilder)
        {
        }

        #endregion

        #region IClone Members

        /// <summary>
        /// Throws ArgumentNullException for null and COMException when the source is not a
        /// scale-bar updater. Otherwise it takes the source's table reference and the very same
        /// settings objects, so later edits to either updater's settings are seen by both.
        /// </summary>
        public void Assign(IClone oSrc)
        {
            if (oSrc == null)
            {
                throw new ArgumentNullException(Resources.ArgumentNullExceptionMessage);
            }
            // Check the other updater type for compatability
            IGTEScaleBarUpdater ipUpdaterOther = oSrc as IGTEScaleBarUpdater;
            if (ipUpdaterOther == null)
            {
                throw new COMException(Resources.COMExceptionMessage);
            }

            Initialize(ipUpdaterOther.GraphicTableRef);
            GteScaleBarSettings = ipUpdaterOther.GteScaleBarSettings;
            GteScaleBarStyleSettings = ipUpdaterOther.GteScaleBarStyleSettings;
        }

        /// <summary>
        /// Deep-copies the settings, replacing null ones with defaults, but shares the table
        /// reference. For example, cloning after Uninitialize yields an updater with default
        /// settings and no table reference.
        /// </summary>
        public IClone Clone()
        {
            // Clone settings
            GTEScaleBarSettings oGteScaleBarSettings = GteScaleBarSettings != null ? GteScaleBarSettings.Clone() as GTEScaleBarSettings : new GTEScaleBarSettings();
            GTEScaleBarStyleSettings oGteScaleBarStyleSettings = GteScaleBarStyleSettings != null ? GteScaleBarStyleSettings.Clone() as GTEScaleBarStyleSettings : new GTEScaleBarStyleSettings();

            // New updater with the cloned settings...
            GTEScaleBarUpdater oClone = new GTEScaleBarUpdater(oGteScaleBarSettings, oGteScaleBarStyleSettings);
            oClone.Initialize(GraphicTableRef);

            return oClone;
        }

        /// <summary>
        /// True only when the other object is a scale-bar updater with the same table reference
        /// object. Its settings must also match through object.Equals, which is reference equality
        /// unless the settings types override Equals; two null settings count as equal.
        /// </summary>
        public bool IsEqual(IClone oOther)
        {
            IGTEScaleBarUpdater ipOtherUpdater = oOther as IGTEScaleBarUpdater;
            if (ipOtherUpdater != null)
            {
                if (ReferenceEquals(GraphicTableRef, ipOtherUpdater.GraphicTableRef)
                    && Equals(GteScaleBarSettings, ipOtherUpdater.GteScaleBarSettings)
                    && Equals(GteScaleBarStyleSettings, ipOtherUpdater.GteScaleBarStyleSettings))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsIdentical(IClone oOther)
        {
            return ReferenceEquals(this, oOther);
        }

        #endregion

        #region IPersistStream Members

        public void GetClassID(out Guid tClassID)
        {
            // Reports the GUID from the class's Guid attribute, which COM stream persistence uses
            // to recreate this class before calling Load.
            tClassID = GetType().GUID;
        }

        public void GetSizeMax(out _ULARGE_INTEGER tPcbSize)
        {
            // Reports a zero size rather than an estimate of the saved data.
            tPcbSize = new _ULARGE_INTEGER();
        }

        public void IsDirty()
        {
        }

        /// <summary>
        /// Reads the fields in exactly the order Save writes them. A field added to Save must be
        /// read here at the same position, behind a version check like the one for the background
        /// color, so older streams still load.
        /// </summary>
        public void Load(IStream ipPstm)
        {
            IPersistStreamHelper ipPersistStreamHelper = new PersistStreamHelperClass();

            // Read the version.
            short shtVersion = ipPersistStreamHelper.ReadInt16(ipPstm);

            // GteScaleBarSettings
            GteScaleBarSettings.m_strTypeName = ipPersistStreamHelper.ReadString(ipPstm);
            GteScaleBarSettings.m_intScale = ipPersistStreamHelper.ReadInt32(ipPstm);
            // Units are stored as their integer value; casting back to esriUnits does not check
            // that the value is a defined member.
            GteScaleBarSettings.Units = (esriUnits)ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarSettings.UnitCaption = ipPersistStreamHelper.ReadString(ipPstm);
            GteScaleBarSettings.MinDivisionCount = ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarSettings.MinSubDivisionCount = ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarSettings.MinDivisionWidth = ipPersistStreamHelper.ReadDouble(ipPstm);
            GteScaleBarSettings.MaxDivisionCount = ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarSettings.MaxSubDivisionCount = ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarSettings.MaxDivisionWidth = ipPersistStreamHelper.ReadDouble(ipPstm);

            // GteScaleBarStyleSettings
            GteScaleBarStyleSettings.GteScaleBarAlignment = (GTEScaleBarAlignment)ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarStyleSettings.FontName = ipPersistStreamHelper.ReadString(ipPstm);
            GteScaleBarStyleSettings.FontSize = ipPersistStreamHelper.ReadInt32(ipPstm);
            GteScaleBarStyleSettings.FontColor = ipPersistStreamHelper.ReadInt32(ipPstm);
            if (shtVersion > 1)
            {
                GteScaleBarStyleSettings.BackgroundColor = ipPersistStreamHelper.ReadInt32(ipPstm);
            }
        }

        /// <summary>
        /// Always writes the current version and the background color, so streams it saves are read
        /// through Load's version-2 path. intFClearDirty is not used.
        /// </summary>
        public void Save(IStream ipPstm, int intFClearDirty)
        {
            // Save the settings now...
            PersistStreamHelperClass oPersistStreamHelper = new PersistStreamHelperClass();

            // Save the version
            oPersistStreamHelper.SaveInt16(ipPstm, c_gteSCaleBarVersion);

            // GteScaleBarSettings
            oPersistStreamHelper.SaveString(ipPstm, GteScaleBarSettings.m_strTypeName);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarSettings.m_intScale);
            oPersistStreamHelper.SaveInt32(ipPstm, (int)GteScaleBarSettings.Units);
            oPersistStreamHelper.SaveString(ipPstm, GteScaleBarSettings.UnitCaption);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarSettings.MinDivisionCount);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarSettings.MinSubDivisionCount);
            oPersistStreamHelper.SaveDouble(ipPstm, GteScaleBarSettings.MinDivisionWidth);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarSettings.MaxDivisionCount);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarSettings.MaxSubDivisionCount);
            oPersistStreamHelper.SaveDouble(ipPstm, GteScaleBarSettings.MaxDivisionWidth);

            // GteScaleBarStyleSettings
            oPersistStreamHelper.SaveInt32(ipPstm, (int)GteScaleBarStyleSettings.GteScaleBarAlignment);
            oPersistStreamHelper.SaveString(ipPstm, GteScaleBarStyleSettings.FontName);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarStyleSettings.FontSize);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarStyleSettings.FontColor);
            oPersistStreamHelper.SaveInt32(ipPstm, GteScaleBarStyleSettings.BackgroundColor);
        }

        #endregion
    }
}
