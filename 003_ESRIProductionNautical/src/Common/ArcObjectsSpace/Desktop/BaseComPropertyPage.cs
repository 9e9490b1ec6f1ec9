/*
 * Provides a base Windows Forms control that implements the ArcGIS IComPropertyPage contract by
 * passing each interface call to protected virtual hooks that subclasses override. COM
 * registration adds the class's CLSID key to the element and general property page component
 * categories. The host site drives the page: Applies and SetObjects choose and load it, Activate
 * returns its window handle, Apply or Cancel act only while the page is dirty, and Deactivate
 * disposes it. The dirty flag is state shared by these calls, changed through SetPageDirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop
{
    [Guid("C18F879D-4950-4B59-8E2D-B72C5E705A72")]
    public class BaseComPropertyPage : UserControl, IComPropertyPage
    {
        [ComRegisterFunction, ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction, ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }

        static void ArcGISCategoryRegistration(Type registerType)
        {
            // The doubled braces in the format string produce literal braces around the GUID,
            // giving the CLSID registry key path that both category registrations use.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            ElementPropertyPages.Register(regKey);
            ESRI.ArcGIS.ADF.CATIDs.PropertyPages.Register(regKey);
        }

        static void ArcGISCategoryUnregistration(Type registerType)
        {
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            ElementPropertyPages.Unregister(regKey);
            ESRI.ArcGIS.ADF.CATIDs.PropertyPages.Unregister(regKey);
        }

        /// <summary>
        /// Stays null until the host assigns PageSite, so every use must allow for no site.
        /// </summary>
        protected IComPropertyPageSite m_ipPageSite;
        protected string m_strTitle;
        protected int m_intPriority;
        protected bool m_blnDirtyFlag;

        private System.ComponentModel.IContainer components;

        #region Help function
        // These members will define where this classes help strings are located.
        // Inheriting classes should/must set these properties 
        // appropriately (i.e. in the class constructor) to ensure that help is configured
        // and initialized correctly.
        protected string HelpFile { get; set; }
        protected int HelpContextID { get; set; }
        #endregion

        #region ActionListCallBacks
        // Inheriting classes should override these methods to perform appropriate
        // action (validation if enabled, IsPageDirty flag maintenance, etc.).
        protected virtual bool ContainsObject(ISet ipObjects)
        { return false; }
        protected virtual void SetObjects(ISet ipObjects)
        { }
        protected virtual void ApplyChanges()
        { }
        protected virtual void OnDeactivating()
        { }
        protected virtual void OnActivating()
        { }
        protected virtual void OnCanceled()
        { }
        protected virtual void OnShown()
        { }
        protected virtual void OnHidden()
        { }
        #endregion

        public BaseComPropertyPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The site is told through PageChanged only when the flag actually changes, so calling
        /// this repeatedly with the same value triggers no extra notifications. With no site
        /// assigned, only the field is updated.
        /// </summary>
        protected void SetPageDirty(bool blnDirty)
        {
            if (m_blnDirtyFlag != blnDirty)
            {
                m_blnDirtyFlag = blnDirty;
                if (!object.Equals(m_ipPageSite, null))
                    m_ipPageSite.PageChanged();
            }
        }

        #region IComPropertyPage
        string IComPropertyPage.Title
        {
            get { return m_strTitle; }
            set { m_strTitle = value; }
        }

        int IComPropertyPage.Width
        {
            get { return Width; }
        }

        int IComPropertyPage.Height
        {
            get { return Height; }
        }

        string IComPropertyPage.HelpFile
        {
            get { return HelpFile; }
        }

        /// <summary>
        /// The control ID is ignored, so every control on the page returns the same help context.
        /// </summary>
        int IComPropertyPage.get_HelpContextID(int intControlID)
        {
            return HelpContextID;
        }

        int IComPropertyPage.Priority
        {
            get { return m_intPriority; }
            set { m_intPriority = value; }
        }

        bool IComPropertyPage.IsPageDirty
        {
            get { return m_blnDirtyFlag; }
        }

        IComPropertyPageSite IComPropertyPage.PageSite
        {
            set { m_ipPageSite = value; }
        }

        bool IComPropertyPage.Applies(ISet ipObjects)
        {
            return ContainsObject(ipObjects);
        }

        void IComPropertyPage.SetObjects(ISet ipObjects)
        {
            SetObjects(ipObjects);
        }

        /// <summary>
        /// Clearing the dirty flag here means each activation starts clean. Reading Handle creates
        /// the window if it does not exist yet, and the handle is returned as a 32-bit integer.
        /// </summary>
        int IComPropertyPage.Activate()
        {
            OnActivating();
            SetPageDirty(false);
            return Handle.ToInt32();
        }

        /// <summary>
        /// The control is disposed after the hook runs, so the instance cannot be shown again after
        /// deactivation.
        /// </summary>
        void IComPropertyPage.Deactivate()
        {
            OnDeactivating();
            Dispose(true);
        }

        /// <summary>
        /// A clean page does nothing here. After ApplyChanges, clearing the flag also notifies the
        /// site.
        /// </summary>
        void IComPropertyPage.Apply()
        {
            if (m_blnDirtyFlag)
            {
                ApplyChanges();
                SetPageDirty(false);
            }
        }

        /// <summary>
        /// OnCanceled runs only when there are unapplied edits, and the flag is then reset the same
        /// way as in Apply.
        /// </summary>
        void IComPropertyPage.Cancel()
        {
            if (m_blnDirtyFlag)
            {
                OnCanceled();
                SetPageDirty(false);
            }
        }

        void IComPropertyPage.Show()
        {
            OnShown();
        }

        void IComPropertyPage.Hide()
        {
            OnHidden();
        }

        #endregion

        /// <summary>
        /// Releases the designer's component container before the base control frees its window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseComPropertyPage";
            this.ResumeLayout(false);
        }
    }
}
