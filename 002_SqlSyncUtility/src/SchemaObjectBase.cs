/*
 * Base of the schema classes: the database the object belongs to and its name.
 */
namespace SqlSyncUtility
{
    public abstract class SchemaObjectBase
    {
        protected DatabaseSchema m_Database;
        protected string m_Name;

        public DatabaseSchema Database
        {
            get { return m_Database; }
        }

        public string Name
        {
            get { return m_Name; }
        }
    }
}
