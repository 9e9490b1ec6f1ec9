/*
 * Receives the Refresh event from a COM relationship source and passes it on to a .NET delegate.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace ESRI.Production.Nautical
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IRelationshipEvents_SinkHelper : IRelationshipEvents
	{
		public IRelationshipEvents_RefreshEventHandler m_RefreshDelegate;
		public int m_dwCookie;
		public void Refresh()
		{
			// If no delegate is attached, the event is dropped silently instead of raising a null
			// reference error.
			if (this.m_RefreshDelegate != null)
			{
				this.m_RefreshDelegate();
				return;
			}
		}
		/// <summary>
		/// The constructor is internal, so only code in this assembly can create sinks; each sink
		/// starts with no handler and a zero cookie.
		/// </summary>
		internal IRelationshipEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_RefreshDelegate = null;
		}
	}
}
