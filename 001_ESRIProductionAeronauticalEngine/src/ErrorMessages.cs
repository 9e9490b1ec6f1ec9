using System;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Common error messages that are used in many places throughout the Engine.
    /// </summary>
    class ErrorMessages
    {
        /// <summary>
        /// The object type is a Table.
        /// </summary>
        private const string mc_table = "table";

        /// <summary>
        /// The object type is a Feature Class.
        /// </summary>
        private const string mc_featureClass = "feature class";

        /// <summary>
        /// The object type is a Field.
        /// </summary>
        private const string mc_field = "field";

        /// <summary>
        /// Error that this program expects a particular field to be in a feature class, but it is not.
        /// </summary>
        /// <param name="field">Name of the field that is missing.</param>
        /// <param name="featureClass">Name of the feature class where the field is missing.</param>
        public static string MissingFieldFromFC(string field, string featureClass)
        {
            // Empty header and footer. Example: ("CODE", "RWY") gives "Missing field [CODE] from
            // feature class <RWY>".
            return MissingFieldFromFC("", field, featureClass, "");
        }

        /// <summary>
        /// Error that this program expects a particular field to be in a feature class, but it is not.
        /// </summary>
        /// <param name="header">Header that will be tacked on before the message, if needed.</param>
        /// <param name="field">Name of the field that is missing.</param>
        /// <param name="featureClass">Name of the feature class where the field is missing.</param>
        /// <param name="footer">Footer that will be appended on after the end of the message.</param>
        public static string MissingFieldFromFC(string header, string field, string featureClass, string footer)
        {
            return MissingField(header, field, mc_featureClass, featureClass, footer);
        }

        /// <summary>
        /// Error that this program expects a particular field to be in a table, but it is not.
        /// </summary>
        /// <param name="field">Name of the field that is missing.</param>
        /// <param name="table">Name of the table where the field is missing.</param>
        public static string MissingFieldFromTable(string field, string table)
        {
            return MissingFieldFromTable("", field, table, "");
        }

        /// <summary>
        /// Error that this program expects a particular field to be in a table, but it is not.
        /// </summary>
        /// <param name="header">Header that will be tacked on before the message, if needed.</param>
        /// <param name="field">Name of the field that is missing.</param>
        /// <param name="table">Name of the table where the field is missing.</param>
        /// <param name="footer">Footer that will be appended on after the end of the message.</param>
        public static string MissingFieldFromTable(string header, string field, string table, string footer)
        {
            return MissingField(header, field, mc_table, table, footer);
        }

        /// <summary>
        /// Error that this program expects a particular feature class to exist, but it does not.
        /// </summary>
        /// <param name="featureClass">Name of the feature class that was missing.</param>
        public static string MissingFC(string featureClass)
        {
            return MissingFC("", featureClass, "");
        }

        /// <summary>
        /// Error that this program expects a particular feature class to exist, but it does not.
        /// </summary>
        /// <param name="header">Header that will be tacked on before the message, if needed.</param>
        /// <param name="featureClass">Name of the feature class that was missing.</param>
        /// <param name="footer">Footer that will be appended on after the end of the message.</param>
        public static string MissingFC(string header, string featureClass, string footer)
        {
            // Example: ("", "RWY", ".") gives "Missing feature class <RWY>.".
            return MissingObject(header, mc_featureClass, "<", featureClass, ">", footer);
        }

        /// <summary>
        /// Error that this program expects a particular table to exist, but it does not.
        /// </summary>
        /// <param name="table">Name of the table that was missing.</param>
        public static string MissingTable(string table)
        {
            return MissingTable("", table, "");
        }

        /// <summary>
        /// Error that this program expects a particular table to exist, but it does not.
        /// </summary>
        /// <param name="header">Header that will be tacked on before the message, if needed.</param>
        /// <param name="table">Name of the table that was missing.</param>
        /// <param name="footer">Footer that will be appended on after the end of the message.</param>
        public static string MissingTable(string header, string table, string footer)
        {
            // Example: ("Error: ", "APT", "") gives "Error: Missing table <APT>".
            return MissingObject(header, mc_table, "<", table, ">", footer);
        }

        /// <summary>
        /// Error that this program expects a particular field to be in a table or feature class, but it is not.
        /// </summary>
        /// <param name="header">Header that will be tacked on before the message, if needed.</param>
        /// <param name="field">Name of the field that is missing.</param>
        /// <param name="type">String that defines what is missing the field, e.g Feature Class or Table.</param>
        /// <param name="table">Name of the table where the field is missing.</param>
        /// <param name="footer">Footer that will be appended on after the end of the message.</param>
        private static string MissingField(string header, string field, string type, string table, string footer)
        {
            // The footer goes after the container name, so it ends the whole message, not the
            // field part.
            return MissingObject(header, mc_field, "[", field, "]", "") + String.Format(" from {0} <{1}>{2}", type, table, footer);
        }

        /// <summary>
        /// Error that this program expects a particular object to exist, but it does not.
        /// </summary>
        /// <param name="header">Header that will be tacked on before the message, if needed.</param>
        /// <param name="type">Type of the object that was missing.</param>
        /// <param name="open">Text placed before the name.</param>
        /// <param name="name">Name of the object that was missing.</param>
        /// <param name="close">Text placed after the name.</param>
        /// <param name="footer">Footer that will be appended on after the end of the message.</param>
        private static string MissingObject(string header, string type, string open, string name, string close, string footer)
        {
            // Header and footer are inserted without separating spaces, so callers supply their
            // own spacing.
            return String.Format("{0}Missing {1} {2}{3}{4}{5}", header, type, open, name, close, footer);
        }
    }
}
