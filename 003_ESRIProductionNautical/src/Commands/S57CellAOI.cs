/*
 * Holds what is read from one S-57 cell for the AOI loader: the cell name, the coverage and
 * no-coverage geometry bags, and the compilation scale. It is filled once per cell and read for
 * every selected product class.
 */
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical.Commands
{
    /// <summary>
    /// Private structure used to keep track of the S57 cell AOI properties.
    /// </summary>
    class S57CellAOI
    {
        private string m_sCellName;
        private IGeometryBag m_ipCovGeometryBag;
        /// <summary>
        /// May be null for a cell, and the loader checks for that before using it.
        /// </summary>
        private IGeometryBag m_ipNoCovGeometryBag;
        private int m_iScale;

        public string CellName
        {
            get { return m_sCellName; }
            set { m_sCellName = value; }
        }

        public IGeometryBag CovGeometries
        {
            get { return m_ipCovGeometryBag; }
            set { m_ipCovGeometryBag = value; }
        }

        public IGeometryBag NoCovGeometries
        {
            get { return m_ipNoCovGeometryBag; }
            set { m_ipNoCovGeometryBag = value; }
        }

        public int Scale
        {
            get { return m_iScale; }
            set { m_iScale = value; }
        }
    }
}
