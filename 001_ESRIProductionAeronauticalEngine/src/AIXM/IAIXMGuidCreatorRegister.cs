namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// An override that takes the parser's GUID creator.
    /// </summary>
    internal interface IAIXMGuidCreatorRegister
    {
        void RegisterGuidCreator(IAIXMGuidCreator creator);
    }
}
