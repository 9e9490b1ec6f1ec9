/*
 * Abstract base for ArcGIS geometric effects that implements the COM interfaces the symbology
 * system calls. Each interface member is implemented explicitly and forwards to a protected
 * virtual method or protected property, so a subclass overrides only what it needs. Without
 * overrides the defaults return null, -1, an empty string, false or esriGeometryNull, and loading
 * and saving do nothing. IGraphicAttributes and IGraphicAttributes2 forward to the same members,
 * so both interfaces report identical attributes. COM registration and unregistration of every
 * derived type go through ComRegistrator.
 */
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using System.Collections.Generic;

namespace ESRI.Production.Nautical.GeometricEffects.Common
{
    public abstract class BaseGeometricEffect : IGeometricEffect, IGraphicAttributes, IGraphicAttributes2, IEditInteraction, IPersist, IPersistVariant
    {
        #region Comm Registration

        /// <summary>
        /// COM registration calls this with the type being registered, and the registry key is
        /// built from that type's GUID.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
        public static void ComRegisterFunction(Type type)
        {
            ComRegistrator.RegisterGeometricEffect(type);
        }

        [System.Runtime.InteropServices.ComUnregisterFunctionAttribute()]
        public static void ComUnregisterFunction(Type type)
        {
            ComRegistrator.UnregisterGeometricEffect(type);
        }

        #endregion

        #region Parameters

        /// <summary>
        /// InputGeometry, CurrentGeometryIndex and Parameters are never read or written here; they
        /// hold state for subclasses.
        /// </summary>
        protected IGeometry InputGeometry { get; set; }
        protected int CurrentGeometryIndex { get; set; }
        protected Dictionary<string, object> Parameters { get; set; }

        #endregion

        #region IGeometricEffect Members

        /// <summary>
        /// Returning null ends the sequence of output geometries, so an effect that does not
        /// override this yields nothing.
        /// </summary>
        protected virtual IGeometry NextGeometry()
        {
            return null;
        }

        /// <summary>
        /// The caller passes the input geometry here before it asks for geometries through
        /// NextGeometry. The base version ignores it, so a subclass must store whatever
        /// NextGeometry needs.
        /// </summary>
        protected virtual void Reset(IGeometry Geometry)
        {

        }

        /// <summary>
        /// Without an override, every input type maps to esriGeometryNull.
        /// </summary>
        protected virtual esriGeometryType get_OutputType(esriGeometryType inputType)
        {
            return esriGeometryType.esriGeometryNull;
        }

        IGeometry IGeometricEffect.NextGeometry()
        {
            return NextGeometry();
        }

        void IGeometricEffect.Reset(IGeometry Geometry)
        {
            Reset(Geometry);
        }

        esriGeometryType IGeometricEffect.get_OutputType(esriGeometryType inputType)
        {
            return get_OutputType(inputType);
        }

        #endregion

        #region IGraphicAttributes Members

        protected string ClassName { get; set; }
        protected int GraphicAttributeCount { get; set; }

        /// <summary>
        /// Without an override, every index lookup and name lookup reports -1, meaning no
        /// attribute.
        /// </summary>
        protected virtual int get_ID(int attrIndex)
        {
            return -1;
        }

        protected virtual int get_IDByName(string Name)
        {
            return -1;
        }

        protected virtual string get_Name(int attrId)
        {
            return "";
        }

        protected virtual IGraphicAttributeType get_Type(int attrId)
        {
            return null;
        }

        protected virtual object get_Value(int attrId)
        {
            return null;
        }

        /// <summary>
        /// Without an override, assigned values are discarded and get_Value keeps returning null.
        /// </summary>
        protected virtual void set_Value(int attrId, object val)
        {

        }

        string IGraphicAttributes.ClassName
        {
            get { return ClassName; }
        }

        int IGraphicAttributes.GraphicAttributeCount
        {
            get { return GraphicAttributeCount; }
        }

