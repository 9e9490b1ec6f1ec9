/*
 * Stores the label settings for one navaid component subtype and persists them through the
 * StorableObject stream. GetLabel combines these settings with a component's ident, frequency,
 * channel and voice code into multi-line tagged label text. Save and Load write and read the same
 * fields in the same order, after a version number.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System.Text;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// A settings entry found by SubTypeCode; the ancillary table builder creates one with defaults
    /// when no entry matches.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("607D8107-D090-4373-B8FF-E4620D202198")]
    public class AeroAncillaryNavaidComponentOrder : StorableObject, IAeroAncillaryNavaidComponentOrder
    {
        #region constructors

        /// <summary>
        /// Properties stay at their type defaults until set or loaded.
        /// </summary>
        public AeroAncillaryNavaidComponentOrder()
            : base()
        {
            m_guidCLSID = GetType().GUID;
        }

        /// <summary>
        /// Defaults to showing the channel, putting the name before the ident, and an Order of -1.
        /// The display name starts out equal to the subtype name.
        /// </summary>
        public AeroAncillaryNavaidComponentOrder(int iSubTypeCode, string sName)
            : base()
        {
            m_guidCLSID = GetType().GUID;
            SubTypeCode = iSubTypeCode;
            SubTypeName = sName;
            DisplayName = sName;
            ShowChannel = true;
            NamePrefix = true;
            Order = -1;
        }

        public AeroAncillaryNavaidComponentOrder(int iSubTypeCode, string sName, bool bShowChannel, bool bNamePrefix, int iOrder)
            : base()
        {
            m_guidCLSID = GetType().GUID;
            SubTypeCode = iSubTypeCode;
            SubTypeName = sName;
            DisplayName = sName;
            ShowChannel = bShowChannel;
            NamePrefix = bNamePrefix;
            Order = iOrder;
        }

        #endregion

        #region private members

        /// <summary>
        /// Written first by Save and checked first by Load.
        /// </summary>
        private int m_c_iVersion = 0;

        #endregion

        #region IStorableObject

        /// <summary>
        /// Fields follow the base class data in the order Load expects.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);

            try
            {
                m_oPersistStreamHelper.SaveInt32(pstm, m_c_iVersion);
                m_oPersistStreamHelper.SaveInt32(pstm, this.SubTypeCode);
                m_oPersistStreamHelper.SaveString(pstm, this.DisplayName);
                m_oPersistStreamHelper.SaveString(pstm, this.SubTypeName);
                m_oPersistStreamHelper.SaveBoolean(pstm, this.ShowChannel);
                m_oPersistStreamHelper.SaveBoolean(pstm, this.NamePrefix);
                m_oPersistStreamHelper.SaveInt32(pstm, this.Order);
            }
            catch (Exception ex) { ExceptionHandler.HandleException(GetType().Namespace, ex); }
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            try
            {
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);

                // Only version 0 is read. Any other version leaves every property as it was before
                // Load.
                if (iVersion == 0)
                {
                    this.SubTypeCode = m_oPersistStreamHelper.ReadInt32(pstm);
                    this.DisplayName = m_oPersistStreamHelper.ReadString(pstm);
                    this.SubTypeName = m_oPersistStreamHelper.ReadString(pstm);
                    this.ShowChannel = m_oPersistStreamHelper.ReadBoolean(pstm);
                    this.NamePrefix = m_oPersistStreamHelper.ReadBoolean(pstm);
                    this.Order = m_oPersistStreamHelper.ReadInt32(pstm);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #endregion

        #region IAeroAncillaryNavaidComponentOrder Members

        public int SubTypeCode
        {
            get;
            set;
        }

        public string SubTypeName
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public bool ShowChannel
        {
            get;
            set;
        }

        public bool NamePrefix
        {
            get;
            set;
        }

        public int Order
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the label text. An exception is reported and the text built so far is returned.
        /// </summary>
        public string GetLabel(string sIdent, double dFrequency, string sChannel, int iVoice_Code)
        {
            string sLabelText = "";

            try
            {
                // The frequency uses default double formatting, so 110.5 gives "110.5". It is
                // bold, and also underlined when the voice code is 0.
                string sFrequency = iVoice_Code == 0 ?
                    string.Format("<BOL><UND>{0}</UND></BOL>", dFrequency) :
                    string.Format("<BOL>{0}</BOL>", dFrequency);

                // With display name "X" and ident "ABC" this gives "X ABC" when NamePrefix is set,
                // otherwise "ABC X".
                string sNavaidCompont = NamePrefix ?
                    string.Format("{0} {1}", DisplayName, sIdent) :
                    string.Format("{0} {1}", sIdent, DisplayName);

                // Trim drops the stray space when the display name or ident is empty.
                sLabelText = string.Format("{0}{1}{2}", sNavaidCompont.Trim(), Environment.NewLine, sFrequency.Trim());

                if (ShowChannel)
                {
                    // Only digits are kept, so "18X" gives "18". A channel with no digits adds no
                    // line.
                    string sChannelNumber = GetNumbers(sChannel);

                    if (!string.IsNullOrEmpty(sChannelNumber))
                    {
                        sLabelText = string.Format("{0}{1}Chan <BOL>{2}</BOL>", sLabelText, Environment.NewLine,
                            sChannelNumber.Trim());
                    }
                }
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(GetType().Namespace, ex); }

            return sLabelText;
        }

        /// <summary>
        /// Shown as, for example, "Name(3)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1})", this.SubTypeName, this.SubTypeCode);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Returns the digits of the input in order, or an empty string for null or empty input.
        /// </summary>
        private string GetNumbers(string sChannel)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(sChannel))
                {
                    foreach (char c in sChannel.ToCharArray())
                    {
                        // Char.IsDigit also accepts decimal digits from other Unicode scripts.
                        if (Char.IsDigit(c))
                        {
                            sb.Append(c);
                        }
                    }
                }
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(GetType().Namespace, ex); }

            return sb.ToString();
        }
        #endregion
    }
}
