/*
 * Plain stand-in of WMI's IIS 6 provider (namespace root\MicrosoftIISv2) under the names of
 * System.Management, because Mono's System.Management throws NotImplementedException: only what
 * MyHelper.WMIHelper calls. The sites (IIsWebServerSetting) and virtual directories
 * (IIsWebVirtualDirSetting) are the elements of MicrosoftIISv2.xml beside the program, their
 * properties its attributes. Start and Stop on IIsWebServer='<Name>' set that site's ServerState in
 * the file (2 started, 4 stopped); a key that names no site throws ManagementException, as WMI does.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class ObjectGetOptions
    {
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
        {
            Path = new ManagementPath(path);
        }

        public ManagementPath Path { get; private set; }

        internal static string DataFile
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MicrosoftIISv2.xml"); }
        }

        public void Connect()
        {
            if (!Path.Path.EndsWith(@"\root\MicrosoftIISv2", StringComparison.OrdinalIgnoreCase) || !File.Exists(DataFile))
                throw new ManagementException("Invalid namespace");
        }
    }

    public class ManagementObject
    {
        private readonly ManagementPath m_Path;
        private readonly XElement m_Element;

        /// <summary>
        /// Binds lazily, as WMI does: the key is looked up only when a method is invoked.
        /// </summary>
        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            m_Path = path;
        }

        internal ManagementObject(XElement element)
        {
            m_Element = element;
        }

        public object this[string propertyName]
        {
            get
            {
                XAttribute a = m_Element.Attribute(propertyName);
                if (a == null) throw new ManagementException("Not found");
                return a.Value;
            }
        }

        /// <summary>
        /// Start and Stop of an IIsWebServer: the path's key is the site's metabase Name.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            string[] parts = m_Path.Path.Split(new[] { '=' }, 2);
            string state = methodName == "Start" ? "2" : methodName == "Stop" ? "4" : null;
            if (state == null || parts.Length < 2 || !parts[0].Equals("IIsWebServer", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Invalid method");

            string key = parts[1].Trim('\'', '"');
            XDocument doc = XDocument.Load(ManagementScope.DataFile);
            XElement site = doc.Root.Elements()
                .FirstOrDefault(e => e.Name.LocalName.Equals("IIsWebServerSetting", StringComparison.OrdinalIgnoreCase)
                    && (string)e.Attribute("Name") == key);
            if (site == null) throw new ManagementException("Not found");
            site.SetAttributeValue("ServerState", state);
            doc.Save(ManagementScope.DataFile);
            return 0;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_Objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_Objects = objects;
        }

        public int Count
        {
            get { return m_Objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly ManagementScope m_Scope;
        private readonly ObjectQuery m_Query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            m_Scope = scope;
            m_Query = query;
        }

        /// <summary>
        /// Runs "SELECT * FROM <class>": every element of that class, whatever the case of its name.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            m_Scope.Connect();
            string[] words = m_Query.QueryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string className = words[words.Length - 1];
            List<ManagementObject> found = XDocument.Load(ManagementScope.DataFile).Root.Elements()
                .Where(e => e.Name.LocalName.Equals(className, StringComparison.OrdinalIgnoreCase))
                .Select(e => new ManagementObject(e)).ToList();
            return new ManagementObjectCollection(found);
        }
    }
}
