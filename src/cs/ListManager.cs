/*
 * Wraps an ActFramework session so that one object holds and serves a single kind of list, chosen
 * by the type character passed to the constructor. Retrieval methods switch on that character,
 * fetch the matching list from the framework, optionally scoped by a group, contact, company,
 * history, note, activity, lookup, time range or ID set, and store it in the matching field.
 * Count, GetItem, the indexer, IndexOfKey, Contains and RefreshData then read whichever field the
 * same character selects, so a retrieval call must come before them. A few helpers use the stored
 * contact list to create notes and histories, or edit group and activity links.
 */
using System;
using System.ComponentModel;

using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.Notes;
using Act.Framework.Opportunities;


using Act.Shared.Collections;

namespace LanroZo
{
    /// <summary>
    /// The switches below use the codes 'A', 'C', 'N', 'H', 'G', 'g', 'O', 'Y', 'E' and 'P', but
    /// each method handles only a subset; methods that check the code answer false, null or -1 for
    /// codes they do not handle.
    /// </summary>
    public class ListManager
    {
        //===========================================
        //Properties
        //===========================================
        Act.Framework.ActFramework         m_ActFW;

        /// <summary>
        /// One field per list kind. Only the field matching m_cType is read by Count, GetItem and
        /// IndexOfKey, and the other fields keep whatever an earlier call left in them.
        /// </summary>
        Act.Framework.Activities.ActivityList     m_aList;
        Act.Framework.Contacts.ContactList        m_cList;
        Act.Framework.Notes.NoteList              m_nList;
        Act.Framework.Histories.HistoryList       m_hList;
        /// <summary>
        /// m_gList serves code 'G' and is filled by several retrievals; m_gDynamicList serves code
        /// 'g' and is filled only by RetrieveListByContact.
        /// </summary>
        Act.Framework.Groups.GroupList            m_gList;
        Act.Framework.Groups.GroupList            m_gDynamicList;
        Act.Framework.Opportunities.OpportunityList m_oList;
        Act.Framework.Companies.CompanyList       m_yList;
        /// <summary>
        /// Serves code 'E': global events or activity instances fetched by ID, kept apart from
        /// m_aList even though both are activity lists.
        /// </summary>
        Act.Framework.Activities.ActivityList     m_eList;

        /// <summary>
        /// Set only by the constructor. RetrieveList and its overloads overwrite it with '\0' when
        /// they meet a code they do not handle, and from then on every check in this class falls to
        /// its default, so a new ListManager is needed to choose a type again.
        /// </summary>
        char                               m_cType;


        /// <summary>
        /// Nothing is fetched here. All list fields start null, so Count is -1 until a retrieval
        /// for this code succeeds.
        /// </summary>
        public ListManager(Act.Framework.ActFramework ActFW, char cType)
        {
            m_ActFW = ActFW;
            m_cType = cType;
        }
        //===========================================
        //Public Methods
        //===========================================
        public bool RetrieveList()
        {
            // No sort, filter or group. For 'A' the activity path then supplies its own default
            // sort and its ISCLEARED filter.
            return RetrieveList(null, null);
        }

        //===========================================
        // RetrieveList
        //===========================================
        public bool RetrieveList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria)
        {
            // Codes 'g' and 'P' have no case here, so calling this on such a manager resets
            // m_cType to '\0' and returns false.
            switch(m_cType)
            {
                case 'A':
                    // The framework's smallest and largest small-date-time values are passed as
                    // the range, so time does not narrow the activity list.
                    m_aList = GetActivityList(sortCriteria, filterCriteria, null, m_ActFW.Activities.MIN_SMALL_DATE_TIME, m_ActFW.Activities.MAX_SMALL_DATE_TIME);
                    break;
                case 'C':
                    m_cList = GetContactList(sortCriteria, filterCriteria, null);
                    break;
                case 'N':
                    m_nList = GetNoteList(sortCriteria, filterCriteria, null);
                    break;
                case 'H':
                    m_hList = GetHistoryList(sortCriteria, filterCriteria, null);
                    break;
                case 'G':
                    // Groups take only the sort; the filters and any group scope are not applied
                    // to them.
                    m_gList = GetGroupList(sortCriteria, filterCriteria);
                    break;
                case 'O':
                    m_oList = GetOpportunityList(sortCriteria, filterCriteria, null);
                    break;
                case 'Y':
                    m_yList = GetCompanyList(sortCriteria, filterCriteria, null);
                    break;
                case 'E':
                    // Events ignore sort, filter and group alike.
                    m_eList = GetEventList();
                    break;
                // Any other code, including 'g' and 'P', is replaced by '\0', which disables the
                // later switches.
                default:
                    m_cType = '\0';
                    return false;
            }

            return true;
        }

