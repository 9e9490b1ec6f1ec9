/*
 * Declares a COM-visible, list-like collection of annotation features with indexed access,
 * insertion, removal, copying and enumeration.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// A collection of annotation features.
    /// </summary>
    [ComVisible(true)]
    [Guid("CD54F8B4-F9E9-4C11-943C-975B14E6B06B")]
    public interface IAnnotationFeatureCollection
    {
        /// <summary>
        /// SetItem takes the value before the index, the reverse of the order Insert uses.
        /// </summary>
        void SetItem(IAnnotationFeature2 ipValue, int iIndex);
        IAnnotationFeature2 GetItem(int iIndex);
        int Add(IAnnotationFeature2 ipValue);
        void Insert(int iIndex, IAnnotationFeature2 ipValue);
        int Count { get; }
        void RemoveAt(int iIndex);
        void CopyTo(IAnnotationFeature2[] ipArray, int iIndex);
        System.Collections.Generic.IEnumerator<IAnnotationFeature2> GetEnumerator();
    }
}

