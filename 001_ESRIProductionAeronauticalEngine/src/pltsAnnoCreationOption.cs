namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// What becomes of the annotation already placed when annotation is created again.
    /// </summary>
    public enum pltsAnnoCreationOption
    {
        pltsAnnoCreateNew,
        pltsAnnoKeepExisting,
        pltsAnnoReplaceExisting
    }
}
