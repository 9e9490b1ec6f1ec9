namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    /// <summary>
    /// What a line bypass run does to the route lines.
    /// </summary>
    public enum LineByPassProcess
    {
        Bypass,
        Cutline,
        Clear,
        Reset
    }
}
