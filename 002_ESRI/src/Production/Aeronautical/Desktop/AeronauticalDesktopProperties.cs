namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The aeronautical desktop settings of the session.
    /// </summary>
    public static class AeronauticalDesktopProperties
    {
        private static AeroScaleBarSettings m_oAeroScaleBarSettings;

        /// <summary>The settings new aeronautical scale bars start from.</summary>
        public static AeroScaleBarSettings AeroScaleBarSettings
        {
            get
            {
                if (m_oAeroScaleBarSettings == null)
                {
                    m_oAeroScaleBarSettings = new AeroScaleBarSettings();
                }
                return m_oAeroScaleBarSettings;
            }
            set { m_oAeroScaleBarSettings = value; }
        }
    }
}
