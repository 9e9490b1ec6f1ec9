// Stand-in for the vendor's Convert To Multiple Text Element tool: an annotation feature whose text element holds
// several lines becomes a group of text elements, one a line, stacked downward from the original anchor point by
// the symbol's size (converted from points through the display when one is given). Other elements stay as they are.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    [System.Runtime.InteropServices.Guid("0D6B5E21-7A43-4C8E-B1F9-5E217A434C8E")]
    public class ConvertToMultipleTextElementClass : IConvertAnnotationElement
    {
        public void ConvertAnnotationElement(IAnnotationFeature annotationFeature, IDisplay display)
        {
            if (annotationFeature == null) throw new ArgumentNullException("annotationFeature");
            ITextElement text = annotationFeature.Annotation as ITextElement;
            IElement element = text;
            if (text == null || element == null || string.IsNullOrEmpty(text.Text)) return;

            string[] lines = text.Text.Replace("\r\n", "\n").Split('\n');
            if (lines.Length < 2) return;

            IPoint anchor = element.Geometry as IPoint;
            if (anchor == null && element.Geometry != null && !element.Geometry.IsEmpty)
            {
                IEnvelope env = element.Geometry.Envelope;
                anchor = new PointClass();
                anchor.PutCoords(env.XMin, env.YMax);
                anchor.SpatialReference = element.Geometry.SpatialReference;
            }
            if (anchor == null) return;

            double size = text.Symbol == null ? 10 : text.Symbol.Size;
            double step = (display != null && display.DisplayTransformation != null) ? display.DisplayTransformation.FromPoints(size) : size;

            IGroupElement group = new GroupElementClass();
            for (int i = 0; i < lines.Length; i++)
            {
                ITextElement part = new TextElementClass();
                part.Text = lines[i];
                part.Symbol = text.Symbol;
                part.ScaleText = text.ScaleText;
                IPoint at = new PointClass();
                at.PutCoords(anchor.X, anchor.Y - i * step);
                at.SpatialReference = anchor.SpatialReference;
                part.Geometry = at;
                group.AddElement(part);
            }
            annotationFeature.Annotation = group;
        }
    }
}
