// Stand-in for the vendor's feature builder point properties coclass: a significant point with its kind, source,
// name, label and description.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class FBPointPropertiesClass : IFBPointProperties, IClone
    {
        public IPoint Point { get; set; }
        public IFBEnvironment Environment { get; set; }
        public pltsFBSignificantPointSourceType SourceType { get; set; }
        public pltsFBSignificantPointType Type { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }

        public IClone Clone()
        {
            FBPointPropertiesClass oCopy = (FBPointPropertiesClass)MemberwiseClone();
            if (Point != null)
                oCopy.Point = (IPoint)((IClone)Point).Clone();
            return oCopy;
        }

        public void Assign(IClone src)
        {
            FBPointPropertiesClass oSource = (FBPointPropertiesClass)src;
            Point = oSource.Point == null ? null : (IPoint)((IClone)oSource.Point).Clone();
            Environment = oSource.Environment;
            SourceType = oSource.SourceType;
            Type = oSource.Type;
            Name = oSource.Name;
            Label = oSource.Label;
            Description = oSource.Description;
        }

        /// <summary>
        /// In this stub, IsEqual is true only for the very same object, unlike ArcObjects, where
        /// IsEqual compares the two objects' properties.
        /// </summary>
        public bool IsEqual(IClone other) { return ReferenceEquals(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }
    }
}
