/*
 * Holds one communication-row service entry as a COM-visible object that can be written to and
 * read from an ESRI stream. The entry has a name, a value, display options and an order. Save and
 * Load share one fixed field sequence behind a version number. GetDisplayText combines the entry's
 * free text with a service name supplied by the caller, according to the UsesName and NamePrefix
 * flags.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>Aero communication row service domain</summary>
    [Guid("C17F7463-15CA-46F7-8739-DAEC958CB6EE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroCommRowServiceDomain : StorableObject, IAeroCommRowServiceDomain
    {
        #region Public Properties

        /// <see cref="IAeroCommRowServiceDomain.Name"/>
        public string Name { get; set; }

        /// <see cref="IAeroCommRowServiceDomain.Value"/>
        public string Value { get; set; }

        /// <see cref="IAeroCommRowServiceDomain.UsesName"/>
        public bool UsesName { get; set; }

        /// <see cref="IAeroCommRowServiceDomain.NamePrefix"/>
        public bool NamePrefix { get; set; }

        /// <see cref="IAeroCommRowServiceDomain.FreeText"/>
        public string FreeText { get; set; }

        /// <see cref="IAeroCommRowServiceDomain.Order"/>
        public int Order { get; set; }

        #endregion

        /// <summary>
        /// Stream format version written by Save; Load reads the fields only when it finds version
        /// 0, so changing the field sequence needs a new number here and a matching branch in Load.
        /// </summary>
        int m_c_iVersion = 0;

        /// <summary>
        ///     Constructor to create default object
        /// </summary>
        public AeroCommRowServiceDomain()
        {
            // Stores the class's Guid attribute value in the inherited m_guidCLSID; each of the
            // three constructors does this first.
            m_guidCLSID = GetType().GUID;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="sName">Name</param>
        /// <param name="sValue">Value</param>
        public AeroCommRowServiceDomain(string sName, string sValue)
        {
            m_guidCLSID = GetType().GUID;
            Name = sName;
            Value = sValue;
            // With UsesName false and FreeText copied from Value, GetDisplayText returns the value
            // alone, so Value "X" gives "X" whatever service name is passed; NamePrefix true only
            // matters once UsesName is switched on.
            UsesName = false;
            NamePrefix = true;
            FreeText = Value;
            Order = -1;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="sName">Name</param>
        /// <param name="sValue">Value</param>
        /// <param name="bUsesName">Use Name</param>
        /// <param name="bNamePrefix">Name Prefix</param>
        /// <param name="sFreeText">Free Text</param>
        /// <param name="iOrder">Order</param>
        public AeroCommRowServiceDomain(string sName, string sValue, bool bUsesName, bool bNamePrefix, 
            string sFreeText, int iOrder)
        {
            m_guidCLSID = GetType().GUID;
            Name = sName;
            Value = sValue;
            UsesName = bUsesName;
            NamePrefix = bNamePrefix;
            FreeText = sFreeText;
            Order = iOrder;
        }


        #region IPersist Implementation
        /// <see cref="ESRI.ArcGIS.esriSystem.IPersist.Save"/>
        public override void Save(IStream pstm, int fClearDirty)
        {
            // The base class state is written before this class's fields, and Load reads it back
            // in the same order.
            base.Save(pstm, fClearDirty);

            try
            {
                // Writes the version first, then the fields in the exact order Load reads them;
                // reordering either side misreads every stored entry.
                m_oPersistStreamHelper.SaveInt32(pstm, m_c_iVersion);
                m_oPersistStreamHelper.SaveString(pstm, Name);
                m_oPersistStreamHelper.SaveString(pstm, Value);
                m_oPersistStreamHelper.SaveString(pstm, FreeText);
                m_oPersistStreamHelper.SaveBoolean(pstm, UsesName);
                m_oPersistStreamHelper.SaveBoolean(pstm, NamePrefix);
                m_oPersistStreamHelper.SaveInt32(pstm, Order);
            }
            catch (Exception ex)
            {
                // A failure partway through leaves a partly written stream; the error is passed to
                // ExceptionHandler.HandleException with this namespace as its source.
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <see cref="ESRI.ArcGIS.esriSystem.IPersist.Load"/>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            try
            {
                int m_iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // Any other version number leaves all properties at the values the constructor
                // set.
                if (m_iVersion == 0) // No other version yet
                {
                    Name = m_oPersistStreamHelper.ReadString(pstm);
                    Value = m_oPersistStreamHelper.ReadString(pstm);
                    FreeText = m_oPersistStreamHelper.ReadString(pstm);
                    UsesName = m_oPersistStreamHelper.ReadBoolean(pstm);
                    NamePrefix = m_oPersistStreamHelper.ReadBoolean(pstm);
                    Order = m_oPersistStreamHelper.ReadInt32(pstm);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        #endregion

        /// <see cref="Object.ToString"/>
        public override string ToString()
        {
            // Gives "Name (Value)", for example "Tower (TWR)".
            return string.Format("{0} ({1})", Name, Value);
        }

        /// <see cref="IAeroCommRowServiceDomain.GetDisplayText"/>
        public string GetDisplayText(string sServiceName)
        {
            // With UsesName false this returns FreeText alone and ignores sServiceName; with
            // UsesName true and a null or empty FreeText it returns just the service name.
            if (UsesName)
            {
                if (string.IsNullOrEmpty(FreeText))
                {
                    return sServiceName;
                }
                else
                {
                    // With service name "GROUND" and FreeText "EAST", NamePrefix true gives
                    // "GROUND EAST" and false gives "EAST GROUND".
                    return NamePrefix == true ? string.Format("{0} {1}", sServiceName, FreeText) : 
                        string.Format("{0} {1}", FreeText, sServiceName);
                }
            }
            else
            {
                return FreeText;
            }
        }
    }
}
