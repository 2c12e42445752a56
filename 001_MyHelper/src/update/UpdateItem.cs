/*
 * Holds one update entry's file path, name, integer version and description as a [Serializable]
 * object, so formatters that honour that attribute copy its private fields.
 */
using System;

namespace MyHelper.update
{
    [Serializable]
    public class UpdateItem
    {
        public UpdateItem()
        {
        }

        /// <summary>
        /// Fields start as empty strings and zero, so a new instance has no null values.
        /// </summary>
        string m_FilePath = "";

        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }

        string m_FileName = "";

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        int m_FileVersion = 0;

        public int FileVersion
        {
            get { return m_FileVersion; }
            set { m_FileVersion = value; }
        }

        string m_FileDescr = "";

        public string FileDescr
        {
            get { return m_FileDescr; }
            set { m_FileDescr = value; }
        }
    }
}
