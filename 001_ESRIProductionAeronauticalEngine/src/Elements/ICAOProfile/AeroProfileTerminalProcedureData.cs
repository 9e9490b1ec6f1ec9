/*
 * Exposes one terminal procedure record, taken from a geodatabase row, as typed read-only
 * properties whose getters each look up a named field through the base class's ElementData. The
 * row constructor hands the row and field list to the base with the "TerminalProcedure" tag, and
 * both constructors record the runtime type's GUID. Persistence adds only a version integer after
 * the base class's data, so Save and Load must keep that exact order.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile 
{     
	/// <summary>
	/// Summary description for AeroProfileTerminalProcedureData.
	/// </summary>
	[Guid("BD6B1CFC-38B7-47EC-BA65-290A60716974")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
    public class AeroProfileTerminalProcedureData : AeroProfileData
    {
        #region private variables
        /// <summary>
        /// Version integer that Save writes right after the base class data.
        /// </summary>
        private int m_iVersion = 0;
        #endregion

        #region overriden accessors

        #region public accessors
        /// <summary>
        /// Gets the guid assigned to this element.
        /// </summary>
        public string GFID
        {
            // Getters look up the named field through ElementData on every call, passing a
            // fallback value along with the name; none of these properties has a setter.
            get { return ElementData.GetFieldValue<string>("GFID", ""); }

        }

        public string ClientKeyId
        {
            get { return ElementData.GetFieldValue<string>("CLIENTKEY_ID", ""); }
        }

        public string TransIdTxt
        {
            get { return ElementData.GetFieldValue<string>("TRANSID_TXT", ""); }
        }

        public string DescriptionTxt
        {
            get { return ElementData.GetFieldValue<string>("DESCRIPTION_TXT", ""); }
        }

        public string DesignatorTxt
        {
            get { return ElementData.GetFieldValue<string>("DESIGNATOR_TXT", ""); }
        }

        public string RemarksTxt
        {
            get { return ElementData.GetFieldValue<string>("REMARKS_TXT", ""); }
        }

        public string TransitionAltUom
        {
            get { return ElementData.GetFieldValue<string>("TRANSITIONALT_UOM", ""); }
        }

        public double TransitionAltVal
        {
            // The -999.0 fallback matches the "-999" text that AeroProfileTextElement.BuildElement
            // treats as empty.
            get { return ElementData.GetFieldValue<double>("TRANSITIONALT_VAL", -999.0); }
        }




        #endregion

        #endregion
        #region construct destruct dispose

        /// <summary>
        /// class AeroProfileTerminalProcedureData constructor.
        /// </summary>
        public AeroProfileTerminalProcedureData()
        {
            // GetType().GUID yields the Guid attribute of the runtime type, so a derived class
            // records its own class id rather than this one's.
            this.m_guidCLSID = this.GetType().GUID;
        }

        /// <summary>
        /// class AeroProfileTerminalProcedureData constructor.
        /// </summary>
        public AeroProfileTerminalProcedureData(IRow row, List<IAeroUIElementField> ipFieldList)
            : base(row, ipFieldList, "TerminalProcedure")
        {
            // Runs after the base constructor has consumed the row and field list, so the class id
            // set here is the one kept.
            this.m_guidCLSID = this.GetType().GUID;
        }



        #endregion

        #region save load
        public override void Save(IStream pstm, int fClearDirty)
        {
            // Base data must be written first because Load calls base.Load before reading the
            // version.
            base.Save(pstm, fClearDirty);
            //save the version
            m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);

        }//end function Save

        public override void Load(IStream pstm)
        {
            // Reading the version advances the stream past the integer Save wrote, keeping the
            // stream position in step with Save.
            base.Load(pstm);
            //get the version
            int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);

        }//end function Load

        #endregion

        #region class creation
     
        /// <summary>
        /// static creation method, generates object of type AeroProfileTerminalProcedureData
        /// </summary>
        /// <param name="row">ESRI.ArcGIS.Geodatabase.IRow</param>
        /// <param name="ipFieldList">Retrieved from the AeroFramework for the m_sAirportFeatures fields.</param>
        /// <returns>Object of type AeroProfileTerminalProcedureData</returns>
        public static AeroProfileTerminalProcedureData Create2(IRow row, List<IAeroUIElementField> ipFieldList)
        {
            // Same as calling the row constructor directly, offered as a static entry point that
            // returns the concrete type.
            return new AeroProfileTerminalProcedureData(row, ipFieldList);
        }


        #endregion

       

    }
}
