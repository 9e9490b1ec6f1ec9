// Stand-in for the vendor's feature builder BaseFBFunction base class: a construction function with its name, display
// name, description, environment and the geometries it builds; it validates its parameters before it executes, and
// gives its helpers for parameter checks and for the properties of the geometries it builds.
using System;
using System.Text;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public abstract class BaseFBFunction : IFBFunction
    {
        protected IFBEnvironment m_ipFBEnvironment;
        protected IFBGeometryCollection m_ipFBGeometryCollection = new FBGeometryCollectionClass();
        protected string m_strDescription;
        protected string m_strName;
        protected string m_strDisplayName;
        protected string m_strCategory;
        protected int m_iHelpContextID;

        protected BaseFBFunction(string strName, string strDisplayName, string strCategory, int iHelpContextID)
        {
            m_strName = strName;
            m_strDisplayName = strDisplayName;
            m_strCategory = strCategory;
            m_iHelpContextID = iHelpContextID;
            m_strDescription = "";
        }

        public IFBEnvironment Environment
        {
            set { m_ipFBEnvironment = value; }
        }

        /// <summary>The parameters the function takes (a fresh list to fill in).</summary>
        public abstract IFBParameterList ParameterInfo { get; }

        /// <summary>The geometries the last Execute built.</summary>
        public IFBGeometryCollection Geometries
        {
            get { return m_ipFBGeometryCollection; }
        }

        /// <summary>Checks the parameters (the function's Validate); the derived function then builds its geometries.</summary>
        public virtual bool Execute(IFBFunctionSettings ipFBFunctionSettings, ref IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            if (ipParameterList == null)
            {
                ipMessages.AddError(6001, "Null Parameter List!");
                return false;
            }
            return Validate(ipParameterList, ref ipMessages);
        }

        /// <summary>Every parameter of the function is in the list.</summary>
        public virtual bool Validate(IFBParameterList ipParameterList, ref IGPMessages ipMessages)
        {
            if (ipParameterList == null)
            {
                ipMessages.AddError(6001, "Null Parameter List!");
                return false;
            }
            IFBParameterList ipInfo = ParameterInfo;
            for (int i = 0; ipInfo != null && i < ipInfo.Count; i++)
            {
                if (ipParameterList.GetParameterByName(ipInfo.GetParameter(i).Name) == null)
                {
                    ipMessages.AddError(6002, "Null Parameter! (" + ipInfo.GetParameter(i).DisplayName + ")");
                    return false;
                }
            }
            return true;
        }

        public virtual void Reset()
        {
        }

        public virtual bool IsSpatialLibrarySupported(IFBSpatialLibrary ipFBSpatialLibrary)
        {
            return ipFBSpatialLibrary != null;
        }

        public virtual bool IsGeometryLibrarySupported(IFBGeometryLibrary ipFBGeometryLibrary)
        {
            return true;
        }

        /// <summary>The function's properties on a geometry it built: its parameters (a copy), the function's display name,
        /// environment and, when the geometry has none, the function's description.</summary>
        public virtual void AddProperties(ref IFBGeometry ipFBGeometry, IFBParameterList ipParameterList)
        {
            ipFBGeometry.Environment = m_ipFBEnvironment;
            ipFBGeometry.FunctionName = m_strDisplayName;
            if (ipParameterList != null)
                ipFBGeometry.Parameters = ipParameterList.Clone();
            if (string.IsNullOrEmpty(ipFBGeometry.Description))
                ipFBGeometry.Description = m_strDescription;
        }

        /// <summary>The geometry's description made from the parameters: "display name: value" of each, in order.</summary>
        protected void SetDescriptionFromParamList(ref IFBGeometry ipFBGeometry, IFBParameterList ipParameterList)
        {
            StringBuilder oText = new StringBuilder();
            for (int i = 0; i < ipParameterList.Count; i++)
            {
                IFBParameter ipParameter = ipParameterList.GetParameter(i);
                object oValue = ipParameter.Value;
                IFBPointProperties ipPoint = oValue as IFBPointProperties;
                string sValue = ipPoint != null && ipPoint.Point != null
                    ? string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", ipPoint.Point.X, ipPoint.Point.Y)
                    : Convert.ToString(oValue, System.Globalization.CultureInfo.InvariantCulture);
                if (oText.Length > 0)
                    oText.Append("; ");
                oText.Append(ipParameter.DisplayName).Append(": ").Append(sValue);
            }
            ipFBGeometry.Description = oText.ToString();
        }

        /// <summary>False (with the error) when one of the named values is zero.</summary>
        protected bool ValidateParamsForZero(IFBParameterList ipParameterList, ref IGPMessages ipMessages, string strError, params string[] strNames)
        {
            foreach (string strName in strNames)
            {
                if (Convert.ToDouble(ipParameterList.GetParameterByName(strName).Value) == 0)
                {
                    ipMessages.AddError(5000, strError);
                    return false;
                }
            }
            return true;
        }

        /// <summary>False (with the error) when one of the named values is below zero.</summary>
        protected bool ValidateParamsLessThanZero(IFBParameterList ipParameterList, ref IGPMessages ipMessages, string strError, params string[] strNames)
        {
            foreach (string strName in strNames)
            {
                if (Convert.ToDouble(ipParameterList.GetParameterByName(strName).Value) < 0)
                {
                    ipMessages.AddError(5000, strError);
                    return false;
                }
            }
            return true;
        }

        /// <summary>False (with the error) when one of the named points is missing.</summary>
        protected bool ValidatePointsForNull(IFBParameterList ipParameterList, ref IGPMessages ipMessages, params string[] strNames)
        {
            foreach (string strName in strNames)
            {
                IFBParameter ipParameter = ipParameterList.GetParameterByName(strName);
                IFBPointProperties ipPoint = ipParameter == null ? null : ipParameter.Value as IFBPointProperties;
                if (ipPoint == null || ipPoint.Point == null || ipPoint.Point.IsEmpty)
                {
                    ipMessages.AddError(6000, "Point was null! (" + (ipParameter == null ? strName : ipParameter.DisplayName) + ")");
                    return false;
                }
            }
            return true;
        }
    }
}
