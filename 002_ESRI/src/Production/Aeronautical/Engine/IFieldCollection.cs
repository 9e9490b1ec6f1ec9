using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A list of field names used by the synchronization criteria.
    /// </summary>
    [ComVisible(true)]
    [Guid("82B7CE6D-8671-481A-AA61-906ED5603D86")]
    public interface IFieldCollection
    {
        int Count { get; }
        string Current { get; }
        bool MoveNext();
        void Reset();
        int IndexOf(string fieldName);
        string GetField(int index);
        bool AddField(string fieldName);
        bool RemoveField(string fieldName);
    }
}
