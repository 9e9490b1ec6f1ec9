/*
 * Names the production database tables that are looked up through the MasterList mapping.
 */
namespace ESRI.Production.Aeronautical.Engine.DataAccess
{
    /// <summary>
    /// The tables of the aeronautical production database that are found through the MasterList (ML) mapping.
    /// </summary>
    public enum AeroPDTableNames
    {
        /// <summary>
        /// The underlying values follow declaration order from 0, so inserting or reordering
        /// members shifts the values of the members after them.
        /// </summary>
        ChartNotes,
        /// <summary>
        /// ChartNotes and NAVAIDS carry no t prefix, unlike every other member.
        /// </summary>
        NAVAIDS,
        tAERODROMELIGHTINGPOINTP,
        tAERODROMEMARKINGINGROUNDA,
        tAERODROMEMARKINGINGROUNDP,
        tAERODROMESURVEYPOINTS,
        tAERODROMESURVEYTIEPOINTS,
        tAPRONAREAA,
        tAPRONL,
        tAPRONLIGHTINGP,
        tAPRONMARKINGINGROUNDA,
        tAPRONMARKINGINGROUNDP,
        tBUILDINGA,
        tBUILDINGP,
        tCENTERLINEL,
        tGATEA,
        tGATEP,
        tHOLDINGPOSITIONINGLINEL,
        tLANDINGDECISIONPOINTP,
        tLANDINGTHRESHOLDP,
        tNOPARKINGAREAA,
        tOBSTACLEA,
        tOBSTACLEL,
        tOBSTACLEP,
        tRUNWAYINTERSECTIONL,
        tRUNWAYINTERSECTIONP,
        /// <summary>
        /// TAXIWAYHOLDINGPOSITIONP and TAXIWAYHOLDPOSITIONP are two separate members, each with its
        /// own value.
        /// </summary>
        tTAXIWAYHOLDINGPOSITIONP,
        tTAXIWAYHOLDPOSITIONP,
        tTAXIWAYHOLDSHORTLINEL,
        tTAXIWAYINTERSECTIONP
    }
}
