namespace ESRI.Production.Nautical
{
	/// <summary>
	/// The events of IRelationshipEvents as a managed event.
	/// </summary>
	public interface IRelationshipEvents_Event
	{
		event IRelationshipEvents_RefreshEventHandler Refresh;
	}
}
