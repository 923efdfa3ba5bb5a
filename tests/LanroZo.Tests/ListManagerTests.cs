/*
 * Drives ListManager through each job on a PAD file of its own. xUnit builds a fresh instance for
 * every test, so the field initializers make a new file with TestPad.Make and a new ActFramework
 * each time, and Dispose deletes the file afterwards. Every manager the tests build wraps the same
 * m_ActFW, and its type letter picks the kind of record it lists. Record fetches a single record
 * through such a manager, for the tests to cast and pass to other calls. AssertIds checks a list's
 * IDs and their order, given as the small numbers that TestPad.Id turns into GUIDs.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.Notes;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace LanroZo.Tests
{
    //===========================================
    // One test a job of ../shared/jobs.md, numbered as there, on a PAD file made by TestPad
    //===========================================
    public class ListManagerTests : IDisposable
    {
        string m_sPadFile = TestPad.Make();
        ActFramework m_ActFW = new ActFramework();

        public ListManagerTests()
        {
            // Logs on through a throwaway manager; the managers that Manager builds later wrap the
            // same m_ActFW and rely on this logon.
            new ListManager(m_ActFW, 'C').Logon(m_sPadFile, "chris", "secret");
        }

        public void Dispose()
        {
            // Microsoft.Data.Sqlite pools connections, and a pooled connection keeps the file
            // open. The pools are cleared first, because File.Delete could otherwise fail.
            SqliteConnection.ClearAllPools();
            File.Delete(m_sPadFile);
        }

        //===========================================
        // Helpers
        //===========================================
        ListManager Manager(char cType)
        {
            return new ListManager(m_ActFW, cType);
        }

        /// <summary>
        /// Retrieves one record by ID through a manager of that type letter and returns it untyped;
        /// callers cast it, as in (Group) Record('G', 21).
        /// </summary>
        object Record(char cType, int iId)
        {
            ListManager lm = Manager(cType);
            lm.RetrieveListByID(new Guid[] { TestPad.Id(iId) });
            return lm[0];
        }

        // the list holds just these records, in this order
        static void AssertIds(ListManager lm, params int[] aIds)
        {
            // The count is checked first so the loop's positions exist; called with no IDs, as
            // after the last contact leaves group 21, it asserts only that the list is empty.
            Assert.Equal(aIds.Length, lm.Count);
            for (int i = 0; i < aIds.Length; i++)
            {
                // Position i must hold the i-th ID, so this checks order as well as membership:
                // AssertIds(lm, 22, 21) fails on the list 21, 22.
                Assert.Equal(i, lm.IndexOfKey(TestPad.Id(aIds[i])));
                Assert.NotNull(lm[i]);
            }
        }

        // Job 1
        [Fact]
        public void Logon_OpensThePadFile_AndRefusesAWrongPassword()
        {
            // A fresh ActFramework, not m_ActFW, so this logon starts from nothing; ThrowsAny
            // accepts any exception type for the wrong password.
            ListManager lm = new ListManager(new ActFramework(), 'C');
            Assert.ThrowsAny<Exception>(() => lm.Logon(m_sPadFile, "chris", "wrong"));

            lm.Logon(m_sPadFile, "chris", "secret");
            // The right password then works on the same manager, and the file holds three
            // contacts.
            Assert.True(lm.RetrieveList());
            Assert.Equal(3, lm.Count);
        }

        // Job 2 and 6: activities are those not cleared, by start time; events are apart
        [Theory]
        [InlineData('A', new int[] { 42, 41 })]
        [InlineData('C', new int[] { 1, 2, 3 })]
        [InlineData('N', new int[] { 51 })]
        [InlineData('H', new int[] { 61 })]
        [InlineData('G', new int[] { 21, 22 })]
        [InlineData('O', new int[] { 31, 32 })]
        [InlineData('Y', new int[] { 11, 12 })]
        [InlineData('E', new int[] { 44 })]
        public void RetrieveList_ListsEveryRecordOfTheType(char cType, int[] aIds)
        {
            // For 'A' the two activities come back as 42, 41 in start-time order, while 'E' lists
            // the global event 44 apart from them.
            ListManager lm = Manager(cType);

            Assert.True(lm.RetrieveList());
            AssertIds(lm, aIds);
            // One past the last position, GetItem gives null, and an ID the file lacks, 99, gives
            // -1.
            Assert.Null(lm.GetItem(aIds.Length));
            Assert.Equal(-1, lm.IndexOfKey(TestPad.Id(99)));
        }

        // Job 2, sorted
        [Fact]
        public void RetrieveList_SortsByTheCriteria()
        {
            ListManager lm = Manager('G');

            // Sorting by NAME ascending turns the default 21, 22 into 22, 21, so group 22's name
            // sorts first; it is also the group the lookup test finds with NAME LIKE 'B%'.
            Assert.True(lm.RetrieveList(new SortCriteria("NAME", ListSortDirection.Ascending), null));
            AssertIds(lm, 22, 21);
        }

        // Job 3: the dynamic group's contacts are those its query selects
        [Theory]
        [InlineData('C', 22, new int[] { 2 })]
        [InlineData('N', 21, new int[] { 51 })]
        [InlineData('H', 21, new int[] { 61 })]
        [InlineData('A', 21, new int[] { 41 })]
        [InlineData('G', 21, new int[] { 21, 22 })]
        [InlineData('O', 21, new int[] { 31 })]
        [InlineData('Y', 21, new int[] { 11 })]
        [InlineData('E', 21, new int[] { 44 })]
        public void RetrieveList_OfAGroup_ListsItsRecords(char cType, int iGroup, int[] aIds)
        {
            ListManager lm = Manager(cType);

            // The group comes from Record and is passed as the third argument; for contacts, group
            // 22 yields only contact 2, the one its query selects.
            Assert.True(lm.RetrieveList(null, null, (Group) Record('G', iGroup)));
            AssertIds(lm, aIds);
        }

        // Job 4
        [Fact]
        public void Activities_InATimeRange()
        {
            ListManager lm = Manager('A');
            DateTime dtMin = new DateTime(2026, 3, 2);
            DateTime dtMax = new DateTime(2026, 4, 2);

            // This range runs from March 2 to April 2, 2026, and holds activity 41. The second
            // call's range, March 1 to March 2, ends where this one begins and holds 42.
            Assert.True(lm.RetrieveList(null, null, null, dtMin, dtMax));
            AssertIds(lm, 41);
            Assert.True(lm.RetrieveActivityInstanceList(null, null, new DateTime(2026, 3, 1), dtMin));
            AssertIds(lm, 42);
        }

        // Job 5: the filter's clause takes the place of the open-activities filter
        [Fact]
        public void ActivityFilter_SelectsTheActivities()
        {
            ListManager lm = Manager('A');
            ActivityFilter aFilter = new ActivityFilter();

            // With no clause set, the filter also lists 43, which plain RetrieveList leaves out,
            // giving the order 43, 42, 41.
            Assert.True(lm.RetrieveList(null, new IFilterCriteria[] { aFilter }));
            AssertIds(lm, 43, 42, 41);

            // The clause names the activity table as A, since the activity queries alias it that
            // way; it keeps only 41, the activity starting on or after March 2.
            aFilter.SetClause("A.STARTTIME >= '2026-03-02 00:00'");
            Assert.True(lm.RetrieveList(null, new IFilterCriteria[] { aFilter }));
            AssertIds(lm, 41);
        }

        // Job 7: a note's ID doesn't list histories, nor a history's notes
        [Theory]
        [InlineData('A', 41)]
        [InlineData('C', 2)]
        [InlineData('N', 51)]
        [InlineData('H', 61)]
        [InlineData('G', 22)]
        [InlineData('O', 31)]
        [InlineData('Y', 11)]
        [InlineData('E', 44)]
        public void RetrieveListByID_ListsTheRecordsWithThoseIDs(char cType, int iId)
        {
            ListManager lm = Manager(cType);

            // 51 is a note's ID and 61 a history's, and each type lists only the given IDs of its
            // own. For 'N' the array holds 51 twice, and the list still has it once.
            Assert.True(lm.RetrieveListByID(new Guid[] { TestPad.Id(51), TestPad.Id(61), TestPad.Id(iId) }));
            AssertIds(lm, iId);
        }

        // Job 8: a dynamic group list follows the contact's changes
        [Theory]
        [InlineData('C', "INSERT INTO CONTACT VALUES ('#09', 'Dee')", 4)]
        [InlineData('G', "INSERT INTO GRP VALUES ('#09', 'New', NULL)", 3)]
        [InlineData('O', "INSERT INTO OPPORTUNITY VALUES ('#09', 'New')", 3)]
        [InlineData('Y', "INSERT INTO COMPANY VALUES ('#09', 'New')", 3)]
        [InlineData('g', "UPDATE CONTACT SET NAME = 'Rob' WHERE ID = '#02'", 0)]
        public void RefreshData_ReadsTheDatabaseAgain(char cType, string sSql, int iCount)
        {
            ListManager lm = Manager(cType);
            // 'g' lists contact 2's dynamic groups, so it needs the contact; the other letters
            // list every record of their type.
            if (cType == 'g')
                lm.RetrieveListByContact((Contact) Record('C', 2), null);
            else
                lm.RetrieveList();

            TestPad.Execute(m_sPadFile, sSql);
            // RefreshData reruns the same retrieval. The contact insert takes the count from 3 to
            // 4, and after contact 2 is renamed no dynamic group selects it any more, so 'g' falls
            // from 1 to 0.
            Assert.True(lm.RefreshData());
            Assert.Equal(iCount, lm.Count);
        }

        // Job 9: G gives the groups that hold the contact, g the dynamic groups that select it
        [Theory]
        [InlineData('N', 1, 51)]
        [InlineData('H', 1, 61)]
        [InlineData('G', 1, 21)]
        [InlineData('g', 2, 22)]
        public void RetrieveListByContact_ListsTheContactsRecords(char cType, int iContact, int iId)
        {
            ListManager lm = Manager(cType);

            // Contact 1 is a static member of group 21, while contact 2 is selected by the query
            // of group 22.
            Assert.True(lm.RetrieveListByContact((Contact) Record('C', iContact), null));
            AssertIds(lm, iId);
        }

        // Job 10 and 11
        [Theory]
        [InlineData('N', 51)]
        [InlineData('H', 61)]
        [InlineData('C', 1)]
        [InlineData('O', 31)]
        public void RetrieveListByCompany_AndByGroup_ListTheirRecords(char cType, int iId)
        {
            ListManager lmCompany = Manager(cType);
            ListManager lmGroup = Manager(cType);

            // Company 11 and group 21 give the same record of each type: note 51, history 61,
            // contact 1 and opportunity 31.
            Assert.True(lmCompany.RetrieveListByCompany((Company) Record('Y', 11), null));
            AssertIds(lmCompany, iId);
            Assert.True(lmGroup.RetrieveListByGroup((Group) Record('G', 21), null));
            AssertIds(lmGroup, iId);
        }

        // Job 12 and 13: a note has no opportunity list
        [Theory]
        [InlineData('C', 1)]
        [InlineData('O', 31)]
        [InlineData('Y', 11)]
        [InlineData('G', 21)]
        public void RetrieveListByHistory_AndByNote_ListTheirRecords(char cType, int iId)
        {
            ListManager lmHistory = Manager(cType);
            ListManager lmNote = Manager(cType);

            Assert.True(lmHistory.RetrieveListByHistory((History) Record('H', 61)));
            AssertIds(lmHistory, iId);
            // For opportunities, RetrieveListByNote returns false and the list is not checked; for
            // the other types the note's records match the history's.
            Assert.Equal(cType != 'O', lmNote.RetrieveListByNote((Note) Record('N', 51)));
            if (cType != 'O')
                AssertIds(lmNote, iId);
        }

        // Job 14
        [Fact]
        public void RetrieveListByActivity_ListsItsGroups_AndHelperSetsThem()
        {
            ListManager lm = Manager('G');
            Activity aActivity = (Activity) Record('A', 41);

            Assert.True(lm.RetrieveListByActivity(aActivity));
            AssertIds(lm, 21);
            // Setting the groups replaces rather than appends: afterwards the activity's groups
            // are 22 alone, no longer 21.
            Assert.True(lm.HelperSetActivityGroupList(aActivity, new Guid[] { TestPad.Id(22) }));
            lm.RetrieveListByActivity(aActivity);
            AssertIds(lm, 22);
        }

        // Job 15
        [Fact]
        public void RetrieveListByOpportunity_ListsItsNotes()
        {
            ListManager lm = Manager('N');

            Assert.True(lm.RetrieveListByOpportunity((Opportunity) Record('O', 31), null));
            AssertIds(lm, 51);
        }

        // Job 16: the listed contacts take the place of the record's contacts
        [Fact]
        public void SetNoteContactList_AndSetHistoryContactList()
        {
            ListManager lm = Manager('C');
            Note nNote = (Note) Record('N', 51);
            History hHistory = (History) Record('H', 61);
            // These two contacts become the manager's current list, which the two Set calls give
            // to the note and the history; before this, both were linked to contact 1 only.
            lm.RetrieveListByID(new Guid[] { TestPad.Id(2), TestPad.Id(3) });

            Assert.True(lm.SetNoteContactList(nNote));
            Assert.True(lm.SetHistoryContactList(hHistory));
            lm.RetrieveListByNote(nNote);
            AssertIds(lm, 2, 3);
            lm.RetrieveListByHistory(hHistory);
            AssertIds(lm, 2, 3);
        }

        // Job 17 and 18
        [Fact]
        public void CreateNoteAndHistoryWithContacts_ForOneContactAsAList()
        {
            ListManager lm = Manager('C');
            // Puts contact 2 alone in the list, so the two Create calls link the new note and
            // history to contact 2.
            Assert.True(lm.ContactAsContactList((Contact) Record('C', 2)));
            AssertIds(lm, 2);

            Note nNote = lm.CreateNoteWithContacts(new NoteType(), "Bob called", DateTime.Now, false);
            History hHistory = lm.CreateHistoryWithContacts(new HistoryType(), "Called Bob", DateTime.Now, false);

            Assert.Equal("Bob called", nNote.NoteText);
            Assert.Equal("Called Bob", hHistory.Regarding);
            lm.RetrieveListByNote(nNote);
            AssertIds(lm, 2);
            lm.RetrieveListByHistory(hHistory);
            AssertIds(lm, 2);
        }

        // Job 19
        [Fact]
        public void Contains_TellsWhetherTheGroupIsListed()
        {
            ListManager lm = Manager('g');
            lm.RetrieveListByContact((Contact) Record('C', 2), null);

            // Contains takes the record object; contact 2's dynamic groups are 22 alone.
            Assert.True(lm.Contains(Record('G', 22)));
            Assert.False(lm.Contains(Record('G', 21)));
        }

        // Job 20: removing a contact that is not a member fails; removing the last empties the group
        [Fact]
        public void HelperAddContactToGroup_AndRemoveContactFromGroup()
        {
            ListManager lm = Manager('C');
            Group gGroup = (Group) Record('G', 21);
            Contact cAnn = (Contact) Record('C', 1);
            Contact cBob = (Contact) Record('C', 2);

            // Group 21 starts with contact 1 as its only static member, so adding Bob gives 1, 2.
            Assert.True(lm.HelperAddContactToGroup(gGroup, cBob));
            lm.RetrieveListByGroup(gGroup, null);
            AssertIds(lm, 1, 2);

            Assert.True(lm.HelperRemoveContactFromGroup(gGroup, cBob));
            // The second removal fails because Bob is no longer a member.
            Assert.False(lm.HelperRemoveContactFromGroup(gGroup, cBob));
            // RefreshData reruns RetrieveListByGroup for group 21 and reads the changed
            // membership.
            lm.RefreshData();
            AssertIds(lm, 1);

            Assert.True(lm.HelperRemoveContactFromGroup(gGroup, cAnn));
            lm.RefreshData();
            AssertIds(lm);
        }

        // Job 21
        [Fact]
        public void RetrieveSecondaryContactList_ListsTheContactsSecondaries()
        {
            ListManager lm = Manager('C');

            // Contact 1 has contact 3 as its one secondary contact.
            Assert.True(lm.RetrieveSecondaryContactList(null, (Contact) Record('C', 1)));
            AssertIds(lm, 3);
        }

        // Job 22
        [Fact]
        public void RetrieveListByLookup_ListsTheGroupsTheLookupFinds()
        {
            ListManager lm = Manager('G');

            // The lookup's clause runs over the group table aliased as G; of the two groups, only
            // 22's name starts with B.
            Assert.True(lm.RetrieveListByLookup(new GroupLookup(m_ActFW, "G.NAME LIKE 'B%'")));
            AssertIds(lm, 22);
        }

        // A type letter that a call doesn't support makes it return false
        [Fact]
        public void UnsupportedTypeLetter_ReturnsFalse()
        {
            ListManager lm = Manager('g');
            Assert.False(lm.RetrieveList());
            // A refused call leaves Count at -1, unlike the 0 of an empty list.
            Assert.Equal(-1, lm.Count);

            // The time-range and activity-instance calls take only activities, so contacts are
            // refused; each remaining call refuses a letter it doesn't handle.
            Assert.False(Manager('C').RetrieveList(null, null, null, DateTime.MinValue, DateTime.MaxValue));
            Assert.False(Manager('C').RetrieveActivityInstanceList(null, null, DateTime.MinValue, DateTime.MaxValue));
            Assert.False(Manager('P').RetrieveListByOpportunity((Opportunity) Record('O', 31), null));
            Assert.False(Manager('C').RetrieveListByActivity((Activity) Record('A', 41)));
            Assert.False(Manager('G').RetrieveListByCompany((Company) Record('Y', 11), null));
        }
    }
}
