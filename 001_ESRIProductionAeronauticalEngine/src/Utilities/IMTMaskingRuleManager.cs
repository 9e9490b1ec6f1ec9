using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The masking rules (which features mask which) of the product library.
    /// </summary>
    [ComVisible(true)]
    [Guid("02C374FB-C96F-4C3F-9069-F77D40EC2126")]
    public interface IMTMaskingRuleManager
    {
    }
}
