/*
 * Defines the nautical geoprocessing menu, with a caption and name from resources and four items,
 * each identified by the class id of a command type.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.Production.Nautical.Commands.ToolWrapperCommands;

namespace ESRI.Production.Nautical.Menus
{
    /// <summary>
    /// Summary description for Nautical geoprocessing tools menu.
    /// </summary>
    [Guid("760339EB-270E-4F2E-B643-4745E397222E")]
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class NauticalGeoprocessingMenu : BaseMenuDef
    {
        /// <summary>
        /// ToString("B") formats each type's GUID in braces, so the ids track the command classes
        /// instead of copied strings, and a changed GUID changes the reported id without any edit
        /// to this list. The list is built anew for each menu instance, and its order sets item
        /// positions 0 to 3. The last entry is the only one created with true as its flag.
        /// </summary>
        public NauticalGeoprocessingMenu() : base(Nautical.Properties.Resources.NauticalGeoprocessingMenuCaption,
                                                  Nautical.Properties.Resources.NauticalGeoprocessingMenuName,
                                                  new List<ItemDefInfo>()
                                                      {
                                                          new ItemDefInfo(false,
                                                                          typeof (
                                                                              GenerateLightSectorCommand).GUID.
                                                                              ToString("B")),
                                                          new ItemDefInfo(false,
                                                                          typeof (
                                                                              GenerateCartographicLimitsCommand).GUID
                                                                              .ToString("B")),
                                                          new ItemDefInfo(false,
                                                                          typeof (
                                                                              GenerateAnnotationMasksCommand).GUID.
                                                                              ToString("B")),
                                                          new ItemDefInfo(true,
                                                                          typeof (MagneticCalculatorCommand).GUID.
                                                                              ToString("B"))
                                                      })
        {
        }
    }
}
