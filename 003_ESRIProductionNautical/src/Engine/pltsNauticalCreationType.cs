namespace ESRI.Production.Nautical
{
    /// <summary>
    /// How a product version came to be, as stored in the CREATION_TYPE of its metadata. The
    /// S-57 names (NewDataSet, Update, ...), the export names (pltsNauticalCreation...) and the
    /// chart names (pltsNew...) that mean the same thing share one value.
    /// </summary>
    public enum pltsNauticalCreationType
    {
        Imported = 1,
        NewDataSet = 2,
        NewCell = 3,
        NewEdition = 4,
        Update = 5,
        Reissue = 6,
        Cancel = 7,
        Initial = 8,
        ReissueWithoutUpdate = 9,
        pltsTranslate = 10,
        pltsNauticalCreationSupplementalInformation = 11,
        Edition = pltsNauticalCreationSupplementalInformation,
        pltsNauticalCreationPartialRevision = 13,
        pltsDataComp = 14,
        pltsCompiledENC = 15,
        pltsCompiledCADData = 16,
        pltsPermanentBaseDataComp = 17,
        esriNauticalCreationNew = 18,
        esriNauticalCreationCopy = 19,
        esriNauticalCreationCancelled = 20,
        Cancellation = Cancel,
        pltsNauticalCreationNewDataset = NewDataSet,
        pltsNauticalCreationNewEdition = NewEdition,
        pltsNauticalCreationUpdate = Update,
        pltsNauticalCreationReissue = Reissue,
        pltsNauticalCreationCancellation = Cancel,
        pltsNewProduct = NewDataSet,
        pltsNewEdition = NewEdition,
        pltsNewUpdate = Update,
        pltsReissue = Reissue
    }
}
