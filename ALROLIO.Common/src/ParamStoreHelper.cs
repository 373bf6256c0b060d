using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ALROLIO.Common
{
    /// <summary>
    /// A key/value store kept in one file per folder. Values of type string, bool, Guid and byte[].
    /// </summary>
    public static class ParamStoreHelper
    {
        private const string StoreFileName = "Params.xml";
        private const string RootTag = "Params";
        private const string ParamTag = "Param";
        private const string KeyAttribute = "Key";

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Stores the value under the key in the folder's store. A null value removes the key.
        /// </summary>
        public static void Write<T>(string key, T value, string folder)
        {
            lock (SyncRoot)
            {
                var file = Path.Combine(folder, StoreFileName);
                var doc = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement(RootTag));
                var element = FindParam(doc, key);
                if (element != null)
                {
                    element.Remove();
                }
                if (value != null)
                {
                    doc.Root.Add(new XElement(ParamTag, new XAttribute(KeyAttribute, key), ToText(value)));
                }
                Directory.CreateDirectory(folder);
                doc.Save(file);
            }
        }

        /// <summary>
        /// Reads the value stored under the key in the folder's store, or defaultValue when there is none.
        /// </summary>
        public static T Read<T>(string key, T defaultValue, string folder)
        {
            lock (SyncRoot)
            {
                var file = Path.Combine(folder, StoreFileName);
                if (!File.Exists(file))
                {
                    return defaultValue;
                }
                var element = FindParam(XDocument.Load(file), key);
                if (element == null)
                {
                    return defaultValue;
                }
                return (T)FromText(element.Value, typeof(T));
            }
        }

        private static XElement FindParam(XDocument doc, string key)
        {
            return doc.Root.Elements(ParamTag).FirstOrDefault(e => (string)e.Attribute(KeyAttribute) == key);
        }

        private static string ToText(object value)
        {
            var bytes = value as byte[];
            if (bytes != null)
            {
                return Convert.ToBase64String(bytes);
            }
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(byte[]))
            {
                return Convert.FromBase64String(text);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            return text;
        }
    }
}
