/*
 * Static helpers shared across the code: positional lookup over dictionaries and sequences,
 * releasing COM or disposable objects, XML round-trips of string lists to and from files and
 * strings, pairing enum values with descriptions, pulling member names out of lambda expressions
 * to build WinForms bindings, and reading a directory's access rules for write permission. The
 * methods stand alone, except that both deserializers share the reader configuration from
 * CreateSafeReaderSettings and Bind relies on the PropertyName overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace ESRI.Production.Nautical.Common.Utilities
{
    public static class DotNETUtility
    {
        /// <summary>
        /// To get the index of KeyValuePair KEY
        /// </summary>
        public static int KeyIndex<TKey, TValue>(this Dictionary<TKey, TValue> source, TKey key)
        {
           // The position counts in dictionary enumeration order, and the method returns -1 when
           // no key matches.
           int i = 0;
            foreach (KeyValuePair<TKey, TValue> pair in source)
            {
                if (pair.Key.Equals(key))
                {
                    return i;
                }
                i++;
            }
            return -1;
       }

        /// <summary>
        /// To Check whether the IEnumerable contain the index element
        /// </summary>
        public static bool ContainIndex<TParam>(this IEnumerable<TParam> input, int index)
        {
            // The method walks the sequence until the counter reaches index, so the cost grows
            // with index. With three items, index 2 returns true and index 3 returns false; a
            // negative index never matches, so the whole sequence is enumerated and false comes
            // back.
            int i = 0;
            foreach (TParam pair in input)
            {
                if (i == index)
                {
                    return true;
                }
                i++;
            }
            return false;
        }

        /// <summary>
        /// Using this extension method to release 
        /// </summary>
        public static void Release(this object obj)
        {
            if (obj == null)
            {
                return;
            }
            // COM wrappers have their runtime-callable-wrapper reference count decremented instead
            // of being disposed. Other objects are disposed only if they implement IDisposable,
            // and anything else is left untouched.
            if (Marshal.IsComObject(obj))
            {
                Marshal.ReleaseComObject(obj);
            }
            else if (obj is IDisposable)
            {
                (obj as IDisposable).Dispose();
            }
        }

        /// <summary>
        /// Serialize Data
        /// </summary>
        public static void Serialize(string fileName, List<string> data)
        {
            //create a new file
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // FileMode.Create replaces an existing file, so earlier contents are lost.
            XmlSerializer serializer = new XmlSerializer(typeof(List<string>));
            //performs data serialize
            serializer.Serialize(fs, data);
            fs.Close();
        }

        public static List<string> DeserializeFromFile(string filename)
        {
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open,System.IO.FileAccess.Read);
            XmlSerializer serializer=new XmlSerializer(typeof(List<string>));
            List<string> results;
            // CloseInput is false in these settings, so disposing the reader leaves the stream
            // open, and it is closed explicitly afterwards.
            using (XmlReader reader = XmlReader.Create(fs, CreateSafeReaderSettings()))
            {
                results = (List<string>)serializer.Deserialize(reader);
            }
            fs.Close();
            return results;
        }

        public static List<string> DeserializeFromString(string data)
        {
            System.IO.StringReader fs = new System.IO.StringReader(data);
            XmlSerializer serializer = new XmlSerializer(typeof(List<string>));
            List<string> results;
            using (XmlReader reader = XmlReader.Create(fs, CreateSafeReaderSettings()))
            {
                results = (List<string>)serializer.Deserialize(reader);
            }
            fs.Close();
            return results;
        }

        /// <summary>
        /// DTD processing is prohibited, so a document containing a DOCTYPE makes the reader throw
        /// XmlException. A null resolver means no external resources are fetched, and input stays
        /// open for the caller to close.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            settings.CloseInput = false;
            return settings;
        }

        /// <summary>
        /// EnumToListWithDescription
        /// </summary>
        public static List<KeyValuePair<Enum, string>> EnumToListWithDescription(Type type, List<string> descriptions)
        {
            if (type == null||!type.IsEnum)
            {
                return null;
            }
            Array valuses = Enum.GetValues(type);
            // Descriptions are matched by position to the order of Enum.GetValues, which is sorted
            // by underlying value. An enum with three values needs exactly three descriptions; any
            // other count returns null instead of a partial list.
            if (valuses.Length != descriptions.Count)
            {
                return null;
            }
            List<KeyValuePair<Enum, string>> list = new List<KeyValuePair<Enum, string>>();
            int i = 0;
            foreach (Enum value in valuses)
            {
                list.Add(new KeyValuePair<Enum, string>(value, descriptions[i]));
                i++;
            }
            return list;
       }

        public static string PropertyName<TObject, TValue>(Expression<Func<TObject, TValue>> propertySelector)
        {
            // A name comes back only when the lambda body is a member access, taking the outermost
            // member: x => x.Name gives "Name", and x => x.Name.Length gives "Length". A body that
            // is a method call, or a value-type property converted to object, is not a
            // MemberExpression and yields null.
            return PropertyName(propertySelector.Body as MemberExpression);
        }

        // get Property Name from a Property selector Expression
        public static string PropertyName<TValue>(Expression<Func<TValue>> propertySelector)
        {
            return PropertyName(propertySelector.Body as MemberExpression);
        }

        // get Property Name
        public static string PropertyName(MemberExpression memberExpression)
        {
            if (memberExpression == null)
            {
                return null;
            }
            MemberInfo memberInfo = memberExpression.Member;
            return memberInfo.Name;
        }

        public static Binding Bind<TSourceValue,TDestValue, TObject>(Expression<Func<TDestValue>> destinationPropertySelector,
            TObject datasource, Expression<Func<TSourceValue>> sourcePropertySelector)
        {
            // Only member names are taken from the selectors, such as () => textBox.Text, so the
            // instances they capture are not used. The returned Binding has formatting disabled
            // and pushes changes to the source on property change, and it still has to be added to
            // a control's DataBindings.
            string destName = PropertyName<TDestValue>(destinationPropertySelector);
            string sourceName = PropertyName<TSourceValue>(sourcePropertySelector);

            return new System.Windows.Forms.Binding(destName, datasource, sourceName, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        public static bool HasWritePermissionOnDir(string path)
        {
            var writeAllow = false;
            var writeDeny = false;
            var accessControlList =System.IO.Directory.GetAccessControl(path);
            if (accessControlList == null)
                return false;
            // Both explicit and inherited rules are read, with identities expressed as security
            // identifiers.
            var accessRules = accessControlList.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
            if (accessRules == null)
                return false;
            foreach (System.Security.AccessControl.FileSystemAccessRule rule in accessRules)
            {
                // FileSystemRights.Write combines several bits, and a rule counts only if it
                // carries all of them; a rule granting WriteData alone is skipped.
                if ((System.Security.AccessControl.FileSystemRights.Write & rule.FileSystemRights) != System.Security.AccessControl.FileSystemRights.Write)
                    continue;
                if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Allow)
                    writeAllow = true;
                else if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Deny)
                    writeDeny = true;
            }
            // Any matching deny rule overrides any number of allow rules.
            return writeAllow && !writeDeny;
       }


        // Extend method for ForEach
        public static void ForEach<TObject>(this IEnumerable<TObject> input, Action<TObject> action)
        {
            // The action runs on each element in enumeration order, and an exception thrown by it
            // stops the loop and propagates.
            foreach (TObject o in input)
            {
                action.Invoke(o);
            }
        }
    }
}
