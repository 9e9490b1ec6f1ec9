/*
 * Provides a tree node base that carries the IFeatureInfo of the feature it represents and adds
 * two map helpers. IsFCInMap opens the named feature class from the product workspace and searches
 * the focus map's layers for one whose feature class has the same dataset name. AddLayertoMap
 * opens the named feature class and adds a new feature layer for it to the focus map. Both
 * constructors reject a null feature info, so FeatureInfo is never null once construction
 * succeeds.
 */
namespace ESRI.Production.Nautical
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Solution.Desktop;
    using ESRI.Production.Solution.Desktop.Interop;
    using System;

    public class FeatureRelationshipTreeNode : RelationshipTreeNode
    {
        public FeatureRelationshipTreeNode(IApplication ipApplication, string sText, IFeatureInfo oFeatureInfo) : base(ipApplication, sText)
        {
            if (oFeatureInfo == null)
            {
                throw new ArgumentNullException("oFeatureInfo");
            }
            this.FeatureInfo = oFeatureInfo;
        }

        public FeatureRelationshipTreeNode(IApplication ipApplication, IFeatureInfo oFeatureInfo) : base(ipApplication, "")
        {
            if (oFeatureInfo == null)
            {
                throw new ArgumentNullException("oFeatureInfo");
            }
            this.FeatureInfo = oFeatureInfo;
        }

        /// <summary>
        /// The new layer is named after the feature class name passed in, and it is added to the
        /// focus map.
        /// </summary>
        protected void AddLayertoMap(string sFeatureClassName)
        {
            IFeatureClass featureClass = (base.ProductConfig.ProdConfig as IProductWorkspace).OpenFeatureClass(sFeatureClassName);
            IFeatureLayer layer = new FeatureLayerClass();
            layer.Name = sFeatureClassName;
            layer.FeatureClass = featureClass;
            base.MxDocument.FocusMap.AddLayer(layer);
        }

        /// <summary>
        /// Returns false when the class cannot be opened. Otherwise it compares dataset names, so a
        /// layer with a different display name still counts as present.
        /// </summary>
        protected bool IsFCInMap(string sFeatureClassName)
        {
            IFeatureClass pFeatureClass = (base.ProductConfig.ProdConfig as IProductWorkspace).OpenFeatureClass(sFeatureClassName);
            if (pFeatureClass == null)
            {
                return false;
            }
            string dataSetName = (pFeatureClass as IDataset).Name;
            // Restricts the recursive layer enumeration to layers that implement the interface
            // with this UID. Layers nested in group layers are included.
            UID pUID = new UIDClass {
                Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}"
            };
            IEnumLayer layers = (base.Application.Document as IMxDocument).FocusMap.get_Layers(pUID, true);
            layers.Reset();
            for (ILayer layer2 = layers.Next(); layer2 != null; layer2 = layers.Next())
            {
                // A layer whose feature class does not expose IDataset yields a null name and
                // never matches.
                string dataSetName2 = (((IFeatureLayer) layer2).FeatureClass as IDataset)?.Name;
                if (dataSetName == dataSetName2)
                {
                    return true;
                }
            }
            return false;
        }

        public IFeatureInfo FeatureInfo { get; protected set; }
    }
}
