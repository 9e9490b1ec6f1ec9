/*
 * Keeps an ordered group of airspace boundary features tied to one combined multi-feature, with a
 * FeatureCollection holding the members and this class adding ordering and persistence on top.
 * Members are ordered by a text key made of a type label taken from fc_subtype and the name, then
 * the trimmed bdry_sector and bdry_class values, using an in-place shell sort over the
 * collection's 1-based positions. After Add, and after FeatureChanged or the MultiFeature setter
 * when they report a change, the multi-feature's LastUpdate field is set to the current time and
 * the row is stored inside an edit session on its class. FeatureChanged also takes a member out
 * when the class adapter says it no longer qualifies, and passes it with its chart to that
 * adapter's Create. Most members catch exceptions, hand them to ExceptionHandler and return a
 * neutral value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo.MultiFeatures;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    /// <summary>
    /// Exposed to COM with a fixed GUID and ProgId and no generated class interface, so COM callers
    /// reach it only through IMultiFeatureAdapter and IFeatureChangesListener.
    /// </summary>
    [Guid("116682D0-0914-47B7-9FE4-E3BDF1D0ED49")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("MabaFeatureAdapter_NET.MabaFeatureAdapter")]
    [ComVisible(true)]
    public class MabaFeatureAdapter : IMultiFeatureAdapter, IFeatureChangesListener
    {
        #region private Variables
        /// <summary>
        /// Holds the members and the multi-feature; nearly every public member forwards to it, and
        /// SortFeatures reorders it in place through GetFeature and SetFeature.
        /// </summary>
        private IFeatureCollection m_pFeatureCollection = null;
        /// <summary>
        /// Trace logger for entry, exit and member listings, created and switched off in the
        /// constructor.
        /// </summary>
        private ITraceDebugger m_pDebugger = null;
        # endregion

        #region Constructor
        public MabaFeatureAdapter()
        {
            try
            {
                m_pFeatureCollection = new FeatureCollection();
                m_pDebugger = new TraceDebuggerClass();
               // The log file path comes from formatting the MabasLogPath resource with the shared
               // aeronautical debug log directory.
               m_pDebugger.SetDebugFile(string.Format(Properties.Resources.MabasLogPath, AeroLogPaths.GetDebugLogPath()));
                m_pDebugger.TurnOff();
                m_pDebugger.SetIndentSize(4);
            }
            catch (Exception ex)
            {
                // If a step fails, the exception is handled here and the fields not yet assigned
                // stay null.
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
        }
        #endregion

        #region IFeatureChangesListener Members

        public bool FeatureChanged(IFeature pFeature)
        {
            IFeature pNewMabaFeature = null;
            IFeature pOldMabaFeature= null;
            bool bRet = false;

            try
            {
                m_pDebugger.PrintDebug(Properties.Resources.MabaFeatChangedEnter);
                m_pDebugger.AddIndent();
                m_pDebugger.PrintDebug(string.Format(Properties.Resources.MabaFeatCollOID,
                    m_pFeatureCollection.MultiFeature.OID.ToString()));
                m_pDebugger.PrintDebug(string.Format(Properties.Resources.MabaFeatUpdated, pFeature.OID.ToString()));

                // Positions are 1-based, so only a feature already in this group passes; the -1
                // that GetFeaturePosition returns on failure also falls through.
                if (pFeature != null && GetFeaturePosition(pFeature) > 0)
                {
                    // The collection itself implements the listener interface; its result seeds
                    // bRet so a change it reports is kept even if sorting moves nothing.
                    IFeatureChangesListener pxFeatureChangesListener = (IFeatureChangesListener)m_pFeatureCollection;
                    bRet = pxFeatureChangesListener.FeatureChanged(pFeature);
                    // The class adapter decides whether the changed feature still qualifies for
                    // this multi-feature, with this adapter passed as context.
                    if (m_pFeatureCollection.MultiFeatureClassAdapter.CanFeatureBeInMultiFeature(pFeature, this))
                    {
                        // SortFeatures is on the left of the OR so the reorder runs even when the
                        // collection has already reported a change.
                        bRet = (SortFeatures() || bRet);
                        if (bRet)
                        {
                            // Timestamp and store only when data or order changed; the store is
                            // wrapped in an edit session opened on the multi-feature's class.
                            m_pFeatureCollection.MultiFeature.set_Value(m_pFeatureCollection.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                            pNewMabaFeature = m_pFeatureCollection.MultiFeature;
                            EditSessionHelper pEditSessionHelper = new EditSessionHelper(pNewMabaFeature.Class as IFeatureClass);
                            pEditSessionHelper.StartEditing(false);
                            m_pFeatureCollection.MultiFeature.Store();
                            pEditSessionHelper.StopEditing(true);
                        }
                    }
                    else
                    {
                        // The chart is looked up before the feature is removed, and is handed to
                        // Create below.
                        IPCatInstance pChart = modUtilities.GetChartForFeature(pFeature);
                        // Unlike the public Remove, no SortFeatures call follows this removal.
                        m_pFeatureCollection.Remove(m_pFeatureCollection.GetFeaturePosition(pFeature));
                        m_pFeatureCollection.MultiFeature.set_Value(m_pFeatureCollection.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                        pOldMabaFeature = m_pFeatureCollection.MultiFeature;
                        EditSessionHelper pEditSessionHelper = new EditSessionHelper(pOldMabaFeature.Class as IFeatureClass);
                        pEditSessionHelper.StartEditing(false);
                        m_pFeatureCollection.MultiFeature.Store();
                        pEditSessionHelper.StopEditing(true);
                        // Once this group is saved without the feature, the class adapter is asked
                        // to create a multi-feature for it with the chart found above.
                        m_pFeatureCollection.MultiFeatureClassAdapter.Create(pFeature, pChart);
                    }
                }
                // This balances the AddIndent above; on an exception both it and the leave message
                // are skipped.
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Properties.Resources.MabaFeatChangedLeave);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            // False when the feature is not a member; otherwise the collection's result, ORed with
            // the sort result only in the branch where the feature stays.
            return bRet;

        }
        #endregion

        #region IMultiFeatureAdapter Members

        public void Clear()
        {
            try
            {
                m_pFeatureCollection.Clear();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
        }

        /// <summary>
        /// Adds at position -1 as the collection interprets it, then re-sorts and stores the
        /// timestamped multi-feature; returns true only when the collection accepted the feature
        /// and storing finished without an exception.
        /// </summary>
        public bool Add(IFeature pFeature)
        {
            IFeature pNewMabaFeature = null;

            try
            {
                if (m_pFeatureCollection.Add(pFeature, -1))
                {
                    // The sort result is ignored here, because a new member always leads to a
                    // store.
                    SortFeatures();
                    m_pFeatureCollection.MultiFeature.set_Value(m_pFeatureCollection.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                    pNewMabaFeature = m_pFeatureCollection.MultiFeature;
                    EditSessionHelper pEditSessionHelper = new EditSessionHelper(pNewMabaFeature.Class as IFeatureClass);
                    pEditSessionHelper.StartEditing(false);
                    m_pFeatureCollection.MultiFeature.Store();
                    pEditSessionHelper.StopEditing(true);
                    return true;

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return false;
        }

        public int Count
        {
            get
            {
                return m_pFeatureCollection.Count;
            }
        }

        public IFeature MultiFeature
        {
            get
            {
                return m_pFeatureCollection.MultiFeature;
            }
            // Swaps the underlying multi-feature and reorders existing members; the && skips
            // sorting for an empty collection, and nothing is stored unless the sort moved a
            // member.
            set
            {
                IFeature pNewMabaFeature = null;
                try
                {
                    m_pFeatureCollection.MultiFeature = value;
                    if (m_pFeatureCollection.Count > 0 && SortFeatures())
                    {
                        m_pFeatureCollection.MultiFeature.set_Value(m_pFeatureCollection.MultiFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                        pNewMabaFeature = m_pFeatureCollection.MultiFeature;
                        EditSessionHelper pEditSessionHelper = new EditSessionHelper(pNewMabaFeature.Class as IFeatureClass);
                        pEditSessionHelper.StartEditing(false);
                        m_pFeatureCollection.MultiFeature.Store();
                        pEditSessionHelper.StopEditing(true);
                    }              
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
                }
            }
        }

        public IMultiFeatureClassAdapter MultiFeatureClassAdapter
        {
            get
            {
                return m_pFeatureCollection.MultiFeatureClassAdapter;
            }
            set
            {
                m_pFeatureCollection.MultiFeatureClassAdapter = value;
            }
        }

        public IMultiFields MultiFields
        {
            get { return m_pFeatureCollection.MultiFields; }
        }

        /// <summary>
        /// Positions are 1-based like the rest of the collection; returns null when the lookup
        /// throws.
        /// </summary>
        public object get_Value(int lFeaturePos, string sFieldName)
        {
            try
            {
                return m_pFeatureCollection.get_Value(lFeaturePos, sFieldName);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return null;
        }

        public void Delete()
        {
            try
            {
                m_pFeatureCollection.Delete();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
        }

        public IFeature GetFeature(int lFeaturePos)
        {
            try
            {
                return m_pFeatureCollection.GetFeature(lFeaturePos);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when the lookup throws, which FeatureChanged treats as not a member.
        /// </summary>
        public int GetFeaturePosition(IFeature pFeature)
        {
            try
            {
                return m_pFeatureCollection.GetFeaturePosition(pFeature);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return -1;
        }

        /// <summary>
        /// Re-sorts after removal but neither timestamps nor stores the multi-feature, unlike Add.
        /// </summary>
        public void Remove(int lFeaturePosition)
        {
            try
            {
                m_pFeatureCollection.Remove(lFeaturePosition);
                SortFeatures();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
        }

        public void Update()
        {
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Logs the MabaItemRemoved message with the given index, then each member's name value in
        /// current order, positions 1 through Count.
        /// </summary>
        private void PrintMaba(int index)
        {
            try
            {
                m_pDebugger.PrintDebug(string.Format(Properties.Resources.MabaItemRemoved, index));
                for (int i = 1; i <= m_pFeatureCollection.Count; i++)
                {
                    m_pDebugger.PrintDebug(m_pFeatureCollection.get_Value(i,"name").ToString());
                }
                m_pDebugger.PrintDebug(Environment.NewLine);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }        
        }

        /// <summary>
        /// Shell sort over the collection ordered by GetSortString using culture-sensitive
        /// string.Compare; returns true if at least one member was shifted.
        /// </summary>
        private bool SortFeatures()
        {
            bool bChanged = false;
            try
            {
                m_pDebugger.PrintDebug(Properties.Resources.MabaSortFeatEnter);
                m_pDebugger.AddIndent();
                
                // The gap starts at half the count and halves each pass: for 9 members it runs 4,
                // 2, 1, then 0 ends the loop; with one member it starts at 0 and nothing is
                // sorted.
                int h = m_pFeatureCollection.Count / 2;
                bChanged = false;
                while (h > 0)
                {
                    // Each pass is a gapped insertion sort: pFeatureI is held while members h
                    // positions back with larger keys are shifted forward.
                    for (int i = h; i <= m_pFeatureCollection.Count; i++)
                    {
                        IFeature pFeatureI = m_pFeatureCollection.GetFeature(i);
                        int k = i;
                        IFeature pFeatureK = m_pFeatureCollection.GetFeature(k - h);
                        // Stops once k reaches h or pFeatureI's key is not smaller; the strict
                        // comparison means equal keys are never moved past each other, and keys
                        // are rebuilt on every comparison.
                        while ((k > h) && (string.Compare(GetSortString(pFeatureI), GetSortString(pFeatureK)) < 0))
                        {
                           bChanged = true;
                            m_pFeatureCollection.SetFeature(k, pFeatureK);
                            k = k - h;
                            pFeatureK = m_pFeatureCollection.GetFeature(k - h);
                        }
                        // pFeatureI is written into the slot left by the shifts, or back into its
                        // own slot if nothing moved.
                        m_pFeatureCollection.SetFeature(k, pFeatureI);
                    }

                    // Both branches give 1 when h is 2; otherwise integer halving applies, so 3
                    // becomes 1 and 1 becomes 0.
                    if ((2 == h))
                    {
                        h = 1;
                    }
                    else
                    {
                        h = h / 2;
                    }
                }

                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Properties.Resources.MabaSortFeatLeave);

                return bChanged;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            return bChanged;
        }

        /// <summary>
        /// Key is type label, sector and trimmed class joined by single spaces: a FIR whose name
        /// contains SUB FIR, sector " 2 " and class "A" gives "SUB FIR 2 A"; an empty sector leaves
        /// two adjacent spaces.
        /// </summary>
        private string GetSortString(IFeature pFeature)
        {
            try
            {
                return GetTypeString(pFeature) + " " + GetSector((pFeature.get_Value(pFeature.Fields.FindField("bdry_sector"))).ToString()) + " " + pFeature.get_Value(pFeature.Fields.FindField("bdry_class")).ToString().Trim();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            // An empty key on failure sorts ahead of every non-empty key.
            return string.Empty;
        }

        /// <summary>
        /// True when each member's bdry_class equals the first member's by object.Equals; an empty
        /// collection or a handled exception also gives true.
        /// </summary>
        private bool DoAllHaveSameClass()
        {
            try
            {
                for (int i = 1; i <= m_pFeatureCollection.Count ; i++)
                {
                    if (!object.Equals(m_pFeatureCollection.get_Value(1, "bdry_class"), m_pFeatureCollection.get_Value(i, "bdry_class")))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return true;
        }

        /// <summary>
        /// Same check on the GetTypeString label; the first member is fetched before the loop, and
        /// an exception there is handled and still yields true.
        /// </summary>
        private bool DoAllHaveSameType()
        {
            try
            {
                string sTypeString = GetTypeString(m_pFeatureCollection.GetFeature(1));
                for (int i = 1; i <= m_pFeatureCollection.Count; i++)
                {
                    if (sTypeString != GetTypeString(m_pFeatureCollection.GetFeature(i)))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return true;
        }

        private string GetSector(string sSector)
        {
            try
            {
                sSector = sSector.Trim(); // Removes whitespace from the beginning and end of the string.
                // Whitespace-only input trims to empty; anything modUtilities.StringIsNull accepts
                // becomes an empty string.
                if (modUtilities.StringIsNull(sSector))
                {
                    return string.Empty;
                }
                return sSector;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps fc_subtype to a short label that leads the sort key; FIR, CTA, CTASector and TCA
        /// refine the label by searching the Name field.
        /// </summary>
        private string GetTypeString(IFeature pFeature)
        {
            try
            {
                // The field value is cast straight to the subtype enum; a value that cannot be
                // cast throws, is handled, and gives an empty label.
                switch ((aeroAirBoundaryAreasSubtype)(pFeature.get_Value(pFeature.Fields.FindField("fc_subtype"))))
                {
                    case aeroAirBoundaryAreasSubtype.AA:
                        return "ADA";
                    case aeroAirBoundaryAreasSubtype.ARTCC:
                        return "ACC";
                    case aeroAirBoundaryAreasSubtype.FIR:
                        // IndexOf(...) + 1 > 0 holds exactly when the text occurs anywhere in the
                        // name, matched case-sensitively.
                        if ((pFeature.get_Value(pFeature.Fields.FindField("Name"))).ToString().IndexOf("SUB FIR") + 1 > 0)
                        {
                            return "SUB FIR";
                        }
                        return "FIR";
                    case aeroAirBoundaryAreasSubtype.UIR:
                        return "UIR";
                    case aeroAirBoundaryAreasSubtype.CTA:
                        // MCTA is tested before UTA, so a name containing both gives MCTA.
                        if ((pFeature.get_Value(pFeature.Fields.FindField("Name"))).ToString().IndexOf("MCTA") + 1 > 0)
                        {
                            return "MCTA";
                        }
                        if ((pFeature.get_Value(pFeature.Fields.FindField("Name"))).ToString().IndexOf("UTA") + 1 > 0)
                        {
                            return "UTA";
                        }
                        return "CTA";
                    case aeroAirBoundaryAreasSubtype.CTASector:
                        if ((pFeature.get_Value(pFeature.Fields.FindField("Name"))).ToString().IndexOf("UTA") + 1 > 0)
                        {
                            return "UTA";
                        }
                        return "CTA"; 
                    case aeroAirBoundaryAreasSubtype.TCA:
                        if ((pFeature.get_Value(pFeature.Fields.FindField("Name"))).ToString().IndexOf("MTCA") + 1 > 0)
                        {
                            return "MTCA";
                        }
                        return "TCA";
                    case aeroAirBoundaryAreasSubtype.TCASector:
                        return "TCA";
                    case aeroAirBoundaryAreasSubtype.RADAR:
                        return "RADAR";
                    case aeroAirBoundaryAreasSubtype.UTA:
                        return "UTA";
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(MabaFeatureAdapter).Namespace, ex);
            }
            // Subtypes without a case fall out of the switch and get an empty label, so they sort
            // first.
            return string.Empty;
        }
        #endregion
  
    }
}
