/*
 * Declares a COM factory contract that takes a geodatabase workspace and exposes the dictionary
 * manager it provisions.
 */
using System;
using System.Runtime;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;


namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    ///	Helper object that initializes and provisions a PLTSDictionaryManager object.
    /// </summary>
    [
        Guid("d7555a5b-86b9-4123-85ba-a45a4a776d7f"), 
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    public interface IPLTSDictionaryManagerFactory
    {
        [DispId(1)]
        IPLTSDictionaryManager PLTSDictionaryManager { get; }

        /// <summary>
        /// Receives the workspace that the dictionary manager is provisioned from.
        /// </summary>
        [DispId(2)]
        void Initialize(IWorkspace workspace);
    }
}
