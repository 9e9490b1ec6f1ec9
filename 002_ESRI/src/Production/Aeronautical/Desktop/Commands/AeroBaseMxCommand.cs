using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Aeronautical.Desktop.Commands
{
    /// <summary>
    /// Base of the aeronautical map view commands: registers each in the map view's command category, loads the
    /// command bitmap from the embedded resource it names, keeps the application it is created in, and is enabled
    /// once created.
    /// </summary>
    public abstract class AeroBaseMxCommand : BaseCommand
    {
        private IApplication m_application;

        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            MxCommands.Register(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        protected AeroBaseMxCommand(string sBitmapResourceName)
        {
            if (!string.IsNullOrEmpty(sBitmapResourceName))
            {
                Stream stream = GetType().Assembly.GetManifestResourceStream(sBitmapResourceName);
                if (stream != null)
                {
                    m_bitmap = new Bitmap(stream);
                }
            }
        }

        /// <summary>
        /// The application the command was created in.
        /// </summary>
        public IApplication Application
        {
            get { return m_application; }
        }

        public override void OnCreate(object hook)
        {
            m_application = hook as IApplication;
        }

        public override bool Enabled
        {
            get { return m_application != null; }
        }

        public override bool Checked
        {
            get { return m_checked; }
        }

        public override void OnClick()
        {
        }
    }
}
