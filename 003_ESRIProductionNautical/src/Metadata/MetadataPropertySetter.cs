namespace ESRI.Production.Nautical.Metadata
{
    /// <summary>
    /// Writes an edited metadata item back to the metadata it belongs to (as INauticalMetadata.SetItem does).
    /// </summary>
    public delegate void MetadataPropertySetter(string sElementName, IMetadataItem ipMetadataItem);
}
