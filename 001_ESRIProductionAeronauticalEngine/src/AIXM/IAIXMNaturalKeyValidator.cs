namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Tells whether a feature's natural key is valid.
    /// </summary>
    internal interface IAIXMNaturalKeyValidator
    {
        bool ValidKey(AIXMFeatureContainer feature);
    }
}
