/*
 * Keeps the identity, display name, GFID and editable, visible and hidden flags for a profile
 * element on top of AeroBaseElement, and exposes them through IGeometryConstrainerElement. The
 * state lives in private fields. The IsVisible and Hidden setters call ElementChanged only when
 * the value really changes. Save writes a version number and then these fields after the base
 * class's data. Load reads them back in the same order and uses the version to decide whether the
 * hidden flag is present.
 */
using System;
using ESRI.ArcGIS.Carto; //IElement
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("7F62B0FE-BF66-4DA2-BF6E-B0DCCF150D43")]
    public class AeroProfileBaseElement : AeroBaseElement, IGeometryConstrainerElement
    {
        public AeroProfileBaseElement(string sGFID)
            : this()
        {
            // The call to the parameterless constructor runs first, so GFID is set only after the
            // field defaults are in place.
            this.GFID = sGFID;
        }

        public AeroProfileBaseElement()
        {
        }

        #region member variables
        /// <summary>
        /// This is the format version written by Save. Load reads m_bHidden only when the stored
        /// version is 1 or higher.
        /// </summary>
        private int m_iVersion = 1;
        private string m_sId = "";
        private string m_sDisplayName = "";
        private string m_sGFID = "";
        private bool m_bIsEditable = true;
        private bool m_bIsVisible = true;
        private bool m_bHidden = false;
        #endregion
 
        #region IGeometryConstrainerElement implementation
       public virtual string ID
        {
            get
            {
                // The id is created lazily on first read. Save reads ID through this property, so
                // an element that was never asked for its id gets one generated before it is
                // written.
                if (string.IsNullOrEmpty(m_sId))
                {
                    m_sId = SystemUtilities.System_CreateGUID(false);
                }
                return m_sId;
            }
        }

        public virtual string DisplayName
        {
            get
            {
                return m_sDisplayName;
            }
            set 
            {
                m_sDisplayName = value;
            }
        }

        public virtual ElementConstrainerEnvironment Constrainer
        {
            get
            {
                return null;
            }
        }

        public virtual IElement Element
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public virtual IGeometry ElementGeometry
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public virtual bool IsEditable
        {
            get
            {
                // A hidden element reports itself as not editable, whatever m_bIsEditable holds.
                // The setter stores the raw flag, so with IsEditable set to true and Hidden true
                // the getter returns false, and setting Hidden back to false makes it return true
                // again.
                return (m_bIsEditable && !m_bHidden);
            }
            set
            {
                m_bIsEditable = value;
            }
        }

        public virtual bool IsVisible
        {
            get
            {
                return m_bIsVisible;
            }
            set
            {
                // Assigning the value the property already holds raises no ElementChanged
                // notification.
                if (m_bIsVisible != value)
                {
                    m_bIsVisible = value;
                    ElementChanged();
                }
            }
        }

        public virtual void Constrain(IPropertySet2 ipParameters)
        {
            throw new NotImplementedException();
        }
#endregion

       public virtual string GFID
       {
           get
           {
               return m_sGFID;
           }
           set
           {
               m_sGFID = value;
           }
       }

       public virtual bool Hidden
       {
           get
           {
               return m_bHidden;
           }
           set
           {
               if (m_bHidden != value)
               {
                   m_bHidden = value;
                   ElementChanged();
               }
           }
       }

        public override void Save(IStream pstm, int fClearDirty)
        {
            // The base data is written first, and Load reads the base data first, so both sides
            // stay aligned on the stream.
            base.Save(pstm, fClearDirty);
            try
            {
                // The write order here must match the read order in Load field for field. Adding a
                // field means appending it and raising m_iVersion.
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveString(pstm, this.ID);
                m_oPersistStreamHelper.SaveString(pstm, m_sGFID);
                m_oPersistStreamHelper.SaveString(pstm, m_sDisplayName);
                m_oPersistStreamHelper.SaveBoolean(pstm, m_bIsEditable);
                m_oPersistStreamHelper.SaveBoolean(pstm, m_bIsVisible);
                m_oPersistStreamHelper.SaveBoolean(pstm, m_bHidden);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            try
            {
                int iVersion = m_oPersistStreamHelper.ReadInt32(pstm);
                // These five fields are read for every non-negative version. A negative version
                // skips them and leaves the fields unchanged.
                if (iVersion >= 0)
                {
                    m_sId = m_oPersistStreamHelper.ReadString(pstm);
                    m_sGFID = m_oPersistStreamHelper.ReadString(pstm);
                    m_sDisplayName = m_oPersistStreamHelper.ReadString(pstm);
                    m_bIsEditable = m_oPersistStreamHelper.ReadBoolean(pstm);
                    m_bIsVisible = m_oPersistStreamHelper.ReadBoolean(pstm);
                }
                // Streams saved with version 0 have no hidden flag, so m_bHidden keeps its current
                // value.
                if (iVersion >= 1)
                {
                    m_bHidden = m_oPersistStreamHelper.ReadBoolean(pstm);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }        
    }
}
