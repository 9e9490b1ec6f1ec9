/*
 * Builds the graphic elements for one PBB. Three group layouts are made from the same data,
 * properties and display, and the graphics container is searched for the "Approach Course" element
 * and an optional "Primary Navaid" element to anchor placement. The main PBB element sits at the
 * anchor envelope's lower-left values, and the threshold element at the approach envelope's
 * upper-right values. The sketch element and any plan-view elements, the latter placed from the
 * frame's bounds, follow. Every element returned is named, and the first two also carry the
 * persisted properties.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aviation.WelreTo.DTPE;
using ESRI.ArcGIS.Geometry;

namespace PBB.Engine
{
	public class PBBFactory
	{
		public static IElement[] CreateElements(IGraphicsContainer gc, IMapFrame frame, IMapFrame sketchFrame, IDisplay display, PBBData data, PBBPersistedProperties properties)
		{
			PBBGroupLayout groupLayout = new PBBGroupLayout(data,properties,display);
			THREGroupLayout threGroupLayout = new THREGroupLayout(data, properties, display);
			THRESketchGroupLayout threSketchGroupLayout = new THRESketchGroupLayout(data, sketchFrame, properties, display);
			IElement element = frame as IElement;
			IEnvelope puListEnvelope = new EnvelopeClass();
			element.QueryBounds(display, puListEnvelope);

			// The default cell height is used unless HeightOverride is positive; zero or a
			// negative override keeps .33768.
			double cellHeight = .33768;
			if (properties.HeightOverride > 0)
			{
				cellHeight = properties.HeightOverride;
			}

			IEnvelope approachBounds;
			// Throws PBBMissingElementException when the container has no "Approach Course"
			// element; approachBounds is filled whenever this call returns.
			IEnvelope snapBounds = FindPBBSnapPoint(gc, display, out approachBounds);

			if (snapBounds == null)
				throw new PBBMissingElementException(DTPEResources.FactoryMissingElements);

			IElement pbb = groupLayout.GetElement(snapBounds.YMin, snapBounds.XMin, PBBMiscConstants.PBBWidth, cellHeight);

			IElementProperties ep = pbb as IElementProperties;
			ep.CustomProperty = properties.GetProperties();
			ep.Name = "PBB";

			List<IElement> list = new List<IElement>();
			list.Add(pbb);

			// Anchored at the approach envelope's YMax and XMax, independent of whether a navaid
			// element was found.
			IElement thresh = threGroupLayout.GetElement(approachBounds.YMax, approachBounds.XMax, 0, .301);
			IElementProperties ep2 = thresh as IElementProperties;
			ep2.CustomProperty = properties.GetProperties();
			ep2.Name = "Rwy ldg & TDZE & ArptElev";
			list.Add(thresh);



			IElement sketch = threSketchGroupLayout.GetElement(0, 0, 0, .13);
			IElementProperties ep3 = sketch as IElementProperties;
			ep3.Name = "Sketch THRE/TDZE";
			list.Add(sketch);

			// Placed from the frame's top edge, left edge and width; a null result adds nothing.
			IElement[] pbbPlanView = groupLayout.GetPlanViewElements(puListEnvelope.YMax, puListEnvelope.XMin, puListEnvelope.Width);
			if (pbbPlanView != null)
			{
				foreach (IElement el in pbbPlanView)
				{
					IElementProperties epplan = el as IElementProperties;
					epplan.Name = "PBBPlanView";
					list.Add(el);
				}
			}



			return list.ToArray();

		}

		private static IEnvelope FindPBBSnapPoint(IGraphicsContainer gc, IDisplay display, out IEnvelope approachEnvelope)
		{
			// Reset rewinds the container's enumeration so that Next starts from the first
			// element.
			gc.Reset();
			IElement e = gc.Next();

			IElement pbbSnap = null;
			IElement approach = null;

			while (e != null)
			{
				IElementProperties ep = e as IElementProperties;
				// Names are compared case-insensitively; when several elements share a name, the
				// last one wins.
				if (ep.Name.ToUpper() == "Primary Navaid".ToUpper())
				{
					pbbSnap = e;
				}
				if (ep.Name.ToUpper() == "Approach Course".ToUpper())
				{
					approach = e;
				}

				e = gc.Next();
			}

			if (approach == null)
				throw new PBBMissingElementException(DTPEResources.MissingApproachElement);

			approachEnvelope = new EnvelopeClass();
			approach.QueryBounds(display, approachEnvelope);

			// The navaid element's bounds are preferred; without it, the PBB is anchored to the
			// approach element's bounds.
			IEnvelope ret = new EnvelopeClass();
			if (pbbSnap != null)
			{
				pbbSnap.QueryBounds(display, ret);
			}
			else if (approach != null)
			{
				approach.QueryBounds(display, ret);
			}
			else
			{
				return null;
			}

			return ret;
		}
	}

}
