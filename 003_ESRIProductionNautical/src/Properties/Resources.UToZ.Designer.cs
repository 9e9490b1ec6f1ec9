namespace ESRI.Production.Nautical.Properties
{
    internal partial class Resources
    {
        internal static string USEBSBDISPLAY
        {
            get
            {
                return ResourceManager.GetString("USEBSBDISPLAY", resourceCulture);
            }
        }

        internal static string UseFormat
        {
            get
            {
                return ResourceManager.GetString("UseFormat", resourceCulture);
            }
        }

        internal static string UseFormat1
        {
            get
            {
                return ResourceManager.GetString("UseFormat1", resourceCulture);
            }
        }

        internal static string Validating
        {
            get
            {
                return ResourceManager.GetString("Validating", resourceCulture);
            }
        }

        internal static string ValueMustBe3Chars
        {
            get
            {
                return ResourceManager.GetString("ValueMustBe3Chars", resourceCulture);
            }
        }

        internal static string ValueMustBeLessThan
        {
            get
            {
                return ResourceManager.GetString("ValueMustBeLessThan", resourceCulture);
            }
        }

        internal static string VDAT
        {
            get
            {
                return ResourceManager.GetString("VDAT", resourceCulture);
            }
        }

        internal static string VDATDes
        {
            get
            {
                return ResourceManager.GetString("VDATDes", resourceCulture);
            }
        }

        internal static string VerDate
        {
            get
            {
                return ResourceManager.GetString("VerDate", resourceCulture);
            }
        }

        internal static string Verified
        {
            get
            {
                return ResourceManager.GetString("Verified", resourceCulture);
            }
        }

        internal static string VerifySelectedFeatures
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeatures", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommand_ErrorSelectedSetIsEmpty
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommand_ErrorSelectedSetIsEmpty", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommand_ErrorTableMissing
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommand_ErrorTableMissing", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommandCaption
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommandCaption", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommandHelpFile
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommandHelpFile", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommandMessage
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommandMessage", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommandName
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommandName", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCommandTooltip
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCommandTooltip", resourceCulture);
            }
        }

        internal static string VerifySelectedFeaturesCompletedProgressMessage
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesCompletedProgressMessage", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap VerifySelectedFeaturesIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("VerifySelectedFeaturesIcon", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static string VerifySelectedFeaturesProgressMessage
        {
            get
            {
                return ResourceManager.GetString("VerifySelectedFeaturesProgressMessage", resourceCulture);
            }
        }

        internal static string VerName
        {
            get
            {
                return ResourceManager.GetString("VerName", resourceCulture);
            }
        }

        internal static string VerticalDatum
        {
            get
            {
                return ResourceManager.GetString("VerticalDatum", resourceCulture);
            }
        }

        internal static string VerticalDatumDes
        {
            get
            {
                return ResourceManager.GetString("VerticalDatumDes", resourceCulture);
            }
        }

        internal static string ViewFeaturesDialogName
        {
            get
            {
                return ResourceManager.GetString("ViewFeaturesDialogName", resourceCulture);
            }
        }

        internal static string ViewFeaturesMessage
        {
            get
            {
                return ResourceManager.GetString("ViewFeaturesMessage", resourceCulture);
            }
        }

        internal static string ViewLogFile
        {
            get
            {
                return ResourceManager.GetString("ViewLogFile", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap VPFExporter
        {
            get
            {
                object obj = ResourceManager.GetObject("VPFExporter", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static string WestLatIsNotValid
        {
            get
            {
                return ResourceManager.GetString("WestLatIsNotValid", resourceCulture);
            }
        }

        internal static string WholeProductInitSingleInstanceDisplay
        {
            get
            {
                return ResourceManager.GetString("WholeProductInitSingleInstanceDisplay", resourceCulture);
            }
        }

        internal static string Width
        {
            get
            {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }

        internal static string WkspErr
        {
            get
            {
                return ResourceManager.GetString("WkspErr", resourceCulture);
            }
        }

        internal static string WorkspacesDiffer
        {
            get
            {
                return ResourceManager.GetString("WorkspacesDiffer", resourceCulture);
            }
        }

        internal static string WritePermissionError
        {
            get
            {
                return ResourceManager.GetString("WritePermissionError", resourceCulture);
            }
        }

        internal static string XY
        {
            get
            {
                return ResourceManager.GetString("XY", resourceCulture);
            }
        }

        internal static string YardsUnitCaption
        {
            get
            {
                return ResourceManager.GetString("YardsUnitCaption", resourceCulture);
            }
        }

        internal static string ZipFileCheckedOut
        {
            get
            {
                return ResourceManager.GetString("ZipFileCheckedOut", resourceCulture);
            }
        }

        internal static string ZIPFilesPrompt
        {
            get
            {
                return ResourceManager.GetString("ZIPFilesPrompt", resourceCulture);
            }
        }

        internal static string ZoomTo
        {
            get
            {
                return ResourceManager.GetString("ZoomTo", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap ZoomToProductExtend
        {
            get
            {
                object obj = ResourceManager.GetObject("ZoomToProductExtend", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static string ZoomToProductExtentCommandCaption
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentCommandCaption", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentCommandHelpFile
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentCommandHelpFile", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentCommandMessage
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentCommandMessage", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentCommandName
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentCommandName", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentCommandTooltip
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentCommandTooltip", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentERROR_MissingM_COVR
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentERROR_MissingM_COVR", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentERROR_MissingM_COVRData
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentERROR_MissingM_COVRData", resourceCulture);
            }
        }

        internal static string ZoomToProductExtentERROR_ValidWorkspace
        {
            get
            {
                return ResourceManager.GetString("ZoomToProductExtentERROR_ValidWorkspace", resourceCulture);
            }
        }
    }
}
