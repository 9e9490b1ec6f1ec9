// Stand-in for the host's Raster coclass (raster data sources): one band of cell values read from an ESRI ASCII grid
// file (ncols, nrows, xllcorner or xllcenter, yllcorner or yllcenter, cellsize, NODATA_value, then the rows from the
// top), in the coordinate system its .prj file beside it names by EPSG code (none without one). Cells are found by
// map position; a cell off the grid or holding no data has no value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.DataSourcesRaster
{
    [System.Runtime.InteropServices.Guid("5712BDF6-DCF7-4EB4-B46B-984967409030")]
    public class RasterClass : IRaster2, IGeoDataset
    {
        private int m_columns, m_rows;
        private double m_xmin, m_ymax, m_cellSize, m_noData = double.NaN;
        private double[,] m_cells;

        /// <summary>The raster of an ESRI ASCII grid file.</summary>
        internal static RasterClass FromAsciiGrid(string path)
        {
            RasterClass raster = new RasterClass();
            string[] tokens = File.ReadAllText(path).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, double> header = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            int at = 0;
            while (at + 1 < tokens.Length && char.IsLetter(tokens[at][0]))
            {
                header[tokens[at]] = double.Parse(tokens[at + 1], CultureInfo.InvariantCulture);
                at += 2;
            }
            raster.m_columns = (int)header["ncols"];
            raster.m_rows = (int)header["nrows"];
            raster.m_cellSize = header["cellsize"];
            double half = 0;
            if (header.ContainsKey("xllcenter"))
                half = raster.m_cellSize / 2;
            raster.m_xmin = (header.ContainsKey("xllcorner") ? header["xllcorner"] : header["xllcenter"]) - half;
            double ymin = (header.ContainsKey("yllcorner") ? header["yllcorner"] : header["yllcenter"]) - half;
            raster.m_ymax = ymin + raster.m_rows * raster.m_cellSize;
            if (header.ContainsKey("NODATA_value"))
                raster.m_noData = header["NODATA_value"];
            raster.m_cells = new double[raster.m_rows, raster.m_columns];
            for (int r = 0; r < raster.m_rows; r++)
                for (int c = 0; c < raster.m_columns; c++)
                    raster.m_cells[r, c] = double.Parse(tokens[at++], CultureInfo.InvariantCulture);

            string prj = Path.ChangeExtension(path, ".prj");
            if (File.Exists(prj))
            {
                // The code of the system as a whole: the last authority, closing the outermost definition.
                Match code = Regex.Match(File.ReadAllText(prj), "AUTHORITY\\[\"EPSG\",\\s*\"?(\\d+)\"?\\]\\s*\\]\\s*$");
                if (code.Success)
                {
                    int epsg = int.Parse(code.Groups[1].Value, CultureInfo.InvariantCulture);
                    ISpatialReferenceFactory factory = new SpatialReferenceEnvironmentClass();
                    raster.SpatialReference = File.ReadAllText(prj).TrimStart().StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase)
                        ? (ISpatialReference)factory.CreateGeographicCoordinateSystem(epsg)
                        : factory.CreateProjectedCoordinateSystem(epsg);
                }
            }
            return raster;
        }

        public ISpatialReference SpatialReference { get; private set; }

        public IEnvelope Extent
        {
            get
            {
                IEnvelope extent = new EnvelopeClass();
                extent.PutCoords(m_xmin, m_ymax - m_rows * m_cellSize, m_xmin + m_columns * m_cellSize, m_ymax);
                extent.SpatialReference = SpatialReference;
                return extent;
            }
        }

        public int ToPixelColumn(double MapX)
        {
            return (int)Math.Floor((MapX - m_xmin) / m_cellSize);
        }

        public int ToPixelRow(double MapY)
        {
            return (int)Math.Floor((m_ymax - MapY) / m_cellSize);
        }

        /// <summary>The cell's value (the grid has one band), or null off the grid or where it holds no data.</summary>
        public object GetPixelValue(int iBand, int iColumn, int iRow)
        {
            if (iBand != 0 || iColumn < 0 || iRow < 0 || iColumn >= m_columns || iRow >= m_rows)
                return null;
            double value = m_cells[iRow, iColumn];
            return value == m_noData ? null : (object)value;
        }
    }
}
