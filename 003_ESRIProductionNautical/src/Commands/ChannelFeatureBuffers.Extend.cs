using System;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical.Commands
{
	public partial class ChannelFeatureBuffers
	{
		/// <summary>
		/// The line lengthened by dDistance at both ends, each end moved on along the direction of
		/// its end segment, so that buffers of a side reach past the channel's corners.
		/// </summary>
		public IPolyline ExtendPolyline(IPolyline ipPolyline, double dDistance)
		{
			IPointCollection ipPoints = ipPolyline as IPointCollection;
			int iCount = ipPoints.PointCount;
			if (iCount < 2)
				return ipPolyline;

			object missing = Type.Missing;
			IPointCollection ipExtended = new PolylineClass();
			for (int i = 0; i < iCount; i++)
			{
				IPoint ipPoint = new PointClass();
				ipPoint.PutCoords(ipPoints.get_Point(i).X, ipPoints.get_Point(i).Y);
				if (i == 0)
					MovePoint(ipPoint, ipPoints.get_Point(1), dDistance);
				else if (i == iCount - 1)
					MovePoint(ipPoint, ipPoints.get_Point(iCount - 2), dDistance);
				ipExtended.AddPoint(ipPoint, ref missing, ref missing);
			}
			IPolyline ipResult = (IPolyline)ipExtended;
			ipResult.SpatialReference = ipPolyline.SpatialReference;
			return ipResult;
		}

		/// <summary>
		/// Moves the point away from its neighbour, on the line through both, by dDistance.
		/// </summary>
		private static void MovePoint(IPoint ipPoint, IPoint ipNeighbour, double dDistance)
		{
			double dx = ipPoint.X - ipNeighbour.X;
			double dy = ipPoint.Y - ipNeighbour.Y;
			double dLength = Math.Sqrt(dx * dx + dy * dy);
			if (dLength == 0)
				return;
			ipPoint.PutCoords(ipPoint.X + dx / dLength * dDistance, ipPoint.Y + dy / dLength * dDistance);
		}
	}
}
