namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Which wizard is using the nautical entry properties.
    /// </summary>
    public enum nauticalActiveWizardType
    {
        naCreateWizard = 0,
        naPublishInstanceWizard = 1,
        nauticalActiveWizardType_NPP = 2
    }
}
