/*
 * Implements a composite graphic element for ArcGIS displays whose visible content comes from
 * child elements that a subclass adds in BuildElement. Activate and Draw call
 * InternalRebuildElement, which rebuilds the child group only after ElementChanged has cleared the
 * built flag; it then applies the stored rotation, keeps the anchor point fixed and works out an
 * optional leader line. The class keeps its footprint in three aligned forms that every transform
 * updates together: m_ipGeometry (rotated, as displayed), m_ipBuildGeometry (the same shape
 * without rotation) and a rectangle element that stands in for the content while the group is
 * empty. Load and Save use a versioned stream in which each version only adds fields at the end,
 * so older streams still load.
 */
#region Using Statements

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;

#endregion

namespace ESRI.Production.Engine
{
	/// <summary>
	/// Most interface members delegate to m_ipGroupElement, so the IGroupElement pass-throughs and
	/// the AnchorPoint setter throw while the group is still null, that is before the first rebuild
	/// or Load has created or read it.
	/// </summary>
	[ComVisible(false)]
	public class AeroBaseElement : StorableObject, IElement, IRectangleElement, IGraphicsComposite, ITransform2D, IElementProperties, IElementProperties2, IElementProperties3, IGraphicElement, IAeroBaseElement, IGroupElement, IGroupElement2, IGroupElement3
  {
    #region AeroBaseElement Members
    /// <summary>
    /// Protected so subclasses can set them; CanRotate gates Rotate, and CanResize false makes a
    /// rebuild reshape the footprint to the content and locks the selection tracker.
    /// </summary>
    protected bool m_blnCanRotate = false;
    protected bool m_blnCanResize = true;
    /// <summary>
    /// Backs both IsLocked and Locked, so the two properties always agree.
    /// </summary>
    private bool m_blnLocked = false;
    private bool m_blnAutoTransform = true;
    private object m_oCustomProperty = null;
    private string m_strElementName = "";
    private string m_strElementType = "";
    /// <summary>
    /// Stored and persisted only; no calculation in this class reads it.
    /// </summary>
    private double m_dReferenceScale = 0;
    /// <summary>
    /// Leader settings: the anchor point carries its own spatial reference, and the tolerance is
    /// compared in points (divided by the leader reference scale when that is positive).
    /// </summary>
    private IPoint m_ipLeaderAnchorPoint = null;
    private double m_dLeaderTolerance = 100000;
    private ILineSymbol m_ipLeaderSymbol = null;
    private double m_dLeaderReferenceScale = 0;

    /// <summary>
    /// Unit of the element's coordinates, used when converting the lower-left corner to inches;
    /// streams older than version 3 fall back to inches.
    /// </summary>
    private ESRI.ArcGIS.esriSystem.esriUnits m_pUnits = esriUnits.esriInches;
    /// <summary>
    /// Lower-left corner of the group envelope in inches, filled by RefreshLowerLeft.
    /// </summary>
    private double m_xmin = 0; 
    private double m_ymin = 0;
    private IUnitConverter m_pUnitConverter = new UnitConverterClass();
    /// <summary>
    /// Display cached by Activate or the first Draw and cleared by Deactivate; the rebuild, HitTest
    /// and SpatialReference read it.
    /// </summary>
    private IDisplay m_ipDisplay = null;
    /// <summary>
    /// Dirty flag: false means the next Activate or Draw runs BuildElement again.
    /// </summary>
    private bool m_blnIsElementBuilt = false;

    /// <summary>
    /// Accumulated rotation added by Rotate; each rebuild reapplies it to freshly built, unrotated
    /// children.
    /// </summary>
    protected double m_dRotationAngle = 0;

    /// <summary>
    /// Placeholder shape used for outline, bounds, hit testing and activation whenever the group
    /// has no children.
    /// </summary>
    IRectangleElement m_ipRectangleElement = new RectangleElementClass();
    /// <summary>
    /// Created lazily by the first rebuild or read by Load.
    /// </summary>
    IGroupElement m_ipGroupElement = null;
    ILineElement m_ipLeaderLineElement = null;
    private esriAnchorPointEnum m_nAnchorPoint = esriAnchorPointEnum.esriBottomLeftCorner;

    /// <summary>
    /// Save always writes this version's full layout; Load reads each block only if the stream's
    /// version reaches it.
    /// </summary>
    long m_lngVersion = 4; // For Load / Save functions
    /// <summary>
    /// Footprint as displayed, including rotation.
    /// </summary>
    IGeometry m_ipGeometry = null;
    /// <summary>
    /// Same footprint with the rotation removed; the rebuild measures anchor positions on it, so it
    /// must stay axis-aligned.
    /// </summary>
    IGeometry m_ipBuildGeometry = null;
    ISelectionTracker m_ipSelectionTracker = null;

    /// <summary>
    /// Stores the runtime type's GUID in m_guidCLSID from the base class, and gives the placeholder
    /// rectangle a solid 0.5-width outline with a null fill style.
    /// </summary>
    public AeroBaseElement()
    {
      m_guidCLSID = this.GetType().GUID;

      m_ipRectangleElement = new RectangleElementClass() as IRectangleElement;
      IFillShapeElement ipFillShape = m_ipRectangleElement as IFillShapeElement;
      ipFillShape.Symbol = DisplayUtilities.Symbol_BuildFillSymbol(DisplayUtilities.Symbol_BuildLineSymbol(0.5, esriSimpleLineStyle.esriSLSSolid, 0, 255, 0), esriSimpleFillStyle.esriSFSNull, 0, 255, 0);
      
    }

