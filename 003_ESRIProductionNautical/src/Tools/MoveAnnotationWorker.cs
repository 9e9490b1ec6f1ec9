/*
 * Applies one set of move-annotation settings to every selected annotation feature in the running
 * edit session: it adds or strips brackets around the text, shows, adds or removes a line-callout
 * leader, and, for annotation linked to features in the SoundingsP or DangersP layers, switches
 * the linked feature's representation rule. Execute wraps all of this in one edit operation. As it
 * works it gathers outline and anchor points into AnnotationPositions, then redraws only the area
 * around them. MoveAnnotationTool calls GetAnnotationBoundary before the mouse-up of the edit
 * tool, so the region it passes to Execute holds the outlines from before the move.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop.ObjectModels;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Dialogs;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Tools
{
  [System.Runtime.InteropServices.ComVisible(false)]
  internal sealed class MoveAnnotationWorker
  {
    #region Constants

    /// <summary>
    /// Brackets are checked only at the first and last character, so "12" becomes "(12)" and "(12"
    /// becomes "(12)".
    /// </summary>
    private const Char c_strBracketLeft = '(';
    private const Char c_strBracketRight = ')';
    private const String c_strSoundingsPLayerName = "SoundingsP";
    private const String c_strDangersPLayerName = "DangersP";
    /// <summary>
    /// Rule names must equal a representation rule name exactly; the no-symbol rule is used on both
    /// layers when symbology is turned off.
    /// </summary>
    private const String c_strSoundingsPRepresentationRuleName = "I11 Sounding out of place";
    private const String c_strDangersPRepresentationRuleName = "K13a Dangerous underwater rock";
    private const String c_strNoSymbolRepresentationRuleName = "No Symbol Point";
    /// <summary>
    /// A representation whose RuleID equals this value is left unchanged by SetSymbology.
    /// </summary>
    private const Int32 c_intFreeRepresentationRuleId = -1;
    /// <summary>
    /// Used both for new leader lines and for making a zero-width (hidden) leader line visible
    /// again.
    /// </summary>
    private const Single c_intLeaderLineWidth = 0.1f;
    private const Single c_intLeaderTolerance = 1f;
    /// <summary>
    /// Also used by UpdateMap as a scale factor of 1.5 for the refresh area.
    /// </summary>
    private const Single c_intMargin = 0.5f;
    private const Int32 c_intGap = 1;

    #endregion

    #region Properties
    public EditorWrapper EditorWrapper { get; private set; }
    public IMxDocument MxDocument { get; private set; }
    /// <summary>
    /// Rebuilt on each Execute call, so points from an earlier call do not widen a later refresh.
    /// </summary>
    public IPointCollection AnnotationPositions { get; private set; } // store current selected annotations' positions
    public MoveAnnotationProperties MoveAnnotationProperties { get; private set; }
    #endregion

    /// <summary>
    /// Colour given to leader lines created by CreateLineCallout.
    /// </summary>
    private System.Drawing.Color c_intLeaderLineColor = System.Drawing.Color.Black;

    /// <summary>
    /// Throws ArgumentNullException if either argument is null.
    /// </summary>
    public MoveAnnotationWorker(IMxDocument ipMxDocument, EditorWrapper oEditorWrapper)
    {
        if (oEditorWrapper == null)
        {
            throw new ArgumentNullException("oEditorWrapper");
        }
        if (ipMxDocument == null)
        {
            throw new ArgumentNullException("ipMxDocument");
        }

        this.MxDocument = ipMxDocument;
        this.EditorWrapper = oEditorWrapper;
    }

    #region Public methods

    public void Execute(MoveAnnotationProperties tMoveAnnotationProperties, IPointCollection ipAnnotationPositions)
    {
        // Outside an edit session nothing happens, not even an update of MoveAnnotationProperties.
        if (!EditorWrapper.IsEditSessionStarted) return;

        IAnnotationFeature[] annoFeatures = EditorWrapper.GetSelectedFeatures().OfType<IAnnotationFeature>().ToArray();

        // With no selected annotation features it returns before AnnotationPositions or the map
        // are touched.
        if (annoFeatures.Length == 0) return;

        this.MoveAnnotationProperties = tMoveAnnotationProperties;

        // Seeded with the caller's points, which are the outlines from before the move, so both
        // old and new positions get redrawn.
        AnnotationPositions = new ESRI.ArcGIS.Geometry.Polygon();
        AnnotationPositions.AddPointCollection(ipAnnotationPositions);

        try
        {
            // Start and stop edit operation manually to avoid executing long edit operations while processing each annotation
            EditorWrapper.StartEditOperation();

            // For each feature the order is brackets, then leader line, then symbology; each step
            // reads the annotation afresh, so it sees what the previous step stored.
            foreach (IAnnotationFeature annoFeature in annoFeatures)
            {
                SetBrackets(annoFeature);
                SetLeaderLine(annoFeature);
                SetSymbology(annoFeature);
            }
        }
        catch(Exception e)
        {
          // The exception is reported, not rethrown; the finally block still closes the operation,
          // so features finished before the failure stay edited together.
          ExceptionHandler.HandleException(this.ToString(), e);
        }
        finally
        {
            // The operation is stopped only if one is open, so a failure in StartEditOperation
            // itself does not lead to a stop without a start.
            if (EditorWrapper.IsEditOperationStarted)
            {
                EditorWrapper.StopEditOperation(Properties.Resources.MoveAnnotationPropertiesEditpOperationComment);
            }
            // Runs even after an exception, so partly applied changes are still redrawn.
            UpdateMap();
        }
    }
    #endregion

    #region Private methods
    private void SetBrackets(IAnnotationFeature ipAnnoFeature)
    {
        ITextElement ipTextElement = ipAnnoFeature.Annotation as ITextElement;
        String strAnnoText = ipTextElement.Text;
        // Also keeps First() and Last() below from being called on an empty string.
        if (String.IsNullOrEmpty(strAnnoText)) return; // Skip empty text annotation

        String strAnnoText2 = strAnnoText;
        if (MoveAnnotationProperties.IsBracketsNeeded)
        {
            // Add annotation text brackets if it doesn't have any
            if (!strAnnoText2.First().Equals(c_strBracketLeft))
            {
                strAnnoText2 = String.Format("{0}{1}", c_strBracketLeft, strAnnoText2);
            }
            if (!strAnnoText2.Last().Equals(c_strBracketRight))
            {
                strAnnoText2 = String.Format("{0}{1}", strAnnoText2, c_strBracketRight);
            }
        }
        else
        {
            // Remove annotation text brackets
            if (strAnnoText2.First().Equals(c_strBracketLeft))
            {
                strAnnoText2 = strAnnoText2.Remove(0, 1);
            }
            if (strAnnoText2.Last().Equals(c_strBracketRight))
            {
                strAnnoText2 = strAnnoText2.Remove(strAnnoText2.Length - 1, 1);
            }
        }

        // Unchanged text means no Store, so a feature that already fits the setting is not written
        // again.
        if (strAnnoText.Equals(strAnnoText2)) return;

        // Update annotation only when changed
        ipTextElement.Text = strAnnoText2;
        // The changed element is assigned back to the feature so that Store saves the new text.
        ipAnnoFeature.Annotation = ipTextElement as IElement;
        ((IFeature)ipAnnoFeature).Store();
    }

    private void SetLeaderLine(IAnnotationFeature ipAnnoFeature)
    {
        ITextElement ipTextElement = ipAnnoFeature.Annotation as ITextElement;
        // The text symbol is expected to be a formatted text symbol; its background is a line
        // callout only if one was set.
        ITextBackground ipTextBackground = (ipTextElement.Symbol as IFormattedTextSymbol).Background;
        ILineCallout ipLineCallout = ipTextBackground as ILineCallout;

        //Work on copies of the annotation element and its symbol
        ITextElement ipTempTextElement = ((IClone)ipAnnoFeature.Annotation).Clone() as ITextElement;
        // The symbol is cloned on its own so that changing its background leaves the original
        // element's symbol as it was.
        ITextSymbol ipTempTextSymbol = ((IClone)ipTempTextElement.Symbol).Clone() as ITextSymbol;

        //Record annotation positions first, so the whole area of all selected annotations gets refreshed.
        if (((ISymbolCollectionElement)ipTempTextElement).AnchorPoint != null)
        {
            // The anchor point, which is the end of any leader line, is added so the old leader
            // gets redrawn too.
            AnnotationPositions.AddPoint(((ISymbolCollectionElement)ipTempTextElement).AnchorPoint);
        }
        AnnotationPositions.AddPointCollection((IPointCollection)GetAnnotationBoundary((IElement)ipTempTextElement));

        if (MoveAnnotationProperties.IsLeaderLineNeeded)
        {
            // A leader line with width 0 is treated as hidden and gets shown.
            if ((ipLineCallout == null) || (ipLineCallout.LeaderLine.Width == 0)) // no visible leader line, then add or display it
            {
                ILineCallout ipNewLineCallout = null;
                if (ipLineCallout == null) // create a new one
                {
                    ipNewLineCallout = CreateLineCallout();
                }
                else // leader line is hidden, then copy it with a visible width
                {
                    // The hidden line is copied so its colour and style are kept; only its width
                    // is set.
                    ILineSymbol ipLineSymbol = ((IClone)ipLineCallout.LeaderLine).Clone() as ILineSymbol;
                    ipLineSymbol.Width = c_intLeaderLineWidth;

                    // The whole background is cloned so the existing callout's other settings
                    // carry over to the new one.
                    ipNewLineCallout = ((IClone)ipTextBackground).Clone() as ILineCallout;
                    ipNewLineCallout.LeaderLine = ipLineSymbol;
                }

                // Add line callout
                (ipTempTextSymbol as IFormattedTextSymbol).Background = (ITextBackground)ipNewLineCallout;
                ipTempTextElement.Symbol = ipTempTextSymbol;

                // Checks the stored element, not the copy; when it has no anchor, the centroid of
                // the linked feature's envelope is used so the leader points at that feature.
                if (((ISymbolCollectionElement)ipTextElement).AnchorPoint == null) // set initial anchor point if data sources doesn't have it
                {
          if (CartoUtility.GetRelatedFeatureClass(ipAnnoFeature) != null) // annotation is linked info element
                    {
                        IPoint ipAnchorPoint = (CartoUtility.GetLinkedFeature(ipAnnoFeature).ShapeCopy.Envelope as IArea).Centroid;
                        if (ipAnchorPoint != null)
                        {
                            ((ISymbolCollectionElement)ipTempTextElement).AnchorPoint = ipAnchorPoint;
                        }
                    }
                }
            }
            else
            {
                // The leader is already visible, so nothing is stored.
                return; // leader line is already shown, no need to save annotation
            }
        }
        else if(ipLineCallout != null) // remove leader line only when it has a leader line
        {
            (ipTempTextSymbol as IFormattedTextSymbol).Background = null;
            // Setting the background to null removes the whole callout, not just its line.
            ipTempTextElement.Symbol = ipTempTextSymbol;
        }
        else
        {
            return; // no need to save annotation
        }

        // The edited copy replaces the feature's annotation and is saved.
        ipAnnoFeature.Annotation = ipTempTextElement as IElement;
        ((IFeature)ipAnnoFeature).Store();
    }

    /// <summary>
    /// The outline is computed with the screen display of the active view, so it depends on the
    /// current extent and scale.
    /// </summary>
    public IPolygon GetAnnotationBoundary(IElement ipElement)
    {
        IPolygon ipPolygon = new ESRI.ArcGIS.Geometry.Polygon();
        ipElement.QueryOutline((IDisplay)MxDocument.ActiveView.ScreenDisplay, ipPolygon);
        return ipPolygon;
    }

    /// <summary>
    /// Builds a midpoint-style callout with no border or accent bar, margins of 0.5, gap 1 and
    /// leader tolerance 1.
    /// </summary>
    private ILineCallout CreateLineCallout()
    {
        ISimpleLineSymbol ipSimpleLineSymbol = new SimpleLineSymbol()
                                                      {
                                                          Color = DisplayUtility.ConvertToEsriColor(c_intLeaderLineColor, true),
                                                          Width = c_intLeaderLineWidth
                                                      };

        return new ESRI.ArcGIS.Display.LineCallout()
                        {
                            Style = esriLineCalloutStyle.esriLCSMidpoint,
                            LeaderLine = ipSimpleLineSymbol,
                            LeaderTolerance = c_intLeaderTolerance,
                            Gap = c_intGap,
                            AccentBar = null,
                            Border = null,
                            BottomMargin = c_intMargin,
                            TopMargin = c_intMargin,
                            LeftMargin = c_intMargin,
                            RightMargin = c_intMargin
                        };
    }

    /// <summary>
    /// Only annotation that belongs to a related feature class is handled; other annotation keeps
    /// its symbology.
    /// </summary>
    private void SetSymbology(IAnnotationFeature ipAnnoFeature)
    {
          IFeatureClass ipFeatureClass = CartoUtility.GetRelatedFeatureClass(ipAnnoFeature);
          if(ipFeatureClass == null)
        {
            return;
        }

        // Get affected annotation layers
        foreach (IAnnotationLayer ipAnnoLayer in GetAnnotationFeatureLayers(MxDocument.FocusMap, ipAnnoFeature))
        {
            // Each matching annotation layer must have a feature layer as its associated layer; if
            // not, the user is told and that layer is skipped.
            IFeatureLayer ipFeatureLayer = ((IGraphicsLayer)ipAnnoLayer).AssociatedLayer as IFeatureLayer;
            if (ipFeatureLayer == null)
            {
                MessageBox.Show(String.Format(Properties.Resources.MoveAnnotationToolNoAssociatedLayer, ((IFeatureLayer)ipAnnoLayer).Name), Properties.Resources.MoveAnnotationToolName);
                continue;
            }

            // Only layers named exactly SoundingsP or DangersP are changed.
            if (ipFeatureLayer.Name.Equals(c_strSoundingsPLayerName) || ipFeatureLayer.Name.Equals(c_strDangersPLayerName))
            {
                // For example, SoundingsP with symbology on gives "I11 Sounding out of place",
                // DangersP gives "K13a Dangerous underwater rock", and either layer with symbology
                // off gives "No Symbol Point".
                String strRuleName = MoveAnnotationProperties.IsSymbologyNeeded 
                                         ? ipFeatureLayer.Name.Equals(c_strSoundingsPLayerName) 
                                            ? c_strSoundingsPRepresentationRuleName 
                                            : ipFeatureLayer.Name.Equals(c_strDangersPLayerName) 
                                              ? c_strDangersPRepresentationRuleName 
                                                : String.Empty
                                         : c_strNoSymbolRepresentationRuleName;
                if (!String.IsNullOrEmpty(strRuleName))
               {
          IRepresentationClass ipRepresentationClass = null;
          ipRepresentationClass = RepresentationUtility.GetRepresenationClass(ipFeatureLayer);
          if(ipRepresentationClass != null)
          {
            // The first rule of the representation class whose name matches exactly is used.
            RepresentationRuleWrapper ipRepresentationRuleWrapper = RepresentationUtility.GetRepresentationRuleWrappers(ipRepresentationClass).FirstOrDefault(rw => rw.Name.Equals(strRuleName));
            if (ipRepresentationRuleWrapper == null)
           {
              // A user setting can turn off this warning about a missing rule.
              if(!Settings.Default.MoveAnnotationToolDoNotShowWarning) // warn that the rule needed for the symbology is not available
              {
                MessageBox.Show( String.Format(Properties.Resources.MoveAnnotationToolDoNotShowWarning, strRuleName, ipFeatureLayer.Name), Properties.Resources.MoveAnnotationToolName);
              }
           }
           else
           {
              IFeature ipFeature = CartoUtility.GetLinkedFeature(ipAnnoFeature);
              if (ipFeature != null)
              {
                IRepresentation ipSelectedFeatureRepresentation = ipRepresentationClass.GetRepresentation(ipFeature, null);
                if (ipSelectedFeatureRepresentation.RuleID != c_intFreeRepresentationRuleId) // Update representation symbology if not 'Free'
                {
                  // The rule wrapper's OID is used as the new rule ID.
                  ipSelectedFeatureRepresentation.RuleID = ipRepresentationRuleWrapper.OID;
                  ipSelectedFeatureRepresentation.UpdateFeature();
                  // UpdateFeature writes the representation into the feature, and Store saves it.
                  ipFeature.Store();
                }
              }
           }
        }
      }
    }
       }
    }

    private IEnumerable<IAnnotationLayer> GetAnnotationFeatureLayers(IMap map, IAnnotationFeature annoFeature)
    {
      IFeatureClass ipAnnoFeatureClass = ((IFeature)annoFeature).Table as IFeatureClass;
      // Every annotation layer in the map that draws the same feature class as the given feature
      // is returned, so one class added twice gives two layers.
      return CartoUtility.GetLayers<IAnnotationLayer>(map).Where(l => ((IFeatureLayer)l).FeatureClass.Equals(ipAnnoFeatureClass));
    }

    private void UpdateMap()
    {
      ITopologicalOperator ipTopologicalOperator = AnnotationPositions as ITopologicalOperator;
      if (ipTopologicalOperator == null) return;

      // The point collection is simplified before the convex hull is taken from it.
      ipTopologicalOperator.Simplify();
      IPolygon ipPolygon = ipTopologicalOperator.ConvexHull() as IPolygon; //Area
     
      IPoint ipCenter = ((IArea)ipPolygon).Centroid;

      ((ITransform2D)ipPolygon).Scale(ipCenter, c_intMargin * 3, c_intMargin * 3);

      // Only the background and graphics phases inside the envelope of the scaled hull are
      // redrawn, not the whole view.
      MxDocument.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewBackground | esriViewDrawPhase.esriViewGraphics, null, ipPolygon.Envelope);
    }
    #endregion
  }
}
