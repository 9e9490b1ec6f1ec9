/*
 * Provides static helpers that read scale bar inputs: the colour items available in the ArcMap
 * style gallery, the three alignment options paired with their localized captions, and the default
 * scale bar settings and style settings deserialized from XML strings held in the resources. The
 * methods share no state and can be called in any order, and each call builds new objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.GTE
{
	public static class GTEScaleBarUtility
	{
		/// <summary>
		/// Get colors from Nautical.ServerStyle or from Esri.ServerStyle
		/// </summary>
		/// <returns>All gallery colors</returns>
		public static IEnumerable<IColor> GetColorsFromStyleGallery()
		{
			// The gallery comes from the active ArcMap document and is released once every lookup
			// below has run.
			IStyleGallery ipStyleGallery = ((IMxDocument) ArcApplication.Application.Document).StyleGallery;
			IStyleGalleryItem[] aoStyleGalleryItem = DisplayUtility
				.GetStyleGalleryItem(ipStyleGallery, Resources.ColorItemNameInStyleGallery, Resources.NauticalStyleName)
				.ToArray();

			// When the nautical style yields no colour items, the Esri style is tried next.
			if (aoStyleGalleryItem.Length == 0)
			{
				aoStyleGalleryItem = DisplayUtility
					.GetStyleGalleryItem(ipStyleGallery, Resources.ColorItemNameInStyleGallery, Resources.EsriStyleName)
					.ToArray();
			}
			// As a last resort, every style file loaded in the gallery is scanned in order,
			// stopping at the first one that has colour items; if none has any, the array stays
			// empty and an empty sequence is returned.
			if (aoStyleGalleryItem.Length == 0)
			{
				IStyleGalleryStorage ipStyleGalleryStorage = (IStyleGalleryStorage) ipStyleGallery;
				for (int i = 0; i < ipStyleGalleryStorage.FileCount; i++)
				{
					string strStyle = ipStyleGalleryStorage.File[i];

					aoStyleGalleryItem = DisplayUtility
						.GetStyleGalleryItem(ipStyleGallery, Resources.ColorItemNameInStyleGallery, strStyle)
						.ToArray();

					if (aoStyleGalleryItem.Length != 0)
					{
						break;
					}
				}
			}

			DotNETUtility.Release(ipStyleGallery);

			// Each gallery item's Item object is cast to IColor, so the colour item category must
			// hold only colours.
			return aoStyleGalleryItem.Select(el => el.Item).Cast<IColor>();
		}

		/// <summary>
		/// Get scale bar alignment types with localized description
		/// </summary>
		/// <returns>Scale bar alignment types with localized description descriptions</returns>
		public static List<KeyValuePair<GTEScaleBarAlignment, string>> GetScaleBarAlignmentDescriptionList()
		{
			// A new list is built on each call, in the order Horizontal, VerticalLeft,
			// VerticalRight.
			return new List<KeyValuePair<GTEScaleBarAlignment, string>>(){
				new KeyValuePair<GTEScaleBarAlignment, string>(GTEScaleBarAlignment.Horizontal, Resources.GteScaleBarHorizontalAlignment),
				new KeyValuePair<GTEScaleBarAlignment, string>(GTEScaleBarAlignment.VerticalLeft, Resources.GteScaleBarVerticalLeftAlignment),
				new KeyValuePair<GTEScaleBarAlignment, string>(GTEScaleBarAlignment.VerticalRight, Resources.GteScaleBarVerticalRightAlignment)};
		}

		/// <summary>
		/// Get scale bars settings Set from Nautical.Resources
		/// </summary>
		/// <returns>Inner scale bar settings Set</returns>
		public static List<GTEScaleBarSettings> GetScaleBarSettingsSet()
		{
			// The resource string must hold XML for a list of GTEScaleBarSettings; XmlSerializer
			// throws InvalidOperationException when the text does not match that shape.
			StringReader stringReader = new StringReader(Resources.GteScaleBarsSettingsSet);
			XmlSerializer xs = new XmlSerializer(typeof(List<GTEScaleBarSettings>));
			List<GTEScaleBarSettings> scaleBarSettingsList = (List<GTEScaleBarSettings>) xs.Deserialize(stringReader);

			stringReader.Close();

			return scaleBarSettingsList;
		}

		/// <summary>
		/// Get scale bars style settings
		/// </summary>
		/// <returns>Inner scale bars style settings</returns>
		public static GTEScaleBarStyleSettings GetGteScaleBarStyleSettings()
		{
			// Follows the same pattern as GetScaleBarSettingsSet, but the resource holds a single
			// GTEScaleBarStyleSettings object; each call returns a new instance, so a caller may
			// change it without affecting later calls.
			StringReader stringReader = new StringReader(Resources.GteScaleBarsStyleSettings);
			XmlSerializer xs = new XmlSerializer(typeof(GTEScaleBarStyleSettings));
			GTEScaleBarStyleSettings scaleBarStyleSettings = (GTEScaleBarStyleSettings) xs.Deserialize(stringReader);
			stringReader.Close();

			return scaleBarStyleSettings;
		}
	}
}