        //===========================================
        // RetrieveList
        //===========================================
        public bool RetrieveList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, Group gGroup)
        {
            // Same dispatch as the two-argument overload, but activities, contacts, notes,
            // histories, opportunities and companies are scoped to gGroup; a null gGroup gives the
            // unscoped lists.
            switch(m_cType)
            {
                case 'A':
                    m_aList = GetActivityList(sortCriteria, filterCriteria, gGroup, m_ActFW.Activities.MIN_SMALL_DATE_TIME, m_ActFW.Activities.MAX_SMALL_DATE_TIME);
                    break;
                case 'C':
                    m_cList = GetContactList(sortCriteria, filterCriteria, gGroup);
                    break;
                case 'N':
                    m_nList = GetNoteList(sortCriteria, filterCriteria, gGroup);
                    break;
                case 'H':
                    m_hList = GetHistoryList(sortCriteria, filterCriteria, gGroup);
                    break;
                case 'G':
                    // As in the overload above, groups are not scoped by gGroup.
                    m_gList = GetGroupList(sortCriteria,filterCriteria);
                    break;
                case 'O':
                    m_oList = GetOpportunityList(sortCriteria, filterCriteria, gGroup);
                    break;
                case 'Y':
                    m_yList = GetCompanyList(sortCriteria, filterCriteria, gGroup);
                    break;
                case 'E':
                    m_eList = GetEventList();
                    break;
                // Unhandled codes are reset to '\0' here too.
                default:
                    m_cType = '\0';
                    return false;
            }

            return true;
        }

        //===========================================
        //Retrieves an Activity list for the time range
        //specified.
        //===========================================
        public bool RetrieveList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, Group gGroup, DateTime dtMin, DateTime dtMax)
        {
            // Only 'A' accepts an explicit time range. Any other code, even one that is valid
            // elsewhere such as 'C', is reset to '\0' and false is returned.
            switch(m_cType)
            {
                case 'A':
                    m_aList = GetActivityList(sortCriteria, filterCriteria, gGroup, dtMin, dtMax);
                    break;
                default:
                    m_cType = '\0';
                    return false;
            }

            return true;
        }

        //===========================================
        // Count
        // - total items in the list
        //===========================================
        public int Count
        {
            get {
                // -1 means no list is available: nothing has been retrieved yet, the code is 'P',
                // or the code was reset. A retrieved but empty list gives 0, so callers can tell
                // the two apart.
                int iCnt = -1;

                switch(m_cType)
                {
                    case 'A':
                        if (m_aList != null)
                            iCnt = m_aList.Count;
                        break;
                    case 'C':
                        if (m_cList != null)
                            iCnt = m_cList.Count;
                        break;
                    case 'H':
                        if (m_hList != null)
                            iCnt = m_hList.Count;
                        break;
                    case 'N':
                        if (m_nList != null)
                            iCnt = m_nList.Count;
                        break;
                    case 'G':
                        if (m_gList != null)
                            iCnt = m_gList.Count;
                        break;
                    case 'g':
                        if (m_gDynamicList != null)
                            iCnt = m_gDynamicList.Count;
                        break;
                    case 'O':
                        if (m_oList != null)
                            iCnt = m_oList.Count;
                        break;
                    case 'Y':
                        if (m_yList != null)
                            iCnt = m_yList.Count;
                        break;
                    case 'E':
                        if (m_eList != null)
                            iCnt = m_eList.Count;
                        break;
                    case 'P':
                        break;
                }

                return iCnt;
            }
        }

        //===========================================
        //GetItem
        //- gets an item at a given position
        //===========================================
        public object GetItem(int iPos)
        {
            // Any exception, such as from a list that was never retrieved or an index the list
            // rejects, is swallowed and null is returned. Null is also the result for 'P' and for
            // unknown codes, so null does not tell an error from an unsupported type.
            try
            {
                switch(m_cType)
                {
                    case 'A':
                        return m_aList[iPos];
                    case 'C':
                        return m_cList[iPos];
                    case 'H':
                        return m_hList[iPos];
                    case 'N':
                        return m_nList[iPos];
                    case 'G':
                        return m_gList[iPos];
                    case 'g':
                        return m_gDynamicList[iPos];
                    case 'O':
                        return m_oList[iPos];
                    case 'Y':
                        return m_yList[iPos];
                    case 'E':
                        return m_eList[iPos];
                    case 'P':
                        //profile
                        break;
                }
            }
            catch(Exception e)
            {
                e.ToString();
                return null;
            }
            return null;
        }

        //===========================================
        //Indexer
        //- returns an item at the requested position
        //===========================================
        public object this[int iPos]
        {
            get
            {
                // Shares GetItem's null-on-failure behaviour.
                return GetItem(iPos);
            }
        }

        //===========================================
        //IndexOfKey
        //===========================================
        public int IndexOfKey(Guid gGuid)
        {
            // Returns the position of the item whose ID equals gGuid, or -1. Unlike GetItem, only
            // the contact lookup catches exceptions, so for the other codes the list must have
            // been retrieved first or the lookup throws NullReferenceException.
            switch(m_cType)
            {
                case 'A':
                    return IndexOfKey_Activity(gGuid);
                case 'C':
                    return IndexOfKey_Contact(gGuid);
                case 'H':
                    return IndexOfKey_History(gGuid);
                case 'N':
                    return IndexOfKey_Note(gGuid);
                case 'G':
                    return IndexOfKey_Group(gGuid);
                case 'O':
                    return IndexOfKey_Opportunity(gGuid);
                case 'Y':
                    return IndexOfKey_Company(gGuid);
                case 'E':
                    return IndexOfKey_Event(gGuid);
                case 'g':
                    return IndexOfKey_GroupDynamic(gGuid);
            }
            // Reached for 'P' and for reset or unknown codes.
            return -1;
        }

        //===========================================
        //RetrieveListByID
        //===========================================
        public bool RetrieveListByID(Guid [] guidArray)
        {
            // Replaces the current list with the items whose IDs are in guidArray. 'g', 'P' and
            // unknown codes return false and leave the lists untouched; unlike RetrieveList,
            // m_cType is not reset here.
            bool bRetVal = false;
            switch(m_cType)
            {
                case 'A':
                    bRetVal = RetrieveListByID_Activity(guidArray);
                    break;
                case 'C':
                    bRetVal = RetrieveListByID_Contact(guidArray);
                    break;
                case 'H':
                    bRetVal = RetrieveListByID_History(guidArray);
                    break;
                case 'N':
                    bRetVal = RetrieveListByID_Note(guidArray);
                    break;
                case 'G':
                    bRetVal = RetrieveListByID_Group(guidArray);
                    break;
                case 'O':
                    bRetVal = RetrieveListByID_Opportunity(guidArray);
                    break;
                case 'Y':
                    bRetVal = RetrieveListByID_Company(guidArray);
                    break;
                case 'E':
                    bRetVal = RetrieveListByID_Event(guidArray);
                    break;
            }
            return bRetVal;
        }

        //===========================================
        //RefreshData
        //===========================================
        public bool RefreshData()
        {
            bool bRetVal = false;
            // Contact, group, dynamic group, opportunity and company lists are refreshed in place;
            // the other codes return false without touching their list.
            switch(m_cType)
            {
                case 'A':
                    bRetVal = false;
                    break;
                case 'C':
                    // The list must already have been retrieved, since RefreshData is called on
                    // the field directly.
                    m_cList.RefreshData();
                    bRetVal = true;
                    break;
                case 'H':
                    bRetVal = false;
                    break;
                case 'N':
                    bRetVal = false;
                    break;
                case 'G':
                    m_gList.RefreshData();
                    bRetVal = true;
                    break;
                case 'g':
                    m_gDynamicList.RefreshData();
                    bRetVal = true;
                    break;
                case 'O':
                    m_oList.RefreshData();
                    bRetVal = true;
                    break;
                case 'Y':
                    m_yList.RefreshData();
                    bRetVal = true;
                    break;
                case 'E':
                    bRetVal = false;
                    break;
                case 'P':	// profile
                    bRetVal = false;
                    break;
            }
            return bRetVal;
        }

        //===========================================
        //RetrieveListByContact
        //===========================================
        public bool RetrieveListByContact(Contact cContact, SortCriteria[] sortCriteria)
        {
            bool bRetVal = false;
            switch(m_cType)
            {
                case 'N':
                    // This array cast succeeds only when the caller passed an array created as
                    // NoteSortCriteria[], or null. An array created as plain SortCriteria[] throws
                    // InvalidCastException even if every element is a note sort; the history case
                    // below has the same rule.
                    NoteSortCriteria[] nsortCriteria = (NoteSortCriteria[]) sortCriteria;
                    m_nList = m_ActFW.Notes.GetNotes(nsortCriteria, cContact);
                    bRetVal = true;
                    break;

                case 'H':
                    HistorySortCriteria[] hsortCriteria = (HistorySortCriteria[]) sortCriteria;
                    m_hList = m_ActFW.Histories.GetHistories(hsortCriteria, cContact);
                    bRetVal = true;
                    break;

                // 'G' takes the groups that hold the contact as a static member.
                case 'G':   //Group type
                    m_gList = m_ActFW.Groups.GetGroupsByStaticContact(cContact, sortCriteria);
                    bRetVal = true;
                    break;

                // 'g' takes the contact's dynamic group membership into the separate dynamic
                // field.
                case 'g':   //Group type
                    m_gDynamicList = m_ActFW.Groups.GetContactDynamicGroupMembership(cContact, sortCriteria);
                    bRetVal = true;
                    break;
            }
            return bRetVal;
        }

        //===========================================
        //RetrieveListByCompany
        //===========================================
        public bool RetrieveListByCompany(Company cCompany, SortCriteria[] sortCriteria)
        {
            bool bRetVal = false;
            // Contacts and opportunities come from the company itself and take the sort array
            // unchanged. Notes and histories go through the framework managers and need the typed
            // array cast described in RetrieveListByContact.
            switch(m_cType)
            {
                case 'N':
                    NoteSortCriteria[] nsortCriteria = (NoteSortCriteria[]) sortCriteria;
                    // Same argument shape as the group-scoped note and history fetches in this
                    // class: ExcludeHierarchy, null and false.
                    m_nList = m_ActFW.Notes.GetNotes( nsortCriteria, cCompany, AggregationType.ExcludeHierarchy, null, false);
                    bRetVal = true;
                    break;

                case 'H':
                    HistorySortCriteria[] hsortCriteria = (HistorySortCriteria[]) sortCriteria;
                    m_hList = m_ActFW.Histories.GetHistories(hsortCriteria, cCompany, AggregationType.ExcludeHierarchy, null, false);
                    bRetVal = true;
                    break;

                case 'C':	//Contact
                    m_cList = cCompany.GetContacts(sortCriteria);
                    bRetVal = true;
                    break;

                case 'O':	//Opportunity
                    m_oList = cCompany.GetOpportunities(sortCriteria);
                    bRetVal = true;
                    break;
            }

            return bRetVal;
        }

        //===========================================
        //RetrieveListByGroup
        //===========================================
        public bool RetrieveListByGroup(Group cGroup, SortCriteria[] sortCriteria)
        {
            bool bRetVal = false;
            // Mirrors RetrieveListByCompany with a group as the scope, including the typed sort
            // array rule for notes and histories.
            switch(m_cType)
            {
                case 'N':
                    NoteSortCriteria[] nsortCriteria = (NoteSortCriteria[]) sortCriteria;
                    m_nList = m_ActFW.Notes.GetNotes( nsortCriteria, cGroup, AggregationType.ExcludeHierarchy, null, false);
                    bRetVal = true;
                    break;

                case 'H':
                    HistorySortCriteria[] hsortCriteria = (HistorySortCriteria[]) sortCriteria;
                    m_hList = m_ActFW.Histories.GetHistories(hsortCriteria, cGroup, AggregationType.ExcludeHierarchy, null, false);
                    bRetVal = true;
                    break;

                case 'C':	//Contact
                    m_cList = cGroup.GetContacts(sortCriteria);
                    bRetVal = true;
                    break;

                case 'O':	//Opportunity
                    m_oList = cGroup.GetOpportunities(sortCriteria);
                    bRetVal = true;
                    break;
            }
            return bRetVal;
        }
        //===========================================
        //RetrieveListByHistory
        //===========================================
        public bool RetrieveListByHistory(History hHistory)
        {
            bool bRetVal = false;

            // Any exception while reading the history's linked lists is swallowed, and this
            // includes a null hHistory. Because bRetVal is set only after the assignment succeeds,
            // a failure is reported as false.
            try
            {
                switch(m_cType)
                {
                    case 'C':	//Contact
                        m_cList = hHistory.ContactList;
                        bRetVal = true;
                        break;

                    case 'O':	//Opportunity
                        m_oList = hHistory.OpportunityList;
                        bRetVal = true;
                        break;

                    case 'Y':	//Company
                        m_yList = hHistory.CompanyList;
                        bRetVal = true;
                        break;

                    case 'G':	//Group
                        m_gList = hHistory.GroupList;
                        bRetVal = true;
                        break;
                }
            }
            catch(Exception e)
            {
                e.ToString();
            }

            return bRetVal;
        }

        //===========================================
        //RetrieveListByNote
        //===========================================
        public bool RetrieveListByNote(Note nNote)
        {
            bool bRetVal = false;

            // A note yields contact, company and group lists only. Any other code, or any
            // exception including a null nNote, gives false.
            try
            {
                switch(m_cType)
                {
                    case 'C':	//Contact
                        m_cList = nNote.ContactList;
                        bRetVal = true;
                        break;

                    case 'Y':	//Company
                        m_yList = nNote.CompanyList;
                        bRetVal = true;
                        break;

                    case 'G':	//Group
                        m_gList = nNote.GroupList;
                        bRetVal = true;
                        break;
                }
            }
            catch(Exception e)
            {
                e.ToString();
            }

            return bRetVal;
        }

        //===========================================
        // RetrieveListByActivity
        // - used to retrieve associated list
        //===========================================
        public bool RetrieveListByActivity(Activity aActivity)
        {
            // Only the group list can be taken from an activity. aActivity must not be null,
            // because nothing here catches the resulting exception.
            if(m_cType != 'G')	//Group
                return false;

            m_gList = aActivity.GetGroups();
            return true;
        }

        //===========================================
        //RetrieveListByOpportunity
        //===========================================
        public bool RetrieveListByOpportunity(Opportunity opp, SortCriteria sortCriteria)
        {
            // The single sort criterion is wrapped in a one-element note sort array, so it must be
            // a NoteSortCriteria or null.
            bool bRetVal = false;
            switch(m_cType)
            {
                // 'P' is accepted but fetches nothing and returns false.
                case 'P':
                    break;
                case 'N':
                    NoteSortCriteria[] nsortCriteria = new NoteSortCriteria[1];
                    nsortCriteria[0] = (NoteSortCriteria) sortCriteria;
                    m_nList = m_ActFW.Notes.GetNotes(nsortCriteria, opp);
                    bRetVal = true;
                    break;
            }
            return bRetVal;
        }
        //===========================================
        //SetContactList
        //===========================================
        public bool SetNoteContactList(Note nNote)
        {
            // Hands the stored contact list to the note, so a contact retrieval or
            // ContactAsContactList call must come first.
            if(m_cType != 'C')	//Contact
                return false;

            // Whatever m_cList holds, including null, is assigned as it stands.
            nNote.ContactList = m_cList;
            return true;
        }
        //===========================================
        //SetContactList
        //===========================================
        public bool SetHistoryContactList(History hHistory)
        {
            if(m_cType != 'C')	//Contact
                return false;

            hHistory.ContactList = m_cList;
            return true;
        }

        //===========================================
        //CreateNote
        //===========================================
        public Note CreateNoteWithContacts(NoteType nType, string sNoteText, DateTime dtDisplayDate, bool bIsPrivate)
        {
            if(m_cType != 'C')	//Contact
                return null;

            // The new note is linked to the stored contact list.
            Note nNote = m_ActFW.Notes.CreateNote(nType, sNoteText, dtDisplayDate, bIsPrivate, m_cList);
            return nNote;
        }

        //===========================================
        //CreateHistory
        //===========================================
        public History CreateHistoryWithContacts(HistoryType hType, string sNoteText, DateTime dtDisplayDate, bool bIsPrivate)
        {
            if(m_cType != 'C')	//Contact
                return null;

            // dtDisplayDate is passed twice, and an empty Guid, an empty string and null fill the
            // remaining arguments.
            History hHistory = m_ActFW.Histories.CreateHistory(m_cList, Guid.Empty, hType, bIsPrivate, 
                dtDisplayDate, dtDisplayDate, sNoteText, "", null);
            return hHistory;
        }

        //===========================================
        //ContactAsContactList
        //===========================================
        public bool ContactAsContactList(Contact cContact)
        {
            // Replaces the stored contact list with one built from the single contact, ready for
            // the note and history helpers above.
            if(m_cType != 'C')	//Contact
                return false;

            m_cList = m_ActFW.Contacts.GetContactAsContactList(cContact);
            return true;
        }
        //===========================================
        //Contains
        //===========================================
        public bool Contains(Object o)
        {
            bool bRetVal = false;
            // Only the group codes support membership tests and other codes answer false. A
            // non-null argument that is not a Group throws InvalidCastException.
            switch(m_cType)
            {
                case 'G':
                    bRetVal = m_gList.Contains((Group)o);
                    break;
                case 'g':
                    bRetVal = m_gDynamicList.Contains((Group)o);
                    break;
            }
            return bRetVal;
        }

        //===========================================
        //HelperAddContactToGroup
        //===========================================
        public bool HelperAddContactToGroup(Group gGroup, Contact cContact)
        {
            // Works regardless of m_cType and of the stored lists. The contact is wrapped in a
            // contact list because AppendStaticContacts takes a list, and true is always returned.
            ContactList cList = m_ActFW.Contacts.GetContactAsContactList(cContact);
            gGroup.AppendStaticContacts(cList);
            return true;
        }

        //===========================================
        //HelperRemoveContactFromGroup
        //===========================================
        public bool HelperRemoveContactFromGroup(Group gGroup, Contact cContact)
        {
            // Rebuilds the group's static members without the contact: the IDs of all other
            // members are copied, fetched again and set back. Example: static members X, Y and Z
            // with Y removed give a two-slot array holding X and Z, which then becomes the new
            // member list.
            ContactList cList = gGroup.GetStaticContacts(null);
            ContactList cReturnList=null;
            Guid[] guidArray = null;

            // When the contact is not a static member, guidArray stays null.
            if(cList.Contains(cContact))
            {
                int iSize = cList.Count;
                int j=0;

                // Sized one below the member count, to hold everyone except the contact being
                // removed.
                guidArray = new Guid[iSize-1];

                for(int i=0;i<iSize;i++)
                {
                    // Members are compared by ID, and j advances only for the ones that are kept.
                    if(cContact.ID != cList[i].ID)
                    {
                        guidArray[j++] = cList[i].ID;
                    }
                }
            }

            // A null guidArray means the contact was not found, so false is returned and the group
            // is left unchanged.
            if ( guidArray != null)
            {
                cReturnList = m_ActFW.Contacts.GetContactsByID(null, guidArray);
                // An empty result, as when the contact was the only member, clears the static
                // contacts instead of setting them.
                if ( cReturnList.Count > 0)
                    gGroup.SetStaticContacts(cReturnList);
                else gGroup.ClearStaticContacts();
                return true;
            }
            else return false;

        }

        //===========================================
        //RetrieveSecondaryContactList
        //===========================================
        public bool RetrieveSecondaryContactList(SortCriteria sortCriteria, Contact cParent)
        {
            // Ignores m_cType and always overwrites m_cList, then returns true; the result is
            // visible through Count and GetItem only when the code is 'C'.
            bool bRetVal = false;
            SortCriteria [] sortCriteriaArray = new SortCriteria[1];
            sortCriteriaArray[0] = sortCriteria;

            m_cList = m_ActFW.Contacts.GetSecondaryContacts(sortCriteriaArray,cParent);
            bRetVal = true;

            return bRetVal;
        }
        //===========================================
        //RetrieveListByLookup
        //===========================================
        public bool RetrieveListByLookup (Lookup lookup)
        {
            bool bRetVal = false;

            // Only 'G' is handled. The lookup must be a GroupLookup or the cast throws, and its
            // groups are fetched with no sort.
            switch(m_cType)
            {
                case 'G':
                    m_gList = ((GroupLookup)lookup).GetGroups(null);
                    bRetVal = true;
                    break;
            }

            return bRetVal;
        }

        //====================================================
        //RetrieveActivityInstanceList
        //====================================================
        public bool RetrieveActivityInstanceList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, DateTime dtStart, DateTime dtEnd)
        {
            // Delegates to the time-range overload with no group, so it succeeds only for 'A' and
            // resets any other code to '\0'.
            return RetrieveList(sortCriteria, filterCriteria, null, dtStart, dtEnd);
        }

        //=====================================================
        //Login
        //=====================================================
        public void Logon(string sPadFile, string sUserName, string sPassword)
        {
            // Passes the pad file and credentials straight to the framework; no stored list or
            // type code is read or changed.
            m_ActFW.LogOn(sPadFile, sUserName, sPassword);
        }

        //===========================================================
        //HelperSetActivityGroupList
        //- sets the group list for a given activity
        //===========================================================
        public bool HelperSetActivityGroupList(Activity aActivity, Guid [] gGuids)
        {
            // Replaces the activity's groups with those found for the given IDs. Works regardless
            // of m_cType and always returns true.
            GroupList gList = m_ActFW.Groups.GetGroupsByID(null,gGuids);
            aActivity.SetGroups(gList);
            return true;
        }

        //=======================================================================
        //GetActivityList
        //=======================================================================
        private ActivityList GetActivityList(Act.Shared.Collections.SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, Group gGroup, DateTime dtMin, DateTime dtMax)
        {
            ActivitySortCriteria aSortCriteria = null;
            IActivityFilterCriteria[] aFilters = null;
            ActivityFieldDescriptor fd;

            // A supplied sort must be an ActivitySortCriteria or the cast throws. Without one,
            // activities are ordered by STARTTIME ascending.
            if ( sortCriteria != null)
                aSortCriteria = (ActivitySortCriteria) sortCriteria;
            else
            {
                fd = m_ActFW.Activities.GetFieldDescriptor("STARTTIME");
                aSortCriteria = new ActivitySortCriteria(fd, System.ComponentModel.ListSortDirection.Ascending);
            }

            // Only the first entry is checked for null. An empty array or a null first entry swaps
            // in the default filter ISCLEARED equals false, while a null later entry is copied
            // into the filter array as it stands.
            if(filterCriteria == null || filterCriteria.Length == 0 || filterCriteria[0] == null)
            {
                fd = m_ActFW.Activities.GetFieldDescriptor("ISCLEARED");
                aFilters = new IActivityFilterCriteria[1];
                aFilters[0] = new ActivityComparisonFilterCriteria(fd,Act.Framework.ComparisonFilterCriteria.Operation.Equality,false);
            }
            else
            {
                // Each supplied filter is cast to the activity filter interface, so ActivityFilter
                // objects fit here and other filter kinds throw InvalidCastException.
                aFilters = new IActivityFilterCriteria[filterCriteria.Length];
                for(int i=0; i<filterCriteria.Length; i++)
                    aFilters[i] = (IActivityFilterCriteria) filterCriteria[i];
            }

            // Writes m_aList directly as well as returning it, so the assignment made by the
            // caller stores the same list.
            m_aList = null;

            // Both paths pass FirstInstanceRestriction.First and false; the grouped call only adds
            // gGroup as a last argument.
            if(gGroup == null)
                m_aList = m_ActFW.Activities.GetTaskListItems(aSortCriteria, aFilters, dtMin, dtMax, FirstInstanceRestriction.First, false);
            else
                m_aList = m_ActFW.Activities.GetTaskListItems(aSortCriteria, aFilters, dtMin, dtMax, FirstInstanceRestriction.First, false, gGroup);

            return m_aList;

        }

        //===========================================================
        //GetContactList
        //===========================================================
        private ContactList GetContactList(SortCriteria sortCriteria, IFilterCriteria [] filterCriteria, Group gGroup)
        {
            // The sort is wrapped in a one-element array even when it is null, so the framework
            // receives an array holding null rather than a null array; GetGroupList is the one
            // fetcher that passes a null array instead.
            SortCriteria[] sortCriteriaArray = new SortCriteria[1];
            sortCriteriaArray[0] = sortCriteria;

            m_cList = null;

            // Without a group all contacts are fetched; with one, only that group's contacts.
            if(gGroup == null)
                m_cList = m_ActFW.Contacts.GetContacts(sortCriteriaArray);
            else
                m_cList = gGroup.GetContacts(sortCriteriaArray);

            return m_cList;
        }
        //===========================================================
        //GetNoteList
        //===========================================================
        private NoteList GetNoteList(SortCriteria sortCriteria, IFilterCriteria [] filterCriteria, Group gGroup)
        {
            // A non-null sort must be a NoteSortCriteria or the cast throws.
            NoteSortCriteria[] nsortCriteria = new NoteSortCriteria[1];
            nsortCriteria[0] = (NoteSortCriteria) sortCriteria;

            m_nList = null;

            // Group-scoped notes use the same ExcludeHierarchy form as RetrieveListByGroup.
            if(gGroup == null)
                m_nList = m_ActFW.Notes.GetNotes(nsortCriteria);
            else
                m_nList = m_ActFW.Notes.GetNotes(nsortCriteria, gGroup, AggregationType.ExcludeHierarchy, null, false);

            return m_nList;
        }

        //===========================================================
        //GetHistoryList
        //===========================================================
        private HistoryList GetHistoryList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, Group gGroup)
        {
            // Same shape as GetNoteList: the sort must be a HistorySortCriteria or null.
            HistorySortCriteria[] hsortCriteria = new HistorySortCriteria[1];
            hsortCriteria[0] = (HistorySortCriteria) sortCriteria;

            m_hList = null;

            if(gGroup == null)
                m_hList = m_ActFW.Histories.GetHistories(hsortCriteria);
            else
                m_hList = m_ActFW.Histories.GetHistories(hsortCriteria, gGroup, AggregationType.ExcludeHierarchy, null, false);

            return m_hList;
        }

        //===========================================================
        //GetGroupList
        //===========================================================
        private GroupList GetGroupList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria)
        {
            m_gList = null;

            // A null sort passes a null array, unlike the other list fetchers, which pass a
            // one-element array holding null.
            if(sortCriteria == null)
                m_gList = m_ActFW.Groups.GetGroups(null);
            else
            {
                SortCriteria[] sortCriteriaArray = new SortCriteria[1];
                sortCriteriaArray[0] = sortCriteria;

                m_gList = m_ActFW.Groups.GetGroups(sortCriteriaArray);
            }

            return m_gList;
        }

        //===========================================================
        //GetOpportunityList
        //===========================================================
        private OpportunityList GetOpportunityList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, Group gGroup)
        {
            m_oList = null;
            SortCriteria[] sortCriteriaArray = new SortCriteria[1];
            sortCriteriaArray[0] = sortCriteria;

            // Filters reach the framework only on the ungrouped path; with a group, only the sort
            // applies.
            if(gGroup == null)
                m_oList = m_ActFW.Opportunities.GetOpportunities(sortCriteriaArray, filterCriteria);
            else
                m_oList = gGroup.GetOpportunities(sortCriteriaArray);

            return m_oList;
        }

        //===========================================================
        //GetCompanyList
        //===========================================================
        private CompanyList GetCompanyList(SortCriteria sortCriteria, IFilterCriteria[] filterCriteria, Group gGroup)
        {
            m_yList = null;
            SortCriteria[] sortCriteriaArray = new SortCriteria[1];
            sortCriteriaArray[0] = sortCriteria;

            // Same split as GetOpportunityList: filters are passed on only when there is no group.
            if(gGroup == null)
                m_yList = m_ActFW.Companies.GetCompanies(sortCriteriaArray, filterCriteria);
            else
                m_yList = gGroup.GetCompanies(sortCriteriaArray);

            return m_yList;
        }

        //===========================================================
        // GetEventList
        //===========================================================
        private ActivityList GetEventList()
        {
            // Events come from the framework's global event list and take no sort, filter or
            // group.
            m_eList = m_ActFW.Activities.GetGlobalEvents();
            return m_eList;
        }
        //===========================================================
        //INDEX OF KEY PRIVATE METHODS
        //===========================================================
        private int IndexOfKey_Activity(Guid gGuid)
        {
            // Linear scan by ActivityId that stops at the first match, so a repeated ActivityId
            // gives its earliest position.
            for(int i=0; i<m_aList.Count; i++)
                if(m_aList[i].ActivityId == gGuid)
                    return i;

            return -1;
        }
        private int IndexOfKey_Contact(Guid gGuid)
        {
            // The only key lookup that swallows exceptions; a list that was never retrieved yields
            // -1 here instead of throwing.
            int i = -1;
            try
            {
                i = m_cList.IndexOfKey(gGuid);
            }
            catch(Exception e)
            {
                e.ToString();
                i = -1;
            }
            return i;
        }
        private int IndexOfKey_History(Guid gGuid)
        {
            // Linear scan comparing each history's ID with gGuid.
            for(int i=0; i<m_hList.Count; i++)
                if(m_hList[i].ID == gGuid)
                    return i;

            return -1;
        }
        private int IndexOfKey_Group(Guid gGuid)
        {
            // Delegates to the group list's own IndexOfKey.
            return m_gList.IndexOfKey(gGuid);
        }
        private int IndexOfKey_GroupDynamic(Guid gGuid)
        {
            // Same as the static group lookup, but reads the dynamic list filled for 'g'.
            return m_gDynamicList.IndexOfKey(gGuid);
        }
        private int IndexOfKey_Note(Guid gGuid)
        {
            // Linear scan comparing each note's ID with gGuid.
            for(int i=0; i<m_nList.Count; i++)
                if(m_nList[i].ID == gGuid)
                    return i;

            return -1;
        }

        private int IndexOfKey_Opportunity(Guid gGuid)
        {
            // Delegates to the opportunity list's own IndexOfKey.
            return m_oList.IndexOfKey(gGuid);
        }

        private int IndexOfKey_Company(Guid gGuid)
        {
            // Delegates to the company list's own IndexOfKey.
            return m_yList.IndexOfKey(gGuid);
        }

        private int IndexOfKey_Event(Guid gGuid)
        {
            // Same scan as IndexOfKey_Activity, run over the event list.
            for(int i=0; i<m_eList.Count; i++)
                if(m_eList[i].ActivityId == gGuid)
                    return i;

            return -1;
        }

        //=============================================
        //RetrieveListByID_
        //=============================================
        private bool RetrieveListByID_Activity(Guid [] guidArray)
        {
            m_aList = null;

            // Because the field is cleared first, a fetch that throws leaves it null rather than
            // holding the previous list; each RetrieveListByID_ helper follows this pattern and
            // returns true whenever the fetch returns.
            m_aList = m_ActFW.Activities.GetActivityInstancesByActivityId(guidArray);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_Contact(Guid [] guidArray)
        {
            m_cList = null;

            // The null first argument means no sort is applied to the fetched contacts.
            m_cList = m_ActFW.Contacts.GetContactsByID(null,guidArray);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_Note(Guid [] guidArray)
        {
            m_nList = null;

            m_nList = m_ActFW.Notes.GetNotesByID(null,guidArray);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_History(Guid [] guidArray)
        {
            m_hList = null;

            m_hList = m_ActFW.Histories.GetHistoriesByID(null,guidArray);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_Group(Guid [] guidArray)
        {
            m_gList = null;

            // Group IDs are fetched unsorted into m_gList; the dynamic group list is not touched.
            m_gList = m_ActFW.Groups.GetGroupsByID(null,guidArray);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_Opportunity(Guid [] guidArray)
        {
            m_oList = null;

            // Opportunities are fetched by passing the IDs as the first argument of
            // GetOpportunities, with null as the second.
            m_oList = m_ActFW.Opportunities.GetOpportunities(guidArray, null);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_Company(Guid [] guidArray)
        {
            m_yList = null;

            // Companies are fetched unsorted by ID.
            m_yList = m_ActFW.Companies.GetCompaniesByID(null,guidArray);
            return true;
        }

        //=============================================
        private bool RetrieveListByID_Event(Guid [] guidArray)
        {
            m_eList = null;

            // Uses the same activity-instance fetch as 'A', but stores the result in m_eList, so
            // m_aList is left unchanged.
            m_eList = m_ActFW.Activities.GetActivityInstancesByActivityId(guidArray);
            return true;
        }

    }
}
