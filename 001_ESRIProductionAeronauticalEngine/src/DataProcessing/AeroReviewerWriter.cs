using System;

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.DataProcessing
{
	/// <summary>
	/// Writes feature synchronisation results as Reviewer records.
	/// </summary>
	internal class AeroReviewerWriter  : ESRI.Production.Aeronautical.Engine.DataProcessing.IReviewerWriter
    {
        /// <summary>
        /// With no session, records can be collected but CommitReviewerRecords fails until
        /// RevSession is set.
        /// </summary>
        public AeroReviewerWriter() : this(null, null) { }

        /// <summary>
        /// Private Variables
        /// </summary>
        #region Private Variables
        private IRevSession m_revSession = null;
        /// <summary>
        /// Accumulates records from WriteReviewerRecord until a commit; it is never cleared here,
        /// so a second commit writes the earlier records again.
        /// </summary>
        private IRevResultEnum m_revResultEnum = null;
        private ITrackCancel m_trackCancel = null;
        #endregion //Private Variables

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="revSession">Active Reviewer Session</param>
        /// <param name="trackCancel">Cancel tracker</param>
        public AeroReviewerWriter(IRevSession revSession, ITrackCancel trackCancel)
        {
            m_revSession = revSession;
            m_revResultEnum = new RevResultEnumClass();
            m_trackCancel = trackCancel;
        }

        /// <summary>
        /// Properties
        /// </summary>
        #region Properties
        /// <summary>
        /// Set the reviewer session
        /// </summary>
        public IRevSession RevSession
        {
            get { return m_revSession; }
            set 
            {
                try
                {
                    m_revSession = value;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        #endregion //Properties

        /// <summary>
        /// Public Methods
        /// </summary>
        #region Public Methods

        /// <summary>
        /// Get the reviewer ID
        /// </summary>
        /// <param name="feature">Feature</param>
        /// <returns>The client_key value as the reviewer ID</returns>
        public string GetReviewerID(IFeature feature)
        {
            string reviewerID = "";

            try
            {
                if (feature != null)
                {
                    // Returns an empty string when the feature is null or has no CLIENT_KEY field;
                    // a DBNull value becomes an empty string through ToString.
                    int index = feature.Fields.FindField("CLIENT_KEY");
                    if (index != -1)
                    {
                        reviewerID = feature.get_Value(index).ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return reviewerID;
        }
     
        /// <summary>
        /// Write a Reviewer record
        /// </summary>
        /// <param name="feature">Feature the record refers to</param>
        /// <param name="check">Check name</param>
        /// <param name="status">Status text stored as the record's parameters</param>
        /// <returns>True if the record was added</returns>
        public bool WriteReviewerRecord(IFeature feature, string check, string status)
        {
            bool bln = false;

            try
            {
                // Retrieve Mapsheet Number
                string mapsheetNumber = "";
                int indexMapid = feature.Fields.FindField("MAPID_TXT");
                if (indexMapid >= 0)
                {
                    // A non-string value, including DBNull, leaves the notes null.
                    mapsheetNumber = feature.get_Value(indexMapid) as string;
                }

                Int32 errID = 0;
                // Delete records keep error ID 0 because the feature's OID is not used for them;
                // the match on the "Feature Delete:" prefix is case sensitive.
                if (!status.StartsWith("Feature Delete:", StringComparison.Ordinal))
                {
                    errID = feature.OID;
                }
                IRevResult revResult = new RevResultClass();
                IRevResultSpecification revResultSpec = new RevResultSpecificationClass();
                revResultSpec.CheckName =			AeronauticalEngine.AeronauticalFeatureSync;
                revResultSpec.ErrorClass = reviewerErrorClass.reviewerRecoverableError;
                // errID is computed but not assigned to the record.
                revResultSpec.ErrorType = 500;
                revResultSpec.RevStatus =					AeronauticalEngine.AeronauticalFeatureReview;
                revResultSpec.Parameters = status;
                revResult.RevErrorSpecification = revResultSpec;

                IRevResource revResource = new RevResourceFeatureClass();
                revResource.Resource = feature;

                // Generate a new reviewer record
                IRevResultHelper resultHelper = new RevResultHelperClass();
                // Needs the feature's shape, so a feature without geometry may fail here and the
                // method returns false.
                resultHelper.AddFeatureResultProperties(revResult, feature.Shape, revResource);
                resultHelper.PutNotes(revResult, mapsheetNumber);

                // Append the results to the enumeration
                m_revResultEnum.Append(revResult);
                bln = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return bln;
        }

       /// <summary>
        /// Commit the Reviewer records
        /// </summary>
        /// <returns>True on sucesss</returns>
        public bool CommitReviewerRecords()
        {
            // Set to true once the write call returns with no failed records.
            bool nCommitted = false;

            try
            {
                // Pass the results to Reviewer engine so they can write to the session
                ICancelProcessDialog cancelHandler = null;
                Int32 numFailed = -1;
                // No cancel dialog is passed, so the write cannot be cancelled from here;
                // m_trackCancel is not used.
                IPLTSProcessingErrorCollection failures = m_revSession.TableWriter.WriteErrorsToErrorTable(m_revResultEnum, m_revSession, cancelHandler, out numFailed);

                nCommitted = (numFailed == 0);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return nCommitted;
        }

        #endregion //Public Methods
	}
}
