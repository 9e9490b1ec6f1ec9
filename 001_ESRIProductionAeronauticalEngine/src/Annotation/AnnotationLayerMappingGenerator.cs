using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
	/// <summary>
	/// Generator class for annotation layer mapping collections.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComVisible(true),
	Guid("7C51369D-33CB-412c-806C-E24EA461C820"),
	ProgId("ESRI.Production.Aeronautical.Engine.Annotation.AnnotationLayerMappingGenerator")]
	public sealed class AnnotationLayerMappingGenerator
		: ESRI.Production.Aeronautical.Engine.Annotation.IAnnotationLayerMappingGenerator
	{
		#region Static Members

		/// <summary>
		/// Static, so every instance shares one field name and the last constructor call wins for
		/// all mappings, including those built by the static methods.
		/// </summary>
		private static string m_sMapIDFieldName = "";

		#endregion

		/// <summary>
		/// Takes the map ID field name.
		/// </summary>
		/// <param name="sMapIDFieldName"></param>
		public AnnotationLayerMappingGenerator(string sMapIDFieldName)
		{
			// Writes the shared static field; constructing a second generator with another name
			// changes what later mappings receive.
			m_sMapIDFieldName = sMapIDFieldName;
		}

		#region Feature Linked Mapping

		/// <summary>
		/// Performs a search on the data frame for annotation layers that are linked to feature layers.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <returns></returns>
		public static IAnnotationLayerMappingCollection GetMappingForFeatureLinkedAnnotationLayers(IMap ipMap)
		{
			// The filter keeps only annotation sublayers, so GetMapping sees no plain feature
			// layers here.
			ILayerCollection ipLayerCollection = new LayerCollection(ipMap, IncludeAnnotationSublayers);
			return GetMapping(ipMap, ipLayerCollection, pltsMappingOption.FeatureLinkedOnly);
		}

		/// <summary>
		/// Performs a search on the data frame for annotaiton layers that are linked to feature layers.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <param name="ipLayerCollection"></param>
		/// <returns></returns>
		public IAnnotationLayerMappingCollection GetMappingForFeatureLinkedAnnotationLayers(IMap ipMap, ILayerCollection ipLayerCollection)
		{
			return GetMapping(ipMap, ipLayerCollection, pltsMappingOption.FeatureLinkedOnly);
		}

		#endregion

		#region Nonfeature linked Mapping

		/// <summary>
		/// Performs a search on the data frame for annotation layers that are not linked to feature layers.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <returns></returns>
		public static IAnnotationLayerMappingCollection GetMappingForNonFeatureLinkedAnnotationLayers(IMap ipMap)
		{
			ILayerCollection ipLayerCollection = new LayerCollection(ipMap, IncludeAnnotationSublayers);
			return GetMapping(ipMap, ipLayerCollection, pltsMappingOption.NonFeatureLinkedOnly);
		}

		/// <summary>
		/// Performs a search on the data frame for annotation layers that are not linked to feature layers.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <param name="ipLayerCollection"></param>
		/// <returns></returns>
		public IAnnotationLayerMappingCollection GetMappingForNonFeatureLinkedAnnotationLayers(IMap ipMap, ILayerCollection ipLayerCollection)
		{
			return GetMapping(ipMap, ipLayerCollection, pltsMappingOption.NonFeatureLinkedOnly);
		}

		#endregion

		#region Entire Mapping

		/// <summary>
		/// Performs a search on the data frame for all the annotation layers.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <returns></returns>
		public static IAnnotationLayerMappingCollection GetMappingForAllAnnotationLayers(IMap ipMap)
		{
			ILayerCollection ipLayerCollection = new LayerCollection(ipMap, IncludeAnnotationSublayers);
			return GetMapping(ipMap, ipLayerCollection, pltsMappingOption.AllLayers);
		}

		/// <summary>
		/// performs a search on the data frame for all annotation layers.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <param name="ipLayerCollection"></param>
		/// <returns></returns>
		public static IAnnotationLayerMappingCollection GetMappingForAllAnnotationLayers(IMap ipMap, ILayerCollection ipLayerCollection)
		{
			return GetMapping(ipMap, ipLayerCollection, pltsMappingOption.AllLayers);
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// helper function to search for mapping.
		/// </summary>
		/// <param name="ipMap"></param>
		/// <param name="ipLayerCollection"></param>
		/// <param name="eMappingOption"></param>
		/// <returns></returns>
		static IAnnotationLayerMappingCollection GetMapping(IMap ipMap, ILayerCollection ipLayerCollection, pltsMappingOption eMappingOption)
		{
			// The collection is created before the try so a failure part way through still returns
			// the mappings gathered so far rather than null.
			IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection = new AnnotationLayerMappingCollection();

			try
			{
				// Feature layers already matched are passed to the lookup so it can report a
				// second sublayer for the same feature class as a duplicate.
				IList<IFeatureLayer> oDistinctFeatureLayers = new List<IFeatureLayer>();

				int iCount = ipLayerCollection.Count;
				for(int i = 0; i < iCount; i++)
				{
					ILayer ipLayer = ipLayerCollection.GetItem(i);
					IAnnotationSublayer ipAnnotationSublayer = ipLayer as IAnnotationSublayer;

					if(ipAnnotationSublayer != null)
					{
                        IComAnnotationUtilities comUtilities = new ComAnnotationUtilitiesClass();
						// A null feature class means the sublayer has no linked source, which
						// selects the non-feature-linked branch below.
						IFeatureClass ipFeatureClass = (IFeatureClass)comUtilities.GetSourceFeatureClassBySublayer(ipAnnotationSublayer);

						if(ipFeatureClass != null &&
							(eMappingOption == pltsMappingOption.AllLayers || eMappingOption == pltsMappingOption.FeatureLinkedOnly))
						{
							IFeatureLayer ipFeatureLayer;
							bool bDuplicate;
							string sWhereClause, sWhereClauseDescription;
							bool bQuery;

							MapUtilities.GetFeatureLayerAndDefinition(ipMap, ipFeatureClass, oDistinctFeatureLayers, out ipFeatureLayer, out bDuplicate, out sWhereClause, out sWhereClauseDescription, out bQuery);

							// Added after the lookup so the next sublayer with the same feature
							// class sees this layer as already used.
							oDistinctFeatureLayers.Add(ipFeatureLayer);

							// The cast requires the found layer to be a geo feature layer; the job
							// index is always passed as 0 here.
							IAnnotationLayerMapping ipAnnotationLayerMapping = new AnnotationLayerMapping((IGeoFeatureLayer)ipFeatureLayer, ipAnnotationSublayer,
                                true, bDuplicate, sWhereClause, sWhereClauseDescription, bQuery, m_sMapIDFieldName, 0/*iCurrentJob*/);

							ipAnnotationLayerMappingCollection.Add(ipAnnotationLayerMapping);
						}
						else if(ipFeatureClass == null &&
							(eMappingOption == pltsMappingOption.AllLayers || eMappingOption == pltsMappingOption.NonFeatureLinkedOnly))
						{
							// Non-linked mappings carry no source layer, no definition query and
							// no duplicate flag.
							IAnnotationLayerMapping ipAnnotationLayerMapping = new AnnotationLayerMapping(null, ipAnnotationSublayer,
                                false, false, "", "", false, m_sMapIDFieldName, 0/*iCurrentJob*/);

							ipAnnotationLayerMappingCollection.Add(ipAnnotationLayerMapping);
						}
						else
						{
							// Reached when the sublayer's link kind does not match the requested
							// option.
							continue;
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Errors are handled and swallowed, so callers get a possibly partial collection
				// rather than an exception.
				ExceptionHandler.HandleException(typeof(AnnotationLayerMappingGenerator).Namespace, ex);
			}

			return ipAnnotationLayerMappingCollection;
		}

		static bool IncludeAnnotationSublayers(ILayer ipLayer, IMap ipMap)
		{
			return ipLayer != null && ipLayer is IAnnotationSublayer;
		}

		/// <summary>
		/// Returns oDefault for null or DBNull, and default(T) if the cast fails, e.g. a boxed int
		/// read as string gives null.
		/// </summary>
		static T GetValue<T>(IRow ipRow, int iIndex, object oDefault = null)
		{
			object oObjFromIndex = ipRow.get_Value(iIndex);
			try
			{
				// Null is folded into DBNull so both missing-value forms take the default path.
				return (oObjFromIndex ?? DBNull.Value) != DBNull.Value ?
					(T)oObjFromIndex :
					oDefault != null ? (T)oDefault : default(T);
			}
			catch
			{
				return default(T);
			}
		}

		/// <summary>
		/// Gets the WHEREClause used by ArcGIS for the specific instance of <paramref name="ipAnnotationSublayer"/>.
		/// </summary>
		/// <remarks>
		/// This is to work around the problem where ArcGIS doesn't include a WHERE Clause for an annotation sublayer.
		/// </remarks>
		/// <param name="ipAnnotationSublayer"></param>
		/// <returns></returns>
		private static string GetAnnotationWhereClause(IAnnotationSublayer ipAnnotationSublayer)
		{
			try
			{
				// Assumes the sublayer's parent is a feature layer; any other parent throws and
				// the method returns null.
				IFeatureLayer ipParentFeatureLayer = (IFeatureLayer)ipAnnotationSublayer.Parent;
				if(ipParentFeatureLayer.FeatureClass.Extension != null &&
					ipParentFeatureLayer.FeatureClass.Extension is IAnnotationClassExtension)
				{
					IAnnotationClassExtension ipAnnoClassExtension = (IAnnotationClassExtension)
						ipParentFeatureLayer.FeatureClass.Extension;

					string sAnnoClassIDFixedName = ipParentFeatureLayer.FeatureClass.Fields.get_Field(ipAnnoClassExtension.AnnotationClassIDFieldIndex).Name;
					// Builds a clause such as "AnnotationClassID = 2" from the class id field name
					// and this sublayer's class id.
					return sAnnoClassIDFixedName + " = " + ipAnnotationSublayer.AnnotationClassID;
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(typeof(AnnotateMapFeatures).Namespace, ex);
			}

			// Null when the class has no annotation extension or an error occurred.
			return null;
		}

		#endregion
	}
}
