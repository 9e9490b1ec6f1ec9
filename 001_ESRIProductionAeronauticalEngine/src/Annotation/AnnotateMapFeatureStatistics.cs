/*
 * Holds the outcome of annotating one source feature layer into one annotation sublayer: counts of
 * placed, unplaced and invalid annotation, the number of features annotation was to be created
 * for, selection sets of annotation features, and accumulated failure text. The constructors fill
 * these values once. The second and third constructors also snapshot the object IDs of their
 * selection sets into lists. The selection-set getters refill a set from its snapshot when the set
 * has become empty, so callers see the IDs recorded at construction even if the set was cleared
 * since. Placed and unplaced sets are null for instances built with the constructor that takes
 * only the full set and explicit counts.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// This class represent IAnnotateMapFeatureStatistics
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("098B2423-9CA4-4AA1-B49A-D0896EF4C70F")]
    [ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotateMapFeatureStatistics")]
    [ComVisible(true)]
    sealed class AnnotateMapFeatureStatistics : IAnnotateMapFeatureStatistics
    {
        #region Member Variables

        private IGeoFeatureLayer m_ipSourceFeatureLayer;        // the FeatureLayer that owns this LabelClass
        private IAnnotationSublayer m_ipAnnotationSublayer;     // the annotation SublLayer that is annotating the source feature layer
        private ILinkedAnnotationInfoCollection m_ipLinkedAnnotationInfoCollection;
        /// <summary>
        /// Built as the union of placed and unplaced in the second constructor, and passed in
        /// directly by the other two.
        /// </summary>
        private ISelectionSet m_ipAllAnnotation;
        private ISelectionSet m_ipPlacedAnnotation;
        private ISelectionSet m_ipUnplacedAnnotation;
        /// <summary>
        /// Filled by GetOIDListFromSelectionSet in the second and third constructors; the first
        /// constructor leaves all three unassigned.
        /// </summary>
        private IList<int> m_ipAllAnnotationList;             // list of oid's for which stats need to show in the form
        private IList<int> m_ipPlacedAnnotationList;          // list of placed oid's for which stats need to show in the form
        private IList<int> m_ipUnplacedAnnotationList;        // list of unplaced oid's for which stats need to show in the form
        /// <summary>
        /// Stays 0 when built with the first constructor, which takes no invalid count.
        /// </summary>
        private int m_iInvalidAnnotationCount;                // count of invalid annotations
        private int m_iPlacedAnnotationCount = 0;             // count of placed annotations
        private int m_iUnPlacedAnnotationCount = 0;           // count of unplaced annotations
        private int m_iFeatureToCreateAnnotationCount = 0;    // count of features to create annotation
        private string m_strFailure = "";                     // store failure reason

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor definition
        /// </summary>
        /// <param name="ipSourceFeatureLayer">IGeoFeatureLayer</param>
        /// <param name="ipAnnotationSublayer">IAnnotationSublayer</param>
        /// <param name="ipPlacedAnnotation">ISelectionSet</param>
        /// <param name="ipUnplacedAnnotation">ISelectionSet</param>
        /// <param name="ipAllAnnotation">ISelectionSet</param>
        public AnnotateMapFeatureStatistics(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSublayer, ISelectionSet ipPlacedAnnotation, ISelectionSet ipUnplacedAnnotation, ISelectionSet ipAllAnnotation, ILinkedAnnotationInfoCollection ipLinkedAnnotationInfoCollection)
        {
            // If ExceptionHandler.HandleException returns instead of throwing, the object keeps
            // only the fields set before the failure; for example, a null unplaced set fails on
            // reading its Count after the four references are stored but before any count is set.
            try
            {
                m_ipSourceFeatureLayer = ipSourceFeatureLayer;
                m_ipAnnotationSublayer = ipAnnotationSublayer;
                m_ipPlacedAnnotation = ipPlacedAnnotation;
                m_ipUnplacedAnnotation = ipUnplacedAnnotation;
                m_ipAllAnnotation = ipAllAnnotation;

                // Counts are read once here; later changes to the sets do not update them.
                m_iUnPlacedAnnotationCount = m_ipUnplacedAnnotation.Count;
                m_iPlacedAnnotationCount = m_ipPlacedAnnotation.Count;

                m_ipLinkedAnnotationInfoCollection = ipLinkedAnnotationInfoCollection;
                // The count of features to create is the number of entries in the linked
                // annotation collection.
                m_iFeatureToCreateAnnotationCount = ipLinkedAnnotationInfoCollection.Count;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Constructor definition
        /// </summary>
        /// <param name="ipSourceFeatureLayer">IGeoFeatureLayer</param>
        /// <param name="ipAnnotationSublayer">IAnnotationSublayer</param>
        /// <param name="ipPlacedAnnotation">ISelectionSet</param>
        /// <param name="ipUnplacedAnnotation">ISelectionSet</param>
        /// <param name="iInvalidAnnotationCount">int</param>
        public AnnotateMapFeatureStatistics(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSublayer, ISelectionSet ipPlacedAnnotation, ISelectionSet ipUnplacedAnnotation, ILinkedAnnotationInfoCollection ipLinkedAnnotationInfoCollection, int iInvalidAnnotationCount)
        {
            try
            {
                m_ipSourceFeatureLayer = ipSourceFeatureLayer;
                m_ipAnnotationSublayer = ipAnnotationSublayer;
                m_ipPlacedAnnotation = ipPlacedAnnotation;
                m_ipUnplacedAnnotation = ipUnplacedAnnotation;
                m_ipLinkedAnnotationInfoCollection = ipLinkedAnnotationInfoCollection;

                // The field first receives an empty hybrid selection on the placed set's table;
                // the Combine call then assigns its out argument to the same field.
                m_ipAllAnnotation = m_ipPlacedAnnotation.Target.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionEmpty, null);
                // Union of the unplaced and placed sets; for example, placed {3, 5} and unplaced
                // {5, 7} give all {3, 5, 7}.
                m_ipUnplacedAnnotation.Combine(m_ipPlacedAnnotation, esriSetOperation.esriSetUnion, out m_ipAllAnnotation);

                // The snapshots are taken after the union so that the all list holds the IDs of
                // both sets; the getters later use these lists to refill emptied sets.
                m_ipAllAnnotationList = GetOIDListFromSelectionSet(m_ipAllAnnotation);
                m_ipPlacedAnnotationList = GetOIDListFromSelectionSet(m_ipPlacedAnnotation);
                m_ipUnplacedAnnotationList = GetOIDListFromSelectionSet(m_ipUnplacedAnnotation);

                // Counts come from the sets as passed in, not from the OID lists.
                m_iUnPlacedAnnotationCount = m_ipUnplacedAnnotation.Count;
                m_iPlacedAnnotationCount = m_ipPlacedAnnotation.Count;
                m_iInvalidAnnotationCount = iInvalidAnnotationCount;

                m_iFeatureToCreateAnnotationCount = ipLinkedAnnotationInfoCollection.Count;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }


        /// <summary>
        /// Constructor definition
        /// </summary>
        /// <param name="ipSourceFeatureLayer">IGeoFeatureLayer</param>
        /// <param name="ipAnnotationSublayer">IAnnotationSublayer</param>
        /// <param name="ipAllAnnotation">ISelectionSet</param>
        public AnnotateMapFeatureStatistics(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSublayer, ISelectionSet ipAllAnnotation, int iPlacedAnnotationCount, int iUnplacedAnnotationCount, int iInvalidAnnotationCount, int iFeatureToCreateCount)
        {
            try
            {
                m_ipSourceFeatureLayer = ipSourceFeatureLayer;
                m_ipAnnotationSublayer = ipAnnotationSublayer;
                // Left null so that PlacedAnnotation, UnplacedAnnotation and
                // LinkedAnnotationInfoCollection return null; the caller supplies the counts
                // instead.
                m_ipPlacedAnnotation = null;
                m_ipUnplacedAnnotation = null;
                m_ipLinkedAnnotationInfoCollection = null;
                m_ipAllAnnotation = ipAllAnnotation;
                // Only the all set is snapshotted; a null set gives an empty list.
                m_ipAllAnnotationList = GetOIDListFromSelectionSet(m_ipAllAnnotation);
                m_iInvalidAnnotationCount = iInvalidAnnotationCount;
                m_iPlacedAnnotationCount = iPlacedAnnotationCount;
                m_iUnPlacedAnnotationCount = iUnplacedAnnotationCount;

                m_iFeatureToCreateAnnotationCount = iFeatureToCreateCount;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get the ILinkedAnnotationInfo that represent linked annotation.
        /// </summary>
        public ILinkedAnnotationInfoCollection LinkedAnnotationInfoCollection
        {
            get
            {
                return m_ipLinkedAnnotationInfoCollection;
            }
        }

        /// <summary>
        /// Selction set of placed annotations.
        /// </summary>
        public ISelectionSet PlacedAnnotation
        {
            get
            {
                // The null test covers instances from the third constructor.
                if (m_ipPlacedAnnotation != null)
                {
                    // Refills the set only if it is now empty; a non-empty set is returned as it
                    // stands, even if it differs from the snapshot.
                    UpdateSelectionSetFromOIDList(m_ipPlacedAnnotationList, m_ipPlacedAnnotation);
                    return m_ipPlacedAnnotation;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Selection set of unplaced annoatations.
        /// </summary>
        public ISelectionSet UnplacedAnnotation
        {
            get
            {
                if (m_ipUnplacedAnnotation != null)
                {
                    UpdateSelectionSetFromOIDList(m_ipUnplacedAnnotationList, m_ipUnplacedAnnotation);
                    return m_ipUnplacedAnnotation;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Selection set of all annotations.
        /// </summary>
        public ISelectionSet AllAnnotation
        {
            get
            {
                // Unlike the placed and unplaced getters, this one does not test the set for null
                // before the refill.
                UpdateSelectionSetFromOIDList(m_ipAllAnnotationList, m_ipAllAnnotation);
                return m_ipAllAnnotation;
            }
        }

        /// <summary>
        /// Property to get the IGeoFeatureLayer used to get the collection of ILinkedAnnotationInfo 
        /// </summary>
        public IGeoFeatureLayer SourceFeatureLayer
        {
            get
            {
                return m_ipSourceFeatureLayer;
            }
        }

        /// <summary>
        /// Property to hold the associated annotation feature sublayer definition
        /// </summary>
        public IAnnotationSublayer AnnotationSublayer
        {
            get
            {
                return m_ipAnnotationSublayer;
            }
        }

        /// <summary>
        /// Property to get the count of invalid annotation
        /// </summary>
        public int InvalidAnnotationCount
        {
            get
            {
                return m_iInvalidAnnotationCount;
            }
        }

        /// <summary>
        /// Property to get or set the failure reason
        /// </summary>
        public string Failure
        {
            get
            {
                return m_strFailure;
            }
            set
            {
                // Reasons accumulate: the first value is stored, and later values are appended
                // after a comma, so "A" then "B" gives "A, B". The setter cannot clear earlier
                // text.
                if (string.IsNullOrEmpty(m_strFailure))
                {
                    m_strFailure = value;
                }
                else
                {
                    m_strFailure += ", " + value;
                }
            }
        }

        /// <summary>
        /// Property to get the count of placed annotation
        /// </summary>
        public int PlacedAnnotationCount
        {
            get
            {
                return m_iPlacedAnnotationCount;
            }
        }

        /// <summary>
        /// Property to get the count of unplaced annotation
        /// </summary>
        public int UnplacedAnnotationCount
        {
            get
            {
                return m_iUnPlacedAnnotationCount;
            }
        }

        /// <summary>
        /// Property to get features to create annotation count
        /// </summary>
        public int FeatureToCreateCount
        {
            get
            {
                return m_iFeatureToCreateAnnotationCount;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Reads every object ID of a selection set into a new list. A null set gives an empty
        /// list, and on an exception the IDs read so far are returned.
        /// </summary>
        private IList<int> GetOIDListFromSelectionSet(ISelectionSet ipSelectionSet)
        {
            IList<int> ipOIDList = new List<int>();
            try
            {
                if (ipSelectionSet != null)
                {
                    IEnumIDs ipEnumIds = ipSelectionSet.IDs;
                    // Reset makes the read start at the first ID, wherever earlier use left the
                    // enumerator.
                    ipEnumIds.Reset();
                    int iOid = ipEnumIds.Next();
                    // Next returns a negative value once the IDs are exhausted, which ends the
                    // loop.
                    while (iOid >= 0)
                    {
                        ipOIDList.Add(iOid);
                        iOid = ipEnumIds.Next();
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }

            return ipOIDList;
        }

        /// <summary>
        /// Restores a set from its snapshot only when the set holds nothing. A set with any IDs is
        /// left as is, so the list is never merged into it.
        /// </summary>
        private void UpdateSelectionSetFromOIDList(IList<int> ipOIDList, ISelectionSet ipSelectionSet)
        {
            try
            {
                if (ipSelectionSet.Count == 0)
                {
                    // AddList takes a count and a reference to the first element, so the list is
                    // copied into a contiguous array.
                    int[] iOIDArray = new int[ipOIDList.Count];
                    ipOIDList.CopyTo(iOIDArray, 0);

                    // This guard is needed because iOIDArray[0] on a zero-length array would
                    // throw; an empty snapshot leaves the set empty.
                    if (ipOIDList.Count > 0)
                    {
                        ipSelectionSet.AddList(ipOIDList.Count, ref iOIDArray[0]);
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }
        #endregion
    }
}
