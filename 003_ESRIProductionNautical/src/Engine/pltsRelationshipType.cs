using System;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Which relationships the relationship tree shows; the two kinds combine as flags.
    /// </summary>
    [Flags]
    public enum pltsRelationshipType
    {
        pltsMASTER_SLAVE = 1,
        pltsCOLLECTION = 2,
        pltsBOTH_RELATIONSHIPS = 3,
        MasterSlave = pltsMASTER_SLAVE,
        Collection = pltsCOLLECTION,
        MasterSlaveCollection = pltsBOTH_RELATIONSHIPS
    }
}