    /// <summary>
    /// Does nothing while the element is built. Otherwise it notes the anchor of the unrotated
    /// footprint, empties or creates the group, lets BuildElement fill it and, if asked, activates
    /// it. It then measures the content, reshapes the footprint for non-resizable or point-placed
    /// elements, rotates the content and moves everything back onto the noted anchor. It needs
    /// m_ipDisplay set, because the display's transformation is read at the end even when nothing
    /// is rebuilt.
    /// </summary>
    private void InternalRebuildElement(bool blnNeedsActivation) 
    {
      if (m_blnIsElementBuilt == false) 
      {
        IPoint ipOriginalAnchor = null; // Used when the element is not resizable

        // Only non-resizable elements are pinned to an anchor, because their size comes from the
        // content and changes on every rebuild.
        if(m_blnCanResize == false )
        {
          if(m_ipBuildGeometry != null )
          {
            // Corners are cloned directly; midpoints start from the envelope centroid and replace
            // one coordinate. For an envelope (0,0)-(4,2), BottomMidPoint gives (2,0) and
            // RightMidPoint gives (4,1). An anchor value with no case leaves the point null, which
            // later skips the realignment.
            switch(m_nAnchorPoint )
            {
              case esriAnchorPointEnum.esriBottomLeftCorner:
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope.LowerLeft as IClone).Clone() as IPoint;
                break;
              case esriAnchorPointEnum.esriBottomMidPoint:
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipOriginalAnchor.Y = m_ipBuildGeometry.Envelope.LowerLeft.Y;
                break;
              case esriAnchorPointEnum.esriBottomRightCorner:
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope.LowerRight as IClone).Clone() as IPoint;
                break;
              case esriAnchorPointEnum.esriCenterPoint:
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                break;
              case esriAnchorPointEnum.esriLeftMidPoint:
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipOriginalAnchor.X = m_ipBuildGeometry.Envelope.LowerLeft.X;
                break;
              case esriAnchorPointEnum.esriRightMidPoint:
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipOriginalAnchor.X = m_ipBuildGeometry.Envelope.LowerRight.X;
                break;
              case esriAnchorPointEnum.esriTopLeftCorner: 
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope.UpperLeft as IClone).Clone() as IPoint;
                break;
              case esriAnchorPointEnum.esriTopMidPoint: 
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipOriginalAnchor.Y = m_ipBuildGeometry.Envelope.UpperRight.Y;
                break;
              case esriAnchorPointEnum.esriTopRightCorner: 
                ipOriginalAnchor = (m_ipBuildGeometry.Envelope.UpperRight as IClone).Clone() as IPoint;
                break;
            }
          }
        }

        // Clearing keeps the same group object, so BuildElement always appends to an empty group
        // instead of adding to the previous children.
        if (m_ipGroupElement != null) 
        {
          m_ipGroupElement.ClearElements();
        }
        else 
        {
          m_ipGroupElement = new GroupElementClass();
        }

        // Subclass hook; with the base implementation the group stays empty and the rectangle
        // represents the element.
        BuildElement();
        // Activation targets whichever element currently represents the element: the group if
        // BuildElement added children, otherwise the rectangle.
        if (blnNeedsActivation) 
        {
          // Group Element contains 0 member for Base Element
          if (m_ipGroupElement != null && m_ipGroupElement.ElementCount > 0) 
          {
            (m_ipGroupElement as IElement).Activate(m_ipDisplay);
          }
          else 
          {
            (m_ipRectangleElement as IElement).Activate(m_ipDisplay);
          }
        }

        // Bounds are taken before rotation is applied, so they describe the unrotated content.
        IEnvelope ipEnv = new EnvelopeClass() as IEnvelope;
        (m_ipGroupElement as IElement).QueryBounds(m_ipDisplay, ipEnv);

        // A non-resizable element, or one placed as a single point, takes its footprint from the
        // content bounds. The displayed geometry is rotated about its centroid, while the build
        // geometry and rectangle stay axis-aligned.
        if (m_blnCanResize == false || (m_ipGeometry != null && m_ipGeometry.GeometryType == esriGeometryType.esriGeometryPoint)) 
        {
          m_ipGeometry = GeometryUtilities.Envelope_GetPolygon(ipEnv) as IGeometry;
          if (m_dRotationAngle != 0) 
          {
            (m_ipGeometry as ITransform2D).Rotate((m_ipGeometry.Envelope as IArea).Centroid, m_dRotationAngle);
          }

          m_ipBuildGeometry = GeometryUtilities.Envelope_GetPolygon(ipEnv) as IGeometry;
          (m_ipRectangleElement as IElement).Geometry = GeometryUtilities.Envelope_GetPolygon(ipEnv) as IGeometry;

          // Dropping the tracker makes SetupSelectionTracker create a new one that matches the new
          // polygon footprint.
          m_ipSelectionTracker = null;
          SetupSelectionTracker();
        }

        // BuildElement produces unrotated children, so the accumulated angle is applied here about
        // the centre of the content bounds.
        if (m_dRotationAngle != 0) 
        {
          (m_ipGroupElement as ITransform2D).Rotate((ipEnv as IArea).Centroid, m_dRotationAngle);
        }

        // Set before the realignment below, because the transforms it calls do not touch the flag.
        m_blnIsElementBuilt = true;

        // The anchor is measured again on the rebuilt footprint, and all four shapes are shifted
        // by the vector from the new anchor to the old one. For example, an old bottom-left of
        // (10,10) and a new one of (2,3) give a shift of (8,7).
        if(m_blnCanResize == false )
        {
          IPoint ipNewAnchor = null;
          if(m_ipBuildGeometry != null )
          {
            switch(m_nAnchorPoint )
            {
              case esriAnchorPointEnum.esriBottomLeftCorner:
                ipNewAnchor = (m_ipBuildGeometry.Envelope.LowerLeft as IClone).Clone() as IPoint;
                break;
              case esriAnchorPointEnum.esriBottomMidPoint:
                ipNewAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipNewAnchor.Y = m_ipBuildGeometry.Envelope.LowerLeft.Y;
                break;
              case esriAnchorPointEnum.esriBottomRightCorner:
                ipNewAnchor = (m_ipBuildGeometry.Envelope.LowerRight as IClone).Clone() as IPoint;
                break;
              case esriAnchorPointEnum.esriCenterPoint:
                ipNewAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                break;
              case esriAnchorPointEnum.esriLeftMidPoint:
                ipNewAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipNewAnchor.X = m_ipBuildGeometry.Envelope.LowerLeft.X;
                break;
              case esriAnchorPointEnum.esriRightMidPoint:
                ipNewAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipNewAnchor.X = m_ipBuildGeometry.Envelope.LowerRight.X;
                break;
              case esriAnchorPointEnum.esriTopLeftCorner: 
                ipNewAnchor = (m_ipBuildGeometry.Envelope.UpperLeft as IClone).Clone() as IPoint;
                break;
              case esriAnchorPointEnum.esriTopMidPoint: 
                ipNewAnchor = (m_ipBuildGeometry.Envelope as IArea).Centroid as IPoint;
                ipNewAnchor.Y = m_ipBuildGeometry.Envelope.UpperRight.Y;
                break;
              case esriAnchorPointEnum.esriTopRightCorner: 
                ipNewAnchor = (m_ipBuildGeometry.Envelope.UpperRight as IClone).Clone() as IPoint;
                break;
            }
          }

          // With either anchor missing, for example on the first build when no footprint existed
          // yet, nothing is shifted.
          if(ipNewAnchor == null || ipOriginalAnchor == null )
          {
          }
          else
          {
            ILine ipLine = new LineClass();
            ipLine.PutCoords(ipNewAnchor,ipOriginalAnchor);
            (m_ipBuildGeometry as ITransform2D).MoveVector(ipLine);
            (m_ipGeometry as ITransform2D).MoveVector(ipLine);
            (m_ipGroupElement as ITransform2D).MoveVector(ipLine);
            (m_ipRectangleElement as ITransform2D).MoveVector(ipLine);
          }

        }

