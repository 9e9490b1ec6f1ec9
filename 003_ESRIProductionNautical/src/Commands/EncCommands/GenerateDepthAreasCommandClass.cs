using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands.EncCommands
{
    /// <summary>
    /// The native ENC command that generates depth areas (its settings come from the depth-area
    /// properties dialog); the menu places it by its class ID.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("BE5C9A22-B9D3-4762-B029-6AA7B6768344"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class GenerateDepthAreasCommandClass
    {
    }
}
