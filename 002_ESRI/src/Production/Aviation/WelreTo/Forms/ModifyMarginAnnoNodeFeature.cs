/*
 * Holds the four text margin values for either one annotation feature or a whole annotation layer.
 * The row constructor reads the margins from the feature's text element and sets Valid only when a
 * background is found. The layer constructor takes the values directly and leaves OID at -1. The
 * margin setters raise Updated only when a value actually changes, so a caller can tell edited
 * entries from untouched ones. ToString gives a display label, led by the layer name when a layer
 * is set.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using System;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    internal class ModifyMarginAnnoNodeFeature : IDisposable
    {
        # region Private Properties
        private double m_dblTop;
        private double m_dblBottom;
        private double m_dblRight;
        private double m_dblLeft;
        # endregion Private Properties

        # region Public Properties
        public IGeometry TextGeometry { get; private set; }
        public int OID { get; private set; }
        public bool Valid { get; private set; }
        public bool Updated { get; private set; }
        /// <summary>
        /// Setting a margin to its current value leaves Updated unchanged, so only real edits mark
        /// the entry as changed.
        /// </summary>
        public double Top { get { return m_dblTop; } 
            set 
            { 
                if (m_dblTop != value)
                {
                    m_dblTop = value;
                    Updated = true;
                }

            } 
        }
        public double Bottom { get { return m_dblBottom; }
            set
            {
                if (m_dblBottom != value)
                {
                    m_dblBottom = value;
                    Updated = true;
                }

            }
        }
        public double Left { get { return m_dblLeft; }
            set
            {
                if (m_dblLeft != value)
                {
                    m_dblLeft = value;
                    Updated = true;
                }

            }
        }
        public double Right { get { return m_dblRight; }
            set
            {
                if (m_dblRight != value)
                {
                    m_dblRight = value;
                    Updated = true;
                }

            }
        }
        public int LayerIndex { get; private set; }
        public IAnnotationLayer AnnoLayer { get; private set; }
        #endregion Public Properties

        #region Members: IDisposable
        /// <summary>
        /// Nothing to dispose, but want to implement the interface to tell SE to call this object's
        /// Dispose function. 
        /// </summary>
        public void Dispose()
        { }
        #endregion


        #region modifymarginannonodefeature
        public ModifyMarginAnnoNodeFeature(IRow ipRow)
        {
            try
            {
                IAnnotationFeature ipAnnoFeat = ipRow as IAnnotationFeature;
                ITextElement ipTextElements = ipAnnoFeat.Annotation as ITextElement;
                ITextMargins ipTextMargins = ipTextElements as ITextMargins;
                // A copy of the shape is stored, so later edits to the feature do not change
                // TextGeometry.
                TextGeometry = (ipRow as IFeature).ShapeCopy;
                OID = ipRow.OID;
                Valid = false;
                AnnoLayer = null;
                // -1 marks a per-feature entry; the comparer uses this to sort these entries by
                // OID instead of by layer index.
                LayerIndex = -1;
                ISymbolCollectionElement ipSymbolCollEle = ipTextElements as ISymbolCollectionElement;
                if (ipSymbolCollEle != null)
                {
                    ITextBackground ipTextBg = ipSymbolCollEle.Background;
                    if (ipTextBg != null)
                    {
                        // The text element itself is checked for margins first, and the background
                        // is the fallback. If neither yields margins, the call below throws, and
                        // the catch leaves Valid false.
                        if (ipTextMargins == null)
                        {
                            ipTextMargins = ipTextBg as ITextMargins;
                        }
                        // The margins are written straight into the fields, bypassing the setters,
                        // so a freshly read feature starts with Updated false.
                        ipTextMargins.QueryMargins(out m_dblLeft, out m_dblTop, out m_dblRight, out m_dblBottom);
                        Valid = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        } 
        #endregion modifymarginannonodefeature

        public ModifyMarginAnnoNodeFeature(IAnnotationLayer ipAnnoLayer, int iLayerIndex, double dblLeft, double dblTop, double dblRight, double dblBottom)
        {
            TextGeometry = null;
            OID = -1;
            Left = dblLeft;
            Top = dblTop;
            Right = dblRight;
            Bottom = dblBottom;
            Valid = true;
            Updated = false;
            AnnoLayer = ipAnnoLayer;
            LayerIndex = iLayerIndex;
        }

        public override string ToString()
        {
            if (AnnoLayer != null)
            {
                // The layer name fills placeholder {4} but prints first, giving a label such as
                // "Layer1 Top:1 Bottom:0 Left:2 Right:2".
                return string.Format("{4} Top:{0} Bottom:{1} Left:{2} Right:{3}",
                Top, Bottom, Left, Right, (AnnoLayer as ILayer).Name);
            }
            return string.Format("Top:{0} Bottom:{1} Left:{2} Right:{3}",
                Top, Bottom, Left, Right);
        }
    }
}
