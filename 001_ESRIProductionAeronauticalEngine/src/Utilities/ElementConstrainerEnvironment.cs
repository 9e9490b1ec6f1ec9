using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The constraints between the elements of one graphics container: each ties an element to
    /// the element it is constrained by, with the kind of constraint and its parameters. The
    /// index Add returns names the constraint afterwards.
    /// </summary>
    public class ElementConstrainerEnvironment
    {
        private readonly IDisplay m_ipDisplay;
        private readonly IGraphicsContainer m_ipGraphicsContainer;
        private readonly List<ElementConstraint> m_oConstraints = new List<ElementConstraint>();

        public ElementConstrainerEnvironment(IDisplay ipDisplay, IGraphicsContainer ipGraphicsContainer)
        {
            m_ipDisplay = ipDisplay;
            m_ipGraphicsContainer = ipGraphicsContainer;
        }

        internal IEnumerable<ElementConstraint> Constraints
        {
            get { return m_oConstraints; }
        }

        public void Clear()
        {
            m_oConstraints.Clear();
        }

        public int Add(IElement ipConstrained, IElement ipConstrainedBy, GeometryConstraintEnum eConstraint, IPropertySet2 ipParameters)
        {
            int iIndex = m_oConstraints.Count;
            m_oConstraints.Add(new ElementConstraint(iIndex,
                new ConstrainedElement(ipConstrained, m_ipGraphicsContainer),
                new ConstrainedElement(ipConstrainedBy, m_ipGraphicsContainer),
                eConstraint, ipParameters));
            return iIndex;
        }

        public void EnableForward(int iIndex, bool blnEnable)
        {
            m_oConstraints[iIndex].EnableForward = blnEnable;
        }
    }
}
