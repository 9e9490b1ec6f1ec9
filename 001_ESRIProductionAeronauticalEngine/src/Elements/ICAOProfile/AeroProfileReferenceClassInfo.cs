/*
 * Holds a referenced record from a table named at creation, together with the name of the field
 * that holds its identifier. Ident reads that field through ElementData, so IdentFieldName has to
 * name a field of the row. Both names are persisted: Save writes a version integer and the two
 * strings after the base data, and Load reads them back in that order.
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
    [Guid("560F0046-7B2C-44D1-9ED9-73BE349825C7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroProfileReferenceClassInfo : AeroProfileData
    {
        public static AeroProfileReferenceClassInfo Create(IRow row, List<IAeroUIElementField> ipFieldList, string sTableName, string sIdentFieldName)
        {
            return new AeroProfileReferenceClassInfo(row, ipFieldList, sTableName, sIdentFieldName);
        }

        public string GFID
        {
            get
            {
                return this.ElementData.GetFieldValue<string>("GFID", "");
            }
        }

        public string Ident 
        {
            get
            {
                // Uses the field name given at creation or read from the stream, with "" as the
                // default value.
                return ElementData.GetFieldValue<string>(this.IdentFieldName, "");
            }
        }

        public int SubTypeCode
        {
            get 
            {
                // Defaults to -1 when SUBTYPE_CODE yields no value.
                return ElementData.GetFieldValue<int>("SUBTYPE_CODE", -1);
            }
        }

        public string IdentFieldName 
        {
            get; 
            private set;
        }

        public string ReferenceClass
        { 
            get; 
            private set;
        }

        private int m_iVersion = 0;
        public AeroProfileReferenceClassInfo() 
        {
            this.m_guidCLSID = this.GetType().GUID;
        }

        public AeroProfileReferenceClassInfo(IRow row, List<IAeroUIElementField> ipFieldList, string sTableName, string sIdentFieldName)
            : base(row, ipFieldList, sTableName)
        {
            this.m_guidCLSID = this.GetType().GUID;

            // The table name given to the base also becomes ReferenceClass.
            ReferenceClass = sTableName;
            IdentFieldName = sIdentFieldName;
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
            // A negative version skips the two strings, leaving ReferenceClass and IdentFieldName
            // as they were.
            if (iVersion < 0)
                return;
            else
            {
                ReferenceClass = m_oPersistStreamHelper.ReadString(pstm);
                IdentFieldName = m_oPersistStreamHelper.ReadString(pstm);
            }
        }

        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
            // Written after the version, in the order Load reads them back.
            m_oPersistStreamHelper.SaveString(pstm, ReferenceClass);
            m_oPersistStreamHelper.SaveString(pstm, IdentFieldName);
        }
    }
}
