/*
 * Holds the display settings of a minima table: the row order, the visible category letters, the
 * secondary-minimum text and a copter override. It converts these to and from an IPropertySet
 * under four fixed keys. GetPropertySet and the IPropertySet constructor mirror each other, so a
 * set written by one reads back through the other. The element creator stores that set as the
 * custom property of the table's group element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    public class MinimaTableProperties
    {
        #region Constructors
        public MinimaTableProperties(string[] oOrder, char[] oCategories, string sSecondaryMin, bool bCopterOverride)
        {
            this.Order = oOrder;
            this.Categories = oCategories;
            this.SecondaryMinimum = sSecondaryMin;
            this.CopterOverride = bCopterOverride;
        }

        /// <summary>
        /// Every value is read and cast before any property is assigned. If a read or cast throws,
        /// the handler gets the exception and all four properties keep their defaults: null arrays,
        /// a null string and false.
        /// </summary>
        public MinimaTableProperties(IPropertySet ipProperties)
        {
            try
            {
                IStringArray ipOrder = (IStringArray)ipProperties.GetProperty(m_c_sOrderKey);
                string sCategories = (string)ipProperties.GetProperty(m_c_sCatKey);
                string sSecondaries = (string)ipProperties.GetProperty(m_c_sSecondariesKey);
                bool bCopterOverride = (bool)ipProperties.GetProperty(m_c_sCopterOverrideKey);

                List<string> oOrder = new List<string>();
                for (int i = 0; i < ipOrder.Count; i++)
                {
                    oOrder.Add(ipOrder.get_Element(i));
                }

                this.Order = oOrder.ToArray();
                // The categories come back from a single string, one char per category; for
                // example "ABC" becomes {'A','B','C'}.
                this.Categories = sCategories.ToCharArray();
                this.SecondaryMinimum = sSecondaries;
                this.CopterOverride = bCopterOverride;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }
        #endregion

        #region Public Methods
        public IPropertySet GetPropertySet()
        {
            try
            {
                IStringArray ipOrder = new StrArrayClass();
                foreach (string s in this.Order)
                {
                    ipOrder.Add(s);
                }

                // Categories are stored as one concatenated string, which the reading constructor
                // splits back with ToCharArray; {'A','C','D'} becomes "ACD".
                string sCategories = "";
                foreach (char c in this.Categories)
                {
                    sCategories += c.ToString();
                }

                IPropertySet ipProperties = new PropertySetClass();
                ipProperties.SetProperty(m_c_sOrderKey, ipOrder);
                ipProperties.SetProperty(m_c_sCatKey, sCategories);
                ipProperties.SetProperty(m_c_sSecondariesKey, this.SecondaryMinimum);
                ipProperties.SetProperty(m_c_sCopterOverrideKey, this.CopterOverride);
                return ipProperties;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
            // Reached only when building the set threw, for example when Order or Categories is
            // null and its foreach fails.
            return null;
        }
        #endregion

        #region Properties
        public string[] Order { get; set; }
        public char[] Categories { get; set; }
        public string SecondaryMinimum { get; set; }
        public bool CopterOverride { get; set; }
        #endregion

        #region Constants
        private const string m_c_sOrderKey = "order";
        private const string m_c_sCatKey = "categories";
        private const string m_c_sSecondariesKey = "secondary_min";
        private const string m_c_sCopterOverrideKey = "copter_override";
        #endregion
    }
}