        int IGraphicAttributes.get_ID(int attrIndex)
        {
            return get_ID(attrIndex);
        }

        int IGraphicAttributes.get_IDByName(string Name)
        {
            return get_IDByName(Name);
        }

        string IGraphicAttributes.get_Name(int attrId)
        {
            return get_Name(attrId);
        }

        IGraphicAttributeType IGraphicAttributes.get_Type(int attrId)
        {
            return get_Type(attrId);
        }

        object IGraphicAttributes.get_Value(int attrId)
        {
            return get_Value(attrId);
        }

        void IGraphicAttributes.set_Value(int attrId, object val)
        {
            set_Value(attrId, val);
        }

        #endregion

        #region IPersistVariant Members

        /// <summary>
        /// IPersistVariant.ID returns this value as it stands, so it stays null unless a subclass
        /// assigns it.
        /// </summary>
        protected ESRI.ArcGIS.esriSystem.UID ID { get; set; }

        ESRI.ArcGIS.esriSystem.UID IPersistVariant.ID
        {
            get { return ID; }
        }

        /// <summary>
        /// IVariantStream is read sequentially, so an override must read values in the same order
        /// that Save writes them.
        /// </summary>
        protected virtual void Load(IVariantStream Stream)
        {

        }

        protected virtual void Save(IVariantStream Stream)
        {

        }

        void IPersistVariant.Load(IVariantStream Stream)
        {
            Load(Stream);
        }

        void IPersistVariant.Save(IVariantStream Stream)
        {
            Save(Stream);
        }

        #endregion

        #region IEditInteraction Members

        protected virtual void ModifyAttributes(object editParams, object attrArray)
        {
        }

        protected virtual bool get_IsEditableAttribute(object editParams, int attrIndex)
        {
            return false;
        }

        void IEditInteraction.ModifyAttributes(object editParams, object attrArray)
        {
            ModifyAttributes(editParams, attrArray);
        }

        bool IEditInteraction.get_IsEditableAttribute(object editParams, int attrIndex)
        {
            return get_IsEditableAttribute(editParams, attrIndex);
        }

        #endregion

        #region IGraphicAttributes2 Members

        /// <summary>
        /// A single caption is shared by all attributes, because get_Caption ignores attrId.
        /// </summary>
        protected string Caption { get; set; }
        protected string ClassCaption { get; set; }

        string IGraphicAttributes2.ClassName
        {
            get { return ClassName; }
        }

        int IGraphicAttributes2.GraphicAttributeCount
        {
            get { return this.GraphicAttributeCount; }
        }

        int IGraphicAttributes2.get_ID(int attrIndex)
        {
            return get_ID(attrIndex);
        }

        int IGraphicAttributes2.get_IDByName(string Name)
        {
            return get_IDByName(Name);
        }

        string IGraphicAttributes2.get_Name(int attrId)
        {
            return get_Name(attrId);
        }

        IGraphicAttributeType IGraphicAttributes2.get_Type(int attrId)
        {
            return get_Type(attrId);
        }

        object IGraphicAttributes2.get_Value(int attrId)
        {
            return get_Value(attrId);
        }

        void IGraphicAttributes2.set_Value(int attrId, object val)
        {
            set_Value(attrId, val);
        }

        /// <summary>
        /// The attribute id is ignored, so every attribute returns the same Caption.
        /// </summary>
        string IGraphicAttributes2.get_Caption(int attrId)
        {
            return Caption;
        }

        /// <summary>
        /// The geometry type is ignored, so every type returns the same ClassCaption.
        /// </summary>
        string IGraphicAttributes2.get_ClassCaption(esriGeometryType geomType)
        {
            return ClassCaption;
        }

        #endregion

        #region IPersist Members

        protected virtual Guid GetClassID()
        {
            // The default is a default-constructed Guid; a subclass overrides this to report its
            // own class id.
            return new Guid();
        }

        void IPersist.GetClassID(out Guid pClassID)
        {
            pClassID = GetClassID();            
        }

        #endregion
    }
}
