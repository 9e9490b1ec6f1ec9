// Stand-in for the host's feature class objects (geodatabase): a GdbTable with a shape field; spatial
// filters are tested with the filter geometry's own IRelationalOperator (geometry stand-in).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbFeatureClass : GdbTable, IFeatureClass, IGeoDataset, IFeatureClassLoad, IFeatureClassWrite
    {
        public GdbFeatureClass(GdbWorkspace workspace, GdbClassDef def) : base(workspace, def)
        {
        }

        public override GdbRow MakeRow(DataRow dr)
        {
            return new GdbFeature(this, dr);
        }

        internal override GdbRow MakeBuffer()
        {
            return new GdbFeature(this, DefaultValues());
        }

        public override List<DataRow> Query(IQueryFilter filter)
        {
            List<DataRow> rows = base.Query(filter);
            ISpatialFilter sf = filter as ISpatialFilter;
            if (sf == null || sf.Geometry == null) return rows;
            int si = Def.ShapeIndex;
            if (si < 0) return rows;
            IGeometry query = sf.Geometry;
            return rows.Where(r => Matches(query, r[si] as IGeometry, sf.SpatialRel, sf.SpatialRelDescription)).ToList();
        }

        /// <summary>The spatial relation of a filter: how the query geometry relates to a feature's shape.</summary>
        public static bool Matches(IGeometry query, IGeometry shape, esriSpatialRelEnum rel, string relDescription)
        {
            if (shape == null || shape.IsEmpty || query.IsEmpty) return false;
            IRelationalOperator op = (IRelationalOperator)query;
            switch (rel)
            {
                case esriSpatialRelEnum.esriSpatialRelEnvelopeIntersects:
                    return !((IRelationalOperator)query.Envelope).Disjoint(shape.Envelope);
                case esriSpatialRelEnum.esriSpatialRelTouches: return op.Touches(shape);
                case esriSpatialRelEnum.esriSpatialRelOverlaps: return op.Overlaps(shape);
                case esriSpatialRelEnum.esriSpatialRelCrosses: return op.Crosses(shape);
                case esriSpatialRelEnum.esriSpatialRelWithin: return op.Within(shape);
                case esriSpatialRelEnum.esriSpatialRelContains: return op.Contains(shape);
                // relDescription is never read, so esriSpatialRelRelation reaches this default and
                // is tested as a plain intersection, while the host evaluates the relation string
                // that the filter gives in SpatialRelDescription.
                default: return !op.Disjoint(shape);
            }
        }

        public esriGeometryType ShapeType { get { return Def.ShapeType; } }
        public esriFeatureType FeatureType { get { return Def.FeatureType; } }
        public string ShapeFieldName { get { return Def.ShapeFieldName; } }

        public IField AreaField
        {
            get
            {
                int i = Def.FindField(Def.ShapeFieldName + "_Area");
                return i >= 0 ? Def.Fields[i] : null;
            }
        }

        public IField LengthField
        {
            get
            {
                int i = Def.FindField(Def.ShapeFieldName + "_Length");
                return i >= 0 ? Def.Fields[i] : null;
            }
        }

        public IFeatureDataset FeatureDataset
        {
            get
            {
                GdbDatasetDef d = Store.FindFeatureDataset(Def.DatasetName);
                return d != null ? Workspace.DatasetHandle(d) : null;
            }
        }

        public int FeatureClassID { get { return Def.ID; } }

        public IFeature CreateFeature()
        {
            return (IFeature)CreateRow();
        }

        public IFeature GetFeature(int ID)
        {
            return (IFeature)GetRow(ID);
        }

        /// <summary>
        /// Recycling is ignored here and in Search and Update below, since it is never passed to
        /// the cursor; in the host, a recycling cursor hands back the same feature object,
        /// refilled, on each Next.
        /// </summary>
        public IFeatureCursor GetFeatures(object fids, bool Recycling)
        {
            return new GdbCursor(this, RowsOf(fids), GdbCursor.Mode.Search);
        }

        public IFeatureBuffer CreateFeatureBuffer()
        {
            return (IFeatureBuffer)MakeBuffer();
        }

        public int FeatureCount(IQueryFilter QueryFilter)
        {
            return Query(QueryFilter).Count;
        }

        IFeatureCursor IFeatureClass.Search(IQueryFilter filter, bool Recycling)
        {
            return new GdbCursor(this, Query(filter), GdbCursor.Mode.Search);
        }

        IFeatureCursor IFeatureClass.Update(IQueryFilter filter, bool Recycling)
        {
            return new GdbCursor(this, Query(filter), GdbCursor.Mode.Update);
        }

        IFeatureCursor IFeatureClass.Insert(bool useBuffering)
        {
            // useBuffering is not passed on; in the host, a buffered insert cursor holds inserted
            // features until Flush is called or the cursor is released.
            return new GdbCursor(this, new List<DataRow>(), GdbCursor.Mode.Insert);
        }

        /// <summary>Load-only mode changes nothing here (the store keeps no spatial index).</summary>
        public bool LoadOnlyMode { get; set; }

        public void WriteFeature(IFeature Feature)
        {
            Feature.Store();
        }

        public void RemoveFeature(IFeature Feature)
        {
            Feature.Delete();
        }

        public ISpatialReference SpatialReference { get { return Def.SpatialReference; } }

        /// <summary>The union of the shapes' envelopes (an empty envelope when there are none).</summary>
        public IEnvelope Extent
        {
            get
            {
                IEnvelope env = null;
                int si = Def.ShapeIndex;
                foreach (DataRow r in Data.Rows)
                {
                    IGeometry g = si >= 0 ? r[si] as IGeometry : null;
                    if (g == null || g.IsEmpty) continue;
                    if (env == null) env = (IEnvelope)((IClone)g.Envelope).Clone();
                    else env.Union(g.Envelope);
                }
                if (env == null) env = GdbGeometryText.NewEnvelope();
                if (env != null) env.SpatialReference = Def.SpatialReference;
                return env;
            }
        }
    }
}
