/*
 * Static helpers that turn typed coordinate text into outline graphics on the map and then cut
 * polygon features with a geometry. Coordinate strings of the form degrees, minutes, seconds and
 * hemisphere are checked and converted to decimal degrees; failures return the sentinel -999 and
 * put a message in an out parameter. ShowLines reads a flat list of x and y values, converts them,
 * and builds a closed ring of segments with MakeLine. It groups the segments under a name chosen
 * by DQYType, adds the group to the focus map and zooms to it, and RemoveDQYElement later deletes
 * graphics by that same name. CutPolys subtracts a cut geometry from intersecting features of a
 * layer inside one edit operation, and SetEditTask picks the editor's current task by unique name.
 * Some methods report problems in message boxes while others only return false.
 */
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Utilities
{
    /// <summary>
    /// Fixed COM identity for the class; changing this GUID changes the identity COM clients see.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("B4F30195-3B89-45A2-B596-9B0563AB5FC9")]
    public class DQYUtilities
    {
        #region Enums

        /// <summary>
        /// Type of work.
        /// </summary>
        public enum DQYType
        {
            /// <summary>
            /// ShowLines names its group from dqyCreate versus any other value, while
            /// RemoveDQYElement matches each of these two values to its own resource name.
            /// </summary>
            dqyCreate = 0,
            dqyCutout = 1
        }

        #endregion Enums

        #region Public Methods

        /// <summary>
        /// Removes the specified DQY element from the map focus.
        /// </summary>
        /// <param name="doc">Represents the working document.</param>
        /// <param name="dqyType">The type of DQY element to be removed from the map (DQY_Create, DQY_Cutout)</param>
        public static bool RemoveDQYElement(IMxDocument doc, DQYType dqyType)
        {
            // Check for valid document.
            if (doc == null)
            {
                // A null document is reported as failure without touching any map.
                return false;
            }

            // Any exception while walking or deleting graphics becomes a false return, including
            // the one raised when an element does not expose IElementProperties2 and its name is
            // read through null.
            try
            {
                // Gets the graphics container.
                IGraphicsContainer graphicsContainer = doc.FocusMap as IGraphicsContainer;
                // Reset rewinds the container's enumeration so that Next starts from the first
                // graphic rather than wherever an earlier walk stopped.
                graphicsContainer.Reset();
                IElementProperties2 elemName;

                // Step through each element in the view
                IElement element = graphicsContainer.Next();
                while (element != null)
                {
                    elemName = element as IElementProperties2;
                    // Only elements whose name equals the resource name for the requested type are
                    // deleted, so outlines of the other type and unnamed graphics stay on the map.
                    if (dqyType == DQYType.dqyCreate)
                    {
                        if (elemName.Name == Properties.Resources.DQYElementCreate)
                        {
                            graphicsContainer.DeleteElement(element);
                        }
                    }
                    else if (dqyType == DQYType.dqyCutout)
                    {
                        if (elemName.Name == Properties.Resources.DQYElementCutout)
                        {
                            graphicsContainer.DeleteElement(element);
                        }
                    }

                    // Gets the next element in the view.
                    element = graphicsContainer.Next();
                }
                // Just refresh the active view but not the TOC.
                doc.ActiveView.Refresh();
            }
            catch
            {
                return false;
            }
            // True means the walk finished, whether or not any matching element was found.
            return true;
        }


        /// <summary>
        /// Converts the Sexagesimal (Latitude DMS ) to Decimal Degrees.
        /// </summary>
        public static double Val_Lat(string dms, out string strError)
        {
            // Parses degrees, minutes, seconds and hemisphere separated by single spaces; for
            // example "45 30 36 N" gives 45 + 30/60 + 36/3600 = 45.51. The result is unsigned, so
            // S does not make it negative, unlike ConvertDmsToDD.
            strError = string.Empty;
            double degPartOfLat, minPartOfLat, secPartOfLat;
            // Null input throws here, and empty input returns -999 while strError stays empty, so
            // callers cannot rely on the message alone.
            int inLength = dms.Length;
            if (inLength <= 0)
            {
                return -999;
            }
            // The three spaces are found one after another; each part is the text between two of
            // them and the hemisphere is everything after the third, so "45 30 36 N" yields "45",
            // "30", "36" and "N".
            int startIndex = dms.IndexOf(" ");
            if (startIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat;
                return -999;
            }
            string degStr = dms.Substring(0, startIndex);

            // The guard skips the search when the previous space is the last character, and a
            // missing space is reported with the expected-format message.
            int startSecondIndex = (startIndex < inLength - 1) ? dms.IndexOf(" ", startIndex + 1) : -1;
            if (startSecondIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat;
                return -999;
            }
            string minStr = dms.Substring(startIndex + 1, startSecondIndex - startIndex - 1);

            int startThirdIndex = (startSecondIndex < inLength - 1) ? dms.IndexOf(" ", startSecondIndex + 1) : -1;
            if (startThirdIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat;
                return -999;
            }
            string secStr = dms.Substring(startSecondIndex + 1, startThirdIndex - startSecondIndex - 1);
            // Uppercasing lets lower-case n and s pass the switch below.
            string hemisphereStr = dms.Substring(startThirdIndex + 1, inLength - startThirdIndex - 1).ToUpper();
            switch (hemisphereStr)
            {
                case "N":
                case "S":
                    // A part that does not parse is not rejected: TryParse leaves it 0, so "x 30 0
                    // N" counts as 0 + 30/60 = 0.5 degrees.
                    if (double.TryParse(degStr, out degPartOfLat))
                    {
                        // Degrees must lie in 0 to 90; minutes and seconds below are bounded only
                        // from above, and exactly 60 is still accepted.
                        if (degPartOfLat > 90 || degPartOfLat < 0)
                        {
                            strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.LatitudeFailed;
                            return -999;
                        }
                    }
                    if (double.TryParse(minStr, out minPartOfLat))
                    {
                        if (minPartOfLat > 60)
                        {
                            strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.MinutesFailed;
                            return -999;
                        }
                    }
                    if (double.TryParse(secStr, out secPartOfLat))
                    {
                        if (secPartOfLat > 60)
                        {
                            strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.SecondsFailed;
                            return -999;
                        }
                    }
                    break;
                default:
                    // Any suffix other than N or S, including E, W or extra text after the third
                    // space, is rejected as an invalid hemisphere.
                    strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.HemisphereIsNotValid;
                    return -999;
            }
            // Minutes and seconds become fractions of a degree, e.g. 30/60 = 0.5 and 36/3600 =
            // 0.01.
            return degPartOfLat + (minPartOfLat / 60.0) + (secPartOfLat / 3600.0);
        }

        /// <summary>
        /// Converts the Sexagesimal (Longitude DMS ) to Decimal Degrees.
        /// </summary>
        public static double Val_Long(string dms, out string strError)
        {
            // Same parsing as Val_Lat but for E or W longitudes, with the longitude format
            // message; for example "122 15 0 W" gives 122 + 15/60 = 122.25, still unsigned.
            strError = string.Empty;
            double degPartOfLon, minPartOfLon, secPartOfLon;
            int inLength = dms.Length;
            if (inLength <= 0)
            {
                return -999;
            }
            int startIndex = dms.IndexOf(" ");
            if (startIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat1;
                return -999;
            }
            string degStr = dms.Substring(0, startIndex);

            int startSecondIndex = (startIndex < inLength - 1) ? dms.IndexOf(" ", startIndex + 1) : -1;
            if (startSecondIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat1;
                return -999;
            }
            string minStr = dms.Substring(startIndex + 1, startSecondIndex - startIndex - 1);

            int startThirdIndex = (startSecondIndex < inLength - 1) ? dms.IndexOf(" ", startSecondIndex + 1) : -1;
            if (startThirdIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat1;
                return -999;
            }

            string secStr = dms.Substring(startSecondIndex + 1, startThirdIndex - startSecondIndex - 1);
            string hemisphereStr = dms.Substring(startThirdIndex + 1, inLength - startThirdIndex - 1).ToUpper();
            switch (hemisphereStr)
            {
                case "W":
                case "E":
                    // Degrees must lie in 0 to 180, and as in Val_Lat an unparsable part counts as
                    // 0.
                    if (double.TryParse(degStr, out degPartOfLon))
                    {
                        if (degPartOfLon > 180 || degPartOfLon < 0)
                        {
                            strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.LongFailed;
                            return -999;
                        }
                    }
                    if (double.TryParse(minStr, out minPartOfLon))
                    {
                        // Unlike Val_Lat, minutes and seconds must be strictly below 60, so "10 60
                        // 0 E" fails here while "10 60 0 N" passes Val_Lat.
                        if (minPartOfLon >= 60)
                        {
                            strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.MinutesFailed;
                            return -999;
                        }
                    }
                    if (double.TryParse(secStr, out secPartOfLon))
                    {
                        if (secPartOfLon >= 60)
                        {
                            strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.SecondsFailed;
                            return -999;
                        }
                    }
                    break;
                default:
                    // N, S or any other suffix is rejected as an invalid hemisphere.
                    strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.HemisphereIsNotValid;
                    return -999;
            }
            return degPartOfLon + (minPartOfLon / 60.0) + (secPartOfLon / 3600.0);
        }

        /// <summary>
        /// Determines if a string contains a valid degrees minutes seconds.
        /// </summary>
        /// <param name="dms"> A DMS (Degrees Minutes Seconds) string.</param>
        public static bool IsDMS(string dms)
        {
            double degPart;

            // Determine if the string is empty.
            int inLength = dms.Length;
            // Only a zero-length string is caught here; null throws, and whitespace-only text
            // fails later because trimming leaves a single empty token.
            if (inLength <= 0)
            {
                return false;
            }
            // Splitting on single spaces turns a doubled space into an empty token, which changes
            // the count or fails to parse, so "45  30 36 N" is rejected.
            string[] tempArray = dms.Trim().Split(' ');
            if (tempArray.Length != 4)
            {
                return false;
            }
            for (int i = 0; i < tempArray.Length; i++)
            {
                // Only the first three tokens must be numbers; the fourth is not checked, so "1 2
                // 3 X" passes even though the conversion methods reject that hemisphere.
                if (i < 3)
                {
                    if (!double.TryParse(tempArray[i], out degPart))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Determines if a string contains a valid degrees.
        /// </summary>
        /// <param name="ddStr"> Degrees String.</param>
        public static bool IsDD(string ddStr)
        {
            double deg;
            int inLength = ddStr.Length;
            // Determine if the string is empty.
            if (inLength <= 0)
            {
                return false;
            }
            // The whole untrimmed string must parse as one number; double.TryParse with default
            // styles allows surrounding whitespace and uses the current culture.
            if (!double.TryParse(ddStr, out deg))
            {
                return false;
            }
            // The trimmed text must also be a single space-free token, so "12.5" passes and "12
            // 30" does not.
            string[] tempArray = ddStr.Trim().Split(' ');
            if (tempArray == null || tempArray.Length != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts a Degrees Minutes Seconds value into Decimal Degrees.
        /// </summary>
        /// <param name="inDms"> A DMS (Degrees Minutes Seconds) string.</param>
        public static double ConvertDmsToDD(string inDms, out string strError)
        {
            // Unlike Val_Lat and Val_Long, this accepts N, S, E or W and returns a signed value in
            // which south and west are negative. Input is trimmed first, so leading and trailing
            // spaces are tolerated.
            strError = string.Empty;
            string dms = inDms.Trim();
            int inLength = dms.Length;
            if (inLength <= 0)
            {
                // Empty or all-space input returns -999 with no message.
                return -999;
            }
            double degPart;
            double minPart, secPart;
            // Parts are cut at the first three spaces as in Val_Lat, and the hemisphere is the
            // uppercased text after the third.
            int startIndex = dms.IndexOf(" ");
            if (startIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat;
                return -999;
            }
            string degStr = dms.Substring(0, startIndex);

            int startSecondIndex = (startIndex < inLength - 1) ? dms.IndexOf(" ", startIndex + 1) : -1;
            if (startSecondIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat;
                return -999;
            }
            string minStr = dms.Substring(startIndex + 1, startSecondIndex - startIndex - 1);

            int startThirdIndex = (startSecondIndex < inLength - 1) ? dms.IndexOf(" ", startSecondIndex + 1) : -1;
            if (startThirdIndex == -1)
            {
                strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.UseFormat;
                return -999;
            }
            string secStr = dms.Substring(startSecondIndex + 1, startThirdIndex - startSecondIndex - 1);
            string hemisphereStr = dms.Substring(startThirdIndex + 1, inLength - startThirdIndex - 1).ToUpper();


            // Convert later for values to retain more accurate values within larger expression.
            // More efficient calculation when done once.
            if (double.TryParse(minStr, out minPart))
            {
                // Minutes and seconds above 60 are rejected, 60 itself is allowed, and an
                // unparsable minutes or seconds part counts as 0.
                if (minPart > 60)
                {
                    strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.MinutesFailed;
                    return -999;
                }

            }
            if (double.TryParse(secStr, out secPart))
            {
                if (secPart > 60)
                {
                    strError = Properties.Resources.ErrorWith + dms + "\r\n" + Properties.Resources.SecondsFailed;
                    return -999;
                }

            }
            // Degrees, in contrast, must parse; otherwise the method fails with its own message.
            if (!double.TryParse(degStr, out degPart))
            {
                strError = Properties.Resources.DegreesFailed;
                return -999;
            }
            double dd = -999;
            switch (hemisphereStr)
            {
                // North and east keep the degree sign as typed and are checked only against the
                // upper bound, 90 or 180.
                case "N":
                    dd = degPart + (minPart / 60) + (secPart / 3600);
                    if (dd > 90.0)
                    {
                        strError = Properties.Resources.NorthLatIsNotValid;
                        return -999;
                    }
                    break;
                case "E":
                    dd = degPart + (minPart / 60) + (secPart / 3600);
                    if (dd > 180.0)
                    {
                        strError = Properties.Resources.EastLatIsNotValid;
                        return -999;
                    }
                    break;
                case "S":
                    // South and west take the absolute degree value and negate the whole sum, e.g.
                    // "33 52 12 S" gives -(33 + 0.8667 + 0.0033) = -33.87, and a leading minus on
                    // the degrees gives the same result.
                    dd = -1 * (Math.Abs(degPart) + (minPart / 60) + (secPart / 3600));
                    if (dd < -90.0)
                    {
                        strError = Properties.Resources.SouthLatIsNotValid;
                        return -999;
                    }
                    break;
                case "W":
                    dd = -1 * (Math.Abs(degPart) + (minPart / 60) + (secPart / 3600));
                    // Bounds are checked on the combined value, so "180 0 1 W" comes out just past
                    // -180 and fails.
                    if (dd < -180.0)
                    {
                        strError = Properties.Resources.WestLatIsNotValid;
                        return -999;
                    }
                    break;
                default:
                    // Callers such as ShowLines detect failure by comparing the result with -999
                    // and then show strError.
                    strError = Properties.Resources.HemisphereIsNotValid;
                    return -999;
            }
            return dd;
        }

        /// <summary>
        /// Returns a line element from the start point to the end point, red for cutouts and green otherwise.
        /// </summary>
        /// <param name="xMin">The X of the start point.</param>
        /// <param name="yMin">The Y of the start point.</param>
        /// <param name="xMax">The X of the end point.</param>
        /// <param name="yMax">The Y of the end point.</param>
        public static IElement MakeLine(double xMin, double yMin, double xMax, double yMax, bool isCutout)
        {
            // The two points are start and end of one segment, not the corners of an ordered box;
            // the element gets a simple 1.5-width symbol.
            IElement newElement = null;
            IPointCollection pointCollection = new PolylineClass();
            IPoint p1 = new PointClass();
            IPoint p2 = new PointClass();

            try
            {
                object missing = Type.Missing;
                p1.X = xMin;
                p1.Y = yMin;
                // Passing Type.Missing for both the before and after arguments appends each point
                // at the end, so p1 becomes the start and p2 the end.
                pointCollection.AddPoint(p1, ref missing, ref missing);
                p2.X = xMax;
                p2.Y = yMax;
                pointCollection.AddPoint(p2, ref missing, ref missing);

                newElement = new LineElementClass();
                ILineElement lineElement = newElement as ILineElement;
                ILineSymbol lineSymbol = new SimpleLineSymbolClass();
                IColor col = new RgbColorClass();
                // The cutout flag picks between the two System.Drawing colors, whose ARGB integers
                // are assigned directly to the ESRI color.
                col.RGB = isCutout ? Color.FromArgb(255, 0, 0).ToArgb() : Color.FromArgb(0, 255, 0).ToArgb();
                lineSymbol.Width = 1.5;
                lineSymbol.Color = col;

                lineElement.Symbol = lineSymbol;
                newElement.Geometry = pointCollection as IGeometry;
                return newElement;
            }
            catch
            {
                // Any failure while building yields null instead of an element.
                return null;
            }
        }


        /// <summary>
        /// Set the current edit task with the given name, editor must have a workspace and edit session started.
        /// </summary>
        public static bool SetEditTask(IEditor editor, string taskName)
        {
            try
            {
                // A null editor or an empty task name fails without touching the editor.
                if (editor == null || string.IsNullOrEmpty(taskName))
                {
                    return false;
                }
                // If the editor does not implement IEditTaskSearch, the cast yields null, the call
                // throws, and the catch returns false.
                IEditTask editTask = (editor as IEditTaskSearch).get_TaskByUniqueName(taskName);
                // When no task has that unique name, the current task is left as it is and the
                // method still returns true.
                if (editTask != null)
                {
                    editor.CurrentTask = editTask;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Subtracts cutGeom from features of targetLayer whose shape overlaps it and stores each
        /// changed feature inside a single edit operation. Returns false for null arguments or when
        /// nothing intersects, and true once the loop ends.
        /// </summary>
        public static bool CutPolys(IFeatureLayer targetLayer, IGeometry4 cutGeom, IEditor editor)
        {
            if (targetLayer == null || cutGeom == null || editor == null)
            {
                return false;
            }
            ISpatialFilter spatialFilter = new SpatialFilterClass();
            spatialFilter.Geometry = cutGeom;
            // The filter compares against the field named SHAPE, so the feature class's geometry
            // field has to carry that name for the query to work.
            spatialFilter.GeometryField = "SHAPE";
            spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            // Recycling is off, so each NextFeature returns its own feature object, which the loop
            // edits and stores while the cursor is still open.
            IFeatureCursor featCursor = targetLayer.FeatureClass.Search(spatialFilter, false);
            IFeature cutFeature = featCursor?.NextFeature();
            if (cutFeature == null)
            {
                // With no intersecting feature no edit operation is started, and the user is told
                // that nothing was cut.
                MessageBox.Show(Properties.Resources.NoFeaturesCut, Properties.Resources.DQYMsgCaption);
                return false;
            }
            // All stores between StartOperation and StopOperation become one undoable operation
            // labelled with the resource text.
            editor.StartOperation();
            while (cutFeature != null)
            {
                InvalidArea invalidArea = new InvalidAreaClass();
                // The invalid area collects the feature's current extent and the cut geometry so
                // that both are redrawn after the shape changes.
                invalidArea.Display = editor.Display;

                // First, invalidate the area covered by the geometry in the active view.
                invalidArea.Add(cutFeature);
                invalidArea.Add(cutGeom);

                IFeature lastValidFeature = cutFeature;
                invalidArea.Add(lastValidFeature);
                ITopologicalOperator2 newSF = lastValidFeature.ShapeCopy as ITopologicalOperator2;
                // The copy is simplified before the topological operators run on it.
                newSF.Simplify();
                // The intersects filter also matches features that only touch the cut geometry;
                // only a non-empty two-dimensional overlap changes the shape, so merely touching
                // features are not stored.
                if (!newSF.Intersect(cutGeom, esriGeometryDimension.esriGeometry2Dimension).IsEmpty)
                {
                    // Difference keeps the part of the feature outside cutGeom, e.g. a square cut
                    // by a polygon covering its left half keeps only its right half.
                    IGeometry newShape = newSF.Difference(cutGeom);
                    lastValidFeature.Shape = newShape;
                    lastValidFeature.Store();
                }
                // Invalidating all screen caches makes the display redraw the collected area.
                invalidArea.Invalidate((short)esriScreenCache.esriAllScreenCaches);
                cutFeature = featCursor.NextFeature();
            }
            editor.StopOperation(Properties.Resources.DQYStopOperMenuText);
            return true;
        }
        /// <summary>
        /// Displays lines formed by the given points.
        /// </summary>
        /// <param name="colXYs">The X,Y coordinates of the envelope corners.</param>
        /// <param name="dqyType">Create or cutout feature to display</param>
        /// <param name="doc">Represents the working document.</param>
        /// <param name="isDMS"> True if given string is a DMS string.</param>
        /// <param name="isCutout">True if dqyType = Cutouts.</param>
        public static bool ShowLines(IList<string> colXYs, DQYType dqyType, IMxDocument doc, bool isDMS, bool isCutout)
        {
            // A null list fails quietly, without a message box.
            if (colXYs == null)
            {
                return false;
            }
            // colXYs is a flat list x0, y0, x1, y1 and so on; eight entries give the four vertices
            // needed, and the cutout flag only picks which warning is shown.
            if (colXYs.Count < 8)
            {
                // Deal with cutout lines
                if (isCutout)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.Min4pointsNeeded2, Properties.Resources.DQYMsgCaption);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.Min4pointsNeeded, Properties.Resources.DQYMsgCaption);
                }
                return false;
            }

            double xMin, yMin, xMax, yMax;

            IElement newElement;
            IGroupElement totalElement = new ESRI.ArcGIS.Carto.GroupElementClass();
            // An odd count leaves a final x without its y, and oddCount drops it from every index
            // below.
            int oddCount = colXYs.Count % 2;
            // Each pass draws a segment from vertex i/2 to the next one; with 8 entries i takes 0,
            // 2 and 4, giving v0-v1, v1-v2 and v2-v3, and with 9 entries the same happens and the
            // ninth value is ignored.
            for (int i = 0; i < colXYs.Count - oddCount - 2; i += 2)
            {
                string strError;
                if (isDMS)
                {
                    // In DMS mode each string goes through ConvertDmsToDD, so its hemisphere sets
                    // the sign; the first -999 shows that error and abandons the whole outline
                    // before anything is added to the map.
                    xMin = ConvertDmsToDD(colXYs[i], out strError);
                    if (xMin == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                    yMin = ConvertDmsToDD(colXYs[i + 1], out strError);
                    if (yMin == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                    xMax = ConvertDmsToDD(colXYs[i + 2], out strError);
                    if (xMax == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                    yMax = ConvertDmsToDD(colXYs[i + 3], out strError);
                    if (yMax == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                }
                else
                {
                    // Plain mode parses each value as a number and, unlike DMS mode, fails without
                    // any message.
                    if (!double.TryParse(colXYs[i], out xMin) ||
                      !double.TryParse(colXYs[i + 1], out yMin) ||
                      !double.TryParse(colXYs[i + 2], out xMax) ||
                      !double.TryParse(colXYs[i + 3], out yMax))
                    {
                        return false;
                    }
                }
                newElement = MakeLine(xMin, yMin, xMax, yMax, isCutout);
                totalElement.AddElement(newElement);
            }
            {
                // With 8 entries this block reads indexes 6 and 7 for the start and 0 and 1 for
                // the end, producing the fourth segment.
                string strError;
                // Complete the line from last to first vertex.
                if (isDMS)
                {
                    xMin = ConvertDmsToDD(colXYs[colXYs.Count - oddCount - 2], out strError);
                    if (xMin == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                    yMin = ConvertDmsToDD(colXYs[colXYs.Count - oddCount - 1], out strError);
                    if (yMin == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                    xMax = ConvertDmsToDD(colXYs[0], out strError);
                    if (xMax == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                    yMax = ConvertDmsToDD(colXYs[1], out strError);
                    if (yMax == -999)
                    {
                        System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.DQYMsgCaption);
                        return false;
                    }
                }
                else
                {
                    if (!double.TryParse(colXYs[colXYs.Count - oddCount - 2], out xMin) ||
                      !double.TryParse(colXYs[colXYs.Count - oddCount - 1], out yMin) ||
                      !double.TryParse(colXYs[0], out xMax) ||
                      !double.TryParse(colXYs[1], out yMax))
                    {
                        return false;
                    }
                }
                newElement = MakeLine(xMin, yMin, xMax, yMax, isCutout);
                totalElement.AddElement(newElement);
            }
            (totalElement as IElementProperties2).Name = (dqyType == DQYType.dqyCreate) ? Properties.Resources.DQYElementCreate : Properties.Resources.DQYElementCutout;
            // The group's name, set from dqyType just above, is what RemoveDQYElement matches to
            // delete it later; a new outline is added without removing an earlier one.
            newElement = totalElement as IElement;
            (doc.FocusMap as IGraphicsContainer).AddElement(newElement, 0);
            // The view zooms to the group's envelope, centred on its own centroid.
            IArea mapEnvelope = newElement.Geometry.Envelope as IArea;
            IEnvelope2 newEnv = mapEnvelope as IEnvelope2;
            newEnv.CenterAt(mapEnvelope.Centroid);
            // With asRatio true, 1.1 scales width and height by 10%, so a 2 by 1 box becomes 2.2
            // by 1.1 and leaves a margin around the outline.
            newEnv.Expand(1.1, 1.1, true);
            doc.ActiveView.Extent = newEnv;
            (doc.FocusMap as IActiveView).Refresh();
            // True only after the outline was added, the view extent set and the map refreshed.
            return true;
        }
        #endregion
    }
}
