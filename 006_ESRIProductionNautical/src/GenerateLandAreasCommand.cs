using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The coclass interface of GenerateLandAreasCommandClass: creating it creates the class.
	/// </summary>
	[ComImport]
	[Guid("8FBBBC89-44B7-4B39-B258-E8FFD12C8007")]
	[CoClass(typeof(GenerateLandAreasCommandClass))]
	public interface GenerateLandAreasCommand : IGenerateLandAreasCommand
	{
	}
}
