// Stands in for the ACT! framework SDK, which can't be had: notes and histories, read from the NOTE
// and HISTORY tables of the PAD file and linked to other records by its LINK table. The stand-in keeps
// a note's text and a history's regarding; the other values that CreateNote and CreateHistory take
// are not stored. Written from the callers in src/cs alone.
using System;
using System.ComponentModel;

using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace Act.Framework.Notes
{
    // the stand-in keeps no note types
    public class NoteType
    {
    }

    public class NoteSortCriteria : SortCriteria
    {
        public NoteSortCriteria(string sColumnName, ListSortDirection direction) : base(sColumnName, direction)
        {
        }
    }

    public class Note : ActLinkedRecord
    {
        public string NoteText
        {
            get { return m_sText; }
        }
    }

    public class NoteList : ActList<Note>
    {
        internal NoteList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
            : base(ActFW, "SELECT ID, NOTETEXT FROM NOTE N", sWhere, sortCriteria, filterCriteria)
        {
        }
    }

    //===========================================
    // NoteManager
    //===========================================
    public class NoteManager
    {
        internal ActFramework m_ActFW;

        public NoteList GetNotes(NoteSortCriteria[] sortCriteria)
        {
            return new NoteList(m_ActFW, null, sortCriteria, null);
        }

        public NoteList GetNotesByID(NoteSortCriteria[] sortCriteria, Guid[] guidArray)
        {
            return new NoteList(m_ActFW, ActFramework.IdIn(guidArray), sortCriteria, null);
        }

        // the notes linked to a contact or an opportunity
        public NoteList GetNotes(NoteSortCriteria[] sortCriteria, ActRecord rRecord)
        {
            return new NoteList(m_ActFW, rRecord.Parents(), sortCriteria, null);
        }

        // the notes linked to a company or a group; the flag changes nothing in the stand-in
        public NoteList GetNotes(NoteSortCriteria[] sortCriteria, ActRecord rRecord, AggregationType aggregation, IFilterCriteria[] filterCriteria, bool bFlag)
        {
            return new NoteList(m_ActFW, rRecord.Parents(), sortCriteria, filterCriteria);
        }

        //===========================================
        // CreateNote
        // - inserts the note and links it to each contact of the list
        //===========================================
        public Note CreateNote(NoteType nType, string sNoteText, DateTime dtDisplayDate, bool bIsPrivate, ContactList cList)
        {
            Guid gGuid = Guid.NewGuid();
            m_ActFW.Execute("INSERT INTO NOTE (ID, NOTETEXT) VALUES ($p0, $p1)", gGuid.ToString(), sNoteText);

            Note nNote = GetNotesByID(null, new Guid[] { gGuid })[0];
            nNote.ContactList = cList;
            return nNote;
        }
    }
}

namespace Act.Framework.Histories
{
    // the stand-in keeps no history types
    public class HistoryType
    {
    }

    public class HistorySortCriteria : SortCriteria
    {
        public HistorySortCriteria(string sColumnName, ListSortDirection direction) : base(sColumnName, direction)
        {
        }
    }

    public class History : ActLinkedRecord
    {
        public string Regarding
        {
            get { return m_sText; }
        }
        public OpportunityList OpportunityList
        {
            get { return new OpportunityList(m_ActFW, Children(), null, null); }
        }
    }

    public class HistoryList : ActList<History>
    {
        internal HistoryList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
            : base(ActFW, "SELECT ID, REGARDING FROM HISTORY H", sWhere, sortCriteria, filterCriteria)
        {
        }
    }

    //===========================================
    // HistoryManager
    //===========================================
    public class HistoryManager
    {
        internal ActFramework m_ActFW;

        public HistoryList GetHistories(HistorySortCriteria[] sortCriteria)
        {
            return new HistoryList(m_ActFW, null, sortCriteria, null);
        }

        public HistoryList GetHistoriesByID(HistorySortCriteria[] sortCriteria, Guid[] guidArray)
        {
            return new HistoryList(m_ActFW, ActFramework.IdIn(guidArray), sortCriteria, null);
        }

        // the histories linked to a contact
        public HistoryList GetHistories(HistorySortCriteria[] sortCriteria, ActRecord rRecord)
        {
            return new HistoryList(m_ActFW, rRecord.Parents(), sortCriteria, null);
        }

        // the histories linked to a company or a group; the flag changes nothing in the stand-in
        public HistoryList GetHistories(HistorySortCriteria[] sortCriteria, ActRecord rRecord, AggregationType aggregation, IFilterCriteria[] filterCriteria, bool bFlag)
        {
            return new HistoryList(m_ActFW, rRecord.Parents(), sortCriteria, filterCriteria);
        }

        //===========================================
        // CreateHistory
        // - inserts the history and links it to each contact of the list
        //===========================================
        public History CreateHistory(ContactList cList, Guid sfID, HistoryType hType, bool bIsPrivate, DateTime dtStart, DateTime dtEnd,
            string sRegarding, string sDetails, object oAttachment)
        {
            Guid gGuid = Guid.NewGuid();
            m_ActFW.Execute("INSERT INTO HISTORY (ID, REGARDING) VALUES ($p0, $p1)", gGuid.ToString(), sRegarding);

            History hHistory = GetHistoriesByID(null, new Guid[] { gGuid })[0];
            hHistory.ContactList = cList;
            return hHistory;
        }
    }
}
