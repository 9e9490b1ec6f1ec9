/*
 * Rewrites the dates, stock number, barcode and Julian code shown in text elements of a map's
 * graphics container from the FrontPanelInformation row for a product. Update reads that row,
 * loads the electronic-distribution options from the DistributionType domain and widens the
 * effective-date pattern with their names, then hands the values to UpdateElements. That method
 * searches the container with four regex filters, rewrites stock number and barcode text at once,
 * and groups effective-date and Julian elements for ProcessEffective and ProcessJulian. Missing
 * elements and failures are gathered per kind and thrown together as one exception, after every
 * update that succeeded has already been applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;

using System.Text.RegularExpressions;
using ESRI.Production.Aeronautical;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Forms;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Engine;



namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class FrontPanelUpdate
    {
        #region Private Members

        private IGraphicsContainer m_graphicsContainer;
        private const string m_effectiveKey = "Effective";
        private IWorkspace m_workspace; 

        /// <summary>
        /// Sorts the boxed DateTime keys taken from ClassifyEffectiveDates; any other item type
        /// throws InvalidCastException.
        /// </summary>
        private class DateCompare : IComparer
        {
            public int Compare(object x, object y)
            {
                return
                    DateTime.Compare((DateTime)x, (DateTime)y);
            }
        }
        /// <summary>
        /// Month abbreviations in calendar order; ParseDate turns an index into a month number by
        /// adding one, and IndexOf here is case-sensitive.
        /// </summary>
        private static ArrayList m_months = new ArrayList(
            new string[] { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" });

        private const string m_julianKey = "Julian";
        /// <summary>
        /// Matches a five-digit code whose first two digits are the year (00 to 99) and third digit is 0 to 3.
        /// It must stand at the start or end of a line, or next to '&gt;' or '*'.
        /// </summary>
        private const string m_julianRegex = "((?<=[>])|(?<=[*])|^)\\d\\d[0-3]\\d[0-9]((?=[<])|(?=[*])|$)";
        private const string m_nsnKey = "NSN";
        /// <summary>
        /// Matches a standalone run of exactly 13 digits whose neighbours are not '*', so the
        /// digits inside a barcode such as *1234567890123* are left to the barcode filter.
        /// </summary>
        private const string m_nsnRegex = "(?<=[^\\*]|^)\\b\\d{13}\\b(?=[^\\*]|$)";
        private const string m_barcodeKey = "Barcode";
        /// <summary>
        /// A barcode is the same 13 digits wrapped in asterisks, the form NSNumber.GetBarcode
        /// produces.
        /// </summary>
        private const string m_barcodeRegex = @"\*\d{13}\*";
        /// <summary>
        /// Default pattern for an effective date between '&gt;' and '&lt;', optionally followed by
        /// "included" or "electronic only"; Update replaces it with a pattern built from the domain
        /// names.
        /// </summary>
        private string m_effectiveRegex = @">\s*\d{1,2}\s+\w{3}\s+\d{4}\s*((included)|(electronic\s*only))?\s*<";
        /// <summary>
        /// Prefix shared by the default pattern and the one Update builds: '&gt;', a day of one or
        /// two digits, a three-letter month and a four-digit year.
        /// </summary>
        private string m_effectiveRegexBase = @">\s*\d{1,2}\s+\w{3}\s+\d{4}\s*";
        /// <summary>
        /// Finds the bare date, e.g. "5 MAR 2021", inside effective text; ParseDate uses it to read
        /// the date and ProcessEffective uses it to replace the date.
        /// </summary>
        private string m_effectiveReplaceRegex = @"\d{1,2}\s+\w{3}\s+\d{4}";
        /// <summary>
        /// Upper-cased domain names other than "none", which ProcessEffective strips from ECN text.
        /// </summary>
        private List<string> m_ipFrontPanelElectronicOptionsList ;

        #endregion

        /// <summary>
        /// Both arguments are required: the container is searched and edited, and the workspace
        /// must hold the FrontPanelInformation table for Update to do anything.
        /// </summary>
        public FrontPanelUpdate(IGraphicsContainer graphicsContainer, IWorkspace workspace)
        {
            if (graphicsContainer == null)
            {
                throw new NullReferenceException("The graphics container passed to FrontPanelUpdate was null.");
            }
            if (workspace == null)
            {
                throw new NullReferenceException("The workspace passed to FrontPanelUpdate was null.");
            }
            m_workspace = workspace;
            m_graphicsContainer = graphicsContainer;
        }

        #region  Public Functions

        /// <summary>
        /// Returns an empty string when the table is absent or the update ran. Returns a message
        /// when the field lookup fails or the distribution field is missing or not domain-coded.
        /// Throws when no row matches, when the row lacks From, To or NSN values, or when
        /// UpdateElements reports problems. The product's name, its parent's name and its
        /// grandparent's name select the row as MAPSHEET, SERIES and Product.
        /// </summary>
        public string Update(IPCatProduct product)
        {
            string ipsReturn = "";
            string chart = product.ParentEntry.ParentEntry.Name;
            string series = product.ParentEntry.Name;
            string mapsheet = product.Name;

            if (GeodatabaseUtilities.Workspace_TableExists(m_workspace as IFeatureWorkspace, "FrontPanelInformation"))
            {
                ITable ipTable = GeodatabaseUtilities.Workspace_OpenTable(m_workspace, "FrontPanelInformation");
                
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                // Single quotes in each name are doubled so that a name containing an apostrophe
                // stays inside its SQL string literal.
                ipQueryFilter.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}' AND {4} = '{5}'",
                    "Product", (chart ?? "").Replace("'", "''"),
                    "SERIES", (series ?? "").Replace("'", "''"),
                    "MAPSHEET", (mapsheet ?? "").Replace("'", "''"));
                // Recycling cursor; only the first row is read, so any further rows for the same
                // product are ignored.
                ICursor ipCursor = ipTable.Search(ipQueryFilter, true);  
                string[] fieldNames = { 
                                "ECN_EFFECTIVE", 
                                "EFFECTIVE_FROM", 
                                "EFFECTIVE_TO",
                                m_nsnKey, 
                                "MAPSHEET", 
                                "PRODUCT",
                                "SERIES",
                                "DistributionType"
                };

                Dictionary<string, int> indices = null;
                try
                {
                    // Any failure from the index lookup is returned as its message rather than
                    // thrown; the check below treats an index of -1 as a missing field.
                    indices = SummaryTableUtilities.GetFieldIndices(ipTable.Fields, fieldNames, false);
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }

                if (indices["DistributionType"]>-1)
                {
                    // Reloads the shared code-to-name table from this field's coded value domain;
                    // a non-empty message means the field has no such domain and stops the update.
                    string sVerifyStatusAnIupdate = FrontPanelElectronicOptions.Initialize(ipTable.Fields.get_Field(indices["DistributionType"]));

                    if (!string.IsNullOrEmpty(sVerifyStatusAnIupdate))
                    {
                        return sVerifyStatusAnIupdate;
                    }
                }
                else
                {
                    return string.Format(
                                AeronauticalEngine.ChangeoverPointEngineMissingField, 
                                "FrontPanelInformation",
                                "DistributionType");
                }


                // Names are upper-cased here because ProcessEffective removes them from ECN text
                // with a case-sensitive Replace.
                m_ipFrontPanelElectronicOptionsList = FrontPanelElectronicOptions.m_ipElectronicOnlyDictionary.Values.Where(o => o.ToLower() != "none").ToList().Select(x => x.ToUpper()).ToList();
                // Each name becomes a lower-case regex group with its spaces made optional, e.g.
                // "Electronic Only" becomes "(electronic\s*only)"; the filters match
                // case-insensitively.
                List<string> listRegex = FrontPanelElectronicOptions.m_ipElectronicOnlyDictionary.Values
                  .Where(o => o.ToLower() != "none")
                  .ToList()
                  .Select(x => string.Format("({0})", x.Replace(" ", @"\s*").ToLower()))
                  .ToList();

                if (listRegex.Count > 0)
                {
                    // With names "Included" and "Electronic Only" this yields the base prefix
                    // followed by "((included)|(electronic\s*only))?\s*<", the same form as the
                    // default. When the domain holds no names besides "None", the field keeps
                    // whatever pattern it already had, and a built pattern stays in the field for
                    // later calls.
                    m_effectiveRegex = string.Format(@"{0}({1}){2}",
                                     m_effectiveRegexBase,
                                     string.Join(@"|", listRegex.ToArray()),
                    @"?\s*<");


                }

                IRow row = ipCursor.NextRow();

                if (row != null)
                {
                    // Dates and NSN come from FrontPanelData using the field indices found above;
                    // the ECN date may be null, and ProcessEffective checks for that.
                    FrontPanelData data = new FrontPanelData(row, indices);

                    EffectiveDate ecnDate = data.ECNDate;
                    EffectiveDate effectiveFromDate = data.EFfectiveFromDate;
                    EffectiveDate effectiveToDate = data.EFfectiveToDate;
                    NSNumber nsn = data.NSN;

                    if (effectiveFromDate == null || effectiveToDate == null || nsn == null)
                    {
                        throw new NullReferenceException(Resources.FrontPanelDataWasNull);
                    }
                    UpdateElements(ecnDate, effectiveFromDate, effectiveToDate, nsn);
                }    
                else
                {
                    throw new NullReferenceException(Resources.FrontPanelDataWasNull);
                }
            }

            return ipsReturn;
        }
        #endregion

        /// <summary>
        /// Applies the row's values to the container and throws one combined exception if any
        /// element kind is missing or failed; updates made before the throw stay in place.
        /// </summary>
        private void UpdateElements(EffectiveDate ecn,
            EffectiveDate effectiveFromDate, EffectiveDate effectiveToDate,
            NSNumber nsn)
        {                                    
            GraphicsContainerSearch search =
                new GraphicsContainerSearch(m_graphicsContainer);

            // Filter order matters: GraphicsContainerSearch keys each element by the first filter
            // that accepts it, so text matching both the effective and the NSN patterns is treated
            // as effective.
            TextElementFilter [] filters = new TextElementFilter[] {
                new TextElementFilter(m_effectiveKey, m_effectiveRegex),
                new TextElementFilter(m_nsnKey, m_nsnRegex),
                new TextElementFilter(m_barcodeKey, m_barcodeRegex),
                new TextElementFilter(m_julianKey, m_julianRegex) };
            for (int i = 0; i < filters.Length; i++)
            {
                search.AddFilter(filters[i]);
            }

            // Get the text elements and classify
            // them based on what they are.

            ArrayList effectiveDateElements = new ArrayList();
            ArrayList julianDateElements = new ArrayList();

            IGraphicsContainerMatchEnum matchEnum = search.Search();

            // This will check for missing elements and return
            // the ones that are missing. 
            List<string> errorList = CheckForMissingElements(matchEnum);

            List<string> exceptionList = new List<string>();
            foreach (IGraphicsContainerMatch match in matchEnum)
            {
                IElement element = match.GetElement();
                // The cast holds because every filter here is a TextElementFilter, which accepts
                // only text elements.
                ITextElement textElement = (ITextElement)element;

                try
                {
                    // Stock number and barcode text is rewritten at once, while effective and
                    // Julian elements are only collected, because their new text depends on the
                    // whole group.
                    switch (match.GetKey())
                    {
                        case m_effectiveKey:
                            effectiveDateElements.Add(textElement);
                            break;
                        case m_nsnKey:
                            ProcessNSN(textElement, nsn);
                            break;
                        case m_barcodeKey:
                            ProcessBarcode(textElement, nsn);
                            break;
                        case m_julianKey:
                            julianDateElements.Add(textElement);
                            break;
                    }
                }
                catch (Exception)
                {
                    // A failing element records its key once and the loop moves on, so one bad
                    // element does not stop the rest.
                    if (!exceptionList.Contains(match.GetKey()))
                        exceptionList.Add(match.GetKey());
                    continue;
                }
            }

            // Do the effective dates and julian dates.
            if (matchEnum.Count() != 0)
            {
                try
                {
                    // Update the effective date spots on the front panel.
                    // Any spots in the error list this adds to it.
                    string ret = ProcessEffective(effectiveDateElements, ecn,
                        effectiveFromDate, effectiveToDate);
                    // ProcessEffective returns "Effective Date" when the dates cannot be grouped;
                    // the entry is skipped if CheckForMissingElements already listed it.
                    if (!string.IsNullOrEmpty(ret) && !errorList.Contains(ret))
                        errorList.Add(ret);
                }
                catch (Exception)
                {
                    if (!exceptionList.Contains(m_effectiveKey))
                        exceptionList.Add(m_effectiveKey);
                }

                // Electronic distributions take the Julian code from the ECN date, and all others
                // from the effective-from date. The test is a case-insensitive search for
                // "electronic" in the stored value, which may be either a code or a name.
                try
                {
                    // Update the julian date on the front panel.
                    // Allow for exceptions to be handled, but don't allow
                    // this to stop processing.
                    if (!string.IsNullOrEmpty(nsn.Electronic.Electronic) && nsn.Electronic.Electronic.ToLower().Contains("electronic"))
                    {
                        ProcessJulian(julianDateElements, ecn);
                    }
                    else
                    {
                        ProcessJulian(julianDateElements, effectiveFromDate);
                    }
                }
                catch (Exception)
                {
                    if (!exceptionList.Contains(m_julianKey))
                        exceptionList.Add(m_julianKey);
                }
                
                
            }

            // This can happen if the graphics container got textElements
            // from the texts, but they weren't the right text.
            string errorMessage = "";
            // Failed kinds are listed first under their heading, then missing kinds under theirs,
            // separated by a line break; e.g. a failed NSN update together with a missing barcode
            // yields both blocks.
            if (errorList.Count > 0 || exceptionList.Count > 0)
            {
                if (exceptionList.Count > 0)
                {
                    string strList1 = String.Join(Environment.NewLine, exceptionList.ToArray());
                    errorMessage = string.Format("{2}{0}{1}",
                       Environment.NewLine, strList1, Resources.ErrorUpdatingFrontPanelElements);
                }

                if (errorList.Count > 0)
                {
                    string strList2 = String.Join(Environment.NewLine, errorList.ToArray());
                    string errorMessage2 = string.Format("{2}{0}{1}",
                        Environment.NewLine, strList2, Resources.TheCurrentMxdIsMissingTheFollowingFrontPanelElements);
                    errorMessage = string.IsNullOrEmpty(errorMessage) ? 
                        errorMessage2 : 
                        string.Format("{0}{1}{2}", errorMessage, Environment.NewLine, errorMessage2);
                }

                throw new Exception(errorMessage);
            }
        }

        /// <summary>
        /// Updates grouped effective-date text and returns "Effective Date" when the grouping does
        /// not fit, or an empty string otherwise. Elements are grouped by the date they currently
        /// show: the latest date is the To date, and the older ones are From and, if present, ECN.
        /// </summary>
        private string ProcessEffective(
            ArrayList effectiveDateElements,
            EffectiveDate ecnDate,
            EffectiveDate effectiveFromDate,
            EffectiveDate effectiveToDate)
        {
            string ipsReturn = "";


            // Replacing with this pattern swaps only the date part, so surrounding text such as
            // "included" or font tags is kept.
            Regex regex = new Regex(m_effectiveReplaceRegex,
                RegexOptions.IgnoreCase | RegexOptions.Multiline);

            // This will be a mapping, where the key will be the 
            // date (we can parse this out) and the values are
            // the actual text elements.

            Dictionary<DateTime, ArrayList> classification =
                ClassifyEffectiveDates(effectiveDateElements);


            // This is a hashmap...so we use the key to *sort*.
            ArrayList keys = new ArrayList(classification.Keys);
            keys.Sort(new DateCompare());  // We now how sorted dates.
            keys.Reverse();    // And we sort the dates in reverse order (largest to smallest)

            // Now, largest (latest) to smalles (earlist) -- this should
            // match up with our From and To dates.

            // The dates should either be 2 or 3 depending if there
            // is an ECN date present or not.

            if (keys.Count < 2 || keys.Count >= 4)
                return "Effective Date";

            // There should always be a To date.
            ArrayList list = classification[
                Convert.ToDateTime(keys[0])];
            // Every element showing the latest date gets the To date. Elements that show the same
            // day fall into one group, so equal dates reduce the group count that the checks here
            // rely on.
            foreach (ITextElement textElement in list)
            {
                textElement.Text = regex.Replace(textElement.Text,
                    effectiveToDate.GetDateString());
                m_graphicsContainer.UpdateElement(textElement);
            }

            // Therea can be From and ECN if we have 3, otherwise
            // just the From date will be present.

            if (keys.Count == 2)
            {
                // With two groups there is no ECN text yet, so the older group gets the From date
                // and, when an ECN date exists, a new ECN element is added.
                list = classification[
                    Convert.ToDateTime(keys[1])];
                foreach (ITextElement textElement in list)
                {
                    textElement.Text = regex.Replace(textElement.Text,
                        effectiveFromDate.GetDateString());
                    m_graphicsContainer.UpdateElement(textElement);
                }

                // If we have an ECN, create the element and 
                // add it to the graphics container.
                 
                if (ecnDate != null)
                {
                    CreateECN(ecnDate);
                }
            }
            else
            {
                ArrayList fromList = classification[
                    Convert.ToDateTime(keys[1])];
                ArrayList ecnList = classification[
                     Convert.ToDateTime(keys[2])];


            
                    // With three groups the two older ones are told apart by font size rather than
                    // by date: the larger becomes From and the smaller becomes ECN. E.g. sizes
                    // 9.00 and 7.00 send the From date to the 9.00 group, and on equal sizes the
                    // oldest group, keys[2], is taken as From. Only the first element of each
                    // group is measured.
                    double fromSize = GetFontSize((ITextElement)fromList[0]);
                    double ecnSize = GetFontSize((ITextElement)ecnList[0]);
                    ArrayList biggest = null;
                    ArrayList smallest = null;

                    if (fromSize > ecnSize)
                    {
                        biggest = fromList;
                        smallest = ecnList;
                    }
                    else
                    {
                        biggest = ecnList;
                        smallest = fromList;
                    }

                    foreach (ITextElement textElement in biggest)
                    {
                        textElement.Text = regex.Replace(textElement.Text,
                            effectiveFromDate.GetDateString());
                        m_graphicsContainer.UpdateElement(textElement);
                    }


                    foreach (ITextElement textElement in smallest)
                    { 
                        if (ecnDate != null)
                        {
                            // remove [only electronic|include electronic] populate by electronic edit option control
                             foreach (string sToRemove in m_ipFrontPanelElectronicOptionsList)
                             {
                                 // Removes each option name preceded by a space, case-sensitively;
                                 // e.g. ">10 MAY 2020 ELECTRONIC ONLY<" loses " ELECTRONIC ONLY"
                                 // before its date is replaced.
                                 textElement.Text = textElement.Text.Replace (string.Format(" {0}",sToRemove),"");
                             }

                            textElement.Text = regex.Replace(textElement.Text, ecnDate.GetDateString());
                            m_graphicsContainer.UpdateElement(textElement);
                        }
                        else
                        {
                            // Without an ECN date the existing ECN text is removed from the
                            // container instead of updated.
                            m_graphicsContainer.DeleteElement(textElement);
                        }
                    }            
            }

            return ipsReturn;
        }

        /// <summary>
        /// Places a new text element at the centre of the view's visible extent; the graphics
        /// container must also be an IActiveView or the cast throws.
        /// </summary>
        private void CreateECN(EffectiveDate ecnDate)
        {
            ITextElement textElement = new TextElementClass();
            IElement element = (IElement)textElement;

            IPoint point = new PointClass();
            IActiveView view = (IActiveView)m_graphicsContainer;
            IEnvelope env = view.Extent;

            // Midpoint of the extent, e.g. X from 0 to 10 and Y from 0 to 8 give (5, 4).
            point.X = env.XMin + ((env.XMax - env.XMin) / 2.0);
            point.Y = env.YMin + ((env.YMax - env.YMin) / 2.0);

            element.Geometry = point;

            // The font and size of the text are hard-coded.
            textElement.Text = "<FNT name=\"Tw Cen MT\" size=\"9.00\">" +
                "ECN EFFECTIVE " +
                ecnDate.GetDateString() +
                "</FNT>";

            // Index 0 of the container puts it on top of the other elements.
            m_graphicsContainer.AddElement(element, 0);
        }

        /// <summary>
        /// Replaces every standalone 13-digit run in the text with the row's stock number; does
        /// nothing when nsn is null.
        /// </summary>
        private void ProcessNSN(ITextElement textElement, NSNumber nsn)
        {
            if (nsn != null)
            {
                Regex regex = new Regex(m_nsnRegex,
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);

                textElement.Text = regex.Replace(textElement.Text, nsn.NSN);
                m_graphicsContainer.UpdateElement(textElement);
            }
        }

        private void ProcessBarcode(ITextElement textElement, NSNumber nsn)
        {
            // Skips an empty stock number, which would otherwise put just "**" in place of the
            // barcode.
            if (nsn != null && !string.IsNullOrEmpty(nsn.NSN))
            {
                Regex regex = new Regex(m_barcodeRegex,
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                textElement.Text = regex.Replace(textElement.Text, nsn.GetBarcode());
                m_graphicsContainer.UpdateElement(textElement);
            }
        }

        /// <summary>
        /// Every Julian code in each collected element is replaced by the date's Julian form. A
        /// null date throws only when there is an element to update, and the caller records that
        /// under the Julian key.
        /// </summary>
        private void ProcessJulian(ArrayList elements, EffectiveDate effectiveDate)
        {
            Regex regex = new Regex(m_julianRegex,
                RegexOptions.IgnoreCase | RegexOptions.Multiline);

            foreach (ITextElement element in elements)
            {
                element.Text = regex.Replace(element.Text,
                    effectiveDate.GetJulianDate());
                m_graphicsContainer.UpdateElement(element);
            }
        }

        /// <summary>
        /// Groups elements by the date ParseDate reads from their text; a text with no readable
        /// date makes ParseDate throw, which aborts the whole effective update.
        /// </summary>
        private Dictionary<DateTime, ArrayList> ClassifyEffectiveDates(
            ArrayList effectiveDates)
        {
            Dictionary<DateTime, ArrayList> result =
                new Dictionary<DateTime, ArrayList>();

            foreach (ITextElement element in effectiveDates)
            {
                DateTime date = ParseDate(element.Text);

                if (!result.ContainsKey(date))
                {
                    result[date] = new ArrayList();
                }

                result[date].Add(element);
            }

            return result;
        }

        /// <summary>
        /// E.g. "&gt; 5 MAR 2021 &lt;" matches "5 MAR 2021", splits into "5", "MAR" and "2021", and
        /// gives 5 March 2021. Without a match the split yields one empty field and Int32.Parse
        /// throws. A month not written in capitals gives month 0, and the DateTime constructor
        /// throws.
        /// </summary>
        private DateTime ParseDate(string dateString)
        {
            Regex regex = new Regex(m_effectiveReplaceRegex,
                RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match match = regex.Match(dateString);

            // If we found a match use it. Otherwise use an empty string.
            String sMatch = match.Success ? match.Value : "";

            string[] fields = Regex.Split(sMatch, @"\s+");

            int day = Int32.Parse(fields[0]);
            int month = m_months.IndexOf(fields[1]) + 1;
            int year = Int32.Parse(fields[2]);

            return new DateTime(year, month, day, 0, 0, 0, 0);
        }

        /// <summary>
        /// Prefers a decimal number after size=" or after an apostrophe in the text's markup, e.g.
        /// 9.00 from the tag CreateECN writes. When none is found, the empty group makes
        /// Double.Parse throw and the symbol size is used instead.
        /// </summary>
        private double GetFontSize(ITextElement element)
        {
            double ret = 0;

            // First, try and pick out the line spacing (the size attribute)
            // from the element.
            
            // If it doesn't exist, return the text size.
            double eSize = element.Symbol.Size;

            string sizeMatchString = @"(?:size *= *""|' *)(?<size>\d+\.\d+)";
            Regex sizeRex = new Regex(sizeMatchString,
                RegexOptions.IgnoreCase | RegexOptions.Multiline);

            Match match = sizeRex.Match(element.Text);
            string sizeResult = match.Groups["size"].Value;

            try
            {
                ret = Double.Parse(sizeResult);
            }
            catch
            {
                ret = eSize;
            }
            return ret;
        }

        /// <summary>
        /// Counts matches per key and names each kind that falls short: effective and Julian need
        /// at least two elements each, stock number and barcode at least one. Enumerating here does
        /// not use up matchEnum, since each foreach gets a fresh enumerator.
        /// </summary>
        private List<String> CheckForMissingElements(IGraphicsContainerMatchEnum matchEnum)
        {
            List<String> ret = new List<String>();
            int barcodeCount = 0, nsnCount = 0, effectiveCount = 0, julianCount = 0;

            foreach (IGraphicsContainerMatch match in matchEnum)
            {
                switch (match.GetKey())
                {
                    case m_effectiveKey:
                        effectiveCount++;
                        break;
                    case m_nsnKey:
                        nsnCount++;
                        break;
                    case m_barcodeKey:
                        barcodeCount++;
                        break;
                    case m_julianKey:
                        julianCount++;
                        break;
                }
            }

            if (effectiveCount < 2)
            {
                ret.Add("Effective Date");
            }

            if (nsnCount == 0)
            {
                ret.Add("NSN number");
            }

            if (barcodeCount == 0)
            {
                ret.Add("NSN barcode");
            }

            if (julianCount < 2)
            {
                ret.Add("Julian date");
            }

            return ret;
        }
    }
}
