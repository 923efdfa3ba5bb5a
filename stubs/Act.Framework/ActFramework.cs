// Stands in for the ACT! framework SDK, which can't be had: the framework, its filters and sort
// criteria, and the records and lists that all types share, backed by the SQLite database file that
// is the PAD file. Written from the callers in src/cs alone.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Data.Sqlite;

using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Notes;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace Act.Framework
{
    //===========================================
    // ActFramework
    // - logs on to a PAD file and hands out the managers
    //===========================================
    public class ActFramework
    {
        SqliteConnection m_Connection;

        public ActFramework()
        {
            Activities = new ActivityManager { m_ActFW = this };
            Companies = new CompanyManager { m_ActFW = this };
            Contacts = new ContactManager { m_ActFW = this };
            Groups = new GroupManager { m_ActFW = this };
            Histories = new HistoryManager { m_ActFW = this };
            Notes = new NoteManager { m_ActFW = this };
            Opportunities = new OpportunityManager { m_ActFW = this };
        }

        public ActivityManager Activities { get; private set; }
        public CompanyManager Companies { get; private set; }
        public ContactManager Contacts { get; private set; }
        public GroupManager Groups { get; private set; }
        public HistoryManager Histories { get; private set; }
        public NoteManager Notes { get; private set; }
        public OpportunityManager Opportunities { get; private set; }

        //===========================================
        // LogOn
        // - throws for a file that doesn't exist, or a user and password that USERS doesn't hold
        //===========================================
        public void LogOn(string sPadFile, string sUserName, string sPassword)
        {
            SqliteConnectionStringBuilder csb = new SqliteConnectionStringBuilder();
            csb.DataSource = sPadFile;
            csb.Mode = SqliteOpenMode.ReadWrite;

            SqliteConnection conn = new SqliteConnection(csb.ToString());
            conn.Open();
            m_Connection = conn;

            if (Rows("SELECT NAME FROM USERS WHERE NAME = $p0 AND PASSWORD = $p1", sUserName, sPassword).Count == 0)
            {
                m_Connection = null;
                conn.Dispose();
                throw new UnauthorizedAccessException("Logon to " + sPadFile + " failed: the user name or password is not valid.");
            }
        }

        //===========================================
        // Rows
        // - runs a query; $p0, $p1... take aValues
        //===========================================
        internal List<string[]> Rows(string sSql, params object[] aValues)
        {
            List<string[]> aRows = new List<string[]>();
            using (SqliteCommand cmd = Command(sSql, aValues))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string[] aRow = new string[reader.FieldCount];
                    for (int i = 0; i < aRow.Length; i++)
                        aRow[i] = reader.IsDBNull(i) ? null : reader.GetValue(i).ToString();
                    aRows.Add(aRow);
                }
            }
            return aRows;
        }

        internal void Execute(string sSql, params object[] aValues)
        {
            using (SqliteCommand cmd = Command(sSql, aValues))
                cmd.ExecuteNonQuery();
        }

        SqliteCommand Command(string sSql, object[] aValues)
        {
            SqliteCommand cmd = m_Connection.CreateCommand();
            cmd.CommandText = sSql;
            for (int i = 0; i < aValues.Length; i++)
                cmd.Parameters.AddWithValue("$p" + i, aValues[i]);
            return cmd;
        }

        //===========================================
        // IdIn
        // - the clause that selects the records with these IDs
        //===========================================
        internal static string IdIn(Guid[] guidArray)
        {
            return "ID IN (" + string.Join(", ", guidArray.Select(g => "'" + g + "'")) + ")";
        }
    }

    //===========================================
    // IFilterCriteria
    // - a filter whose IsDB() is true adds GetClause() to the WHERE of a list
    //===========================================
    public interface IFilterCriteria
    {
        bool IsDB();
        string GetClause();
    }

    //===========================================
    // ComparisonFilterCriteria
    // - "<column> = <value>"; Equality is the only operation the stand-in has
    //===========================================
    public class ComparisonFilterCriteria : IFilterCriteria
    {
        public enum Operation
        {
            Equality
        }

        string m_sColumn;
        object m_oValue;

        protected ComparisonFilterCriteria(string sColumn, Operation op, object oValue)
        {
            m_sColumn = sColumn;
            m_oValue = oValue;
        }
        public bool IsDB()
        {
            return true;
        }
        public string GetClause()
        {
            if (m_oValue is bool)
                return m_sColumn + " = " + ((bool) m_oValue ? 1 : 0);
            return m_sColumn + " = '" + m_oValue.ToString().Replace("'", "''") + "'";
        }
    }

    // the stand-in has no company or group hierarchy: a record's own records are all there are
    public enum AggregationType
    {
        ExcludeHierarchy
    }
}

