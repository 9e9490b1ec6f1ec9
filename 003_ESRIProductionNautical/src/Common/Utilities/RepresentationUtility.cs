/*
 * Follows ArcGIS representation metadata through several routes. A feature layer's renderer leads
 * to its representation class, and a workspace or feature class leads to its representation
 * workspace extension. That extension lists a feature class's representation dataset names, and a
 * class's rules are wrapped together with their ID and name. The two sequence methods are
 * iterators, so their COM cursors are reset and read only when the caller enumerates, and again on
 * each new enumeration.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// UTILITIES FOR WORKING WITH REPRESENTATIONS
    /// </summary>
    public static class RepresentationUtility
    {
        /// <summary>
        /// GET REPRESENTATION RULE WRAPPERS
        /// </summary>
        /// <param name="representationClass"></param>
        /// <returns></returns>
        public static IEnumerable<RepresentationRuleWrapper> GetRepresentationRuleWrappers(this IRepresentationClass representationClass)
        {
            // Rules are read through the class's IRepresentationRules cursor, which is reset at
            // the start of every enumeration.
            IRepresentationRules representationRules = representationClass.RepresentationRules;
            ESRI.ArcGIS.Display.IRepresentationRule representationRule = null;
            int ruleID = -1;

            representationRules.Reset();
            // Next fills both out values, and a null rule marks the end. The starting ruleID of -1
            // is therefore never used to look up a name.
            representationRules.Next(out ruleID, out representationRule);
            while (representationRule != null)
            {
                // The name is looked up with the ID from the same Next call, before the cursor
                // advances.
                var ruleName = representationRules.get_Name(ruleID);
                yield return new RepresentationRuleWrapper(representationRule, ruleID, ruleName);
                representationRules.Next(out ruleID, out representationRule);
            }
        }

        /// <summary>
        /// GET REPRESENTATION WORK SPACE EXTENSION
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public static IRepresentationWorkspaceExtension GetRepresentationWorkspaceExtension(IWorkspace workspace)
        {
            // This is a direct cast. A null workspace stays null and the check returns null, but a
            // workspace that does not implement IWorkspaceExtensionManager throws
            // InvalidCastException instead.
            IWorkspaceExtensionManager workSpaceEx = (IWorkspaceExtensionManager)workspace;
            if (workSpaceEx == null)
            {
                return null;
            }

            // Get representation workspace extension.
            UID uID = new UIDClass();
            uID.Value = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";

            // The as cast gives null when no extension is found for this class ID, or when the one
            // found is of another type.
            return workSpaceEx.FindExtension(uID) as IRepresentationWorkspaceExtension;
        }

        /// <summary>
        /// return null if Representation Work Space Extension not exist
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        public static IRepresentationWorkspaceExtension GetRepresentationWorkspaceExtension(this IFeatureClass featureClass)
        {
            // A null feature class, or one that is not an IDataset, throws here instead of
            // returning null. Null comes back only when the workspace lacks the extension.
            return RepresentationUtility.GetRepresentationWorkspaceExtension(((IDataset)featureClass).Workspace);
        }

        /// <summary>
        /// GET REPRESENTATION DATASET NAMES
        /// </summary>
        /// <param name="representationWorkspaceExtension"></param>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        public static IEnumerable<IDatasetName> GetRepresentationDatasetNames(
            this IRepresentationWorkspaceExtension representationWorkspaceExtension, IFeatureClass featureClass)
        {
            // A feature class without representations gives an empty sequence and skips the name
            // lookup. Because this is an iterator, the check runs at the first MoveNext, not at
            // the call.
            if (!representationWorkspaceExtension.get_FeatureClassHasRepresentations(featureClass))
            {
                yield break;
            }

            IEnumDatasetName enumDatasetName = representationWorkspaceExtension.get_FeatureClassRepresentationNames(featureClass);
            enumDatasetName.Reset();

            IDatasetName datasetName;
            // Next returns null after the last name, which ends the loop.
            while ((datasetName = enumDatasetName.Next()) != null)
            {
                yield return datasetName;
            }
        }

        /// <summary>
        /// GET REPRESENTATION CLASS
        /// RETURN NULL IF IT IS NOT EXIST
        /// </summary>
        /// <param name="featureLayer"></param>
        /// <returns></returns>
        public static IRepresentationClass GetRepresenationClass(this ESRI.ArcGIS.Carto.IFeatureLayer featureLayer)
        {
            // Layers that are not an IGeoFeatureLayer, or whose renderer is not a representation
            // renderer, give null instead of an exception.
            ESRI.ArcGIS.Carto.IGeoFeatureLayer geoFeatureLayer = featureLayer as ESRI.ArcGIS.Carto.IGeoFeatureLayer;
            if (geoFeatureLayer == null)
            {
                return null;
            }

            ESRI.ArcGIS.Carto.IRepresentationRenderer representationRenderer = geoFeatureLayer.Renderer as ESRI.ArcGIS.Carto.IRepresentationRenderer;
            if (representationRenderer == null)
            {
                return null;
            }

            return representationRenderer.RepresentationClass;
        }
    }
}
