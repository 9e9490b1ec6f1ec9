namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Intended usage (INTU) bands, from the smallest compilation scale (1) to the largest (9).
    /// </summary>
    public enum IntendedUseType
    {
        IntU1 = 1,
        IntU2 = 2,
        IntU3 = 3,
        IntU4 = 4,
        IntU5 = 5,
        IntU6 = 6,
        IntU7 = 7,
        IntU8 = 8,
        IntU9 = 9
    }
}
