// Stand-in for the reviewer library's desktop results writer: writes the results to the session's reviewer table.
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public.Engine;

namespace ESRI.Reviewer.Public.Desktop
{
    public class ReviewerResultsWriterClass : IReviewerResultsWriter
    {
        public void Initialize(AppRef pApp)
        {
        }

        public IPLTSProcessingErrorCollection WriterReviewerResults(IRevSession pSession, IRevResultEnum pResults, bool b1, bool b2, bool b3, bool b4, reviewerResultsContext eContext)
        {
            int numFailed;
            return pSession.TableWriter.WriteErrorsToErrorTable(pResults, pSession, null, out numFailed);
        }
    }
}
