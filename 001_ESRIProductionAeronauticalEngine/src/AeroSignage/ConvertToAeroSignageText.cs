/*
 * Replaces annotation text with AeroSignTextElement instances that take on the source element's
 * cloned geometry, lock state, element properties, aspect-ratio setting, spatial reference and
 * text settings. ConvertAnnotationElement swaps the element on an annotation feature in place and
 * returns a success flag. While it copies, it temporarily gives the display transformation the
 * element's spatial reference. ConvertElement builds and returns a detached element instead, or
 * null. Neither method throws: exceptions go to ExceptionHandler.HandleException, and the two
 * methods do not call each other.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.AeroSignage
{
    /// <summary>
    /// Static and stateless, so calls share nothing except the IDisplay objects passed in.
    /// </summary>
    public static class ConvertToAeroSignageText
    {
        /// <summary>
        /// Converts an annotation text element to a aeronautical signage annotation element 
        /// </summary>
        /// <param name="ipAnnotationFeature">IAnnotationFeature</param>
        /// <param name="ipDisplay">IDisplay</param>
        /// <returns></returns>
        public static bool ConvertAnnotationElement(IAnnotationFeature ipAnnotationFeature, IDisplay ipDisplay)
        {
            // Starts true; only the catch block turns it false.
            bool bTextConverted = true;
            // Declared outside the try so the finally block can restore the display; it stays null
            // if reading DisplayTransformation fails, and the restore is then skipped.
            IDisplayTransformation ipDisplayTransformation = null;
            ISpatialReference ipDisplaySpatialReference = null;
            try
            {
                IElement ipElement = ipAnnotationFeature.Annotation;
                
                // The annotation must implement IGraphicElement; otherwise the as-cast gives null,
                // this dereference throws, and the method returns false with the feature
                // unchanged.
                ISpatialReference ipElementSpatialReference = (ipElement as IGraphicElement).SpatialReference;
                ipDisplayTransformation = ipDisplay.DisplayTransformation;
                ipDisplaySpatialReference = ipDisplayTransformation.SpatialReference;
                // From here until the restore below, the display works in the element's spatial
                // reference; if a step throws, the finally block restores the caller's
                // display reference.
                ipDisplayTransformation.SpatialReference = ipElementSpatialReference;

                IElement pAeroSignElement = new AeroSignTextElement() as IElement;
                // Clone gives the new element its own geometry object instead of the one the old
                // annotation holds.
                IGeometry geom = (ipElement.Geometry as IClone).Clone() as IGeometry;
                pAeroSignElement.Activate(ipDisplay);
                pAeroSignElement.Geometry = geom;
                pAeroSignElement.Locked = ipElement.Locked;
                (pAeroSignElement as IElementProperties2).AutoTransform = (ipElement as IElementProperties2).AutoTransform;
                (pAeroSignElement as IElementProperties2).CustomProperty = (ipElement as IElementProperties2).CustomProperty;
                (pAeroSignElement as IElementProperties2).Name = (ipElement as IElementProperties2).Name;
                (pAeroSignElement as IElementProperties2).Type = (ipElement as IElementProperties2).Type;
                (pAeroSignElement as IElementProperties2).ReferenceScale = (ipElement as IElementProperties2).ReferenceScale;
                (pAeroSignElement as IBoundsProperties).FixedAspectRatio = (ipElement as IBoundsProperties).FixedAspectRatio;
                (pAeroSignElement as IGraphicElement).SpatialReference = (ipElement as IGraphicElement).SpatialReference;
                (pAeroSignElement as AeroSignTextElement).LeaderReferenceScale = (ipElement as IElementProperties2).ReferenceScale;
                (pAeroSignElement as ITextElement).ScaleText = (ipElement as ITextElement).ScaleText;
                (pAeroSignElement as ITextElement).Text = (ipElement as ITextElement).Text;
                (pAeroSignElement as ITextElement).Symbol = (ipElement as ITextElement).Symbol;

                // This is the only write to the feature; no Store call follows here, so persisting
                // the change is left to the caller.
                ipAnnotationFeature.Annotation = pAeroSignElement;

                // Restores the caller's spatial reference on the success path; the finally block
                // performs the same restore on every path.
                ipDisplayTransformation.SpatialReference = ipDisplaySpatialReference;
            }
            catch (System.Exception ex)
            {
                // An exception raised before the Annotation assignment leaves the feature's
                // original element in place.
                bTextConverted = false;
                ExceptionHandler.HandleException("ConvertToAeroSignageText", ex);
            }
            finally
            {
                if (ipDisplayTransformation != null)
                    ipDisplayTransformation.SpatialReference = ipDisplaySpatialReference;
            }
            return bTextConverted;
        }


        /// <summary>
        /// Converts an annotation text element to a aeronautical signage annotation element 
        /// </summary>
        /// <param name="ipSourceElement">IElement</param>
        /// <param name="ipDisplay">IDisplay</param>
        /// <returns></returns>
        public static IElement ConvertElement(IElement ipSourceElement, IDisplay ipDisplay)
        {
            // Created before the try so the same variable can be returned, or replaced by null on
            // failure.
            var pAeroSignElement = new AeroSignTextElement() as IElement;
            try
            {
                ISpatialReference ipElementSpatialReference = (ipSourceElement as IGraphicElement).SpatialReference;
                IDisplayTransformation ipDisplayTransformation = ipDisplay.DisplayTransformation;
                ISpatialReference ipDisplaySpatialReference = ipDisplayTransformation.SpatialReference;
                // The geometry is cloned here as well, so the returned element does not share it
                // with the source element.
                IGeometry geom = (ipSourceElement.Geometry as IClone).Clone() as IGeometry;
                (pAeroSignElement as ITextElement).Text = (ipSourceElement as ITextElement).Text;
                pAeroSignElement.Activate(ipDisplay);
                pAeroSignElement.Geometry = geom;
                pAeroSignElement.Locked = ipSourceElement.Locked;
                (pAeroSignElement as IElementProperties2).AutoTransform = (ipSourceElement as IElementProperties2).AutoTransform;
                (pAeroSignElement as IElementProperties2).CustomProperty = (ipSourceElement as IElementProperties2).CustomProperty;
                (pAeroSignElement as IElementProperties2).Name = (ipSourceElement as IElementProperties2).Name;
                (pAeroSignElement as IElementProperties2).Type = (ipSourceElement as IElementProperties2).Type;
                (pAeroSignElement as IElementProperties2).ReferenceScale = (ipSourceElement as IElementProperties2).ReferenceScale;
                (pAeroSignElement as IBoundsProperties).FixedAspectRatio = (ipSourceElement as IBoundsProperties).FixedAspectRatio;
                (pAeroSignElement as IGraphicElement).SpatialReference = (ipSourceElement as IGraphicElement).SpatialReference;
                (pAeroSignElement as ITextElement).ScaleText = (ipSourceElement as ITextElement).ScaleText;
                (pAeroSignElement as ITextElement).Text = (ipSourceElement as ITextElement).Text;
                (pAeroSignElement as ITextElement).Symbol = (ipSourceElement as ITextElement).Symbol;
                ipDisplayTransformation.SpatialReference = ipDisplaySpatialReference;
            }
            catch (System.Exception ex)
            {
                // Callers must check for null; a partly copied element is never returned.
                pAeroSignElement = null;
                ExceptionHandler.HandleException("ConvertToAeroSignageText", ex);
            }
            // The result is not attached to any feature; placing it is up to the caller.
            return pAeroSignElement;
        }
    }
}
