/*
 * Checks the post-process that splits multi-line annotation. CreateAnnotationClass builds an
 * annotation feature class with the usual annotation fields in WGS 1984. The test stores one
 * two-line and one one-line text element, selects both and runs the process. The two-line element
 * must come back as a group of two text elements, the first at the original anchor and the second
 * below it, while the one-line element stays as it was.
 */
using System.IO;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.PostProcess;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.10 (multiple text elements): each annotation of a selection whose text holds several lines becomes a
    /// group of text elements, one a line, stacked downward from the original anchor.
    /// </summary>
    public class AnnotationConversionTests
    {
        /// <summary>
        /// Builds the OID field, a polygon shape field in geographic WGS 1984, and the integer,
        /// double, text and blob fields of an annotation class. It is created as an
        /// esriFTAnnotation class with SHAPE as its shape field, and
        /// AnnotateFeaturesTests.AirportMap uses it too.
        /// </summary>
        internal static IFeatureClass CreateAnnotationClass(IFeatureWorkspace workspace, string name)
        {
            IFieldsEdit fields = new FieldsClass();
            fields.AddField(Field("OBJECTID", esriFieldType.esriFieldTypeOID));
            IGeometryDefEdit geometryDef = new GeometryDefClass();
            geometryDef.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
            geometryDef.SpatialReference_2 = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            IFieldEdit shape = Field("SHAPE", esriFieldType.esriFieldTypeGeometry);
            shape.GeometryDef_2 = geometryDef;
            fields.AddField(shape);
            foreach (string n in new[] { "FeatureID", "AnnotationClassID", "SymbolID", "Status", "Bold", "Italic", "Underline", "VerticalAlignment", "HorizontalAlignment" })
                fields.AddField(Field(n, esriFieldType.esriFieldTypeInteger));
            foreach (string n in new[] { "FontSize", "XOffset", "YOffset", "Angle" })
                fields.AddField(Field(n, esriFieldType.esriFieldTypeDouble));
            fields.AddField(Field("TextString", esriFieldType.esriFieldTypeString));
            fields.AddField(Field("FontName", esriFieldType.esriFieldTypeString));
            fields.AddField(Field("Element", esriFieldType.esriFieldTypeBlob));
            return workspace.CreateFeatureClass(name, (IFields)fields, null, null, esriFeatureType.esriFTAnnotation, "SHAPE", "");
        }

        /// <summary>
        /// Only text fields get a length, 255 characters; every other type keeps its default.
        /// </summary>
        private static IFieldEdit Field(string name, esriFieldType type)
        {
            IFieldEdit field = new FieldClass();
            field.Name_2 = name;
            field.Type_2 = type;
            if (type == esriFieldType.esriFieldTypeString)
                field.Length_2 = 255;
            return field;
        }

        [Fact]
        public void ConvertToMultipleTextElements_SplitsTheLinesOfEachAnnotation()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "anno.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb);
            IFeatureClass annotation = CreateAnnotationClass(workspace, "AirspaceAnno");

            ITextElement text = new TextElementClass();
            // The "\n" separates the two lines, so the process should yield "EADD CTR" and "SFC -
            // 3000".
            text.Text = "EADD CTR\nSFC - 3000";
            IPoint anchor = new PointClass();
            anchor.PutCoords(10, 50);
            ((IElement)text).Geometry = anchor;
            IFeature twoLines = annotation.CreateFeature();
            ((IAnnotationFeature)twoLines).Annotation = (IElement)text;
            twoLines.Store();

            ITextElement single = new TextElementClass();
            single.Text = "EADD";
            IPoint other = new PointClass();
            other.PutCoords(11, 51);
            ((IElement)single).Geometry = other;
            IFeature oneLine = annotation.CreateFeature();
            ((IAnnotationFeature)oneLine).Annotation = (IElement)single;
            oneLine.Store();

            // The null filter selects every row of the class, so both features go through the
            // process.
            ISelectionSet selection = annotation.Select(null, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, (IWorkspace)workspace);
            // No row failed.
            Assert.False(new ConvertToMultipleTextElementPostProcess().ProcessAnno(selection, null));

            // The feature is fetched again by its OID so the check sees the stored element. The
            // "as" cast yields null if the element is not a group, and NotNull then fails the
            // test.
            IGroupElement group = ((IAnnotationFeature)annotation.GetFeature(twoLines.OID)).Annotation as IGroupElement;
            Assert.NotNull(group);
            Assert.Equal(2, group.ElementCount);
            Assert.Equal("EADD CTR", ((ITextElement)group.get_Element(0)).Text);
            Assert.Equal("SFC - 3000", ((ITextElement)group.get_Element(1)).Text);
            IPoint first = (IPoint)group.get_Element(0).Geometry;
            IPoint second = (IPoint)group.get_Element(1).Geometry;
            // The first line keeps the anchor (10, 50), compared to nine decimal places.
            Assert.Equal(10, first.X, 9);
            Assert.Equal(50, first.Y, 9);
            // Only the direction is checked: the second line sits lower, while the spacing between
            // lines is not asserted.
            Assert.True(second.Y < first.Y);

            // The cast to ITextElement would fail if the single line had been turned into a group.
            Assert.Equal("EADD", ((ITextElement)((IAnnotationFeature)annotation.GetFeature(oneLine.OID)).Annotation).Text);
        }
    }
}
