namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// Upper and lower altitude bounds. Nothing is checked, so High may be less than Low.
    /// </summary>
    class AltitudeLimits
    {
        //MEMBER VARIABLES
        /// <summary>
        /// Gets the high property.
        /// </summary>
        public double High { get; private set; }

        /// <summary>
        /// Gets the low property.
        /// </summary>
        public double Low { get; private set; }



        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dHigh"></param>
        /// <param name="dLow"></param>
        public AltitudeLimits(double dHigh, double dLow)
        {
            // The constructor takes the high value first, then the low value. Swapping the
            // arguments silently inverts the limits.
            this.High = dHigh;
            this.Low = dLow;
        }
    }
}
