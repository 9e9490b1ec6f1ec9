/*
 * Rebuilds a chart indicator element from a variant stream: Load reads a version-1 record, copies
 * its symbols, orientation, text, name and geometry into a new ChartIndicator, and hands that
 * element to PLTSAeronauticalPropertiesExtension.AddElement. The loading object keeps none of the
 * values it reads. Cloning and equality checks go through a shared CloneHelper, which sees both
 * objects through IPersist. The class ID reported by GetClassID and ID comes from the Guid
 * attribute, so persisted streams name this class.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DisplayUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;

namespace ESRI.Production.Aviation.WelreTo.Map_Surround_Elements
{
  /// <summary>
  /// COM-visible with a fixed GUID, which is the class ID that GetClassID and ID report back when
  /// the element is persisted.
  /// </summary>
  [ComVisible(true)]
  [Guid("9B856339-4391-4E94-B403-180FD1D2998B")]
  public class ChartIndicator931 : IPersist, IClone, IPersistVariant, IElement, IBoundsProperties, IElementProperties, ESRI.ArcGIS.Geometry.ITransform2D, IChartIndicator
  {
    /// <summary>
    /// All four IClone members delegate to this helper, passing this object and the other one as
    /// IPersist.
    /// </summary>
    private ICloneHelper m_oCloneHelper = (ICloneHelper) new CloneHelperClass();

    private IPersistStreamHelper m_oPersistStreamHelper = (IPersistStreamHelper) new PersistStreamHelperClass();

    #region IPersist

    public void GetClassID(out Guid pClassID)
    {
      // GetType().GUID yields the value of the Guid attribute, so the reported class ID matches
      // the COM registration.
      pClassID = GetType().GUID;
    }

    #endregion

    #region IClone

    public bool IsEqual(IClone other)
    {
      // An argument that does not implement IPersist reaches the helper as null.
      return m_oCloneHelper.IsEqual(this, other as IPersist);
    }

    public void Assign(IClone src)
    {
      // The argument order sets the direction: values flow from src into this object.
      m_oCloneHelper.Assign(src as IPersist, this);
    }

    public IClone Clone()
    {
      return (IClone) m_oCloneHelper.Clone(this);
    }

    public bool IsIdentical(IClone other)
    {
      return m_oCloneHelper.IsIdentical(this, other as IPersist);
    }

    #endregion

    #region IPersistStream

    public void GetSizeMax(out _ULARGE_INTEGER pcbSize)
    {
      pcbSize = new ESRI.ArcGIS.esriSystem._ULARGE_INTEGER();
    }

    public void IsDirty()
    {
    }

    #endregion

    #region IElement members

    public void Activate(IDisplay Display)
    {
      throw new NotImplementedException();
    }

    public void Deactivate()
    {
      throw new NotImplementedException();
    }

    public void Draw(IDisplay Display, ITrackCancel TrackCancel)
    {
      throw new NotImplementedException();
    }

    public ESRI.ArcGIS.Geometry.IGeometry Geometry
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public bool HitTest(double x, double y, double Tolerance)
    {
      throw new NotImplementedException();
    }

    public bool Locked
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public void QueryBounds(IDisplay Display, ESRI.ArcGIS.Geometry.IEnvelope Bounds)
    {
      throw new NotImplementedException();
    }

    public void QueryOutline(IDisplay Display, ESRI.ArcGIS.Geometry.IPolygon Outline)
    {
      throw new NotImplementedException();
    }

    public ISelectionTracker SelectionTracker
    {
      get { throw new NotImplementedException(); }
    }

    #endregion

    #region IBoundsProperties Members

    public bool FixedAspectRatio
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public bool FixedSize
    {
      get { throw new NotImplementedException(); }
    }

    #endregion

    #region IElementProperties Members

    public bool AutoTransform
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public object CustomProperty
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public string Name
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public string Type
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    #endregion

    #region ITransform2D Members

    public void Move(double dx, double dy)
    {

      throw new NotImplementedException();

    }

    public void MoveVector(ESRI.ArcGIS.Geometry.ILine v)
    {
      throw new NotImplementedException();
    }

    public void Rotate(ESRI.ArcGIS.Geometry.IPoint Origin, double rotationAngle)
    {
      throw new NotImplementedException();
    }

    public void Scale(ESRI.ArcGIS.Geometry.IPoint Origin, double sx, double sy)
    {
      throw new NotImplementedException();
    }

    public void Transform(ESRI.ArcGIS.Geometry.esriTransformDirection direction, ESRI.ArcGIS.Geometry.ITransformation transformation)
    {
      throw new NotImplementedException();
    }

    #endregion

    #region IPersist

    public ESRI.ArcGIS.esriSystem.UID ID
    {
      get
      {
        ESRI.ArcGIS.esriSystem.UID uid = new ESRI.ArcGIS.esriSystem.UIDClass();
        // A new UID is built on every read, holding the same GUID that GetClassID returns.
        uid.Value = this.GetType().GUID;
        return uid;
      }
    }

    #endregion

    #region IPersistVariant

    /// <summary>
    /// Values must be read in exactly the order they were written: version, geometry, fill symbol,
    /// name, tag, custom property, auto-transform flag, text symbol, orientation, text.
    /// </summary>
    public void Load(IVariantStream Stream)
    {
      try
      {
        object objVersion = Stream.Read();
        // A null version means no element data follows, which is what Save writes.
        if (objVersion == null)
          return;
        // An unboxing cast throws if the stored value is not a boxed int, for example a short; the
        // catch below then handles it.
        int version = (int)objVersion;

        // For any version other than 1, nothing more is read and no element is added.
        if (version == 1)
        {
          ESRI.ArcGIS.Geometry.IGeometry pGeom = (ESRI.ArcGIS.Geometry.IGeometry)Stream.Read();

          IFillSymbol pFillSymbol = (IFillSymbol)Stream.Read(); 

          string strName = (string)Stream.Read();
          // The tag, custom property and auto-transform flag are read so that the later values
          // line up, but they are never applied to the new element.
          string strTag = (string) Stream.Read();
          object objCustomPoperty = Stream.Read();
          bool bAutoTransform = (bool)Stream.Read();

          ITextSymbol pTextSymbol = (ITextSymbol)Stream.Read();

          int iOrientation = (int)Stream.Read();

          string strText = (string)Stream.Read();
        
          // A fresh ChartIndicator is built and filled in, so this instance's own state stays
          // untouched.
          IElement pElement = new ChartIndicator();

          (pElement as IChartIndicator).TextSymbol = pTextSymbol;
          (pElement as IChartIndicator).FillSymbol = pFillSymbol;
          (pElement as IChartIndicator).Orientation = iOrientation;
          (pElement as IChartIndicator).Text = strText;
          (pElement as IElementProperties).Name = strName;
          // Geometry is set last, after the symbols, orientation, text and name are in place.
          pElement.Geometry = pGeom;

          // Only an element that got through every read and cast reaches this call.
          PLTSAeronauticalPropertiesExtension.AddElement(pElement);

        }
      }
      catch (Exception ex)
      {
        // A failed read or cast is reported with this namespace, and Load then returns normally
        // with nothing added.
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
    }

    /// <summary>
    /// Only an empty version value is written, so saving again keeps none of the element data. Load on
    /// that stream sees the empty version and reads nothing further.
    /// </summary>
    public void Save(IVariantStream Stream)
    {

      Stream.Write(null);
    }

    #endregion

    #region IChartIndicator Members

    public IFillSymbol FillSymbol
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public int Orientation
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public string Text
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    public ITextSymbol TextSymbol
    {
      get
      {
        throw new NotImplementedException();
      }
      set
      {
        throw new NotImplementedException();
      }
    }

    #endregion
  }
}
