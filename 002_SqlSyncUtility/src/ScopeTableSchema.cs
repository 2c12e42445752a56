/*
 * One table of a sync scope as scope.xml lists it: the scope, the table, its place in the scope's
 * order, and whether this run has just linked it.
 */
namespace SqlSyncUtility
{
    public class ScopeTableSchema
    {
        private string m_Scope_name;
        private string m_Table_name;
        private int m_Table_sort;
        private bool m_IsNew = false;

        public string Scope_name
        {
            get { return m_Scope_name; }
            set { m_Scope_name = value; }
        }

        public string Table_name
        {
            get { return m_Table_name; }
            set { m_Table_name = value; }
        }

        public int Table_sort
        {
            get { return m_Table_sort; }
            set { m_Table_sort = value; }
        }

        public bool IsNew
        {
            get { return m_IsNew; }
            set { m_IsNew = value; }
        }
    }
}
