namespace ESRI.Production.Nautical
{
	/// <summary>
	/// Handles the edit extension's Refresh event.
	/// </summary>
	public delegate void IRelationshipEvents_RefreshEventHandler();
}
