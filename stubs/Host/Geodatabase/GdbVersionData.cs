// Stand-in for the host's version storage (geodatabase): one version of a GdbStore with its rows
// (a DataTable a class) and the undo journal of the edit session running on it.
using System;
using System.Collections.Generic;
using System.Data;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbVersionData
    {
        public string Name;
        public string Parent;
        public string Description;
        public int Access;
        public DateTime Created = DateTime.Now;
        public DateTime Modified = DateTime.Now;
        public readonly Dictionary<string, DataTable> Tables = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The parent's rows when this version was made or last reconciled (not persisted).</summary>
        public Dictionary<string, DataTable> Base;

        /// <summary>Edit session state: a journal of undo steps, one list an edit operation.</summary>
        public bool Editing;
        public bool InOperation;
        public bool HasEdits;
        public readonly List<List<Action>> Operations = new List<List<Action>>();
        public readonly List<List<Action>> Redone = new List<List<Action>>();

        public GdbVersionData(string name, string parent)
        {
            Name = name;
            Parent = parent;
        }

        /// <summary>Records how to undo one change, when an edit session is running.</summary>
        public void Journal(Action undo)
        {
            Modified = DateTime.Now;
            if (!Editing) return;
            HasEdits = true;
            if (Operations.Count == 0 || !InOperation) Operations.Add(new List<Action>());
            Operations[Operations.Count - 1].Add(undo);
        }

        public void UndoOperation(List<Action> op)
        {
            for (int i = op.Count - 1; i >= 0; i--) op[i]();
        }
    }
}
