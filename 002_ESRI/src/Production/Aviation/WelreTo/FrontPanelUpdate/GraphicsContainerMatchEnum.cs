/*
 * Holds search results in an ArrayList and hands out a new enumerator on each GetEnumerator call,
 * so the results can be walked more than once, as UpdateElements and CheckForMissingElements do.
 * Add rejects null entries, and Count reports how many were added.
 */
using System;
using System.Collections.Generic;

using System.Collections;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class GraphicsContainerMatchEnum : IGraphicsContainerMatchEnum, IEnumerable
    {
        private ArrayList m_data;

        public GraphicsContainerMatchEnum()
        {
            m_data = new ArrayList();
        }

        public void Add(IGraphicsContainerMatch graphicsContainerMatch)
        {
            if (graphicsContainerMatch == null)
            {
                throw new NullReferenceException("null GraphicsContainerMatch passed to Add()");
            }
            m_data.Add(graphicsContainerMatch);
        }


        /// <summary>
        /// Reads the parent's list by position rather than from a copy, so entries added during a
        /// walk are still visited.
        /// </summary>
        private class MatchEnumerator : IEnumerator
        {
            private int m_position = -1;
            private GraphicsContainerMatchEnum m_parent;

            public MatchEnumerator(GraphicsContainerMatchEnum parent)
            {
                m_parent = parent;
            }

            public void Reset()
            {
                m_position = -1;
            }

            public object Current
            {
                get
                {
                    // Before the first MoveNext, or after Reset, the position is -1 and ArrayList
                    // throws ArgumentOutOfRangeException.
                    return m_parent.m_data[m_position];
                }
            }

            public bool MoveNext()
            {
                // Stops at the last index; e.g. with three entries the positions go 0, 1, 2 and
                // the fourth call returns false.
                if (m_position < (m_parent.m_data.Count - 1))
                {
                    m_position++;
                    return true;
                }
                return false;
            }
        }
        #region IGraphicsContainerMatchEnum Members

        public int Count()
        {
            return m_data.Count;
        }
        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new MatchEnumerator(this);
        }
        #endregion
    }
}
