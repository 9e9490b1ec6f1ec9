using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Makes the GFIDs and client keys of features created by overrides.
    /// </summary>
    internal interface IAIXMGuidCreator
    {
        string CreateGuid(string clientkey);
        string CreateClientKey(string parentClientkey, XElement element);
    }
}
