// Stand-in for the host's GroupElement coclass (carto): an ordered list of elements; its geometry is the
// envelope of its members' bounds, and moving, rotating or scaling it moves its members.
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("36A07F92-92E8-4237-9D64-8E3689DC328E")]
    public class GroupElementClass : ElementBase, IGroupElement3, GroupElement, IGraphicsComposite, IElement
    {
        private List<IElement> m_elements = new List<IElement>();

        public GroupElementClass() { Type = "Group"; }

        public void AddElement(IElement Element) { if (Element != null) m_elements.Add(Element); }
        public void AddElements(IElementCollection Elements)
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                IElement e; int linked;
                Elements.QueryItem(i, out e, out linked);
                AddElement(e);
            }
        }
        public void ClearElements() { m_elements.Clear(); }

        /// <summary>IElement.Activate: the members are readied for the display as well.</summary>
        void IElement.Activate(IDisplay Display)
        {
            Activate(Display);
            foreach (IElement e in m_elements) e.Activate(Display);
        }
        public void DeleteElement(IElement Element) { m_elements.Remove(Element); }
        public int ElementCount { get { return m_elements.Count; } }
        public IElement get_Element(int Index) { return m_elements[Index]; }
        public IEnumElement Elements
        {
            get { return new EnumElementClass(m_elements); }
            set
            {
                m_elements.Clear();
                if (value == null) return;
                value.Reset();
                for (IElement e = value.Next(); e != null; e = value.Next()) m_elements.Add(e);
            }
        }
        public void Refresh() { }
        public void ReplaceElement(IElement existingElement, IElement newElement)
        {
            int i = m_elements.IndexOf(existingElement);
            if (i >= 0) m_elements[i] = newElement;
        }
        public IEnumElement get_Graphics(IDisplay Display, object Data) { return Elements; }

        public override IGeometry Geometry
        {
            get { return BoundsOn(m_display); }
            set
            {
                // Setting the group's geometry moves its members by the shift of the lower left corner.
                IEnvelope cur = (IEnvelope)Geometry;
                if (value == null || value.IsEmpty || cur.IsEmpty) return;
                IEnvelope to = value.Envelope;
                Move(to.XMin - cur.XMin, to.YMin - cur.YMin);
            }
        }

        /// <summary>The union of the members' bounds on the display (text sizes depend on it).</summary>
        private IEnvelope BoundsOn(IDisplay display)
        {
            IEnvelope all = new EnvelopeClass();
            IEnvelope one = new EnvelopeClass();
            bool any = false;
            foreach (IElement e in m_elements)
            {
                e.QueryBounds(display, one);
                if (one.IsEmpty) continue;
                if (!any) { all.PutCoords(one.XMin, one.YMin, one.XMax, one.YMax); all.SpatialReference = one.SpatialReference; any = true; }
                else all.Union(one);
            }
            return all;
        }

        public override void QueryBounds(IDisplay Display, IEnvelope Bounds)
        {
            IEnvelope g = BoundsOn(Display ?? m_display);
            if (g.IsEmpty) Bounds.SetEmpty(); else { Bounds.PutCoords(g.XMin, g.YMin, g.XMax, g.YMax); Bounds.SpatialReference = g.SpatialReference; }
        }

        public override void Move(double dx, double dy) { foreach (IElement e in m_elements) Transform2DOf(e).Move(dx, dy); }
        public override void MoveVector(ILine v) { foreach (IElement e in m_elements) Transform2DOf(e).MoveVector(v); }
        public override void Rotate(IPoint Origin, double rotationAngle) { foreach (IElement e in m_elements) Transform2DOf(e).Rotate(Origin, rotationAngle); }
        public override void Scale(IPoint Origin, double sx, double sy) { foreach (IElement e in m_elements) Transform2DOf(e).Scale(Origin, sx, sy); }
        public override void Transform(esriTransformDirection direction, ITransformation transformation) { foreach (IElement e in m_elements) Transform2DOf(e).Transform(direction, transformation); }

        private static ITransform2D Transform2DOf(IElement e) { return (e as ITransform2D) ?? (ITransform2D)e.Geometry; }

        protected override void CloneParts()
        {
            List<IElement> copies = new List<IElement>();
            foreach (IElement e in m_elements) copies.Add(CloneOf(e));
            m_elements = copies;
        }
    }
}
