using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// This class represents the IAnnotationLayerMapping interface, and maps a 
    /// source feature layer that wants to be annotated with an annotation feature layer.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("585C5463-BB2E-4DCF-8AB2-13094E46796F")]
    [ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotationLayerMapping")]
    [ComVisible(true)]
    sealed class AnnotationLayerMapping : IAnnotationLayerMapping, IClone
    {
        #region Member Variables
        private bool m_blnFeatureLinked;                                // bool to determine if featurelayer/annotationsublayer needs to be uplifted
        private bool m_blnMultipleLayersLoaded;                         // bool to determine if multiple views of a source feature exists
        private int m_iInvalidFeatureCount;                             // number of invalid features
        private string m_strOriginalDefinitionQuery;                    // define query that originally existed on the source feature layer for annotation
        private string m_strCombinedDefinitionQuery;                    // define query that needs to be set for annotation
        private IGeoFeatureLayer m_ipSourceFeatureLayer;                // source feature layer that is going to be annotated
        private IAnnotationSublayer m_ipAnnotationSubLayer;             // annotation sub layer that was created for annotation
        private bool m_blnDisplayAnnotationChanged = false;             // bool to determine if the layer display annotation property was changed
        private bool m_blnLayerVisibilityChanged = false;               // bool to determine if the layer visibility was changed
        private bool m_blnLayerLoaded =  false;                         // bool to determine if layer was loaded from an existing MXD

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the AnnotationLayerMapping object
        /// </summary>
        /// <param name="ipSourceFeatureLayer">the source feature layer</param>
        /// <param name="ipAnnotationSubLayer">the annotation feature layer</param>
        /// <param name="blnFeatureLinked">bool to determine if featurelayer/annotationsublayer needs to be uplifted</param>
        /// <param name="blnMultipleLayersLoaded">bool to determine if multiple views of a source feature exists</param>
        /// <param name="strOriginalDefinitionQuery">define query that originally existed on the source feature layer for annotation</param>
        /// <param name="strCombinedDefinitionQuery">define query that needs to be set for annotation</param>
        public AnnotationLayerMapping(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSubLayer, bool blnFeatureLinked, bool blnMultipleLayersLoaded, 
                                      string strOriginalDefinitionQuery, string strCombinedDefinitionQuery, bool blnLayerLoaded, string sMapIDFieldName, int iFeatureToCreateCount = 0)
        {
            SourceFeatureLayer = ipSourceFeatureLayer;
            AnnoSubLayer = ipAnnotationSubLayer;
            FeatureLinked = blnFeatureLinked;
            InvalidAnnoFeatureCount = 0;
            MultipleLayersLoaded = blnMultipleLayersLoaded;
            OriginalDefinitionQuery = strOriginalDefinitionQuery;
            CombinedDefinitionQuery = strCombinedDefinitionQuery;
            LayerLoaded = blnLayerLoaded;
            FeatureToCreateCount = iFeatureToCreateCount;
            MapIDFieldName = sMapIDFieldName;

            // NullOIDs and NullOIDCount are filled only when the parent annotation layer is a
            // feature layer and a map ID field name is given; otherwise NullOIDCount stays at -1.
            if (ipAnnotationSubLayer != null && ipAnnotationSubLayer.Parent is IFeatureLayer && !string.IsNullOrEmpty(sMapIDFieldName))
            {
                int indexOfSrcMapIdOidFld = (ipAnnotationSubLayer.Parent as IFeatureLayer).FeatureClass.FindField(sMapIDFieldName);

                // A field name absent from the annotation class sets the count to 0, which tells
                // that case apart from the -1 default.
                if (indexOfSrcMapIdOidFld >= 0)
                {
                    IQueryFilter queryFilter = new QueryFilterClass();
                    // The field name is put into the where clause as given, so it must be a valid
                    // field name for the workspace's SQL.
                    queryFilter.WhereClause = string.Format("{0} IS NULL", sMapIDFieldName);
                    ISelectionSet nullSelection = (ipAnnotationSubLayer.Parent as IFeatureLayer).FeatureClass.Select(queryFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, null);

                    if (nullSelection != null)
                    {
                        // IDs are stored as a comma-joined string; for example, OIDs 4, 9 and 12
                        // give "4,9,12".
                        NullOIDs = GetOIDListAsString(nullSelection.IDs);
                        NullOIDCount = nullSelection.Count;
                    }
                }
                else
                {
                    NullOIDCount = 0;
                }
            }
        }        

        #endregion

        #region IAnnotationLayerMapping Members
        /// <summary>
        /// Gets or sets the annotation feature layer associated with this instance of the annotation layer mapping object
        /// </summary>
        public IAnnotationSublayer AnnoSubLayer
        {
            get
            {
                return m_ipAnnotationSubLayer;
            }
            set
            {
                m_ipAnnotationSubLayer = value;
            }
        }

        /// <summary>
        /// Gets or sets the source feature layer associated with this instance of the annotation layer mapping object
        /// </summary>
        public IGeoFeatureLayer SourceFeatureLayer
        {
            get
            {
                return m_ipSourceFeatureLayer;
            }
            set
            {
                m_ipSourceFeatureLayer = value;
            }
        }

        /// <summary>
        /// Property to set or get a flag to show if the source feature layer and the annotation sub layers are linked
        /// </summary>
        public bool FeatureLinked
        {
            get
            {
                return m_blnFeatureLinked;
            }
            set
            {
                m_blnFeatureLinked = value;
            }
        }

        /// <summary>
        /// property to get or set the number of invalide annotation features
        /// </summary>
        public int InvalidAnnoFeatureCount
        {
            get
            {
                return m_iInvalidFeatureCount;
            }
            set
            {
                m_iInvalidFeatureCount = value;
            }
        }

        /// <summary>
        /// Gets or sets whether multiple layers of the feature class is loaded into the MXD for annotation
        /// </summary>
        public bool MultipleLayersLoaded
        {
            get
            {
                return m_blnMultipleLayersLoaded;
            }
            set
            {
                m_blnMultipleLayersLoaded = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the layer was loaded from an existing MXD
        /// </summary>
        public bool LayerLoaded
        {
            get
            {
                return m_blnLayerLoaded;
            }
            set
            {
                m_blnLayerLoaded = value;
            }
        }

        /// <summary>
        /// Gets whether the display annotation was changed for the source feature layer
        /// </summary>
        public bool DisplayAnnotationChanged
        {
            get
            {
                return m_blnDisplayAnnotationChanged;
            }
            set
            {
               m_blnDisplayAnnotationChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the layer visibility is changed
        /// </summary>
        public bool LayerVisibilityChanged
        {
            get
            {
                return m_blnLayerVisibilityChanged;
            }
            set
            {
                m_blnLayerVisibilityChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets the define query on the source feature layer before annotation triggered
        /// </summary>
        public string OriginalDefinitionQuery
        {
            get
            {
                return m_strOriginalDefinitionQuery;
            }
            set
            {
                m_strOriginalDefinitionQuery = value;
            }
        }

        /// <summary>
        /// Gets or Sets the define query set for annotation
        /// </summary>
        public string CombinedDefinitionQuery
        {
            get
            {
                return m_strCombinedDefinitionQuery;
            }
            set
            {
                m_strCombinedDefinitionQuery = value;
            }
        }

        /// <summary>
        /// Defaults to 0 when the constructor's optional argument is left out.
        /// </summary>
        public int FeatureToCreateCount
        {
            get;
            set;
        }
        #endregion

        #region IClone Members

        /// <summary>
        /// Clone an existing instance of an annotation layer mapping
        /// </summary>
        public void Assign(IClone ipSrc)
        {
            // A source that is not an IAnnotationLayerMapping throws InvalidCastException before
            // the try block, so that case is not caught.
            IAnnotationLayerMapping ipLayerMappingClone = (IAnnotationLayerMapping)ipSrc;
            try
            {
                // Assign copies the OID strings but leaves InvalidAnnoFeatureCount, LayerLoaded
                // and the two changed flags untouched.
                AnnoSubLayer = ipLayerMappingClone.AnnoSubLayer;
                SourceFeatureLayer = ipLayerMappingClone.SourceFeatureLayer;
                FeatureLinked = ipLayerMappingClone.FeatureLinked;
                MultipleLayersLoaded = ipLayerMappingClone.MultipleLayersLoaded;
                OriginalDefinitionQuery = ipLayerMappingClone.OriginalDefinitionQuery;
                CombinedDefinitionQuery = ipLayerMappingClone.CombinedDefinitionQuery;
                FeatureToCreateCount = ipLayerMappingClone.FeatureToCreateCount;
                MapIDFieldName = ipLayerMappingClone.MapIDFieldName;
                OIDs = ipLayerMappingClone.OIDs;
                NullOIDs = ipLayerMappingClone.NullOIDs;
                NullOIDCount = ipLayerMappingClone.NullOIDCount;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// make a copy
        /// </summary>
        public IClone Clone()
        {
            // The constructor is re-run, so NullOIDs and NullOIDCount are queried again from the
            // current annotation class; OIDs are copied, while InvalidAnnoFeatureCount and the
            // changed flags are not carried over.
            AnnotationLayerMapping ipClone = new AnnotationLayerMapping(this.SourceFeatureLayer, this.AnnoSubLayer, this.FeatureLinked, this.MultipleLayersLoaded, this.OriginalDefinitionQuery, this.CombinedDefinitionQuery, this.LayerLoaded, this.MapIDFieldName, this.FeatureToCreateCount);
            ipClone.OIDs = this.OIDs;
            return ipClone;
        }

        /// <summary>
        /// compare this object with another Clone object
        /// </summary>
        public bool IsEqual(IClone ipOther)
        {
            if (ipOther is IAnnotationLayerMapping)
            {
                IAnnotationLayerMapping ipOtherAnnoLayerMapping = (IAnnotationLayerMapping)ipOther;

                // Layers are compared by reference, and strings by value. LayerLoaded,
                // InvalidAnnoFeatureCount and the changed flags are not compared.
                return ((ipOtherAnnoLayerMapping.SourceFeatureLayer == this.SourceFeatureLayer) &&
                        (ipOtherAnnoLayerMapping.AnnoSubLayer == this.AnnoSubLayer) &&
                        (ipOtherAnnoLayerMapping.FeatureLinked == this.FeatureLinked) &&
                        (ipOtherAnnoLayerMapping.MultipleLayersLoaded == this.MultipleLayersLoaded) &&
                        (ipOtherAnnoLayerMapping.OriginalDefinitionQuery == this.OriginalDefinitionQuery) &&
                        (ipOtherAnnoLayerMapping.CombinedDefinitionQuery == this.CombinedDefinitionQuery) &&
                        (ipOtherAnnoLayerMapping.FeatureToCreateCount == this.FeatureToCreateCount) &&
                        (ipOtherAnnoLayerMapping.MapIDFieldName == this.MapIDFieldName) &&
                        (ipOtherAnnoLayerMapping.OIDs == this.OIDs) &&
                        (ipOtherAnnoLayerMapping.NullOIDs == this.NullOIDs) &&
                        (ipOtherAnnoLayerMapping.NullOIDCount == this.NullOIDCount));

            }
            return false;
        }
        /// <summary>
        /// compare if this object is identical to another Clone object
        /// </summary>
        public bool IsIdentical(IClone ipOther)
        {
            // Identical means the same instance.
            return ipOther == (IClone)this;
        }

        #endregion

        #region Private Members
        /// <summary>
        /// The IDs are flattened to a comma-separated string; an enumeration error leaves OIDs as
        /// an empty string.
        /// </summary>
        public void SetOIDs(IEnumIDs ipEnumIDs)
        {
            m_sOIDs = GetOIDListAsString(ipEnumIDs);
        }

        private string GetOIDListAsString(IEnumIDs ipEnumIDs)
        {
            List<int> ipOIDList = new List<int>();
            string sOIDString = "";
            try
            {
                // Reset is called first so the whole set is read even if the enumerator was used
                // before.
                ipEnumIDs.Reset();
                int iOid = ipEnumIDs.Next();
                while (iOid >= 0)
                {
                    ipOIDList.Add(iOid);
                    iOid = ipEnumIDs.Next();
                }

                sOIDString = String.Join(",", ipOIDList.Select(o => o.ToString()).ToArray());
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, exc);
            }

            return sOIDString;
        }        

        private string m_sOIDs = "";

        public string OIDs
        {
            get
            {
                return m_sOIDs;
            }
            set
            {
                m_sOIDs = value;
            }
        }

        private string m_sMapIDFieldName = "";
        public string MapIDFieldName
        {
            get
            {
                return m_sMapIDFieldName;
            }
            set
            {
                m_sMapIDFieldName = value;
            }
        }

        private string m_sNullOIDs = "";
        public string NullOIDs
        {
            get
            {
                return m_sNullOIDs;
            }
            set
            {
                m_sNullOIDs = value;
            }
        }

        /// <summary>
        /// -1 means the null-ID count was never worked out, as distinct from 0 matches.
        /// </summary>
        private int m_iNullOIDCount = -1;
        public int NullOIDCount
        {
            get
            {
                return m_iNullOIDCount;
            }
            set
            {
                m_iNullOIDCount = value;
            }
        }

        #endregion
    }
}