        IEnvelope ipNewEnv = new EnvelopeClass() as IEnvelope;
        (m_ipGroupElement as IElement).QueryBounds(m_ipDisplay, ipNewEnv);
        // A leader is considered only when an anchor point has been set; the group geometry is
        // cloned before projecting so the child elements are not changed.
        if (m_ipLeaderAnchorPoint != null) 
        {
          // Projecting into the anchor's spatial reference lets the nearest point and the distance
          // below be measured in one coordinate system.
          IGeometry ipLeaderGeometry = ((m_ipGroupElement as IElement).Geometry as IClone).Clone() as IGeometry;
          ipLeaderGeometry.Project(m_ipLeaderAnchorPoint.SpatialReference);
          IProximityOperator ipProximityOperator = ipLeaderGeometry as IProximityOperator;
          IPoint ipSourcePoint = new PointClass();
          ipProximityOperator.QueryNearestPoint(m_ipLeaderAnchorPoint, esriSegmentExtension.esriNoExtension, ipSourcePoint);

          // The distance, in the anchor's spatial-reference units, is turned into meters with the
          // reference's multiplier and then into points.
          double dDist = ipProximityOperator.ReturnDistance(m_ipLeaderAnchorPoint);
          double dDistMeters = dDist * GeometryUtilities.SpatialReference_CalculateToMetersMultiplier(m_ipLeaderAnchorPoint.SpatialReference);
          double dMapTolerance = SystemUtilities.Units_ConvertUnits(dDistMeters, esriUnits.esriMeters, esriUnits.esriPoints);

          // With a positive reference scale the point distance is divided by it; for example 500
          // points at scale 1000 becomes 0.5. Zero or negative values leave the distance as it is.
          if(LeaderReferenceScale > 0 )
          {
            dMapTolerance = dMapTolerance/LeaderReferenceScale;
          }

          // The leader is drawn only when the content is farther from the anchor than the
          // tolerance (default 100000); otherwise any previous leader is dropped.
          if (dMapTolerance > m_dLeaderTolerance)
          {
            // The leader runs from the nearest point on the content to the anchor, in the anchor's
            // spatial reference.
            IPolyline ipPolyline = new PolylineClass();
            ipPolyline.FromPoint = ipSourcePoint;
            ipPolyline.ToPoint = m_ipLeaderAnchorPoint;
            ipPolyline.SpatialReference = m_ipLeaderAnchorPoint.SpatialReference;

            m_ipLeaderLineElement = CartoUtilities.Element_BuildPolylineElement(ipPolyline, m_ipLeaderSymbol);
          }
          else 
          {
            m_ipLeaderLineElement = null;
          }
        }
      }

      if (m_pUnits != m_ipDisplay.DisplayTransformation.Units) 
      {
      }

    }

    /// <summary>
    /// Converts the group envelope's XMin and YMin from m_pUnits to inches; any failure is rethrown
    /// as a COMException that keeps the original as the inner exception.
    /// </summary>
    private void RefreshLowerLeft() 
    {
      try 
      {
        m_xmin = m_pUnitConverter.ConvertUnits((m_ipGroupElement as IElement).Geometry.Envelope.XMin, m_pUnits, esriUnits.esriInches);
        m_ymin = m_pUnitConverter.ConvertUnits((m_ipGroupElement as IElement).Geometry.Envelope.YMin, m_pUnits, esriUnits.esriInches);        
      }
      catch (Exception ex)
      {
        throw new COMException("Could not update lower left point of element envelope.", ex);
      }
    }

    /// <summary>
    /// Subclasses override this to add children through Add or AddElement; it is called only from
    /// InternalRebuildElement, always on an empty group.
    /// </summary>
    public virtual void BuildElement() {}

    /// <summary>
    /// Children with null geometry are rejected. The resulting exception, like one from a
    /// still-null group, goes to ExceptionHandler instead of the caller, so BuildElement carries
    /// on.
    /// </summary>
    public void Add(IElement ipElement) 
    {
      try 
      {
        if (ipElement.Geometry != null) 
        {
          m_ipGroupElement.AddElement(ipElement);
        }
        else 
        {
          throw (new Exception("Attempted to add an element whose geometry is null."));
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Only clears the flag; the real rebuild waits until the next Activate or Draw.
    /// </summary>
    public void ElementChanged() 
    {
      m_blnIsElementBuilt = false;
    }

    #region IAeroBaseElement PUBLIC PROPERTIES
    public bool IsLocked
    {
      get { return m_blnLocked; }
      set { m_blnLocked = value; }
    }

    /// <summary>
    /// Writable here, while IRectangleElement.AutoTransform reads the same field but ignores
    /// assignments.
    /// </summary>
    public bool AutoTransformable
    {
      get { return m_blnAutoTransform; }
      set { m_blnAutoTransform = value; }
    }

    public object ElementCustomProperty
    {
      get { return m_oCustomProperty; }
      set { m_oCustomProperty = value; }
    }

    public string ElementName
    {
      get { return m_strElementName; }
      set { m_strElementName = value; }
    }

    public string ElementType
    {
      get { return m_strElementType; }
      set { m_strElementType = value; }
    }

    public System.Double ElementReferenceScale
    {
      get 
      {
        return m_dReferenceScale; 
      }
      set 
      {
        m_dReferenceScale = value;
      }
    }

    /// <summary>
    /// Null until Activate or Draw supplies a display, and null again after Deactivate.
    /// </summary>
    public IDisplay CachedDisplay
    {
      get { return m_ipDisplay; }
    }

    /// <summary>
    /// Assigning a new anchor does not rebuild anything; the leader is recalculated only on a
    /// rebuild, which needs ElementChanged first.
    /// </summary>
    public IPoint LeaderAnchorPoint
    {
      get {return m_ipLeaderAnchorPoint;}
      set {m_ipLeaderAnchorPoint = value;}
    }

    public double LeaderTolerance
    {
      get {return m_dLeaderTolerance;}
      set {m_dLeaderTolerance = value;}
    }

    public ILineSymbol LeaderSymbol
    {
      get {return m_ipLeaderSymbol;}
      set {m_ipLeaderSymbol = value;}
    }

    public double LeaderReferenceScale
    {
      get { return m_dLeaderReferenceScale; }
      set { m_dLeaderReferenceScale = value; }
    }
    #endregion


    #endregion

    #region IElement Members
    /// <summary>
    /// Uses the group once it has at least one child, otherwise the placeholder rectangle; on error
    /// the outline is reported and left as it was.
    /// </summary>
    public virtual void QueryOutline(IDisplay Display, IPolygon Outline) 
    {
      try 
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount >= 1)
        {
          (m_ipGroupElement as IElement).QueryOutline(Display, Outline);
          return;
        }
        (m_ipRectangleElement as IElement).QueryOutline(Display, Outline);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Same choice as QueryOutline: group bounds when children exist, rectangle bounds otherwise.
    /// </summary>
    public virtual void QueryBounds(IDisplay Display, IEnvelope Bounds) 
    {
      try 
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount >= 1)
        {
          (m_ipGroupElement as IElement).QueryBounds(Display, Bounds);
          return;
        }
        (m_ipRectangleElement as IElement).QueryBounds(Display, Bounds);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Each read points the tracker at the current footprint. Non-resizable elements get a locked
    /// tracker with no handles; failures are reported and then rethrown wrapped.
    /// </summary>
    virtual public ISelectionTracker SelectionTracker 
    {
      get 
      {
        try
        {
          SetupSelectionTracker();
          m_ipSelectionTracker.Locked = !m_blnCanResize;
          m_ipSelectionTracker.ShowHandles = m_blnCanResize;
          return m_ipSelectionTracker;
        }
        catch (Exception ex)
        {
          ExceptionHandler.HandleException("Base Element", ex);
          throw new Exception("Unable to get the base element Selection Tracker", ex);
        }
      }
    }

    /// <summary>
    /// Returns the stored object itself, so a caller that changes it changes the displayed
    /// footprint without marking the element changed.
    /// </summary>
    public IGeometry Geometry 
    {
      get 
      {
        try 
        {
          return m_ipGeometry;
        }
        catch (Exception ex){
          ExceptionHandler.HandleException("Base Element", ex);
          return null;
        }
      }
      // Null or empty input leaves the footprint untouched, but the element is still marked
      // changed.
      set
      {
        try
        {
          if (value != null && !value.IsEmpty) 
          {
            if (value.GeometryType == esriGeometryType.esriGeometryEnvelope) 
            {
              // Envelopes become polygons; other shapes are cloned twice so the displayed and
              // build geometries never share an object.
              m_ipGeometry = GeometryUtilities.Envelope_GetPolygon(value as IEnvelope) as IGeometry;
              m_ipBuildGeometry = GeometryUtilities.Envelope_GetPolygon(value as IEnvelope) as IGeometry;
            }
            else 
            {
              m_ipGeometry = ((value as IClone).Clone() as IGeometry);
              m_ipBuildGeometry = ((value as IClone).Clone() as IGeometry);
            }

            // Input arrives in displayed (rotated) form, so the build copy is rotated back by the
            // negative angle about its centroid to stay axis-aligned.
            if (m_dRotationAngle != 0) 
            {
              if (0 != m_dRotationAngle) 
              {
                (m_ipBuildGeometry as ITransform2D).Rotate((m_ipBuildGeometry.Envelope as IArea).Centroid, -1 * m_dRotationAngle);
              }
            }

            // The rectangle takes the axis-aligned envelope of the footprint, which for rotated
            // input is its bounding box.
            IGeometry ipRect = GeometryUtilities.Envelope_GetPolygon(m_ipGeometry.Envelope);
            if (ipRect != null && !ipRect.IsEmpty) 
            {
              (m_ipRectangleElement as IElement).Geometry = GeometryUtilities.Envelope_GetPolygon(m_ipGeometry.Envelope) as IGeometry;
            }
            SetupSelectionTracker();
          }
          ElementChanged();
        }
        catch (Exception ex) 
        {
          ExceptionHandler.HandleException("Base Element", ex);
        }
      }
    }

    /// <summary>
    /// Chooses a tracker by footprint type: polygons and envelopes get a polygon tracker (envelopes
    /// converted to polygons), points an envelope tracker and polylines a line tracker. Other types
    /// leave the tracker as it was, and m_ipGeometry must not be null.
    /// </summary>
    private void SetupSelectionTracker()
    {
      bool blnRecreateTracker = false;

      // An existing tracker is replaced when its geometry type differs from the footprint's, so a
      // point-placed element that becomes a polygon switches tracker kind.
      if (m_ipSelectionTracker!= null && m_ipSelectionTracker.Geometry != null && m_ipSelectionTracker.Geometry.GeometryType != m_ipGeometry.GeometryType)
        blnRecreateTracker = true;

			if (m_ipGeometry.GeometryType == esriGeometryType.esriGeometryPolygon) 
			{
				if (m_ipSelectionTracker == null | blnRecreateTracker ) 
				{
					m_ipSelectionTracker = new PolygonTrackerClass();
				}
				m_ipSelectionTracker.Geometry = m_ipGeometry;
			}
      else if (m_ipGeometry.GeometryType == esriGeometryType.esriGeometryEnvelope) 
      {
        if (m_ipSelectionTracker == null | blnRecreateTracker ) 
        {
          m_ipSelectionTracker = new PolygonTrackerClass();
        }
        m_ipSelectionTracker.Geometry = GeometryUtilities.Envelope_GetPolygon(m_ipGeometry as IEnvelope) as IGeometry;
      }
      else if (m_ipGeometry.GeometryType == esriGeometryType.esriGeometryPoint) 
      {
        if (m_ipSelectionTracker == null | blnRecreateTracker) 
        {
          m_ipSelectionTracker = new EnvelopeTrackerClass();
        }
        m_ipSelectionTracker.Geometry = m_ipGeometry.Envelope as IGeometry;
      }
      else if (m_ipGeometry.GeometryType == esriGeometryType.esriGeometryPolyline) 
      {
        if (m_ipSelectionTracker == null | blnRecreateTracker) 
        {
          m_ipSelectionTracker = new LineTrackerClass();
        }
        m_ipSelectionTracker.Geometry = m_ipGeometry;
      }
    }

    /// <summary>
    /// Delegates to the group when it has children. Otherwise it buffers the point by Tolerance and
    /// reports a hit when the buffer touches the rectangle; this path reads the cached display's
    /// spatial reference, and any error yields false.
    /// </summary>
    public virtual bool HitTest(double x, double y, double Tolerance) 
    {
      try 
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount > 0) 
        {
          return (m_ipGroupElement as IElement).HitTest(x, y, Tolerance);
        }

        IPoint ipPoint = new PointClass();
        ipPoint.PutCoords(x, y);
        IGeometry ipGeometry = (m_ipRectangleElement as IElement).Geometry;
        ipPoint.SpatialReference = m_ipDisplay.DisplayTransformation.SpatialReference;
        bool ipHit = !(ipGeometry  as IRelationalOperator).Disjoint((ipPoint as ITopologicalOperator).Buffer(Tolerance));
        return ipHit;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
        return false;
      }
    }

    /// <summary>
    /// The rectangle is deactivated only when no group exists; a group without children is left
    /// alone. The cached display is cleared afterwards in either case.
    /// </summary>
    public void Deactivate() 
    {
      try 
      {
        if(this.m_ipGroupElement != null) 
        {
          if (m_ipGroupElement.ElementCount > 0) 
          {
            (m_ipGroupElement as IElement).Deactivate();
          }
        }
        else 
        {
          (m_ipRectangleElement as IElement).Deactivate();
        }
        m_ipDisplay = null;
      }
      catch (Exception ex) 
      {
        // Errors carrying the standard null-reference message are not reported; all others go to
        // ExceptionHandler.
        if (ex.Message != "Object reference not set to an instance of an object.") 
        {
          ExceptionHandler.HandleException("Base Element", ex);
        }
      }
    }

    /// <summary>
    /// Children are activated only when a rebuild actually runs; if the element is already built,
    /// this call only caches the display.
    /// </summary>
    public void Activate(IDisplay ipDisplay ) 
    {
      try 
      {
        m_ipDisplay = ipDisplay;
        InternalRebuildElement(true);
      }
      catch (Exception ex) 
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Converts the size of each text and marker symbol that sits directly in the group, for
    /// example 12 points to about 0.167 inches. Nested groups are not visited, and each changed
    /// child is written back with ReplaceElement.
    /// </summary>
    private void ScaleFontSize(esriUnits inUnit, esriUnits outUnit) 
    {
      ITextElement ipTextElement = null;
      ITextSymbol ipTextSymbol = null;
      IMarkerElement ipMarkerElement = null;
      IMarkerSymbol ipMarkerSymbol;

      for (int i = 0; i <  m_ipGroupElement.ElementCount;i++) 
      {
        if (m_ipGroupElement.get_Element(i) is ITextElement)
        {
          ipTextElement = m_ipGroupElement.get_Element(i) as ITextElement;
          ipTextSymbol = ipTextElement.Symbol;
          ipTextSymbol.Size = m_pUnitConverter.ConvertUnits(ipTextSymbol.Size, inUnit, outUnit);
          ipTextElement.Symbol = ipTextSymbol;
          (m_ipGroupElement as IGroupElement3).ReplaceElement(m_ipGroupElement.get_Element(i), ipTextElement as IElement);
        }
        else if (m_ipGroupElement.get_Element(i) is IMarkerElement) 
        {
          ipMarkerElement = m_ipGroupElement.get_Element(i) as IMarkerElement;
          ipMarkerSymbol = ipMarkerElement.Symbol;
          ipMarkerSymbol.Size = m_pUnitConverter.ConvertUnits(ipMarkerSymbol.Size, inUnit, outUnit);
          ipMarkerElement.Symbol = ipMarkerSymbol;
          (m_ipGroupElement as IGroupElement3).ReplaceElement(m_ipGroupElement.get_Element(i), ipMarkerElement as IElement);
        }
      }
    }

    #endregion

    #region IElementCollection Members

    #region IGraphicsComposite Members

    public bool Locked
    {
      get { return m_blnLocked; }
      set { m_blnLocked = value; }
    }

    /// <summary>
    /// Rebuilds without activation when the element is dirty, then draws the children followed by
    /// the leader, so the leader appears above the content.
    /// </summary>
    public virtual void Draw(IDisplay Display, ITrackCancel trackCancel) 
    {
      try 
      {
        // Only the first display is cached; later draws on another display still rebuild against
        // the cached one.
        if (m_ipDisplay == null) 
        {
          m_ipDisplay = Display;
        }

        InternalRebuildElement(false);

        // Group Element contains 0 member for Base Element
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount > 0) 
        {
          (m_ipGroupElement as IElement).Draw(Display, trackCancel);
        }
        else 
        {
        }

        if (m_ipLeaderLineElement != null) 
        {
          (m_ipLeaderLineElement as IElement).Draw(Display, trackCancel);
        }

        ILineSymbol ipLineSymbol2;
        IFillSymbol ipFillSymbol2;
        IElement ipElement2 = null;
        if(m_ipGeometry != null )
        {
          if(m_ipGeometry is IPolygon )
          {
            ipLineSymbol2 = DisplayUtilities.Symbol_BuildLineSymbol(3, esriSimpleLineStyle.esriSLSSolid,255, 0, 0);
            ipFillSymbol2 = DisplayUtilities.Symbol_BuildFillSymbol(ipLineSymbol2, esriSimpleFillStyle.esriSFSNull, 255, 0, 0);
            ipElement2 = CartoUtilities.Element_BuildPolygonElement(m_ipGeometry as IPolygon, ipFillSymbol2) as IElement;
          }
        }

        ILineSymbol ipLineSymbol3;
        IFillSymbol ipFillSymbol3;
        IElement ipElement3 = null;
        if(m_ipBuildGeometry != null )
        {
          if(m_ipBuildGeometry is IPolygon )
          {
            ipLineSymbol3 = DisplayUtilities.Symbol_BuildLineSymbol(1.5, esriSimpleLineStyle.esriSLSSolid,255, 0, 255);
            ipFillSymbol3 = DisplayUtilities.Symbol_BuildFillSymbol(ipLineSymbol3, esriSimpleFillStyle.esriSFSNull, 255, 0, 255);
            ipElement3 = CartoUtilities.Element_BuildPolygonElement(m_ipBuildGeometry as IPolygon, ipFillSymbol3) as IElement;
          }
        }
        
        ILineSymbol ipLineSymbol;
        IFillSymbol ipFillSymbol;
        IElement ipElement = null;
        ipLineSymbol = DisplayUtilities.Symbol_BuildLineSymbol(1.5, esriSimpleLineStyle.esriSLSSolid,255, 255, 0);
        ipFillSymbol = DisplayUtilities.Symbol_BuildFillSymbol(ipLineSymbol, esriSimpleFillStyle.esriSFSNull, 255, 255, 0);
        IEnvelope ipEnvelope = new EnvelopeClass() as IEnvelope;
        this.QueryBounds(m_ipDisplay,ipEnvelope);
        IPolygon ipPolygon = GeometryUtilities.Envelope_GetPolygon(ipEnvelope);

        ipElement = CartoUtilities.Element_BuildPolygonElement(ipPolygon, ipFillSymbol) as IElement;
      }
      catch (Exception ex) 
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }
    #endregion


    #endregion

    #region IRectangleElement Members
    /// <summary>
    /// Of these IRectangleElement setters only Name stores its value; AutoTransform,
    /// CustomProperty, Type and ReferenceScale ignore assignments.
    /// </summary>
    public bool AutoTransform
    {
      get { return m_blnAutoTransform; }
      set { }
    }

    public object CustomProperty
    {
      get { return m_oCustomProperty; }
      set { }
    }

    public string Name
    {
      get { return m_strElementName; }
      set { m_strElementName = value; }
    }

    public string Type 
    {
      get { return m_strElementType; }
      set { }
    }

    public double ReferenceScale
    {
      get { return m_dReferenceScale; }
      set { }
    }
    #endregion

    #region IElementProperties Members

    /// <summary>
    /// Returns the protected flag, which is false unless a subclass sets it.
    /// </summary>
    public bool CanRotate()
    {
      return m_blnCanRotate;
    }

    /// <summary>
    /// The new value is also pushed to the group and the rectangle, and the next rebuild uses it to
    /// pick which point stays fixed.
    /// </summary>
    public esriAnchorPointEnum AnchorPoint
    {
      get
      {
        return m_nAnchorPoint;
      }
      set
      {
        m_nAnchorPoint = value;
        (m_ipGroupElement as IElementProperties3).AnchorPoint = value;
        (m_ipRectangleElement as IElementProperties3).AnchorPoint = value;
      }
    }

    #endregion

    #region ITransform2D Members
    /// <summary>
    /// Moves the element so its centre lands where that centre would go when rotated about Origin,
    /// then turns the content, rectangle and footprint about that new centre. For a centroid at
    /// (10,0) and a quarter turn about (0,0), the centre moves to (0,10) and the turn happens
    /// there.
    /// </summary>
    public virtual void Rotate(IPoint Origin, double rotationAngle)
    {
      try
      {
        if (m_blnCanRotate)
        {
          IPoint ipCenter = (m_ipGeometry.Envelope as IArea).Centroid;
          IPoint ipCenterRot = ((ipCenter as IClone).Clone()) as IPoint;
          (ipCenterRot as ITransform2D).Rotate(Origin, rotationAngle);
          ILine ipMoveVector = new LineClass();
          ipMoveVector.PutCoords(ipCenter, ipCenterRot);
          MoveVector(ipMoveVector);

          if (m_ipGroupElement != null && m_ipGroupElement.ElementCount > 0)
          {
            (m_ipGroupElement as ITransform2D).Rotate(ipCenterRot, rotationAngle);
          }
          (m_ipRectangleElement as ITransform2D).Rotate(ipCenterRot, rotationAngle);

          // The angle accumulates so later rebuilds can reapply it; the build geometry was only
          // moved, not rotated, so it stays unrotated.
          m_dRotationAngle += rotationAngle;
          (m_ipGeometry as ITransform2D).Rotate(ipCenterRot, rotationAngle);
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Applies the same shift to the group, rectangle and both geometries so they stay aligned. If
    /// one of them is null, the error is reported and the later steps are skipped.
    /// </summary>
    public void MoveVector(ILine v)
    {
      try
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount >= 1)
        {
          (m_ipGroupElement as ITransform2D).MoveVector(v);
          // Callout anchors inside text children are shifted separately by the helper.
          m_ipGroupElement = MoveAnchorPointForGroupElement(m_ipGroupElement, v);
        }
        (m_ipRectangleElement as ITransform2D).MoveVector(v);
        (m_ipGeometry as ITransform2D).MoveVector(v);
        (m_ipBuildGeometry as ITransform2D).MoveVector(v);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Scales all four shapes about Origin; callout anchors and the stored rotation are not
    /// changed.
    /// </summary>
    public void Scale(IPoint Origin, double sx, double sy)
    {
      try
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount >= 1)
        {
          (m_ipGroupElement as ITransform2D).Scale(Origin, sx, sy);
        }
        (m_ipRectangleElement as ITransform2D).Scale(Origin, sx, sy);
        (m_ipGeometry as ITransform2D).Scale(Origin, sx, sy);
        (m_ipBuildGeometry as ITransform2D).Scale(Origin, sx, sy);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Applies one transformation to all four shapes in the same order as MoveVector.
    /// </summary>
    public void Transform(esriTransformDirection direction, ITransformation transformation)
    {
      try
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount >= 1)
        {
          (m_ipGroupElement as ITransform2D).Transform(direction, transformation);
        }
        (m_ipRectangleElement as ITransform2D).Transform(direction, transformation);
        (m_ipGeometry as ITransform2D).Transform(direction, transformation);
        (m_ipBuildGeometry as ITransform2D).Transform(direction, transformation);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Same flow as MoveVector but with a plain offset, including the callout anchor shift.
    /// </summary>
    public virtual void Move(double dx, double dy)
    {
      try
      {
        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount >= 1)
        {
          (m_ipGroupElement as ITransform2D).Move(dx, dy);
          m_ipGroupElement = MoveAnchorPointForGroupElement(m_ipGroupElement, dx, dy);
        }
        (m_ipRectangleElement as ITransform2D).Move(dx, dy);
        (m_ipGeometry as ITransform2D).Move(dx, dy);
        (m_ipBuildGeometry as ITransform2D).Move(dx, dy);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Walks the children, shifts the anchor of every callout background on a formatted text symbol
    /// and recurses into nested groups. It returns the same group object it was given.
    /// </summary>
    private IGroupElement MoveAnchorPointForGroupElement(IGroupElement ipGroupElement, double dx, double dy)
    {
      for (int i = 0; i < ipGroupElement.ElementCount; i++)
      {
        IElement ipElement = ipGroupElement.get_Element(i);
        if (ipElement is ITextElement)
        {
          ITextElement ipTextElement = ipElement as ITextElement;
          // Only formatted text symbols whose background is a callout have an anchor; other text
          // children are skipped.
          if (ipTextElement.Symbol is IFormattedTextSymbol && (ipTextElement.Symbol as IFormattedTextSymbol).Background is ICallout)
          {
            IFormattedTextSymbol ipFormattedTextSymbol = ipTextElement.Symbol as IFormattedTextSymbol;
            ITextBackground ipTextBackground = ipFormattedTextSymbol.Background;
            ICallout ipCallout = ipTextBackground as ICallout;

            IPoint ipAnchorPoint = ipCallout.AnchorPoint;

            if (ipAnchorPoint != null)
            {
              (ipAnchorPoint as ITransform2D).Move(dx, dy);
              // Each level (point, callout, symbol, element) is written back, so the change
              // reaches the group whichever object each getter returns.
              ipCallout.AnchorPoint = ipAnchorPoint;
              ipFormattedTextSymbol.Background = ipCallout as ITextBackground;
              ipTextElement.Symbol = ipFormattedTextSymbol;
              (ipGroupElement as IGroupElement3).ReplaceElement(ipElement, ipTextElement as IElement);
            }
          }
        }
        else if (ipElement is IGroupElement)
        {
          // Recursive Call
          IGroupElement ipChildGroupElement = ipElement as IGroupElement;
          // The nested group is processed first and then swapped back into its parent.
          IGroupElement ipNewGroupElement = MoveAnchorPointForGroupElement(ipChildGroupElement, dx, dy);
          (ipGroupElement as IGroupElement3).ReplaceElement(ipChildGroupElement as IElement, ipNewGroupElement as IElement);
        }
        else
        { 
        }
      }
      return ipGroupElement;
    }

    /// <summary>
    /// Same walk as the offset overload, but shifts each callout anchor by the line's vector.
    /// </summary>
    private IGroupElement MoveAnchorPointForGroupElement(IGroupElement ipGroupElement, ILine ipLine)
    {
      for (int i = 0; i < ipGroupElement.ElementCount; i++)
      {
        IElement ipElement = ipGroupElement.get_Element(i);
        if (ipElement is ITextElement)
        {
          ITextElement ipTextElement = ipElement as ITextElement;
          if (ipTextElement.Symbol is IFormattedTextSymbol && (ipTextElement.Symbol as IFormattedTextSymbol).Background is ICallout)
          {
            IFormattedTextSymbol ipFormattedTextSymbol = ipTextElement.Symbol as IFormattedTextSymbol;
            ITextBackground ipTextBackground = ipFormattedTextSymbol.Background;
            ICallout ipCallout = ipTextBackground as ICallout;

            IPoint ipAnchorPoint = ipCallout.AnchorPoint;

            if (ipAnchorPoint != null)
            {
              (ipAnchorPoint as ITransform2D).MoveVector(ipLine);
              ipCallout.AnchorPoint = ipAnchorPoint;
              ipFormattedTextSymbol.Background = ipCallout as ITextBackground;
              ipTextElement.Symbol = ipFormattedTextSymbol;
              (ipGroupElement as IGroupElement3).ReplaceElement(ipElement, ipTextElement as IElement);
            }
          }
        }
        else if (ipElement is IGroupElement)
        {
          // Recursive Call
          IGroupElement ipChildGroupElement = ipElement as IGroupElement;
          IGroupElement ipNewGroupElement = MoveAnchorPointForGroupElement(ipChildGroupElement, ipLine);
          (ipGroupElement as IGroupElement3).ReplaceElement(ipChildGroupElement as IElement, ipNewGroupElement as IElement);
        }
        else
        {
        }
      }
      return ipGroupElement;
    }
    #endregion

    #region StorableObject Members

    /// <summary>
    /// Reads fields in exactly the order Save writes them, block by block according to the stream's
    /// version. Errors are reported rather than thrown, so a partial read leaves the fields read so
    /// far in place.
    /// </summary>
    public override void Load(IStream pstm)
    {
      try
      {
        base.Load(pstm);

        // Version 0 holds the group and rectangle, 1 adds rotation, 2 adds names and flags, 3 adds
        // the stored geometries and unit, and 4 adds the leader settings.
        long lngVersion = m_oPersistStreamHelper.ReadInt64(pstm);
        if (lngVersion >= 0)
        {
          m_ipGroupElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IGroupElement;
          m_ipRectangleElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IRectangleElement;
        }

        if (lngVersion >= 1)
          m_dRotationAngle = m_oPersistStreamHelper.ReadDouble(pstm);

        if (lngVersion >= 2)
        {
          m_strElementName = m_oPersistStreamHelper.ReadString(pstm);
          m_strElementType = m_oPersistStreamHelper.ReadString(pstm);
          m_blnLocked = m_oPersistStreamHelper.ReadBoolean(pstm);
          // Because the built flag is restored, an element saved after building keeps its stored
          // children and skips BuildElement until ElementChanged is called.
          m_blnIsElementBuilt = m_oPersistStreamHelper.ReadBoolean(pstm);
          m_blnCanRotate = m_oPersistStreamHelper.ReadBoolean(pstm);
          m_blnAutoTransform = m_oPersistStreamHelper.ReadBoolean(pstm);
          m_oCustomProperty = m_oPersistStreamHelper.ReadObjectSafely(pstm);
          m_dReferenceScale = m_oPersistStreamHelper.ReadDouble(pstm);
          m_nAnchorPoint = (esriAnchorPointEnum)m_oPersistStreamHelper.ReadInt32(pstm);

          // Version 2 streams store no footprint, so it is taken from the group geometry or, when
          // that is missing or empty, from the rectangle.
          m_ipGeometry = (m_ipGroupElement != null) ? (m_ipGroupElement as IElement).Geometry : null;

          if (m_ipGeometry == null || m_ipGeometry.IsEmpty)
          {
            m_ipGeometry = (m_ipRectangleElement as IElement).Geometry;
          }

          // The build form is the stored one with the saved rotation taken back out.
          m_ipBuildGeometry = m_ipGeometry;

          if (m_dRotationAngle != 0 && !m_ipBuildGeometry.IsEmpty)
          {
            (m_ipBuildGeometry as ITransform2D).Rotate((m_ipBuildGeometry.Envelope as IArea).Centroid, -1 * m_dRotationAngle);
          }

          // Version 2 streams carry no unit, so inches is assumed; version 3 overwrites this just
          // below.
          m_pUnits = esriUnits.esriInches;
        }

        // From version 3 on, the saved geometries replace the ones derived above.
        if (lngVersion >= 3)
        {
          m_ipGeometry = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IGeometry;
          m_pUnits = (esriUnits)m_oPersistStreamHelper.ReadInt32(pstm);
          m_ipBuildGeometry = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IGeometry;
        }

        // Version 4 also restores the computed leader element, so it can be drawn before any
        // rebuild.
        if (lngVersion >= 4)
        {
          m_dLeaderReferenceScale = m_oPersistStreamHelper.ReadDouble(pstm);
          m_dLeaderTolerance = m_oPersistStreamHelper.ReadDouble(pstm);
          m_ipLeaderAnchorPoint = m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPoint;
          m_ipLeaderSymbol = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineSymbol;
          m_ipLeaderLineElement = m_oPersistStreamHelper.ReadObjectSafely(pstm) as ILineElement;
        }
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
      }
    }

    /// <summary>
    /// Always writes the current version and every field. The object order must match Load, and new
    /// fields belong only at the end under a higher version number.
    /// </summary>
    public override void Save(IStream pstm, int fClearDirty)
    {
      try
      {
        base.Save(pstm, fClearDirty);

        m_oPersistStreamHelper.SaveInt64(pstm, m_lngVersion);

        m_oPersistStreamHelper.SaveObjectSafely(pstm, (m_ipGroupElement as IElement) as IPersist);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, (m_ipRectangleElement as IElement) as IPersist);

        m_oPersistStreamHelper.SaveDouble(pstm, m_dRotationAngle);

        m_oPersistStreamHelper.SaveString(pstm, m_strElementName);
        m_oPersistStreamHelper.SaveString(pstm, m_strElementType);
        m_oPersistStreamHelper.SaveBoolean(pstm, m_blnLocked);
        m_oPersistStreamHelper.SaveBoolean(pstm, m_blnIsElementBuilt);
        m_oPersistStreamHelper.SaveBoolean(pstm, m_blnCanRotate);
        m_oPersistStreamHelper.SaveBoolean(pstm, m_blnAutoTransform);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, m_oCustomProperty as IPersist);
        m_oPersistStreamHelper.SaveDouble(pstm, m_dReferenceScale);
        m_oPersistStreamHelper.SaveInt32(pstm, (int)m_nAnchorPoint);
        
        m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipGeometry as IPersist);
        m_oPersistStreamHelper.SaveInt32(pstm, (int)m_pUnits);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipBuildGeometry as IPersist);

        m_oPersistStreamHelper.SaveDouble(pstm, m_dLeaderReferenceScale);
        m_oPersistStreamHelper.SaveDouble(pstm, m_dLeaderTolerance);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLeaderAnchorPoint as IPersist);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLeaderSymbol as IPersist);
        m_oPersistStreamHelper.SaveObjectSafely(pstm, m_ipLeaderLineElement as IPersist);
      }
      catch (Exception ex)
      {
        // Unlike Load, a failed save is rethrown with the runtime type name so the caller knows
        // the stream is incomplete.
        throw new Exception("Unable to save " + this.GetType().ToString(), ex);
      }
    }
    #endregion

    #region IGraphicElement Members

    /// <summary>
    /// Follows the cached display's spatial reference and is null without one; assignments are
    /// ignored.
    /// </summary>
    public ISpatialReference SpatialReference
    {
      get
      {
        if (m_ipDisplay != null)
        {
          return m_ipDisplay.DisplayTransformation.SpatialReference;
        }
        return null;
      }
      set
      {
      }
    }

    /// <summary>
    /// Lists only the group's direct children; returns null when there is no group or it is empty.
    /// </summary>
    public virtual IEnumElement get_Graphics(IDisplay Display, object data)
    {
      try
      {
        IEditEnumElement ipEditEnumElement = new EnumElementClass();

        if (m_ipGroupElement != null && m_ipGroupElement.ElementCount > 0)
        {
          for (int i = 0; i < m_ipGroupElement.ElementCount; i++)
          {
            ipEditEnumElement.Add(m_ipGroupElement.get_Element(i));
          }
          return ipEditEnumElement as IEnumElement;
        }
        // An element without children yields null rather than an empty enumeration.
        return null;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException("Base Element", ex);
        return null;
      }
    }

    #endregion

      #region IAeroBaseElement
      /// <summary>
      /// The unrotated footprint itself, not a copy.
      /// </summary>
      public IGeometry BuildGeometry
      {
          get { return m_ipBuildGeometry; }
      }
      #endregion

      #region IGroupElement3 Members

      /// <summary>
      /// Pass-throughs to the child group. Changes made here do not mark the element changed, and
      /// the next rebuild clears the group before BuildElement runs.
      /// </summary>
      public void AddElement(ESRI.ArcGIS.Carto.IElement Element)
      {
          (m_ipGroupElement as IGroupElement3).AddElement(Element);
      }

      public void AddElements(ESRI.ArcGIS.Carto.IElementCollection Elements)
      {
          (m_ipGroupElement as IGroupElement3).AddElements(Elements);
      }

      public void ClearElements()
      {
          (m_ipGroupElement as IGroupElement3).ClearElements();
      }

      public void DeleteElement(ESRI.ArcGIS.Carto.IElement Element)
      {
          (m_ipGroupElement as IGroupElement3).DeleteElement(Element);
      }

      /// <summary>
      /// Counts direct children only, and throws while the group is still null.
      /// </summary>
      public int ElementCount
      {
          get { return (m_ipGroupElement as IGroupElement3).ElementCount; }
      }

      public ESRI.ArcGIS.Carto.IEnumElement Elements
      {
          get
          {
              return (m_ipGroupElement as IGroupElement3).Elements;
          }
          set
          {
              (m_ipGroupElement as IGroupElement3).Elements = value;
          }
      }

      public ESRI.ArcGIS.Carto.IElement get_Element(int Index)
      {
          return (m_ipGroupElement as IGroupElement3).get_Element(Index);
      }

      public void Refresh()
      {
          (m_ipGroupElement as IGroupElement2).Refresh();
      }

      public void ReplaceElement(ESRI.ArcGIS.Carto.IElement existingElement, ESRI.ArcGIS.Carto.IElement newElement)
      {
          (m_ipGroupElement as IGroupElement3).ReplaceElement(existingElement, newElement);
      }

      #endregion



  }
}
