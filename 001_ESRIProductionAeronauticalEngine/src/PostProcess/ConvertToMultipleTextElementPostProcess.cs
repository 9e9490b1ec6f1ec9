/*
 * Finds annotation sublayers whose text symbol has an advanced callout background. For a selection
 * of annotation features, it runs the Convert To Multiple Text Element conversion on each one and
 * stores the result. A failure on a single row sets one flag instead of stopping the loop.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;


namespace ESRI.Production.Aeronautical.Engine.PostProcess
{
    class ConvertToMultipleTextElementPostProcess
    {
        // Determine that a annotation sub layer can be converted by Convert To Multiple Text Element.
        // Return true if the sublayer's text symbol uses an advanced callout background.
        public bool IsApplicable(IAnnotationSublayer ipAnnotationSublayer)
        {
            IComAnnotationUtilities clsComAnnotationUtilities = new ComAnnotationUtilitiesClass();
            IClone pClone = clsComAnnotationUtilities.GetAnnotateLayerPropertiesForSublayer(ipAnnotationSublayer) as IClone;
            ILabelEngineLayerProperties2 pLabelProps = pClone as ILabelEngineLayerProperties2;
            ITextSymbol pTextSym = pLabelProps.Symbol;

            if (pTextSym != null)
            {
                // Only a formatted text symbol exposes a background, so any other symbol type
                // returns false.
                IFormattedTextSymbol pFormatSym = pTextSym as IFormattedTextSymbol;
                if (pFormatSym != null)
                {
                    if (pFormatSym.Background is IAdvancedCallout)
                        return true;
                }
            }

            return false;
        }

        // Execute the Convert to Multiple Text Element tool for each annotation in a selection
        public bool ProcessAnno(ISelectionSet pSelectionSet, IDisplay pDisplay)
        {
            // Becomes true when at least one row fails to convert or store; a failure outside the
            // loop leaves it unchanged.
            bool bubbleAnnotationScaleValueError = false;

            try
            {
                ICursor pCursor = null;
                // A null filter returns every row of the selection; with recycling off, each row
                // is its own object, so it can be stored before the next one is fetched.
                pSelectionSet.Search(null, false, out pCursor);
                IConvertAnnotationElement pconvert = new ConvertToMultipleTextElementClass();

                IRow pRow = pCursor.NextRow();
                while (pRow != null)
                {
                    try
                    {
                        pconvert.ConvertAnnotationElement(pRow as IAnnotationFeature, pDisplay);
                        pRow.Store();
                    }
                    catch
                    {
                        bubbleAnnotationScaleValueError = true;
                    }
                    finally
                    {
                        // Advancing in finally moves on after a failed row too, so one bad row
                        // cannot repeat forever.
                        pRow = pCursor.NextRow();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }


            return bubbleAnnotationScaleValueError;
        }
    }
}
