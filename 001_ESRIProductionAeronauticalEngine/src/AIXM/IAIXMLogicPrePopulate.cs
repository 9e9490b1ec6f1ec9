using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// An override that is given the rows already stored before an update message is read.
    /// </summary>
    internal interface IAIXMLogicPrePopulate
    {
        void PrePopulate(string tableName, List<AIXM45PreExistingFeature> tableValues);
    }
}
