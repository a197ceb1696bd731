// Stand-in for System.DirectoryServices as the installer uses it: the IIS metabase reached
// through ADSI with IIS://<machine>/W3SVC/... paths. IIS is not on these machines, so the
// metabase is a plain XML file named by the environment variable IIS_METABASE: each element is
// an entry, its element name the SchemaClassName, its Name attribute the key and its other
// attributes the properties. Only the members that the installer calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace System.DirectoryServices
{
    public class DirectoryEntry
    {
        // The entries of one metabase file share one document, as IIS's entries share the
        // metabase; CommitChanges saves it.
        private static readonly Dictionary<string, XmlDocument> documents = new Dictionary<string, XmlDocument>();

        internal readonly string file;
        internal readonly XmlElement element;

        public DirectoryEntry(string path)
        {
            const string scheme = "IIS://";
            if (path == null || !path.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format("{0} is not an IIS:// path.", path));
            }
            string metabase = Environment.GetEnvironmentVariable("IIS_METABASE");
            if (string.IsNullOrEmpty(metabase))
            {
                throw new InvalidOperationException("IIS_METABASE names no metabase file.");
            }
            file = Path.GetFullPath(metabase);
            XmlDocument document;
            if (!documents.TryGetValue(file, out document))
            {
                document = new XmlDocument() { XmlResolver = null };
                document.Load(file);
                documents[file] = document;
            }

            // The first part is the machine; the rest is walked by key from the machine's entry.
            string[] keys = path.Substring(scheme.Length).Split('/');
            element = document.DocumentElement;
            for (int i = 1; i < keys.Length && element != null; i++)
            {
                if (keys[i].Length > 0)
                {
                    element = FindChild(element, keys[i], null);
                }
            }
            if (element == null)
            {
                throw new InvalidOperationException(string.Format("The metabase has no entry at {0}.", path));
            }
        }

        internal DirectoryEntry(string file, XmlElement element)
        {
            this.file = file;
            this.element = element;
        }

        public string Name
        {
            get { return element.GetAttribute("Name"); }
        }

        public string SchemaClassName
        {
            get { return element.LocalName; }
        }

        public DirectoryEntry Parent
        {
            get { return element.ParentNode is XmlElement ? new DirectoryEntry(file, (XmlElement)element.ParentNode) : null; }
        }

        public DirectoryEntries Children
        {
            get { return new DirectoryEntries(this); }
        }

        public PropertyCollection Properties
        {
            get { return new PropertyCollection(element); }
        }

        public object Invoke(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "AppCreate3":
                    // Arguments: the application mode, the pool name and whether a missing pool
                    // is created.
                    string poolName = Convert.ToString(args[1], CultureInfo.InvariantCulture);
                    XmlElement pools = null;
                    for (XmlNode node = element; node is XmlElement && pools == null; node = node.ParentNode)
                    {
                        pools = FindChild((XmlElement)node, "AppPools", null);
                    }
                    if (pools == null || FindChild(pools, poolName, null) == null)
                    {
                        if (pools == null || !Convert.ToBoolean(args[2]))
                        {
                            throw new InvalidOperationException(string.Format("The application pool {0} does not exist.", poolName));
                        }
                        new DirectoryEntry(file, pools).Children.Add(poolName, "IIsApplicationPool");
                    }
                    element.SetAttribute("AppIsolated", Convert.ToString(args[0], CultureInfo.InvariantCulture));
                    element.SetAttribute("AppPoolId", poolName);
                    return null;
                case "Delete":
                    // A container operation: removes the child of the given class and name, which
                    // Find looks up and throws for when there is none.
                    DirectoryEntry child = Children.Find(Convert.ToString(args[1], CultureInfo.InvariantCulture),
                        Convert.ToString(args[0], CultureInfo.InvariantCulture));
                    element.RemoveChild(child.element);
                    return null;
                default:
                    throw new NotSupportedException(string.Format("The method {0} is not supported.", methodName));
            }
        }

        public void CommitChanges()
        {
            element.OwnerDocument.Save(file);
        }

        /// <summary>
        /// Keys and class names compare case-insensitively, as in the metabase; a null class name
        /// matches any class.
        /// </summary>
        internal static XmlElement FindChild(XmlElement parent, string name, string schemaClassName)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && string.Equals(child.GetAttribute("Name"), name, StringComparison.OrdinalIgnoreCase) &&
                    (schemaClassName == null || string.Equals(child.LocalName, schemaClassName, StringComparison.OrdinalIgnoreCase)))
                {
                    return child;
                }
            }
            return null;
        }
    }

    public class DirectoryEntries : IEnumerable
    {
        private readonly DirectoryEntry container;

        internal DirectoryEntries(DirectoryEntry container)
        {
            this.container = container;
        }

        public DirectoryEntry Find(string name, string schemaClassName)
        {
            XmlElement child = DirectoryEntry.FindChild(container.element, name, schemaClassName);
            if (child == null)
            {
                throw new InvalidOperationException(string.Format("{0} has no child {1} of class {2}.", container.Name, name, schemaClassName));
            }
            return new DirectoryEntry(container.file, child);
        }

        public DirectoryEntry Add(string name, string schemaClassName)
        {
            if (DirectoryEntry.FindChild(container.element, name, null) != null)
            {
                throw new InvalidOperationException(string.Format("{0} already has a child {1}.", container.Name, name));
            }
            XmlElement child = container.element.OwnerDocument.CreateElement(schemaClassName);
            child.SetAttribute("Name", name);
            container.element.AppendChild(child);
            return new DirectoryEntry(container.file, child);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (XmlNode node in container.element.ChildNodes)
            {
                if (node is XmlElement)
                {
                    yield return new DirectoryEntry(container.file, (XmlElement)node);
                }
            }
        }
    }

    public class PropertyCollection
    {
        private readonly XmlElement element;

        internal PropertyCollection(XmlElement element)
        {
            this.element = element;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get { return new PropertyValueCollection(element, propertyName); }
        }
    }

    /// <summary>
    /// A metabase property holds one value here: index 0 and Value both reach it.
    /// </summary>
    public class PropertyValueCollection
    {
        private readonly XmlElement element;
        private readonly string propertyName;

        internal PropertyValueCollection(XmlElement element, string propertyName)
        {
            this.element = element;
            this.propertyName = propertyName;
        }

        public object this[int index]
        {
            get { return Value; }
            set { element.SetAttribute(propertyName, Convert.ToString(value, CultureInfo.InvariantCulture)); }
        }

        public object Value
        {
            get { return element.HasAttribute(propertyName) ? element.GetAttribute(propertyName) : null; }
        }
    }
}
