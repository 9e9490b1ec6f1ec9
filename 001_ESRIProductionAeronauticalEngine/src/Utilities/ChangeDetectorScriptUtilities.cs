using System;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
   /// <summary>
   /// used by the change detector script to add change detector entries.  This will used by the create action by default.
   /// </summary>
   public sealed class ChangeDetectorScriptUtilities
   {
      /// <summary>
      /// Adds an element entry to the change detector, for chart action this is the edited chart, for non chart script it is the ProductID passed in.
      /// </summary>
      /// <param name="strProductid">The product id.</param>
      /// <param name="strGFID">The gfi d.</param>
      /// <param name="strFieldName">Name of the string field.</param>
      /// <param name="strTableName">Name of the string table.</param>
      /// <param name="strElementName">Name of the string element.</param>
      /// <param name="iElementType">Type of the element.</param>
      public void AddEntry(string strProductid, string strGFID, string strFieldName, string strTableName, string strElementName, int iElementType )
      {
         // The entry is written only if the aeronautical environment and its element catalog
         // manager both exist; otherwise nothing happens, silently.
         IAeronauticalPDEnvironment ipAeronauticalPDEnvironment = AeroReferenceUtilities.ProductionDatabase.FindComponentByName(ProductionMappingConstants.AeronauticalPDEnvironmentName) as IAeronauticalPDEnvironment;
         if (ipAeronauticalPDEnvironment != null)
         {
            IElementCatalogManager ipElementCatalogManager = ipAeronauticalPDEnvironment.ElementCatalogManager;
            if (ipElementCatalogManager != null)
            {
               // The integer element type is cast straight to aeroCDElementType, so callers must
               // pass a value that enum defines.
               ipElementCatalogManager.AddEntry(strProductid, strGFID, strFieldName, strTableName, strElementName, (aeroCDElementType)iElementType);

               // Each entry saves the production database immediately, so every call costs one
               // save.
               AeroReferenceUtilities.ProductionDatabase.Save(null, null);
            }
         }
      }

      /// <summary>
      /// Adds an element entry to the change detector, for chart action this is the current chart (focus map), for non chart script no action is performed.
      /// </summary>
      /// <param name="strGFID">The gfi d.</param>
      /// <param name="strFieldName">Name of the string field.</param>
      /// <param name="strTableName">Name of the string table.</param>
      /// <param name="strElementName">Name of the string element.</param>
      /// <param name="iElementType">Type of the element.</param>
      public void AddEntryForCurrentChart(string strGFID, string strFieldName, string strTableName, string strElementName, int iElementType )
      {
         string strProductid = "";
         IAeronauticalPDEnvironment ipAeronauticalPDEnvironment = AeroReferenceUtilities.ProductionDatabase.FindComponentByName(ProductionMappingConstants.AeronauticalPDEnvironmentName) as IAeronauticalPDEnvironment;
         ESRI.Production.Engine.IPCatEnvironment ipPCatEnvironment = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment;
         // Each link down to the focus map's parent product must be present; if any is null,
         // nothing is recorded or saved.
         if (ipPCatEnvironment != null)
         {
            if (ipPCatEnvironment.FocusMapPCatInstance != null)
            {
               if (ipPCatEnvironment.FocusMapPCatInstance.ParentProduct !=null)
               {
                  // The product id is the path of the parent product's PCatID, not a value
                  // supplied by the caller.
                  strProductid = ipPCatEnvironment.FocusMapPCatInstance.ParentProduct.PCatID.Path;
                  if (ipAeronauticalPDEnvironment != null)
                  {
                     IElementCatalogManager ipElementCatalogManager = ipAeronauticalPDEnvironment.ElementCatalogManager;
                     if (ipElementCatalogManager != null)
                     {
                        ipElementCatalogManager.AddEntry(strProductid, strGFID, strFieldName, strTableName, strElementName, (aeroCDElementType)iElementType);

                        AeroReferenceUtilities.ProductionDatabase.Save(null, null);
                     }
                  }
               }
            }
         }
      }
   }
}
