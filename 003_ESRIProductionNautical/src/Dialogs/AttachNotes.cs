/*
 * Compares a full list of grid notes with a supplied list of edited notes and collects copies of
 * the ones whose checked state differs. Callers set Notes and ChangedNotes, call GetNotes, then
 * read ChangedNotes, which returns the collected copies.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ESRI.Production.Nautical.Dialogs
{
    [Guid("D122305F-033F-4A9A-AAAA-AC5F09346BDF")]
    public class GridNote
    {
        public bool CheckStatus { get; set; }
        public string NoteText { get; set; }
        public int NoteIndex { get; set; }
    }

    [Guid("13125528-A013-4267-AC05-72DD068002AB")]
    public class AttachNotes
	{
        /// <summary>
        /// Holds the output of GetNotes. It is created once and only appended to, so repeated calls
        /// accumulate results.
        /// </summary>
        private IList<GridNote> m_listUpdate;
        private IList<GridNote> m_listAllNotes;
        private IList<GridNote> m_listChangedNotes;

        public AttachNotes()
        {
            m_listUpdate = new List<GridNote>();
        }
                
        public IList<GridNote> Notes
        {
            get
            {
                return m_listAllNotes;
            }
            set
            {
                m_listAllNotes = value;
            }
        }

        public IList<GridNote> ChangedNotes
        {
            get
            {
                return m_listUpdate;
            }
            // Stores the input list, while the getter returns the collected results.
            set
            {
                m_listChangedNotes = value;
            }
        }

        public void GetNotes()
        {
            // Does nothing until both inputs are assigned.
            if (m_listAllNotes == null || m_listChangedNotes == null)
                return;

            foreach(var note1 in m_listAllNotes)
            {
                foreach(var note2 in m_listChangedNotes)
                {
                    // Notes are matched by NoteIndex. For example, index 3 checked in Notes and
                    // unchecked in the input yields one unchecked copy with the input's text.
                    if(note1.NoteIndex == note2.NoteIndex && note1.CheckStatus != note2.CheckStatus)
                    {
                        GridNote obj = new GridNote();
                        obj.NoteIndex = note2.NoteIndex;
                        obj.CheckStatus = note2.CheckStatus;
                        obj.NoteText = note2.NoteText;
                        m_listUpdate.Add(obj);
                        // Only the first differing match for each note is copied.
                        break;
                    }
                }
            }
        }
    }
}
