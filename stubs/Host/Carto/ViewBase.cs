// Part of the host's view stand-ins (not a host type): what a map and a page layout share as active views:
// a screen display with its transformation, the extent shown, an ordered graphics container with its
// element selection, and the active-view events. Nothing is drawn: a refresh only raises no event.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public abstract class ViewBase : IActiveView, IGraphicsContainer, IGraphicsContainerSelect, IActiveViewEvents_Event
    {
        protected readonly ScreenDisplayClass m_screen = new ScreenDisplayClass();
        protected readonly List<IElement> m_elements = new List<IElement>();
        protected readonly List<IElement> m_selected = new List<IElement>();
        private int m_next;

        public event IActiveViewEvents_FocusMapChangedEventHandler FocusMapChanged;
        public event IActiveViewEvents_SelectionChangedEventHandler SelectionChanged;
        public event IActiveViewEvents_ItemAddedEventHandler ItemAdded;
        public event IActiveViewEvents_ItemDeletedEventHandler ItemDeleted;

        // IActiveView
        public IScreenDisplay ScreenDisplay { get { return m_screen; } }
        public virtual IEnvelope Extent
        {
            get { return m_screen.DisplayTransformation.VisibleBounds; }
            set { m_screen.DisplayTransformation.VisibleBounds = value; }
        }
        public virtual IEnvelope FullExtent { get { return m_screen.DisplayTransformation.Bounds; } }
        public abstract IMap FocusMap { get; set; }
        public IGraphicsContainer GraphicsContainer { get { return this; } }
        public bool IsMapActivated { get; set; }
        public void Refresh() { }
        public void PartialRefresh(esriViewDrawPhase phase, object Data, IEnvelope envelope) { }
        public void Output(int hDC, int Dpi, ref tagRECT pixelBounds, IEnvelope visibleBounds, ITrackCancel TrackCancel) { }
        public tagRECT ExportFrame { get { return m_screen.DisplayTransformation.DeviceFrame; } }
        /// <summary>
        /// Activate and Deactivate ignore the window here and attach no display to it; ArcObjects
        /// binds the view's screen display to the given window.
        /// </summary>
        public void Activate(int hWnd) { }
        public void Deactivate() { }

        protected void RaiseFocusMapChanged() { if (FocusMapChanged != null) FocusMapChanged(); }
        public void RaiseSelectionChanged() { if (SelectionChanged != null) SelectionChanged(); }
        protected void RaiseItemAdded(object item) { if (ItemAdded != null) ItemAdded(item); }
        protected void RaiseItemDeleted(object item) { if (ItemDeleted != null) ItemDeleted(item); }

        // IGraphicsContainer: elements in drawing order (zorder 0 puts an element on top, as added last).
        public void AddElement(IElement Element, int zorder)
        {
            if (Element == null) return;
            m_elements.Add(Element);
            Element.Activate(m_screen);
            RaiseItemAdded(Element);
        }

        public void AddElements(IElementCollection Elements, int zorder)
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                IElement e; int linked;
                Elements.QueryItem(i, out e, out linked);
                AddElement(e, zorder);
            }
        }

        public void DeleteElement(IElement Element)
        {
            if (m_elements.Remove(Element))
            {
                m_selected.Remove(Element);
                RaiseItemDeleted(Element);
            }
        }

        public void DeleteAllElements()
        {
            List<IElement> all = new List<IElement>(m_elements);
            m_elements.Clear();
            m_selected.Clear();
            foreach (IElement e in all) RaiseItemDeleted(e);
        }

        public void UpdateElement(IElement Element) { }
        public void Reset() { m_next = 0; }
        public IElement Next() { return m_next < m_elements.Count ? m_elements[m_next++] : null; }

        public IFrameElement FindFrame(object frameObject)
        {
            foreach (IElement e in m_elements)
            {
                IFrameElement f = e as IFrameElement;
                if (f != null && ReferenceEquals(f.Object, frameObject)) return f;
            }
            return null;
        }

        public IEnumElement LocateElements(IPoint Point, double Tolerance)
        {
            List<IElement> hits = new List<IElement>();
            foreach (IElement e in m_elements) if (e.HitTest(Point.X, Point.Y, Tolerance)) hits.Add(e);
            return hits.Count == 0 ? null : new EnumElementClass(hits);
        }

        public IEnumElement LocateElementsByEnvelope(IEnvelope envelope)
        {
            List<IElement> hits = new List<IElement>();
            IEnvelope b = new EnvelopeClass();
            foreach (IElement e in m_elements)
            {
                e.QueryBounds(m_screen, b);
                if (!b.IsEmpty && b.XMin <= envelope.XMax && b.XMax >= envelope.XMin && b.YMin <= envelope.YMax && b.YMax >= envelope.YMin) hits.Add(e);
            }
            return hits.Count == 0 ? null : new EnumElementClass(hits);
        }

        public void BringToFront(IEnumElement Elements) { Reorder(Elements, true); }
        public void SendToBack(IEnumElement Elements) { Reorder(Elements, false); }

        private void Reorder(IEnumElement Elements, bool front)
        {
            Elements.Reset();
            for (IElement e = Elements.Next(); e != null; e = Elements.Next())
                if (m_elements.Remove(e)) { if (front) m_elements.Add(e); else m_elements.Insert(0, e); }
        }

        /// <summary>
        /// This stub neither saves nor restores element order: GetElementOrder gives null and
        /// PutElementOrder does nothing. In ArcObjects, GetElementOrder returns an order object,
        /// and PutElementOrder puts that order back, for example to undo a reordering.
        /// </summary>
        public void PutElementOrder(object order) { }
        public object GetElementOrder(IEnumElement Elements) { return null; }

        // IGraphicsContainerSelect
        public void SelectElement(IElement Element) { if (Element != null && !m_selected.Contains(Element)) m_selected.Add(Element); }
        public void SelectElements(IEnumElement Elements) { Elements.Reset(); for (IElement e = Elements.Next(); e != null; e = Elements.Next()) SelectElement(e); }
        public void SelectAllElements() { foreach (IElement e in m_elements) SelectElement(e); }
        public void UnselectElement(IElement Element) { m_selected.Remove(Element); }
        public void UnselectElements(IEnumElement Elements) { Elements.Reset(); for (IElement e = Elements.Next(); e != null; e = Elements.Next()) m_selected.Remove(e); }
        public void UnselectAllElements() { m_selected.Clear(); }
        public int ElementSelectionCount { get { return m_selected.Count; } }
        public IEnumElement SelectedElements { get { return new EnumElementClass(m_selected); } }
        public IElement get_SelectedElement(int Index) { return m_selected[Index]; }
        public bool ElementSelected(IElement Element) { return m_selected.Contains(Element); }
        public IElement DominantElement { get { return m_selected.Count == 0 ? null : m_selected[0]; } }
    }
}
