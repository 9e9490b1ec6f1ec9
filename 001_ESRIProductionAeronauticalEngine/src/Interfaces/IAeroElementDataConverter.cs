using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// Reads the rows an element shows into element data.
    /// </summary>
    [ComVisible(false)]
    public interface IAeroElementDataConverter
    {
        List<AeroElementData> ElementData { get; }
    }
}
