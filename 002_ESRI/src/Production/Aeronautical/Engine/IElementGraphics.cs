using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A layout element that can hand its graphics to the active view as plain elements.
    /// </summary>
    [ComVisible(true)]
    [Guid("65C7E6A6-56DF-4B4E-BA93-1EE6C7EB8E30")]
    public interface IElementGraphics
    {
        /// <summary>Adds the element's graphics to the active view's graphics container.</summary>
        void AddElementGraphics();
    }
}
