// Stands in for the ACT! framework SDK, which can't be had: activities and global events, read from
// the ACTIVITY table of the PAD file. Written from the callers in src/cs alone.
using System;
using System.ComponentModel;
using System.Globalization;

using Act.Framework.ComponentModel;
using Act.Framework.Groups;
using Act.Shared.Collections;

namespace Act.Framework.Activities
{
    // the stand-in has no recurring activities: each activity is its own first instance
    public enum FirstInstanceRestriction
    {
        First
    }

    //===========================================
    // ActivityFieldDescriptor
    // - names a column of ACTIVITY
    //===========================================
    public class ActivityFieldDescriptor
    {
        internal ActivityFieldDescriptor(string sColumnName)
        {
            ColumnName = sColumnName;
        }
        public string ColumnName { get; private set; }
    }

    public class ActivitySortCriteria : SortCriteria
    {
        public ActivitySortCriteria(ActivityFieldDescriptor fd, ListSortDirection direction) : base(fd.ColumnName, direction)
        {
        }
    }

    // a filter of activities; its clause names the table ACTIVITY as A
    public interface IActivityFilterCriteria : IFilterCriteria
    {
    }

    public class ActivityComparisonFilterCriteria : ComparisonFilterCriteria, IActivityFilterCriteria
    {
        public ActivityComparisonFilterCriteria(ActivityFieldDescriptor fd, Operation op, object oValue) : base("A." + fd.ColumnName, op, oValue)
        {
        }
    }

    //===========================================
    // Activity
    //===========================================
    public class Activity : ActRecord
    {
        public Guid ActivityId
        {
            get { return ID; }
        }
        public string Regarding
        {
            get { return m_sText; }
        }
        public GroupList GetGroups()
        {
            return new GroupList(m_ActFW, Children(), null);
        }
        public void SetGroups(GroupList gList)
        {
            LinkChildren("GRP", gList);
        }
    }

    public class ActivityList : ActList<Activity>
    {
        internal ActivityList(ActFramework ActFW, string sWhere, SortCriteria[] sortCriteria, IFilterCriteria[] filterCriteria)
            : base(ActFW, "SELECT ID, REGARDING FROM ACTIVITY A", sWhere, sortCriteria, filterCriteria)
        {
        }
    }

    //===========================================
    // ActivityManager
    //===========================================
    public class ActivityManager
    {
        internal ActFramework m_ActFW;

        public readonly DateTime MIN_SMALL_DATE_TIME = new DateTime(1900, 1, 1, 0, 0, 0);
        public readonly DateTime MAX_SMALL_DATE_TIME = new DateTime(2079, 6, 6, 23, 59, 0);

        public ActivityFieldDescriptor GetFieldDescriptor(string sColumnName)
        {
            return new ActivityFieldDescriptor(sColumnName);
        }

        //===========================================
        // GetTaskListItems
        // - the activities that are not events, with STARTTIME in [dtStart, dtEnd); of gGroup when it is given
        //===========================================
        public ActivityList GetTaskListItems(ActivitySortCriteria sortCriteria, IActivityFilterCriteria[] filterCriteria, DateTime dtStart, DateTime dtEnd,
            FirstInstanceRestriction restriction, bool bFlag, Group gGroup = null)
        {
            string sWhere = "ISEVENT = 0 AND STARTTIME >= '" + dtStart.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
                + "' AND STARTTIME < '" + dtEnd.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + "'";
            if (gGroup != null)
                sWhere += " AND " + gGroup.Parents();
            return new ActivityList(m_ActFW, sWhere, new SortCriteria[] { sortCriteria }, filterCriteria);
        }

        public ActivityList GetGlobalEvents()
        {
            return new ActivityList(m_ActFW, "ISEVENT = 1", null, null);
        }

        public ActivityList GetActivityInstancesByActivityId(Guid[] guidArray)
        {
            return new ActivityList(m_ActFW, ActFramework.IdIn(guidArray), null, null);
        }
    }
}
