// Stand-in for the vendor's feature builder geometry coclass: a constructed shape with its name, label, description,
// function name, significant points and parameters. It persists its names and kind (the shape is kept by the
// feature it is written to); a clone copies its shape.
using System;
using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    [System.Runtime.InteropServices.Guid("0B3E6A0C-3C34-4F5D-9E0B-6C1B4C2E7A11")]
    public class FBGeometryClass : StorableObject, IFBGeometry, FBGeometry
    {
        private FBPointPropertiesCollectionClass m_pointProperties = new FBPointPropertiesCollectionClass();

        public string Name { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string FunctionName { get; set; }
        public pltsFBGeometryType GeometryType { get; set; }
        public IGeometry Shape { get; set; }
        public IFBParameterList Parameters { get; set; }
        public IFBEnvironment Environment { get; set; }
        public string Source { get; set; }

        public IGeometry ShapeCopy
        {
            get { return Shape == null ? null : (IGeometry)((IClone)Shape).Clone(); }
        }

        public IFBPointPropertiesCollection PointProperties { get { return m_pointProperties; } }

        /// <summary>The format filled with the coordinates of the geometry's significant points, in order (x then y of
        /// each, with the given decimals); the format itself when it has no place for them.</summary>
        public string GetDescription(ISpatialReference ipSpatialReference, string sFormat, bool bUseCoordinates, int iDecimals)
        {
            if (sFormat == null)
                return "";
            List<object> values = new List<object>();
            for (int i = 0; bUseCoordinates && i < m_pointProperties.Count; i++)
            {
                IPoint ipPoint = m_pointProperties.GetProperties(i).Point;
                if (ipPoint == null)
                    continue;
                values.Add(Math.Round(ipPoint.X, iDecimals).ToString(CultureInfo.InvariantCulture));
                values.Add(Math.Round(ipPoint.Y, iDecimals).ToString(CultureInfo.InvariantCulture));
            }
            try
            {
                return string.Format(CultureInfo.InvariantCulture, sFormat, values.ToArray());
            }
            catch (FormatException)
            {
                return sFormat;
            }
        }

        public override void Load(IStream pstm)
        {
            Name = m_oPersistStreamHelper.ReadString(pstm);
            Label = m_oPersistStreamHelper.ReadString(pstm);
            Description = m_oPersistStreamHelper.ReadString(pstm);
            FunctionName = m_oPersistStreamHelper.ReadString(pstm);
            Source = m_oPersistStreamHelper.ReadString(pstm);
            GeometryType = (pltsFBGeometryType)m_oPersistStreamHelper.ReadInt32(pstm);
        }

        public override void Save(IStream pstm, int fClearDirty)
        {
            m_oPersistStreamHelper.SaveString(pstm, Name);
            m_oPersistStreamHelper.SaveString(pstm, Label);
            m_oPersistStreamHelper.SaveString(pstm, Description);
            m_oPersistStreamHelper.SaveString(pstm, FunctionName);
            m_oPersistStreamHelper.SaveString(pstm, Source);
            m_oPersistStreamHelper.SaveInt32(pstm, (int)GeometryType);
        }

        public override IClone Clone()
        {
            FBGeometryClass oCopy = (FBGeometryClass)MemberwiseClone();
            oCopy.Shape = ShapeCopy;
            oCopy.m_pointProperties = new FBPointPropertiesCollectionClass();
            for (int i = 0; i < m_pointProperties.Count; i++)
                oCopy.m_pointProperties.Add(m_pointProperties.GetProperties(i));
            if (Parameters != null)
                oCopy.Parameters = Parameters.Clone();
            return oCopy;
        }
    }
}
