// Stand-in for the vendor's feature builder parameter list coclass: the parameters of a construction function, found
// by name; a clone has its own parameters.
using System;
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class FBParameterListClass : IFBParameterList
    {
        private readonly List<IFBParameter> m_parameters = new List<IFBParameter>();

        public int Count { get { return m_parameters.Count; } }

        public string MVReferencePointParameterName { get; set; }

        public void Add(IFBParameter ipParameter)
        {
            m_parameters.Add(ipParameter);
        }

        public IFBParameter GetParameter(int iIndex)
        {
            return m_parameters[iIndex];
        }

        /// <summary>The parameter with the name (null if none).</summary>
        public IFBParameter GetParameterByName(string sName)
        {
            foreach (IFBParameter ipParameter in m_parameters)
                if (string.Equals(ipParameter.Name, sName, StringComparison.OrdinalIgnoreCase))
                    return ipParameter;
            return null;
        }

        public IFBParameterList Clone()
        {
            FBParameterListClass oClone = new FBParameterListClass();
            oClone.MVReferencePointParameterName = MVReferencePointParameterName;
            foreach (IFBParameter ipParameter in m_parameters)
            {
                FBParameterClass oParameter = ipParameter as FBParameterClass;
                oClone.Add(oParameter != null ? oParameter.Copy() : ipParameter);
            }
            return oClone;
        }

        /// <summary>Every parameter back to its default value.</summary>
        public void Reset()
        {
            foreach (IFBParameter ipParameter in m_parameters)
                ipParameter.Reset();
        }
    }
}
