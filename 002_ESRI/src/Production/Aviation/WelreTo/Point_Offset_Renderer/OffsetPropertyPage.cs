using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    [Guid("3922B597-141A-483E-B300-63A4F2608F73"), ProgId("PointOffsetRenderer.OffsetPropertyPage")]
    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class OffsetPropertyPage : BasePropertyPage, IRendererPropertyPage
    {

        private IntPtr m_Hbitmap;

        #region COM Registration Function(s)
        /// <summary>
        /// Required method for ArcGIS Component Category registration - Do not modify.
        /// </summary>
        /// <param name="regKey">The regKey.</param>
        [ComRegisterFunction()]
        public static void Reg(string regKey)
        {
            try
            {
                // Registration failures are passed to the handler rather than rethrown, so COM
                // registration continues even if the category entry is not written.
                ESRI.ArcGIS.ADF.CATIDs.RendererPropertyPages.Register(regKey);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(OffsetPropertyPage).Namespace, e);
            }
        }

        /// <summary>
        /// Required method for ArcGIS Component Category unregistration - Do not modify.
        /// </summary>
        /// <param name="regKey">The regKey.</param>
        [ComUnregisterFunction()]
        public static void UnReg(string regKey)
        {
            try
            {
                ESRI.ArcGIS.ADF.CATIDs.RendererPropertyPages.Unregister(regKey);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(OffsetPropertyPage).Namespace, e);
            }
        }
        #endregion

        /// <summary>
        /// Offset Property Page Renderer constructor
        /// </summary>
        public OffsetPropertyPage()
        {
            m_clsType = typeof(IOffsetRenderer);
            m_strTitle = Resources.PORStrTitle;

            this.Title = Resources.PORTitle;

            m_ipForm = new ParentForm();

            // Priority orders this page among the other renderer pages offered for a layer.
            this.Priority = 600;

            // The resource name must match the embedded file's namespace path exactly; if the
            // stream is missing, the Bitmap constructor throws before the null check is reached.
            Bitmap bmp = new Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.PORPreviewBitmap.bmp"));
            if (bmp != null)
            {
                // The top-left pixel's colour is treated as the background and made transparent,
                // so the image's corner must hold that colour.
                bmp.MakeTransparent(bmp.GetPixel(0, 0));
                // The handle is created once per page instance and kept for PreviewImage; it is
                // never released here, so each construction holds one GDI bitmap.
                m_Hbitmap = bmp.GetHbitmap();
            }
        }

        #region IRendererPropertyPage Members

        /// <summary>
        /// Points the offset Renderer can edit.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>True, if valid; False, if not valid.</returns>
        public bool CanEdit(IFeatureRenderer obj)
        {
            if (obj is IOffsetRenderer)
                return true;

            return false;
        }

        /// <summary>
        /// Gets the class ID.
        /// </summary>
        /// <value>The class ID.</value>
        public UID ClassID
        {
            get
            {
                UID uid = new UIDClass();
                // This ProgId must match the ProgId attribute on this class, or the application
                // cannot resolve the page from its class ID.
                uid.Value = "PointOffsetRenderer.OffsetPropertyPage";
                return uid;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return m_strTitle;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return Resources.PORTitle;
            }
        }

        /// <summary>
        /// Gets the preview image.
        /// </summary>
        /// <value>The preview image.</value>
        public int PreviewImage
        {
            get
            {
                // ToInt32 throws OverflowException on a 64-bit process when the handle value
                // exceeds the Int32 range.
                return m_Hbitmap.ToInt32();
            }
        }

        /// <summary>
        /// Gets the renderer class ID.
        /// </summary>
        /// <value>The renderer class ID.</value>
        public UID RendererClassID
        {
            get
            {
                UID uid = new UIDClass();
                // Must match the ProgId of the renderer this page edits; CanEdit checks for the
                // interface instead, so the two must stay consistent.
                uid.Value = "PointOffsetRenderer.OffsetRenderer";
                return uid;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get
            {
                try
                {
                    // On failure the type falls back to an empty category string instead of
                    // throwing to the host.
                    return Resources.Enroute;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, e);
                }

                return string.Empty;
            }
        }
        #endregion
    }
}
