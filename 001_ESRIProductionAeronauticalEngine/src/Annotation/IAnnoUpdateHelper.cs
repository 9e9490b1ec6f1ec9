/*
 * Declares a COM-visible contract that updates the annotation in a selection set at a map scale,
 * with a cancel tracker, and returns a selection set.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Updates annotation.
    /// </summary>
    [ComVisible(true)]
    [Guid("E16DA7A4-9EAF-4A67-83F1-ACE3B809408F")]
    public interface IAnnoUpdateHelper
    {
        /// <summary>
        /// The map scale is a double here, unlike the int of IAnnoMapScaleHelper.
        /// </summary>
        ISelectionSet UpdateAnnotation(ISelectionSet ipSelectionSet, ITrackCancel ipTrackCancel, IDisplay ipDisplay, IPCatInstance ipPCatInstance, double dMapScale);
    }
}

