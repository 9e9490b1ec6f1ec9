/*
 * Holds six yes/no flags as a COM-visible object and reports through isAllChecked whether all of
 * them are set.
 */
using System;
using System.Runtime.InteropServices;


namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Summary description for clsCheckList.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("11521009-A568-4A02-A109-C55460B1BD2A")]
    [ComVisible(true)]
    public class clsCheckList
    {
        public bool isBypassRenderer { get; set; }
        public bool isDefinitionQuery { get; set; }
        public bool isMaskingOn { get; set; }
        public bool isSUA { get; set; }
        public bool isOutputFeature { get; set; }
        public bool isUpdateAnnotationRun { get; set; }

        public bool isAllChecked
        {
            get
            {
                // True only when all six flags are true; Convert.ToBoolean on a bool returns it
                // unchanged.
                bool bFlag = Convert.ToBoolean(
                    isBypassRenderer && isDefinitionQuery && isMaskingOn && isSUA && isOutputFeature && isUpdateAnnotationRun
                    );
                return bFlag;
            }
        }
    }
}
