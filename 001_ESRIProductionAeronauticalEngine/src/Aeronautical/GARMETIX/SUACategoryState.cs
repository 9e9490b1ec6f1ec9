namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// How sure the classifier is of a special use airspace category.
    /// </summary>
    public enum SUACategoryState
    {
        Definite,
        Possible
    }
}
