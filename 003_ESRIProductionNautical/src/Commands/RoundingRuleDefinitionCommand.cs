/*
 * Provides a command that opens a modal RoundingRuleDefinitionDialog on the rounding-rule, mapping
 * and conversion tables of the product library workspace. OnClick first runs HasValidConnection,
 * which shows a message and stops when the workspace is missing or any of the three tables fails
 * to open. LoadTablesFromCKB then opens the same tables again and hands them to the dialog
 * together with the workspace. Any exception in this sequence goes to the engine exception
 * handler, followed by an open-failed message owned by the main window.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Desktop;
using ESRI.Production.Geodatabase;
using ESRI.Production.Engine;


namespace ESRI.Production.Nautical.Commands
{
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("9376F6C8-51F9-43b4-A260-CE4D27306D39")]
  [ComVisible(true)]
  [ProgId("ESRI.Production.Nautical.Commands.RoundingRuleDefinitionCommand")]
  public sealed class RoundingRuleDefinitionCommand : PLTSBaseGxCommand
  {
    /// <summary>
    /// Constructor for the RoundingRuleDefinitionCommand command.
    /// </summary>
    public RoundingRuleDefinitionCommand() : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
    {
      m_name = "Nautical_RoundingRuleDefinition";
      m_message = Nautical.Properties.Resources.RoundingRuleDefinitionCommandMessage;
      m_caption = Nautical.Properties.Resources.RoundingRuleDefinitionCommandCaption;
      m_toolTip = Nautical.Properties.Resources.RoundingRuleDefinitionCommandToolTip;
      m_category = ESRI.Production.Nautical.Properties.Resources.NauticalComponentCategory;

      m_helpFile = "csPLTSNauticalSolution.hlp";
      m_helpID = 99950035;

      m_bitmap = ESRI.Production.Nautical.Properties.Resources.RoundingRulesDefinition;
    }
    #region "Event Implementation"
    public override void OnClick()
    {
      try
      {
        // Must run before LoadTablesFromCKB, which opens the tables without checking them.
        if (!HasValidConnection())
          return;

        Dialogs.RoundingRuleDefinitionDialog dlgRRDefinition = new ESRI.Production.Nautical.Dialogs.RoundingRuleDefinitionDialog();
        LoadTablesFromCKB(ref dlgRRDefinition);
        dlgRRDefinition.ShowDialog();
      }
      catch (Exception ex)
      {
        // Logs the exception under the command name, then reports the failure to the user.
        ESRI.Production.Engine.ExceptionHandler.HandleException(Nautical.Properties.Resources.RoundingRuleDefinitionCommandName, ex);
        MessageBox.Show(NativeWindow.FromHandle((IntPtr)this.Application.hWnd), 
          Nautical.Properties.Resources.RoundingRuleDefinitionDlg_OpenFailed, 
          Nautical.Properties.Resources.RoundingRuleDefinitionCommandName);
      }
    }
    #endregion

    #region "Private Methods"
    /// <summary>
    /// Check requirments to launch
    /// </summary>
    /// <returns>TRUE=can launch, FALSE cannot launch</returns>
    private bool HasValidConnection()
    {
      ESRI.Production.Engine.IArcApplicationProperties appProp = new ESRI.Production.Engine.ArcApplicationPropertiesClass();
      // The product library is reached through the Production framework extension; if that lookup
      // yields null, the property access below throws and OnClick's catch reports it.
      ESRI.Production.Engine.IFrameworkExtension ipFrameworkExtension = appProp.ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as ESRI.Production.Engine.IFrameworkExtension;

      ESRI.Production.Engine.IProductLibrary ipProductLibrary = ipFrameworkExtension.ProductLibrary;

      IWorkspace ipCKBWorkspace = ipProductLibrary.Workspace;

      NativeWindow win = NativeWindow.FromHandle((IntPtr)this.Application.hWnd);
      
      //Check if there is a workspace
      if (ipCKBWorkspace == null)
      {
        MessageBox.Show(win, ESRI.Production.Nautical.Properties.Resources.UnitConversion_NoCKB, ESRI.Production.Nautical.Properties.Resources.RoundingRuleDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }

      //check if the tables exist in teh current workspace
      ITable ipRoundingRulesTable = null, ipMappingsTable = null, ipConversionsTable = null;
      try
      {
        // A missing table may either throw or come back null; both cases lead to the same message.
        ipRoundingRulesTable = ipProductLibrary.OpenTable(Constants.SUPPORT_TABLE_UCE_ROUNDINGRULES);

        ipMappingsTable = ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_MAPPINGS);
        ipConversionsTable = ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_CONVERSIONS);
      }
      catch (Exception)
      {
        MessageBox.Show(win, ESRI.Production.Nautical.Properties.Resources.UnitConversion_TablesNotInCKB, ESRI.Production.Nautical.Properties.Resources.RoundingRuleDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }

      if (ipConversionsTable == null || ipMappingsTable == null || ipRoundingRulesTable == null)
      {
        MessageBox.Show(win, ESRI.Production.Nautical.Properties.Resources.UnitConversion_TablesNotInCKB, ESRI.Production.Nautical.Properties.Resources.RoundingRuleDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Assumes HasValidConnection has succeeded; any failure here propagates to OnClick's handler.
    /// </summary>
    private void LoadTablesFromCKB(ref Dialogs.RoundingRuleDefinitionDialog RRDialog)
    {
      ESRI.Production.Engine.IArcApplicationProperties appProp = new ESRI.Production.Engine.ArcApplicationPropertiesClass();
      ESRI.Production.Engine.IFrameworkExtension ipFrameworkExtension = appProp.ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME) as ESRI.Production.Engine.IFrameworkExtension;
      ESRI.Production.Engine.IProductLibrary ipProductLibrary = ipFrameworkExtension.ProductLibrary;

      RRDialog.Workspace = ipProductLibrary.Workspace;

      RRDialog.RoundingRulesTable = ipProductLibrary.OpenTable(Constants.SUPPORT_TABLE_UCE_ROUNDINGRULES);
      RRDialog.MappingsTable = ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_MAPPINGS);
      RRDialog.ConversionsTable = ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_CONVERSIONS);
    }
    #endregion
  }
}
