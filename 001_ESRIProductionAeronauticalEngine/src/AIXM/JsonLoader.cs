/*
 * Reads a JSON file whose top level is an object and deserializes it into string keys with U
 * values. Each pair goes through the builder, and the pair it returns is stored in Values; a
 * repeated result key overwrites the earlier one. Any exception is swallowed, leaving Values with
 * whatever was added before the failure.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.IO;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class JsonLoader<T,U>
    {
        public Dictionary<string, T> Values { get; private set; }

        public JsonLoader(string path, Func<string, U, KeyValuePair<string, T>> builder)
        {
            Values = new Dictionary<string, T>();

            try
            {
                using (StreamReader r = new StreamReader(path))
                {
                    string text = r.ReadToEnd();

                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    Dictionary<string, U> loaded = serializer.Deserialize<Dictionary<string, U>>(text);

                    foreach (var key in loaded.Keys)
                    {
                        var processed = builder(key, loaded[key]);
                        Values[processed.Key] = processed.Value;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