namespace Act.Shared.Collections
{
    //===========================================
    // SortCriteria
    // - a column and a direction of the ORDER BY
    //===========================================
    public class SortCriteria
    {
        public SortCriteria(string sColumnName, ListSortDirection direction)
        {
            ColumnName = sColumnName;
            SortDirection = direction;
        }
        public string ColumnName { get; private set; }
        public ListSortDirection SortDirection { get; private set; }
    }
}

namespace Act.Framework.ComponentModel
{
    //===========================================
    // ActRecord
    // - a record's ID and its name or text; LINK ties it to other records
    //===========================================
    public class ActRecord
    {
        internal ActFramework m_ActFW;
        internal string m_sText;

        public Guid ID { get; internal set; }

        // the clause that selects the records this one is PARENT of in LINK
        internal string Children()
        {
            return "ID IN (SELECT CHILD FROM LINK WHERE PARENT = '" + ID + "')";
        }

        // the clause that selects the records this one is CHILD of in LINK
        internal string Parents()
        {
            return "ID IN (SELECT PARENT FROM LINK WHERE CHILD = '" + ID + "')";
        }

        // links this record to each record of the list, after unlinking those of sTable when it is given
        internal void LinkChildren<T>(string sTable, ActList<T> list) where T : ActRecord, new()
        {
            if (sTable != null)
                m_ActFW.Execute("DELETE FROM LINK WHERE PARENT = $p0 AND CHILD IN (SELECT ID FROM " + sTable + ")", ID.ToString());
            for (int i = 0; list != null && i < list.Count; i++)
                m_ActFW.Execute("INSERT OR IGNORE INTO LINK (PARENT, CHILD) VALUES ($p0, $p1)", ID.ToString(), list[i].ID.ToString());
        }
    }

    //===========================================
    // ActLinkedRecord
    // - a note or a history, and the records it is linked to
    //===========================================
    public class ActLinkedRecord : ActRecord
    {
        public ContactList ContactList
        {
            get { return new ContactList(m_ActFW, Children(), null); }
            set { LinkChildren("CONTACT", value); }
        }
        public CompanyList CompanyList
        {
            get { return new CompanyList(m_ActFW, Children(), null, null); }
        }
        public GroupList GroupList
        {
            get { return new GroupList(m_ActFW, Children(), null); }
        }
    }

    //===========================================
    // ActList
    // - the records that one SQL query selects, which RefreshData runs again
    //===========================================
    public class ActList<T> where T : ActRecord, new()
    {
        ActFramework m_ActFW;
        string m_sSql;
        List<T> m_Items;

        internal ActList(ActFramework ActFW, string sSelect, string sWhere, SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
        {
            List<string> aWhere = new List<string>();
            if (sWhere != null)
                aWhere.Add("(" + sWhere + ")");
            if (filterCriteria != null)
                aWhere.AddRange(filterCriteria.Where(f => f != null && f.IsDB()).Select(f => "(" + f.GetClause() + ")"));
            if (aWhere.Count > 0)
                sSelect += " WHERE " + string.Join(" AND ", aWhere);

            string[] aOrder = (sortCriteria ?? new SortCriteria[0]).Where(s => s != null)
                .Select(s => s.ColumnName + (s.SortDirection == ListSortDirection.Descending ? " DESC" : " ASC")).ToArray();
            if (aOrder.Length > 0)
                sSelect += " ORDER BY " + string.Join(", ", aOrder);

            m_ActFW = ActFW;
            m_sSql = sSelect;
            RefreshData();
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public T this[int iPos]
        {
            get { return m_Items[iPos]; }
        }

        public int IndexOfKey(Guid gGuid)
        {
            return m_Items.FindIndex(r => r.ID == gGuid);
        }

        public bool Contains(T rRecord)
        {
            return IndexOfKey(rRecord.ID) >= 0;
        }

        public void RefreshData()
        {
            m_Items = new List<T>();
            foreach (string[] aRow in m_ActFW.Rows(m_sSql))
            {
                T rRecord = new T();
                rRecord.m_ActFW = m_ActFW;
                rRecord.ID = Guid.Parse(aRow[0]);
                rRecord.m_sText = aRow[1];
                m_Items.Add(rRecord);
            }
        }
    }
}
