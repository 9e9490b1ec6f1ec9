/*
 * Holds one procedure leg read from a geodatabase row, with the values a profile view needs:
 * reference class, leg type, course, distance, transition, fix role, sequence number and the ident
 * of its related point. The row constructor derives these from the inherited field data, and
 * AddRelatedData refreshes the ident as related records are attached. Load and Save persist the
 * derived values after the base class data under a version number, so the field order in the two
 * methods must match. RunRules applies validation rules and keeps only the results that need
 * attention.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// The fixed Guid is what GetType().GUID returns, and the constructors store it in m_guidCLSID.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("26749E5A-0C73-4534-9CED-24E0A9204BCF")]
    public class AeroProfileProcedureLegData : AeroElementData, IAeroElementDataValidation
    {
        AeroElementData m_oElememntData;

        /// <summary>
        /// These values are filled from row fields, or from a stream by Load; -999 marks a missing
        /// number.
        /// </summary>
        public bool IsMissedApproach { get; private set; }
        public bool IsRunway { get; private set; }
        public double CourseVal { get; private set; }
        public double DistanceVal { get; private set; }
        public string RelatedIdent { get; private set; }
        public string ReferenceClass { get; private set; }
        public string LegType { get; private set; }
        public string TransitionIdent { get; private set; }
        public string RoleFix { get; private set; }
        public int SequenceNumber { get; private set; }

        /// <summary>
        /// Reads the base data first, then a version. For version 0, the values are read in the
        /// same order Save writes them. For any other version, nothing more is read and the
        /// properties keep their defaults.
        /// </summary>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            int iVerion = m_oPersistStreamHelper.ReadInt32(pstm);

            if (iVerion == 0)
            {
                this.IsMissedApproach = m_oPersistStreamHelper.ReadBoolean(pstm);
                this.IsRunway = m_oPersistStreamHelper.ReadBoolean(pstm);
                this.CourseVal = m_oPersistStreamHelper.ReadDouble(pstm);
                this.DistanceVal = m_oPersistStreamHelper.ReadDouble(pstm);
                this.RelatedIdent = m_oPersistStreamHelper.ReadString(pstm);
                this.ReferenceClass = m_oPersistStreamHelper.ReadString(pstm);
                this.LegType = m_oPersistStreamHelper.ReadString(pstm);
                this.TransitionIdent = m_oPersistStreamHelper.ReadString(pstm);
                this.RoleFix = m_oPersistStreamHelper.ReadString(pstm);
                this.SequenceNumber = m_oPersistStreamHelper.ReadInt32(pstm);
            
            }
        }

        /// <summary>
        /// Writes the base data, then m_cVersion, then each value in the order Load expects. Adding
        /// a value requires changing both methods.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);
            m_oPersistStreamHelper.SaveInt32(pstm, this.m_cVersion);
            m_oPersistStreamHelper.SaveBoolean(pstm, this.IsMissedApproach);
            m_oPersistStreamHelper.SaveBoolean(pstm, this.IsRunway);
            m_oPersistStreamHelper.SaveDouble(pstm, this.CourseVal);
            m_oPersistStreamHelper.SaveDouble(pstm, this.DistanceVal);
            m_oPersistStreamHelper.SaveString(pstm, this.RelatedIdent);
            m_oPersistStreamHelper.SaveString(pstm, this.ReferenceClass);
            m_oPersistStreamHelper.SaveString(pstm, this.LegType);
            m_oPersistStreamHelper.SaveString(pstm, this.TransitionIdent);
            m_oPersistStreamHelper.SaveString(pstm, this.RoleFix);
            m_oPersistStreamHelper.SaveInt32(pstm, this.SequenceNumber);
        }

        #region Contructor
        /// <summary>
        /// The version written by Save; Load only understands 0.
        /// </summary>
        int m_cVersion = 0; 
        /// <summary>
        /// Parameterless constructor used before Load; properties stay at their defaults until a
        /// stream is read.
        /// </summary>
        public AeroProfileProcedureLegData()
        {
            this.m_guidCLSID = this.GetType().GUID;
        }

        public AeroProfileProcedureLegData(IRow ipRow, string sFeatureClassName, List<IAeroUIElementField> ipFieldList)
            :base(ipRow,sFeatureClassName,ipFieldList)
        {
            this.m_guidCLSID = this.GetType().GUID;
            // A field whose Error is set is treated as empty. The fields below follow the same
            // rule.
            this.ReferenceClass = string.IsNullOrEmpty(this.GetFieldData("REFERENCEPOINTCLASS_CODE").Error) ? this.GetFieldData("REFERENCEPOINTCLASS_CODE").GetCodeValue() : "";
            // Compared without regard to case, unlike the exact switch in GetIdent.
            this.IsRunway = this.ReferenceClass.ToLower() ==  "ADHPThreshold".ToLower();
            this.LegType = string.IsNullOrEmpty(this.GetFieldData("SourceLegType").Error) ? this.GetFieldData("SourceLegType").GetCodeValue() : "";
            this.IsMissedApproach = LegType.ToLower() == "missedapproachleg";
            string sCourseVal = string.IsNullOrEmpty(this.GetFieldData("COURSE_VAL").Error) ? this.GetFieldData("COURSE_VAL").GetCodeValue() : "";
            this.CourseVal = string.IsNullOrEmpty(sCourseVal) ? -999 : Convert.ToDouble(sCourseVal);
            string sDistanceVal = string.IsNullOrEmpty(this.GetFieldData("DIST_VAL").Error) ? this.GetFieldData("DIST_VAL").GetCodeValue() : "";
            this.DistanceVal = string.IsNullOrEmpty(sDistanceVal) ? -999 : Convert.ToDouble(sDistanceVal);
            this.TransitionIdent = string.IsNullOrEmpty(this.GetFieldData("TRANSITIONIDENT_TXT").Error) ? this.GetFieldData("TRANSITIONIDENT_TXT").GetCodeValue() : "";
            this.RoleFix = string.IsNullOrEmpty(this.GetFieldData("ROLEFIX_CODE").Error) ? this.GetFieldData("ROLEFIX_CODE").GetCodeValue() : "";
            string sSequenceNumber = string.IsNullOrEmpty(this.GetFieldData("ARINCSEQUENCE_VAL").Error) ? this.GetFieldData("ARINCSEQUENCE_VAL").GetCodeValue() : "";
            string sNUMSEQ_VAL = string.IsNullOrEmpty(this.GetFieldData("NUMSEQ_VAL").Error) ? this.GetFieldData("NUMSEQ_VAL").GetCodeValue() : "";
            // ARINCSEQUENCE_VAL is used first, then NUMSEQ_VAL, then -999. For example, an empty
            // ARINC value with NUMSEQ_VAL "20" gives 20.
            this.SequenceNumber = string.IsNullOrEmpty(sSequenceNumber) ? (string.IsNullOrEmpty(sNUMSEQ_VAL) ? -999 : Convert.ToInt32(sNUMSEQ_VAL)) : Convert.ToInt32(sSequenceNumber);
            this.RelatedIdent = this.GetIdent();
        }

        /// <summary>
        /// Reads the ident from the first related record only: DESIGNATOR_TXT for ADHPThreshold,
        /// IDENT_TXT for DesignatedPoint or NavaidSystem. Any other class, or no related data,
        /// gives an empty string.
        /// </summary>
        private string GetIdent()
        {
            switch (this.ReferenceClass)
            {
                case "ADHPThreshold":
                    return RelatedData.Count > 0 ? this.RelatedData[0].GetFieldData("DESIGNATOR_TXT").GetCodeValue() : "";
                case "DesignatedPoint":
                case "NavaidSystem":
                    return RelatedData.Count > 0? this.RelatedData[0].GetFieldData("IDENT_TXT").GetCodeValue() : "";
            }
            return "";
        }

        /// <summary>
        /// Related records may arrive after construction, so the ident is recomputed each time one
        /// is added.
        /// </summary>
        public override void AddRelatedData(AeroElementData oData)
        {
            base.AddRelatedData(oData);
            this.RelatedIdent = this.GetIdent(); 
        }

        #endregion

        #region Rule Validation
        /// <summary>
        /// Runs every rule against this leg. An empty rule set gives an empty result.
        /// </summary>
        public IEnumerable<AeroElementDataValidationResult> RunRules(IEnumerable<IAeroElementDataValidationRule> rules)
        {
            List<AeroElementDataValidationResult> oResult = new List<AeroElementDataValidationResult>();

            foreach (var rule in rules)
            {
                var result = rule.IsValid(this);
                // Results that passed cleanly are dropped; failures and passes with warnings are
                // kept.
                if (!result.Passed || result.WithWarnings)
                {
                    oResult.Add(result);
                }
            }
            return oResult;
        }

        #endregion
    }
}
