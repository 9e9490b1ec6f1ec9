// Stand-in for the host's LabelEngineLayerProperties coclass (carto): a label class of a layer (expression, text symbol,
// placement properties, which features, where clause) held.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Editor;
using stdole;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("DE39624B-5A4B-4FE8-855D-C1C3BAE2645F")]
    public class LabelEngineLayerPropertiesClass : ILabelEngineLayerProperties2, IAnnotateLayerProperties, IClone, IPersistStream
    {
        public string Expression { get; set; } = "";
        public IAnnotationExpressionEngine ExpressionParser { get; set; } = new AnnotationVBScriptEngineClass();
        public bool IsExpressionSimple { get; set; } = true;
        public ITextSymbol Symbol { get; set; } = new TextSymbolClass();
        public int AnnotationClassID { get; set; }
        public IBasicOverposterLayerProperties BasicOverposterLayerProperties { get; set; } = new BasicOverposterLayerPropertiesClass();
        public string Class { get; set; } = "Default";
        public bool AddUnplacedToGraphicsContainer { get; set; }
        public bool CreateUnplacedElements { get; set; } = true;
        public bool DisplayAnnotation { get; set; } = true;
        public bool FeatureLinked { get; set; }
        public esriLabelWhichFeatures LabelWhichFeatures { get; set; } = esriLabelWhichFeatures.esriAllFeatures;
        public bool UseOutput { get; set; }
        public IGraphicsContainer GraphicsContainer { get; set; }
        public string WhereClause { get; set; } = "";

        // IClone: a copy with its own text symbol (ESRI.ArcGIS.Display.DisplayClone).
        public IClone Clone() { return ESRI.ArcGIS.Display.DisplayClone.Copy(this); }
        public void Assign(IClone src) { ESRI.ArcGIS.Display.DisplayClone.Assign(this, src); }
        public bool IsEqual(IClone other) { return ESRI.ArcGIS.Display.DisplayClone.Equal(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// Always reports zero bytes here, whereas a COM IPersistStream reports an upper bound on
        /// what Save will write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
