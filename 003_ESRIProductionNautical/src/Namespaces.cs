// The nautical namespaces that files import but that hold none of the types this library uses:
// declared here so that those imports resolve.
namespace ESRI.Production.Nautical.Views { }
namespace ESRI.Production.Nautical.ReviewerItem { }
namespace ESRI.Production.Nautical.MapPropertySheets { }
namespace ESRI.Production.Nautical.Interop { }
namespace ESRI.Production.Nautical.Geoprocessing.Export_Dataset { }
namespace ESRI.Production.Nautical.GeometricEffects.DoNotCover { }
namespace ESRI.Production.Nautical.Editor.IceEditor.PropertySheets { }
namespace ESRI.Production.Nautical.Desktop.Interop { }
namespace ESRI.Production.Nautical.Desktop.Infragistics { }
namespace ESRI.Production.Nautical.Desktop.GPResultProcessing.Symbology { }
namespace ESRI.Production.Nautical.ConfigurationManager.UIs { }
namespace ESRI.Production.Nautical.Common.Desktop { }
namespace ESRI.Production.Nautical.Common.Controls { }
namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Layout { }
namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.GDB { }
namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop.ObjectModels { }
namespace ESRI.Production.Nautical.Wizards.NPW.Properties { }
namespace ESRI.Production.Nautical.Wizards.NIW.Properties { }
namespace ESRI.Production.Nautical.Engine.Common { }
namespace ESRI.Production.Nautical.Engine.Interop { }
namespace ESRI.Production.Nautical.Engine { }

// Namespaces of the vendor's framework and reviewer library that files import without using a
// type from them.
namespace ESRI.Production.Solution.Desktop.Interop { }
namespace ESRI.Production.Solution.Engine.Interop { }
namespace ESRI.Production.Solution.Dex.Desktop { }
namespace ESRI.Production.Solution.Dex.Engine.Reviewer { }
namespace ESRI.Production.Solution.AddIns.Desktop { }
namespace ESRI.Production.Carto.Engine { }
namespace ESRI.Production.Editor { }
namespace ESRI.Production.Geodatabase { }
namespace ESRI.Production.Desktop.Utilities { }
namespace ESRI.ProductionDiagnostics { }
namespace ESRI.Reviewer.BaseObjects { }
namespace ESRI.Reviewer.CheckUI { }
namespace ESRI.Reviewer.Common { }
namespace ESRI.Reviewer.CommonUI { }
namespace Infragistics.Shared { }
namespace ESRI.Reviewer.Desktop { }
namespace ESRI.Reviewer.Framework { }
namespace ESRI.Reviewer.MQUI { }
namespace ESRI.Reviewer.WQUI { }
namespace ESRI.Reviewer.Public.Desktop.Interop { }
namespace ESRI.Reviewer.Public.Engine.Interop { }

// Namespaces of the host that files import without using a type from them.
namespace ESRI.ArcGIS.DataSourcesOleDB { }
namespace ESRI.ArcGIS.Version { }
namespace ESRI.ArcGIS.AxControls { }
namespace ESRI.ArcGIS.OutputUI { }
namespace ESRI.ArcGIS.GeoDatabaseDistributed { }
