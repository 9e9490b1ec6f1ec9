using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Logic applied to each parsed feature of a message; it may add features, and hands back
    /// what it held once the message is read.
    /// </summary>
    internal interface IAIXMLogicOverride
    {
        List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature);
        List<AIXMFeatureContainer> FlushRemaining();
    }
}
