/*
 * Implements the activity filter interface by handing back a stored SQL clause over aliased
 * activity columns: the constructor sets a default STARTTIME range, SetClause replaces it, IsDB
 * answers true and Fields returns null.
 */
using Act.Framework;
using Act.Framework.Activities;

namespace LanroZo
{
    /// <summary>
    /// Activity filter that supplies a SQL clause
    /// </summary>
    public class ActivityFilter : IActivityFilterCriteria
    {
        string m_sClause;
        public ActivityFilter()
        {
            m_sClause = "A.STARTTIME >= '1900-01-01 08:00' AND A.STARTTIME < '2073-06-07 07:00'";
        }
        public bool IsDB()
        {
            return true;
        }
        public ActivityFieldDescriptor[] Fields
        {
            get
            {
                return null;
            }
        }
        public string GetClause()
        {
            return m_sClause;
        }
        public void SetClause( string sClause)
        {
            m_sClause = sClause;
        }
    }
}
