// Stand-in for the vendor framework's BaseMxToolbarDef base class: a map-view toolbar with a fixed caption,
// name and item count, registered in the MxCommandBars category for every derived toolbar.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.Production.Desktop
{
    public abstract class BaseMxToolbarDef : IToolBarDef
    {
        private readonly string m_sCaption;
        private readonly string m_sName;
        private readonly int m_iItemCount;

        protected BaseMxToolbarDef(string sCaption, string sName, int iItemCount)
        {
            m_sCaption = sCaption;
            m_sName = sName;
            m_iItemCount = iItemCount;
        }

        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            MxCommandBars.Register(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            MxCommandBars.Unregister(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        public string Caption { get { return m_sCaption; } }
        public string Name { get { return m_sName; } }
        public int ItemCount { get { return m_iItemCount; } }

        public abstract void GetItemInfo(int pos, IItemDef itemDef);
    }
}
