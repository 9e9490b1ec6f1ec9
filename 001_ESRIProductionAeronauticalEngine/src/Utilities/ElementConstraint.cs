/*
 * Holds one constraint record that ties a constrained element to the element it depends on. The
 * constraint kind and its parameter set are fixed at construction. Afterwards only the two
 * direction flags and the result status can change, and callers update those in place.
 */
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    internal class ElementConstraint
    {
        /// <summary>
        /// Chains to the full constructor with the same defaults, so an empty record has ID 0, no
        /// elements, no parameters, the Custom kind and no result.
        /// </summary>
        internal ElementConstraint()
            : this(0, null, null, GeometryConstraintEnum.Custom, null)
        {
        }

        internal ElementConstraint(int ID = 0, ConstrainedElement Constrained = null, ConstrainedElement ConstrainedBy = null, GeometryConstraintEnum Constraint = GeometryConstraintEnum.Custom, IPropertySet2 Parameters = null)
        {
            m_intID = ID;
            m_oConstrained = Constrained;
            m_oConstrainedBy = ConstrainedBy;
            m_enumConstraint = Constraint;
            m_ipParameters = Parameters;
            // Every new record starts with no result, whatever arguments are passed.
            m_enumStatus = GeometryConstraintResultEnum.NoResult;
        }

        private int m_intID;
        private ConstrainedElement m_oConstrained = null;
        private ConstrainedElement m_oConstrainedBy = null;
        private GeometryConstraintEnum m_enumConstraint;
        private IPropertySet2 m_ipParameters = null;

        /// <summary>
        /// Both directions start enabled, and callers switch one off through EnableForward or
        /// EnableBackward.
        /// </summary>
        private bool m_boolEnabledForward = true;
        private bool m_boolEnabledBackward = true;
        private GeometryConstraintResultEnum m_enumStatus;

        internal int ID
        {
            get { return this.m_intID; }
        }

        internal ConstrainedElement Constrained
        {
            get { return this.m_oConstrained; }
        }

        internal ConstrainedElement ConstrainedBy
        {
            get { return this.m_oConstrainedBy; }
        }

        internal GeometryConstraintEnum Constraint
        {
            get { return this.m_enumConstraint; }
        }

        internal IPropertySet2 Parameters
        {
            get { return this.m_ipParameters; }
        }

        internal bool EnableForward
        {
            get { return this.m_boolEnabledForward; }
            set { this.m_boolEnabledForward = value; }
        }

        internal bool EnableBackward
        {
            get { return this.m_boolEnabledBackward; }
            set { this.m_boolEnabledBackward = value; }
        }

        /// <summary>
        /// Settable so that the outcome of applying the constraint can be recorded on this record.
        /// </summary>
        internal GeometryConstraintResultEnum Status
        {
            get { return this.m_enumStatus; }
            set { this.m_enumStatus = value; }
        }
    }
}
