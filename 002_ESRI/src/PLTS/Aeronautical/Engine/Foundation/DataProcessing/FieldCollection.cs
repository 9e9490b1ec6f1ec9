using System;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// Collection class used to manage fields for additional processing.
    /// </summary>
    public class FieldCollection : IFieldCollection, System.Collections.IEnumerable
    {
        /// <summary>
        /// Field names are kept in insertion order with no duplicates, enforced by AddField.
        /// </summary>
        private System.Collections.ArrayList m_fields = new System.Collections.ArrayList();

        /// <summary>
        /// FieldCollection
        /// </summary>
        public FieldCollection()
        {
            
        }
 
        
        /// <summary>
        /// Count
        /// </summary>
        public int Count
        {
            get
            {
                return m_fields.Count;
            }
        }

        /// <summary>
        /// The cursor used by the collection's own MoveNext, Current and Reset; enumerators keep
        /// their own.
        /// </summary>
        private int m_enumIndex = -1;
        /// <summary>
        /// Current
        /// </summary>
        public string Current
        {
            get
            {
                string current = null;
                try
                {
                    // Returns null before the first MoveNext and after the end, not an exception.
                    if (m_enumIndex >= 0 && m_enumIndex < m_fields.Count)
                    {
                        current = (string)m_fields[m_enumIndex];
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
                return current;
            }
        }

        /// <summary>
        /// MoveNext
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            bool bReturn = false;
            try
            {
                // At the last item the index is parked at Count, so Current gives null and further
                // MoveNext calls keep returning false.
                if (m_enumIndex < m_fields.Count - 1)
                {
                    m_enumIndex++;
                    bReturn = true;
                }
                else
                {
                    m_enumIndex = m_fields.Count;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            try
            {
                m_enumIndex = -1;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Each enumerator keeps its own cursor, starting before the first field.
            return (System.Collections.IEnumerator)new FieldEnumerator(this);
        }

        /// <summary>
        /// GetEnumerator
        /// </summary>
        /// <returns></returns>
        public FieldEnumerator GetEnumerator()
        {
            return new FieldEnumerator(this);
        }

        #endregion

        /// <summary>
        /// IndexOf
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int IndexOf(string fieldName)
        {
            // Lookup uses ArrayList equality, so names match case-sensitively.
            return m_fields.IndexOf(fieldName);
        }

        /// <summary>
        /// GetField
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetField(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to Count-1.
            return (string) m_fields[index];
        }

        /// <summary>
        /// Add a field to the collection.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool AddField(string fieldName)
        {
            bool bReturn = false;
            try
            {
                // A duplicate name is ignored and reported by a false return.
                if (m_fields.IndexOf(fieldName) < 0)
                {
                    // Inserting at Count appends, keeping insertion order.
                    m_fields.Insert(m_fields.Count, fieldName);
                    bReturn = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Remove a field from the collection.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool RemoveField(string fieldName)
        {
            bool bReturn = false;
            try
            {
                int index = m_fields.IndexOf(fieldName);
                if (index >= 0)
                {
                    // Removing during enumeration shifts later items under the cursor, so one
                    // can be skipped.
                    m_fields.Remove(fieldName);
                    bReturn = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Represents a field enumerator used by PLTS Foundation.
        /// </summary>
        public class FieldEnumerator : System.Collections.IEnumerator
        {
            private FieldCollection m_fieldCollection;
            private int m_index = -1;

            /// <summary>
            /// FieldEnumerator
            /// </summary>
            /// <param name="fieldCollection"></param>
            public FieldEnumerator(FieldCollection fieldCollection)
            {
                try
                {
                    m_fieldCollection = fieldCollection;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }

            #region IEnumerator Members

            /// <summary>
            /// Current
            /// </summary>
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// Current
            /// </summary>
            public string Current
            {
                get
                {
                    return (m_index >= 0 && m_index < m_fieldCollection.m_fields.Count)
                        ? (string)m_fieldCollection.m_fields[m_index] : null;
                }
            }


            /// <summary>
            /// MoveNext
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                // Advancing moves this enumerator's own cursor, not the collection's.
                if (m_index < m_fieldCollection.m_fields.Count - 1)
                {
                    m_index++;
                    return true;
                }
                m_index = m_fieldCollection.m_fields.Count;
                return false;
            }

            /// <summary>
            /// Reset
            /// </summary>
            public void Reset()
            {
                try
                {
                    m_index = -1;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
            #endregion
        }

    }

}
