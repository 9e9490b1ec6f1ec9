/*
 * Walks every element of a graphics container and records each leaf element that a registered
 * filter accepts, tagged with that filter's key. Search restarts the container with Reset and
 * follows Next to the end. Group elements are opened recursively so their nested members are
 * tested, while the groups themselves never become matches. Filters are tried in the order they
 * were added and the first acceptance wins, so an element appears at most once. With no filters,
 * every leaf element is returned with an empty key. Initialize must run before AddFilter or
 * Search, because the parameterless constructor leaves both fields unset.
 */
using System;

using System.Collections;

using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class GraphicsContainerSearch : IGraphicsContainerSearch
    {
        private ArrayList m_filterList;
        private IGraphicsContainer m_graphicsContainer;

        public GraphicsContainerSearch()
        { }

        public GraphicsContainerSearch(IGraphicsContainer graphicsContainer)
        {
            Initialize(graphicsContainer);
        }

        /// <summary>
        /// Also replaces the filter list, so calling it again drops any filters added earlier.
        /// </summary>
        public void Initialize(IGraphicsContainer graphicsContainer)
        {
            if (graphicsContainer == null)
            {
                throw new NullReferenceException("The graphics container passed to GraphicsContainerSearch was null.");
            }

            m_graphicsContainer = graphicsContainer;
            m_filterList = new ArrayList();
        }


        #region IGraphicsContainerSearch Members

        public void AddFilter(IElementFilter filter)
        {
            if (filter == null)
            {
                throw new NullReferenceException("null filter passed to AddFilter()");
            }
            m_filterList.Add(filter);
        }

        public IGraphicsContainerMatchEnum Search()
        {
            IGraphicsContainerMatchEnum ret = new
                GraphicsContainerMatchEnum();
            // Reset makes the walk start from the first element of the container.
            m_graphicsContainer.Reset();
            IElement element = m_graphicsContainer.Next();
            while (element != null)
            {
                if (element is IGroupElement)
                {
                    ProcessGroupElement(ret, (IGroupElement)element);
                }
                else
                {
                    ProcessElement(ret, element);
                }
                element = m_graphicsContainer.Next();
            }
            return ret;
        }

        private void ProcessGroupElement(IGraphicsContainerMatchEnum
            graphicsContainerMatchEnum, IGroupElement groupElement)
        {
            IEnumElement enumElement = groupElement.Elements;
            // A group with no element enumeration contributes nothing.
            if (enumElement == null)
            {
                return;
            }
            IElement element = enumElement.Next();
            while (element != null)
            {
                if (element is IGroupElement)
                {
                    ProcessGroupElement(graphicsContainerMatchEnum,
                        (IGroupElement)element);
                }
                else
                {
                    ProcessElement(graphicsContainerMatchEnum, element);
                }
                element = enumElement.Next();
            }
        }

        private void ProcessElement(IGraphicsContainerMatchEnum
            graphicsContainerMatchEnum, IElement element)
        {
            // Created before any filter is tried and added only if an element is accepted, so
            // rejected elements leave no entry.
            IGraphicsContainerMatch match = new GraphicsContainerMatch();
            // Special case. When the filter list is empty,
            // we add everything with a key of "".
            if (m_filterList.Count == 0)
            {
                match.Initialize("", element);
                graphicsContainerMatchEnum.Add(match);
                return;
            }

            // General case, we check every filter until we
            // find one that accepts the element.
            for (int i = 0; i < m_filterList.Count; i++)
            {
                if (((IElementFilter)m_filterList[i]).Accept(element))
                {
                    match.Initialize(
                        ((IElementFilter)m_filterList[i]).GetKey(),
                        element);
                    graphicsContainerMatchEnum.Add(match);
                    return;
                }
            }
        }
        #endregion
    }
}
