/*
 * Wraps a procedure leg point row. It exposes the row's identifiers and its role and position
 * codes from ElementData, and it works out which reference table the point refers to. Initialize
 * maps REFERENCEPOINTCLASS_CODE to a table name and to the field holding that table's identifier.
 * It runs after construction from a row and again after Load, because Save does not write either
 * value. Save adds only a version integer after the base data.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    [Guid("FA3CAE2A-3D6A-49BA-A7FC-7D743BCF982D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroProfileProcedureLegPointData : AeroProfileData
    {
        public string TerminalProcedureID
        {
            get
            {
                return ElementData.GetFieldValue<string>("TERMINALPROCEDURE_ID", "");
            }
        }
        public string ProcedureLegGFID
        {
            get
            {
                return ElementData.GetFieldValue<string>("PROCEDURELEG_ID", "");
            }
        }
        public string GFID
        {
            get
            {
                return ElementData.GetFieldValue<string>("GFID", "");
            }
        }
        public string ReferenceID
        {
            get
            {
                return ElementData.GetFieldValue<string>("REFERENCEPOINT_ID", "");
            }
        }
        /// <summary>
        /// Name of the table the reference point belongs to; only Initialize sets it.
        /// </summary>
        public string ReferenceClass
        { 
            get; 
            private set;
        }
        public string RoleFixCode 
        {
            get
            {
                return ElementData.GetFieldValue<string>("ROLEFIX_CODE", "");
            }
        }
        public string ANGLEINDICATION_ID
        {
            get
            {
                return ElementData.GetFieldValue<string>("ANGLEINDICATION_ID", "");
            }
        }
        public string DISTANCEINDICATION_ID 
        {
            get
            {
                return ElementData.GetFieldValue<string>("DISTANCEINDICATION_ID", "");
            }
        }
        public string Position_Code
        {
            get
            {
                return ElementData.GetFieldValue<string>("POSITION_CODE", "");
            }
        }
        /// <summary>
        /// Field that holds the identifier in the ReferenceClass table; only Initialize sets it.
        /// </summary>
        public string IdentFieldName 
        {
            get;
            private set;
        }

        /// <summary>
        /// Create ProcedureLegPoint
        /// </summary>
        /// <param name="row"></param>
        /// <param name="ipFieldList"></param>
        /// <returns></returns>
        public static AeroProfileProcedureLegPointData Create(IRow row, List<IAeroUIElementField> ipFieldList)
        {
            return new AeroProfileProcedureLegPointData(row, ipFieldList);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AeroProfileProcedureLegPointData()
        {
            this.m_guidCLSID = this.GetType().GUID;
        }

        public AeroProfileProcedureLegPointData(IRow row, List<IAeroUIElementField> ipFieldList)
            : base(row, ipFieldList, "ProcedureLegPoint")
        {
            this.m_guidCLSID = this.GetType().GUID;

            Initialize();
        }

        void Initialize()
        {
            // A missing code reads as 0, which falls through to the default case.
            short iReferenceClassCode = ElementData.GetFieldValue<short>("REFERENCEPOINTCLASS_CODE", (short)0);

            // Default identifier field; only the threshold case replaces it.
            IdentFieldName = "IDENT_TXT";

            switch (iReferenceClassCode)
            {
                // Code 1 selects the threshold table, identified by DESIGNATOR_TXT. Codes 2 to 4
                // keep IDENT_TXT. Any other code, 0 included, gives ADHP with IDENT_TXT.
                case 1:
                    ReferenceClass = "ADHPThreshold"; 
                    IdentFieldName = "DESIGNATOR_TXT";
                    break;
                case 2:
                    ReferenceClass = "DesignatedPoint";
                    break;
                case 3:
                    ReferenceClass = "NavaidComponent";
                    break;

                case 4:
                    ReferenceClass = "NavaidSystem";
                    break;

                default:
                    ReferenceClass = "ADHP";
                    break;
            }
        }

        private int m_iVersion = 0;

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
            // Rebuilds ReferenceClass and IdentFieldName from the loaded field data, since the
            // stream does not hold them.
            Initialize();
        }

        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            // The version is the only data this class adds after the base.
            m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
        }
    }
}
