using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aviation.WelreTo;
using FrontPanelUpdate = ESRI.Production.Aviation.WelreTo.FrontPanelUpdate;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// This class holds the data for a single front panel table record
    /// </summary>
    public class FrontPanelData
    {
        /// <summary>
        /// Property.  This is the Effective date of the data.  Typically the effective date of a new product
        /// </summary>
        public FrontPanelUpdate.EffectiveDate ECNDate { get; private set; }
        /// <summary>
        /// Property.  This is the effective from date.  Typically used only for raster products
        /// </summary>
        public FrontPanelUpdate.EffectiveDate EFfectiveFromDate { get; private set; }
        /// <summary>
        /// Property.  This is the effective to date.
        /// </summary>
        public FrontPanelUpdate.EffectiveDate EFfectiveToDate { get; private set; }
        /// <summary>
        /// Property.  This class encapsulates the business rules associated with NSN values
        /// </summary>
        public FrontPanelUpdate.NSNumber NSN { get; private set; }
        /// <summary>
        /// Property.  This is the product name.  
        /// </summary>
        public string Product { get; private set; }
        /// <summary>
        /// Property.  THis is the series name.  E.g. Aero
        /// </summary>
        public string Series { get; private set; }
        /// <summary>
        /// Property.   This is the class name.  E.g. VFR
        /// </summary>
        public string Class { get; private set; }
        /// <summary>
        /// Property.   This value indicates whether this record has been updated
        /// </summary>
        public bool Updated { get; private set; }
        /// <summary>
        /// Property.   This value indicates whether this record has been added new
        /// </summary>
        public bool Added { get; private set; }

        /// <summary>
        /// Constructor.   This  constructor extracts the data for a product published in the front panel information table
        /// </summary>
        /// <param name="ipRow"></param>
        /// <param name="ipFieldDictionary"></param>
        public FrontPanelData(IRow ipRow, Dictionary<string, int> ipFieldDictionary)
        {
            // Both flags start false because a record read from the table is neither new nor
            // edited until Update is called.
            Updated = false;
            Added = false;

            // Each lookup throws KeyNotFoundException if the field dictionary lacks the name, so
            // the caller must map every field this constructor reads.
            object sECNEffective = ipRow.get_Value(ipFieldDictionary["ECN_EFFECTIVE"]);
            object sEffectiveFrom = ipRow.get_Value(ipFieldDictionary["EFFECTIVE_FROM"]);
            object eEffectiveTo = ipRow.get_Value(ipFieldDictionary["EFFECTIVE_TO"]);

            // A null date column leaves the date property null rather than a default date, so
            // consumers must test for null.
            if (Utilities.GetValueIsNull(sEffectiveFrom))
            {
                EFfectiveFromDate = null;
            }
            else
            {
                EFfectiveFromDate = new FrontPanelUpdate.EffectiveDate(Convert.ToDateTime(sEffectiveFrom));
            }

            if (Utilities.GetValueIsNull(eEffectiveTo))
            {
                EFfectiveToDate = null;
            }
            else
            {
                EFfectiveToDate = new FrontPanelUpdate.EffectiveDate(Convert.ToDateTime(eEffectiveTo));
            }

            // The PRODUCT column feeds Class and MAPSHEET feeds Product; the property names do not
            // match the column names.
            Class = SummaryTableUtilities.GetValue<string>(ipRow, ipFieldDictionary["PRODUCT"]);
            Series = SummaryTableUtilities.GetValue<string>(ipRow, ipFieldDictionary["SERIES"]);
            Product = SummaryTableUtilities.GetValue<string>(ipRow, ipFieldDictionary["MAPSHEET"]);
            // DistributionType falls back to an empty string, so a missing value still yields a
            // usable NSNumber.
            var distType = SummaryTableUtilities.GetValue<string>(
                ipRow,
                ipFieldDictionary["DistributionType"],
                string.Empty);
            // NSN is built before the ECN date because the ECN date takes the NSN as an argument.
            NSN = new FrontPanelUpdate.NSNumber(
                Product,
                SummaryTableUtilities.GetValue<string>(ipRow, ipFieldDictionary["NSN"]),
                distType);

            // The ECN date is the only date built with the NSN; this must stay after the NSN
            // assignment above.
            if (Utilities.GetValueIsNull(sECNEffective))
            {
                ECNDate = null;
            }
            else
            {
                ECNDate = new FrontPanelUpdate.EffectiveDate(Convert.ToDateTime(sECNEffective), NSN);
            }
        }

        /// <summary>
        /// Constructor.   This constructor creates a new record for a product that was not published in a previous version of a nautical
        /// chart series
        /// </summary>
        /// <param name="sClass"></param>
        /// <param name="sSeries"></param>
        /// <param name="sProduct"></param>
        public FrontPanelData(string sClass, string sSeries, string sProduct)
        {
            // A record made here is marked Added, so it can be told apart from records read from
            // the table.
            Updated = false;
            Added = true;
            ECNDate = null;
            EFfectiveFromDate = null;
            EFfectiveToDate = null;
            // The NSN starts with empty number and distribution type; only the product name is
            // known for a new record.
            NSN = new FrontPanelUpdate.NSNumber(sProduct, "", "");
            Class = sClass;
            Series = sSeries;
            Product = sProduct;
        }

        /// <summary>
        /// Method.   This method updates the front panel record data for a given product, and tags it as Updated
        /// </summary>
        /// <param name="oECNDate"></param>
        /// <param name="oFromDate"></param>
        /// <param name="oToDate"></param>
        /// <param name="oNSN"></param>
        public void Update(
            FrontPanelUpdate.EffectiveDate oECNDate,
            FrontPanelUpdate.EffectiveDate oFromDate,
            FrontPanelUpdate.EffectiveDate oToDate,
            FrontPanelUpdate.NSNumber oNSN)
        {
            // All four values are replaced together, including nulls, so a caller must pass the
            // current value for anything it does not mean to change.
            ECNDate = oECNDate;
            EFfectiveFromDate = oFromDate;
            EFfectiveToDate = oToDate;
            NSN = oNSN;
            // Added is left as it was, so a new record that is then edited carries both flags.
            Updated = true;
        }
    }
}
