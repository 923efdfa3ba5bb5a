// Stands in for the ACT! framework SDK, which can't be had: contacts, companies, groups, group lookups
// and opportunities, read from the PAD file's tables and its LINK table. Written from the callers in
// src/cs alone.
using System;

using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace Act.Framework.Contacts
{
    public class Contact : ActRecord
    {
        public string Name
        {
            get { return m_sText; }
        }
    }

    public class ContactList : ActList<Contact>
    {
        internal ContactList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria)
            : base(ActFW, "SELECT ID, NAME FROM CONTACT C", sWhere, sortCriteria, null)
        {
        }
    }

    //===========================================
    // ContactManager
    //===========================================
    public class ContactManager
    {
        internal ActFramework m_ActFW;

        public ContactList GetContacts(SortCriteria[] sortCriteria)
        {
            return new ContactList(m_ActFW, null, sortCriteria);
        }
        public ContactList GetContactsByID(SortCriteria[] sortCriteria, Guid[] guidArray)
        {
            return new ContactList(m_ActFW, ActFramework.IdIn(guidArray), sortCriteria);
        }
        public ContactList GetContactAsContactList(Contact cContact)
        {
            return GetContactsByID(null, new Guid[] { cContact.ID });
        }
        public ContactList GetSecondaryContacts(SortCriteria[] sortCriteria, Contact cParent)
        {
            return new ContactList(m_ActFW, cParent.Children(), sortCriteria);
        }
    }
}

namespace Act.Framework.Companies
{
    public class Company : ActRecord
    {
        public string Name
        {
            get { return m_sText; }
        }
        public ContactList GetContacts(SortCriteria[] sortCriteria)
        {
            return new ContactList(m_ActFW, Children(), sortCriteria);
        }
        public OpportunityList GetOpportunities(SortCriteria[] sortCriteria)
        {
            return new OpportunityList(m_ActFW, Children(), sortCriteria, null);
        }
    }

    public class CompanyList : ActList<Company>
    {
        internal CompanyList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
            : base(ActFW, "SELECT ID, NAME FROM COMPANY Y", sWhere, sortCriteria, filterCriteria)
        {
        }
    }

    //===========================================
    // CompanyManager
    //===========================================
    public class CompanyManager
    {
        internal ActFramework m_ActFW;

        public CompanyList GetCompanies(SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
        {
            return new CompanyList(m_ActFW, null, sortCriteria, filterCriteria);
        }
        public CompanyList GetCompaniesByID(SortCriteria[] sortCriteria, Guid[] guidArray)
        {
            return new CompanyList(m_ActFW, ActFramework.IdIn(guidArray), sortCriteria, null);
        }
    }
}

namespace Act.Framework.Groups
{
    //===========================================
    // Group
    // - its static contacts are LINKed to it; a dynamic group's QUERY selects more
    //===========================================
    public class Group : ActRecord
    {
        public string Name
        {
            get { return m_sText; }
        }
        public ContactList GetContacts(SortCriteria[] sortCriteria)
        {
            string sQuery = m_ActFW.Rows("SELECT QUERY FROM GRP WHERE ID = $p0", ID.ToString())[0][0];
            return new ContactList(m_ActFW, sQuery == null ? Children() : Children() + " OR (" + sQuery + ")", sortCriteria);
        }
        public OpportunityList GetOpportunities(SortCriteria[] sortCriteria)
        {
            return new OpportunityList(m_ActFW, Children(), sortCriteria, null);
        }
        public CompanyList GetCompanies(SortCriteria[] sortCriteria)
        {
            return new CompanyList(m_ActFW, Children(), sortCriteria, null);
        }
        public ContactList GetStaticContacts(SortCriteria[] sortCriteria)
        {
            return new ContactList(m_ActFW, Children(), sortCriteria);
        }
        public void AppendStaticContacts(ContactList cList)
        {
            LinkChildren(null, cList);
        }
        public void SetStaticContacts(ContactList cList)
        {
            LinkChildren("CONTACT", cList);
        }
        public void ClearStaticContacts()
        {
            LinkChildren<Contact>("CONTACT", null);
        }
    }

    public class GroupList : ActList<Group>
    {
        internal GroupList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria)
            : base(ActFW, "SELECT ID, NAME FROM GRP G", sWhere, sortCriteria, null)
        {
        }
    }

    //===========================================
    // GroupManager
    //===========================================
    public class GroupManager
    {
        internal ActFramework m_ActFW;

        public GroupList GetGroups(SortCriteria[] sortCriteria)
        {
            return new GroupList(m_ActFW, null, sortCriteria);
        }
        public GroupList GetGroupsByID(SortCriteria[] sortCriteria, Guid[] guidArray)
        {
            return new GroupList(m_ActFW, ActFramework.IdIn(guidArray), sortCriteria);
        }
        public GroupList GetGroupsByStaticContact(Contact cContact, SortCriteria[] sortCriteria)
        {
            return new GroupList(m_ActFW, cContact.Parents(), sortCriteria);
        }

        //===========================================
        // GetContactDynamicGroupMembership
        // - the dynamic groups whose QUERY selects the contact
        //===========================================
        public GroupList GetContactDynamicGroupMembership(Contact cContact, SortCriteria[] sortCriteria)
        {
            string sWhere = "0";
            foreach (string[] aRow in m_ActFW.Rows("SELECT ID, QUERY FROM GRP WHERE QUERY IS NOT NULL"))
                sWhere += " OR (ID = '" + aRow[0] + "' AND EXISTS (SELECT 1 FROM CONTACT C WHERE C.ID = '" + cContact.ID + "' AND (" + aRow[1] + ")))";
            return new GroupList(m_ActFW, sWhere, sortCriteria);
        }
    }
}

namespace Act.Framework.Lookups
{
    // the base of the lookups; the stand-in has only GroupLookup
    public class Lookup
    {
    }

    //===========================================
    // GroupLookup
    // - the groups that a clause over GRP G selects
    //===========================================
    public class GroupLookup : Lookup
    {
        ActFramework m_ActFW;
        string m_sClause;

        public GroupLookup(ActFramework ActFW, string sClause)
        {
            m_ActFW = ActFW;
            m_sClause = sClause;
        }
        public GroupList GetGroups(SortCriteria[] sortCriteria)
        {
            return new GroupList(m_ActFW, m_sClause, sortCriteria);
        }
    }
}

namespace Act.Framework.Opportunities
{
    public class Opportunity : ActRecord
    {
        public string Name
        {
            get { return m_sText; }
        }
    }

    public class OpportunityList : ActList<Opportunity>
    {
        internal OpportunityList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
            : base(ActFW, "SELECT ID, NAME FROM OPPORTUNITY O", sWhere, sortCriteria, filterCriteria)
        {
        }
    }

    //===========================================
    // OpportunityManager
    //===========================================
    public class OpportunityManager
    {
        internal ActFramework m_ActFW;

        public OpportunityList GetOpportunities(SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
        {
            return new OpportunityList(m_ActFW, null, sortCriteria, filterCriteria);
        }
        public OpportunityList GetOpportunities(Guid[] guidArray, SortCriteria[] sortCriteria)
        {
            return new OpportunityList(m_ActFW, ActFramework.IdIn(guidArray), sortCriteria, null);
        }
    }
}
