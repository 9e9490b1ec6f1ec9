/*
 * Holds one geometry constraint rule: the id of the constrained element, the id of the element
 * constraining it, the constraint kind, a property set of parameters and a disabled flag. All of
 * these are fixed at construction and exposed through read-only properties.
 */
namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Aeronautical.Engine.Interfaces;
    using ESRI.Production.Aeronautical.Engine.Utilities;
    using ESRI.Production.Engine;
    using ESRI.ArcGIS.esriSystem;

    public class AeroProfileGeometryConstraintRule
    {
        private string m_sConstrainedId;
        private string m_sConstrainedById;
        private GeometryConstraintEnum m_eGeometryConstraint;
        private IPropertySet2 m_ipPropertySet;
        private bool m_bDisableConstraint = false;

        public string ConstrainedId { get => m_sConstrainedId; }
        public string ConstrainedById { get => m_sConstrainedById; }
        public GeometryConstraintEnum GeometryContraint { get => m_eGeometryConstraint; }
        public IPropertySet2 PropertySet { get => m_ipPropertySet; }
        public bool Disabled { get => m_bDisableConstraint; }
        /// <summary>
        /// bDisableConstraint defaults to false, so a rule is active unless the caller says
        /// otherwise. No argument is checked for null.
        /// </summary>
        public AeroProfileGeometryConstraintRule(string sConstrainedId, string sConstrainedById, GeometryConstraintEnum eGeometryConstraint, IPropertySet2 ipPropertySet, bool bDisableConstraint = false)
        {
            m_sConstrainedId = sConstrainedId;
            m_sConstrainedById = sConstrainedById;
            m_eGeometryConstraint = eGeometryConstraint;
            m_ipPropertySet = ipPropertySet;
            m_bDisableConstraint = bDisableConstraint;
        }
    }
}
