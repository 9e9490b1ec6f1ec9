// Stand-in for the vendor's feature builder's enumerations a parameter's value is taken from (several spellings
// share a value). Declared in C#: two of its spellings differ only by case, which VB can't hold.
namespace ESRI.Production.Engine
{
    public enum pltsFBParameterListEnumerations
    {
        pltsFBPLEMagVarSource = 1,
        esriFBPLEMagVarSource = 1,
        pltsFBParameterListEnumerationsMagVarSource = 1,
        pltsFBpleMagVarSource = 1,
        pltsFBPLEMagVarYear = 2,
        esriFBPLEMagVarYear = 2,
        pltsFBParameterListEnumerationsMagVarYear = 2,
        pltsFBpleMagVarYear = 2
    }
}
