/*
 * Draws a point feature as a current-rose style diagram made of polygons: a dot, a ring, and for
 * each azimuth/velocity pair in one text parameter, a shaft, an arrowhead and a text-shape label.
 * The parameter string is checked on set, parsed into arrow parameters, and turned into a list of
 * geometries whenever the input point or the parameter changes. NextGeometry then hands that list
 * out one item per call until it returns null. Label names and their template shapes are static
 * caches shared by every instance, filled by the first constructor call. Two COM-visible
 * subclasses pick which settings group (A or B) to use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Desktop.GPResultProcessing.Symbology;
using ESRI.Production.Nautical.GeometricEffects.Common;
using ESRI.Production.Nautical.GeometricEffects.DoNotCover;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Engine;
using System.Globalization;

namespace ESRI.Production.Nautical.GeometricEffects.Diagram
{
	/// <summary>
	/// Effect Component Class 
	/// </summary>
	public class GeometricEffect : BaseGeometricEffect
	{
	    /// <summary>
	    /// Label shape templates keyed by label name, built once and never changed afterwards;
	    /// CreateLabel clones from it rather than moving the cached shapes.
	    /// </summary>
	    private static Dictionary<string, IGeometry> _labelGeometries = null;
	    private List<IGeometry> Geometries { get; set; } = null;
	    /// <summary>
	    /// Number of leading separated values in the parameter string that are ignored before the
	    /// azimuth/velocity pairs begin.
	    /// </summary>
	    private int _countSkippedValues;

	    private string _defaultParameterValues;

	    /// <summary>
	    /// Label names in order; an arrow's Number is an index into this list.
	    /// </summary>
	    private static List<string> _labelNames = null;

		/// <summary>
		/// Copies the name, skipped-value count and default parameter string for the given diagram
		/// type; an unknown type gets empty values and skips nothing.
		/// </summary>
		private void Init(DiagramType diagramType)
	    {
	        switch (diagramType)
	        {
	            case DiagramType.DiagramA:
	                ClassName = DiagramSettings.Default.DiagramNameA;
	                _countSkippedValues = DiagramSettings.Default.CountSkippedValuesDiagramA;
	                _defaultParameterValues = DiagramSettings.Default.DefaultParameterValuesA;
	                break;
	            case DiagramType.DiagramB:
	                ClassName = DiagramSettings.Default.DiagramNameB;
	                _countSkippedValues = DiagramSettings.Default.CountSkippedValuesDiagramB;
	                _defaultParameterValues = DiagramSettings.Default.DefaultParameterValuesB;
	                break;
	            default:
	                ClassName = "";
	                _countSkippedValues = 0;
	                _defaultParameterValues = "";
	                break;
	        }

	        // The ID comes from the runtime type's GUID, so each COM subclass reports its own
	        // registered GUID rather than this base class's.
	        ID = new UIDClass {Value = GetType().GUID.ToString("B")};
	        ClassCaption = ClassName;
	        Caption = Properties.Resources.DiagramParamName;
	    }

	    /// <summary>
	    /// Init must run before Parameters is built, because the single parameter's default value
	    /// is the _defaultParameterValues that Init sets.
	    /// </summary>
	    public GeometricEffect(DiagramType diagramType)
		{
            Geometries = new List<IGeometry>();

            // The static caches are filled only when still null, so later instances reuse the
            // first instance's lists.
            if (_labelNames == null)
		    {
		        _labelNames = DotNETUtility.DeserializeFromString(Properties.Resources.LabelNames);
		    }
		    if (_labelGeometries == null)
		    {
		        _labelGeometries = GetLabelGeometries(_labelNames);
		    }

		    Init(diagramType);

		    Parameters = new Dictionary<string, object>
		    {
		        {Properties.Resources.DiagramParamName, _defaultParameterValues}
		    };

		    GraphicAttributeCount = Parameters.Count;
		}

	    private Dictionary<string, IGeometry> GetLabelGeometries(List<string> labelNames)
	    {
	        Dictionary<string, IGeometry> labelGeometries = new Dictionary<string, IGeometry>();
	        foreach (string name in labelNames)
	        {
	            // Each label name is also the name of a resource string holding the shape in
	            // ArcXML; a duplicate name would make Add throw.
	            IGeometry geometry = (IGeometry)ArcXmlUtility.Deserialize((string)Resources.ResourceManager.GetObject(name));
	            labelGeometries.Add(name, geometry);
	        }

	        return labelGeometries;
	    }

	    /// <summary>
	    /// Velocity is already in millimetres of drawn length, azimuth is in compass degrees, and
	    /// Number picks a label.
	    /// </summary>
	    private struct ArrowParameters
	    {
	        public float VelocityInMillimeters { get; set; }
	        public float Azimuth { get; set; }
	        public int Number { get; set; }
	    }

        /// <summary>
        /// Parses the parameter string lazily into arrows; each enumeration reparses the string,
        /// and MakeGeometries enumerates it three times. Example with one skipped value and input
        /// "x;90;2;180;1": pairs (90,2) and (180,1) give two arrows whose labels come from the
        /// first two PairSequence entries.
        /// </summary>
        private IEnumerable<ArrowParameters> GetArrowParameters(string strInput)
	    {
	        string[] strValues = strInput.Split(DiagramSettings.Default.SeparatorSymbol);
	        int startIndex = _countSkippedValues;

	        string[] labelSequence = DiagramSettings.Default.PairSequence.Split(DiagramSettings.Default.SeparatorSymbol);
	        int labelPosition = 0;
	        // Steps two values at a time and stops at whichever ends first, the value pairs or the
	        // label sequence; a trailing unpaired value is ignored.
	        for (int i = startIndex; i < strValues.Length - 1 && labelPosition < labelSequence.Length; i += 2, labelPosition++)
	        {
	            if (i + 1 >= strValues.Length)
	                break;

                string strAzimuth = strValues[i];
	            string strVelocity = strValues[i + 1];
	            float azimuth;
	            float velocity;
	            int number;

                // A pair that fails to parse yields nothing, but labelPosition still advances, so
                // later arrows keep their own sequence numbers.
                if (float.TryParse(strAzimuth, NumberStyles.Any, CultureInfo.InvariantCulture, out azimuth)
                    && float.TryParse(strVelocity, NumberStyles.Any, CultureInfo.InvariantCulture, out velocity)
                    && int.TryParse(labelSequence[labelPosition], out number))
	            {
	                yield return new ArrowParameters()
	                {
	                    VelocityInMillimeters = velocity*DiagramSettings.Default.MillimetersInKnot,
	                    Azimuth = azimuth,
	                    Number = number
	                };
	            }
	        }
	    }

	    /// <summary>
	    /// Accepts a string only if it has more values than the skipped count and every non-empty
	    /// value after them parses as a float; empty values pass and are later dropped by
	    /// GetArrowParameters.
	    /// </summary>
	    private bool CheckArrowParameters(string strInput)
	    {
	        if (string.IsNullOrEmpty(strInput))
	            return false;

	        string[] strValues = strInput.Split(DiagramSettings.Default.SeparatorSymbol);
	        if (strValues.Length <= _countSkippedValues)
	            return false;

	        foreach (string strValue in strValues.Skip(_countSkippedValues))
	        {
	            float value;
                if (!string.IsNullOrEmpty(strValue) && !float.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
	                return false;
	        }
	        return true;
	    }

	    /// <summary>
	    /// Rebuilds the whole geometry list in drawing order: dot, ring, every shaft, every
	    /// arrowhead, then every label.
	    /// </summary>
	    private void MakeGeometries()
	    {
	        if ((string)Parameters[Properties.Resources.DiagramParamName] == null)
	            return;
	        var arrowParameters = GetArrowParameters((string) Parameters[Properties.Resources.DiagramParamName]);
	        IPoint originalPoint = (IPoint) InputGeometry;
	        Geometries.Clear();
	        // Both radii are converted from millimetres to points, the same unit used for every
	        // other size in this class.
	        Geometries.Add(CreateCircle(originalPoint, MathUtility.MillimetersToPoints(DiagramSettings.Default.DotRadiusInMillimetres)));
	        Geometries.Add(CreateRing(originalPoint, MathUtility.MillimetersToPoints(DiagramSettings.Default.CircleRadiusInMillimetres)));
	        foreach (ArrowParameters arrowParameter in arrowParameters)
	        {
                Geometries.Add(CreateLine(originalPoint, arrowParameter));
	        }
            foreach (ArrowParameters arrowParameter in arrowParameters)
            {
                Geometries.Add(CreateArrowHead(originalPoint, arrowParameter));
            }
            foreach (ArrowParameters arrowParameter in arrowParameters)
            {
                IGeometry label = CreateLabel(originalPoint, arrowParameter);
                if (label != null)
                {
                    Geometries.Add(label);
                }
            }
	    }

        /// <summary>
        /// Returns null when no label exists for the arrow's Number, so that arrow simply has no
        /// label.
        /// </summary>
        private IGeometry CreateLabel(IPoint originalPoint, ArrowParameters arrowParameters)
        {
            if (_labelNames == null)
                return null;

            if (arrowParameters.Number >= _labelNames.Count)
                return null;

            string key = _labelNames[arrowParameters.Number];

            if (!_labelGeometries.ContainsKey(key))
                return null;

            // The template is cloned so that moving it does not shift the shared cached shape.
            IPolygon label = (IPolygon)((IClone)_labelGeometries[_labelNames[arrowParameters.Number]]).Clone();

            // The label sits beyond the arrowhead base on the same bearing: ring radius plus arrow
            // length plus a fixed shift.
            float calculatedradius = DiagramSettings.Default.CircleRadiusInMillimetres + arrowParameters.VelocityInMillimeters +
                                     DiagramSettings.Default.LabelShiftInMillimeters;

            IPoint calculatedpoint = MathUtility.GetCircularPoint(originalPoint,
                                    MathUtility.MillimetersToPoints(calculatedradius),
                                    GetAngletoRotate(arrowParameters.Azimuth));

            ((ITransform2D)label).Move(calculatedpoint.X, calculatedpoint.Y);
            return label;
        }

	    /// <summary>
	    /// The arc is centred on the point and starts and ends at the same point due east of it, so
	    /// it closes a full circle; as a polygon it is a filled disk.
	    /// </summary>
	    private IGeometry CreateCircle(IPoint originalPoint, double radius)
        {
            CircularArcClass arc = new CircularArcClass();
            IPoint toPoint = MathUtility.GetCircularPoint(originalPoint, radius, MathUtility.DegreesToRadian(0));
            arc.PutCoords(originalPoint, toPoint, toPoint,
                esriArcOrientation.esriArcCounterClockwise
                );

	        PolygonClass ring = new PolygonClass();
            object missing = Type.Missing;
            ring.AddSegment(arc, ref missing, ref missing);

	        return ring;
	    }
	    
        /// <summary>
        /// Draws the same full circle as a polyline and buffers it by half the line width, giving
        /// an annulus whose width is the full line width.
        /// </summary>
        private IGeometry CreateRing(IPoint originalPoint, double radius)
	    {
	        CircularArcClass arc = new CircularArcClass();
	        IPoint toPoint = MathUtility.GetCircularPoint(originalPoint, radius, MathUtility.DegreesToRadian(0));
	        arc.PutCoords(originalPoint, toPoint, toPoint,
	            esriArcOrientation.esriArcCounterClockwise
	        );


	        PolylineClass ring = new PolylineClass();
	        object missing = Type.Missing;
            ring.AddSegment(arc, ref missing, ref missing);

            return (IPolygon)ring.Buffer(MathUtility.MillimetersToPoints(DiagramSettings.Default.LineWidthInMillimeters)/2);
	    }

	    /// <summary>
	    /// Builds the arrowhead pointing along the positive X axis from the shaft's outer end, then
	    /// rotates it about the original point to the arrow's bearing. The tip extends by the
	    /// isosceles triangle's height, sqrt(side² − (width/2)²); with side 3 mm and width 2 mm
	    /// that is sqrt(9 − 1) ≈ 2.83 mm.
	    /// </summary>
	    private IGeometry CreateArrowHead(IPoint originalPoint, ArrowParameters arrowParameters)
	    {
            //Left Centre point
	        double dxBasePoint = MathUtility.MillimetersToPoints(DiagramSettings.Default.CircleRadiusInMillimetres + arrowParameters.VelocityInMillimeters);
            double dxSizeArrow = MathUtility.MillimetersToPoints(Math.Sqrt(Math.Pow(DiagramSettings.Default.ArrowSideLengthInMillimetres, 2) - Math.Pow(DiagramSettings.Default.ArrowWidthInMillimetres / 2, 2)));
            double dySizeArrow = MathUtility.MillimetersToPoints(DiagramSettings.Default.ArrowWidthInMillimetres);

            PointClass point1 = new PointClass
            {
                X = originalPoint.X + dxBasePoint + dxSizeArrow,
                Y = originalPoint.Y
            };

            PointClass point2 = new PointClass
            {
                X = originalPoint.X + dxBasePoint,
                Y = originalPoint.Y
            };

            PointClass point3 = new PointClass
            {
                X = originalPoint.X + dxBasePoint,
                Y = originalPoint.Y + dySizeArrow / 2
            };

            PointClass point4 = new PointClass
            {
                X = originalPoint.X + dxBasePoint,
                Y = originalPoint.Y - dySizeArrow / 2
            };

            // Vertex order is base centre, upper base corner, tip, lower base corner, then back to
            // base centre to close the ring.
            PolygonClass arrowPolygon = new PolygonClass();
	        object missing = Type.Missing;
            ((IPointCollection)arrowPolygon).AddPoint(point2, ref missing, ref missing);
            ((IPointCollection)arrowPolygon).AddPoint(point3, ref missing, ref missing);
            ((IPointCollection)arrowPolygon).AddPoint(point1, ref missing, ref missing);
            ((IPointCollection)arrowPolygon).AddPoint(point4, ref missing, ref missing);
            ((IPointCollection)arrowPolygon).AddPoint(point2, ref missing, ref missing);

            ((ITransform2D) arrowPolygon).Rotate(originalPoint, GetAngletoRotate(arrowParameters.Azimuth));

	        return arrowPolygon;
	    }

        /// <summary>
        /// The shaft runs from the ring's radius out to ring radius plus velocity length on the
        /// arrow's bearing, then is buffered into a polygon of the configured line width.
        /// </summary>
        private IGeometry CreateLine(IPoint originalPoint, ArrowParameters arrowParameters)
	    {
	        IPoint fromPoint = MathUtility.GetCircularPoint(originalPoint,
                MathUtility.MillimetersToPoints(DiagramSettings.Default.CircleRadiusInMillimetres),
                GetAngletoRotate(arrowParameters.Azimuth));

	        float calculatedradius = DiagramSettings.Default.CircleRadiusInMillimetres + arrowParameters.VelocityInMillimeters;
            IPoint toPoint = MathUtility.GetCircularPoint(originalPoint,
                MathUtility.MillimetersToPoints(calculatedradius),
                GetAngletoRotate(arrowParameters.Azimuth));

	        PolylineClass line = new PolylineClass {FromPoint = fromPoint, ToPoint = toPoint, SpatialReference = originalPoint.SpatialReference};
            return (IPolygon)line.Buffer(MathUtility.MillimetersToPoints(DiagramSettings.Default.LineWidthInMillimeters / 2));
	    }
        /// <summary>
        /// Transform Degrees to Radians with additional properties
        /// </summary>
        /// <param name="AngleInDegrees">Azimuth</param>
        /// <returns>Mathematical angle in radians</returns>
        private double GetAngletoRotate(double AngleInDegrees)
	    {
            // Converts a compass bearing (clockwise from north) to a math angle (counterclockwise
            // from east): azimuth 0 gives 90° (up), and azimuth 90 gives 0° (right).
            return MathUtility.DegreesToRadian(90 - (AngleInDegrees));
	    }

		/// <summary>
		/// Performs initialization of this geometric effect, which is
		/// associated with the original geometry
		/// </summary>
		protected override void Reset(IGeometry geometry)
		{
			// Restarts iteration so the next NextGeometry call returns the first geometry of the
			// new list.
			this.CurrentGeometryIndex = 0;
		    // Only point inputs are drawn; any other geometry type clears the list, so
		    // NextGeometry returns null at once.
		    this.InputGeometry = geometry is IPoint ? geometry : null;
            if (this.InputGeometry != null)
			    MakeGeometries();
		    else
		        Geometries.Clear();
		}

		/// <summary>
		/// Performs processing of one original feature.
		///
		/// </summary>
		protected override IGeometry NextGeometry()
		{
			// Returns null once the list is exhausted, which ends the effect's output for this
			// feature.
			try
			{
			    return CurrentGeometryIndex < Geometries.Count ? Geometries[CurrentGeometryIndex] : null;
			}
			catch (Exception exc)
			{
				ExceptionHandler.HandleException(this.Caption, exc);
				return null;
			}
			finally
			{
				// The index advances even when an exception occurred, so a failing item is skipped
				// on the next call.
				this.CurrentGeometryIndex++;
			}
		}

	    protected override esriGeometryType get_OutputType(esriGeometryType inputType)
		{
		    // Point input yields polygons; every other input type produces nothing.
		    return inputType != esriGeometryType.esriGeometryPoint ? esriGeometryType.esriGeometryNull : esriGeometryType.esriGeometryPolygon;
		}

		protected override int get_ID(int attrIndex)
		{
			// Attribute IDs are just positions in Parameters; any index outside it is reported as
			// -1.
			return Parameters.ContainIndex(attrIndex) ? attrIndex : -1;
		}

		protected override int get_IDByName(string Name)
		{
		    return Parameters.KeyIndex(Name);
		}

	    protected override string get_Name(int attrId)
		{
		    return Parameters.ContainIndex(attrId) ? Parameters.ElementAt(attrId).Key : "";
		}

		protected override IGraphicAttributeType get_Type(int attrId)
		{
			// Only attribute 0, the diagram string, exists, and it is edited as text.
			if (attrId == 0)
			{
				return new GraphicAttributeTextTypeClass();
			}
		    return null;
		}

		protected override object get_Value(int attrId)
		{
			if (attrId == 0)
			    return Parameters.ElementAt(attrId).Value;
		    return null;
		}

		protected override void set_Value(int attrId, object val)
		{
			// Values that are not strings or fail CheckArrowParameters are ignored without error,
			// keeping the previous value.
			if (Parameters.ContainIndex(attrId) && val is string && CheckArrowParameters((string)val))
			{
			    Parameters[Parameters.ElementAt(attrId).Key] = val;
			    if (InputGeometry!=null)
			        MakeGeometries();
			}
		}

		protected override void Load(IVariantStream Stream)
		{
            // The version is read first to stay aligned with the stream order written by Save,
            // then the single diagram string is read.
            int _CurrentVersion = (int)Stream.Read();
			Parameters.Clear();
			string value = (string)Stream.Read();
			Parameters[Properties.Resources.DiagramParamName] = value;
		}
		protected override void Save(IVariantStream Stream)
		{
			// Writes the version followed by each parameter value; with the one diagram parameter
			// this matches the two reads in Load.
			Stream.Write(DiagramSettings.Default.Version);
			foreach (KeyValuePair<string, object> parameter in Parameters)
			{
				Stream.Write(parameter.Value);
			}
		}

		protected override Guid GetClassID()
		{
			// Uses the runtime type's GUID, so persistence records the concrete subclass.
			return new Guid(GetType().GUID.ToString("B"));
		}
	}

    /// <summary>
    /// A fixed COM GUID lets the host create this variant by class ID; the base class reads it back
    /// through GetType().GUID.
    /// </summary>
    [ComVisible(true), Guid("AF0675C1-6044-4567-BB45-7AD6BA969496")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GeometricEffectDiagramA : GeometricEffect
    {
        /// <summary>
        /// Selects the A settings group for name, skipped-value count and default parameters.
        /// </summary>
        public GeometricEffectDiagramA() : base(DiagramType.DiagramA) { }
    }

    [ComVisible(true), Guid("EAE32F6F-F903-4EE4-9610-E76CC9F91831")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GeometricEffectDiagramB : GeometricEffect
    {
        public GeometricEffectDiagramB() : base(DiagramType.DiagramB) { }
    }
}
