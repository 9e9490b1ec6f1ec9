// Stand-in for the host's feature and feature buffer objects (geodatabase): a GdbRow with a shape.
using System;
using System.Data;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbFeature : GdbRow, IFeature, IFeatureBuffer, ESRI.ArcGIS.Carto.IAnnotationFeature2, IFeatureEdit
    {
        public GdbFeature(GdbFeatureClass owner, DataRow dr) : base(owner, dr)
        {
        }

        public GdbFeature(GdbFeatureClass owner, object[] values) : base(owner, values)
        {
        }

        public IGeometry Shape
        {
            get
            {
                int i = Owner.Def.ShapeIndex;
                return i >= 0 ? get_Value(i) as IGeometry : null;
            }
            set
            {
                int i = Owner.Def.ShapeIndex;
                if (i >= 0) set_Value(i, InClassSpatialReference(value));
            }
        }

        /// <summary>A shape given in another spatial reference is projected into the class's (a copy; the
        /// caller's geometry is left as it was), as the host does when a shape is set.</summary>
        private IGeometry InClassSpatialReference(IGeometry g)
        {
            ISpatialReference classReference = Owner.Def.SpatialReference;
            if (g == null || classReference == null || g.SpatialReference == null || ReferenceEquals(g.SpatialReference, classReference))
                return g;
            ISpatialReferenceInfo from = g.SpatialReference;
            ISpatialReferenceInfo to = classReference;
            if (from != null && to != null && from.FactoryCode != 0 && from.FactoryCode == to.FactoryCode)
                return g;
            IGeometry copy = g is IClone ? (IGeometry)((IClone)g).Clone() : g;
            copy.Project(classReference);
            return copy;
        }

        public IGeometry ShapeCopy
        {
            get
            {
                IGeometry g = Shape;
                return g is IClone ? (IGeometry)((IClone)g).Clone() : g;
            }
        }

        public IEnvelope Extent
        {
            get
            {
                IGeometry g = Shape;
                return g != null ? g.Envelope : GdbGeometryText.NewEnvelope();
            }
        }

        public esriFeatureType FeatureType { get { return Owner.Def.FeatureType; } }

        // The feature of an annotation class is an annotation feature (host's carto machinery).
        public ESRI.ArcGIS.Carto.IElement Annotation
        {
            get { return ESRI.ArcGIS.Carto.AnnotationFeatureSupport.GetAnnotation(this); }
            set { ESRI.ArcGIS.Carto.AnnotationFeatureSupport.SetAnnotation(this, value); }
        }

        public int LinkedFeatureID
        {
            get { return ESRI.ArcGIS.Carto.AnnotationFeatureSupport.GetLinkedFeatureID(this); }
            set { ESRI.ArcGIS.Carto.AnnotationFeatureSupport.SetLinkedFeatureID(this, value); }
        }

        public ESRI.ArcGIS.Carto.esriAnnotationStatus Status
        {
            get { return ESRI.ArcGIS.Carto.AnnotationFeatureSupport.GetStatus(this); }
            set { ESRI.ArcGIS.Carto.AnnotationFeatureSupport.SetStatus(this, value); }
        }

        // ---- IFeatureEdit: the features of a set moved or rotated, each stored ----
        public void MoveSet(ISet Set, ILine MoveVector)
        {
            double dx = MoveVector.ToPoint.X - MoveVector.FromPoint.X, dy = MoveVector.ToPoint.Y - MoveVector.FromPoint.Y;
            Set.Reset();
            for (IFeature f = Set.Next() as IFeature; f != null; f = Set.Next() as IFeature)
            {
                IGeometry g = f.ShapeCopy;
                ((ITransform2D)g).Move(dx, dy);
                f.Shape = g;
                f.Store();
            }
        }

        public void RotateSet(ISet Set, IPoint Origin, double Angle)
        {
            Set.Reset();
            for (IFeature f = Set.Next() as IFeature; f != null; f = Set.Next() as IFeature)
            {
                IGeometry g = f.ShapeCopy;
                ((ITransform2D)g).Rotate(Origin, Angle);
                f.Shape = g;
                f.Store();
            }
        }

        /// <summary>Splitting a feature by a geometry is not in the stand-in.</summary>
        public ISet Split(IGeometry Point) { throw new NotSupportedException("IFeatureEdit.Split is not in the stand-in"); }
        public void SplitAttributes(IFeature feature) { }
    }
}
