/*
 * A profile graphic element that shows a role fix as one marker element drawn with a marker
 * symbol, and that uses the engine's fixed role-fix name as its display name. BuildElement picks
 * the symbol, adds the marker to this element's contents and sets this element's geometry to their
 * bounds on the cached display. Setting ElementGeometry moves the marker and recomputes the same
 * bounds. Save writes the base data, a version integer, the marker element and then the marker
 * symbol, and Load reads them back in that order.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Elements;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    /// <summary>
    /// COM-visible element class. BuildElement and ElementGeometry both use MarkerElement, so it
    /// needs to be set before either is called.
    /// </summary>
    [Guid("7545FDC3-30AB-49C5-BB97-CA332E15AB75")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroProfileRoleFixElement : AeroProfileBaseElement
    {
        public override string DisplayName
        {
            // The name always comes from the engine setting; a value passed to the setter only
            // reaches the base.
            get { return AeronauticalEngine.ProfileRoleFixName; }
            set
            {
                base.DisplayName = value;
            }
        }
        public override IGeometry ElementGeometry
        {
            get
            {
                return (this.m_ipMarkerElement as IElement).Geometry;
            }
            // Moves the marker to the new geometry, then resets this element's geometry to the
            // bounds of its contents on CachedDisplay.
            set
            {
                (this.m_ipMarkerElement as IElement).Geometry = value;
                IEnvelope ipEnvelope = new EnvelopeClass();
                base.QueryBounds(CachedDisplay, ipEnvelope);
                (this as IElement).Geometry = ipEnvelope;
            }
        }
        public override IElement Element
        {
            get { return this.m_ipMarkerElement as IElement; }
        }

        /// <summary>
        /// Properties
        /// </summary>
        public IMarkerElement MarkerElement
        {
            get { return m_ipMarkerElement; }
            set { m_ipMarkerElement = value; }
        }

        public IMarkerSymbol MarkerSymbol
        {
            get { return m_ipMarkerSymbol; }
            set { m_ipMarkerSymbol = value; }
        }

        /// <summary>
        /// Variables
        /// </summary>
        private int m_iVersion = 0;
        /// <summary>
        /// The drawn marker, added to this element's contents in BuildElement.
        /// </summary>
        private IMarkerElement m_ipMarkerElement = null;
        /// <summary>
        /// Symbol shown while the element is visible and not hidden.
        /// </summary>
        private IMarkerSymbol m_ipMarkerSymbol = null;
        private bool m_bIsEditable = true;
        private bool m_bIsVisible = true;
        /// <summary>
        /// Constructor
        /// </summary>
        public AeroProfileRoleFixElement() { }
        public AeroProfileRoleFixElement(string sGFID) : base(sGFID) { }
        #region Persist Methods
        /// <summary>
        /// Save persist data
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            // persisting version : must be always first
            try
            {
                // Version, then marker element, then marker symbol; Load reads them in this same
                // order.
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, this.m_ipMarkerElement as IPersist);
                m_oPersistStreamHelper.SaveObjectSafely(pstm, this.m_ipMarkerSymbol as IPersist);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        } // Save()

        /// <summary>
        /// Load All Data from Stream
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            // if other persisted variable
            try
            {
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // A negative version stops reading after the base data and leaves marker and
                // symbol unchanged.
                if (iVersion < 0)
                    return;
                else
                {
                    // Each 'as' cast gives null if the stored object has a different type.
                    this.m_ipMarkerElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IMarkerElement;
                    this.m_ipMarkerSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IMarkerSymbol;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        } // Load()
        #endregion Persist Methods
        #region IProfileElement Members
        public override void BuildElement()
        {
            base.BuildElement();
            try
            {
                if (this.m_ipMarkerSymbol != null)
                {
                    this.m_ipMarkerElement.Symbol = this.m_ipMarkerSymbol;
                }

                // Visible and not hidden means the marker is drawn with MarkerSymbol. Otherwise a
                // circle marker from DisplayUtilities with a null color is used, which keeps the
                // marker's place but paints nothing.
                if (this.IsVisible && !this.Hidden)
                {
                    this.m_ipMarkerElement.Symbol = this.m_ipMarkerSymbol;
                }
                else
                {
                    // If the feature is hidden, swap in an invisible symbol
                    IRgbColor bgColor = new RgbColorClass();
                    bgColor.NullColor = true;

                    ISimpleMarkerSymbol oHiddenSymbol = DisplayUtilities.Symbol_BuildMarkerSymbol(3, esriSimpleMarkerStyle.esriSMSCircle, 0, 0, 0);
                    oHiddenSymbol.Color = bgColor;
                    this.m_ipMarkerElement.Symbol = oHiddenSymbol;
                }

                // Added before the bounds are taken so the envelope below includes the marker.
                this.Add(this.m_ipMarkerElement as IElement);

                // The outer geometry becomes the bounds of this element's contents on
                // CachedDisplay.
                IEnvelope ipEnvelope = new EnvelopeClass();
                base.QueryBounds(CachedDisplay, ipEnvelope);
                (this as IElement).Geometry = ipEnvelope;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion
    }
}
