/*
 * Shows one raster slice of a DataCube through RasterLayer, starting at slice 0. Setting layer
 * fetches that slice, and assigning a new cube resets to slice 0; both go through the raster
 * setter, which moves the subscription to the new raster.
 */
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;

namespace TIME.Visualisation.Layers
{
	/// <summary>
	/// Display a raster layer from the SpatialDataCube
	/// </summary>
	[WorksWith(typeof (DataCube))]
	public class DataCubeSpatialLayer:RasterLayer {

		protected DataCube _dataCube;
		
		protected int _layer;
		
		public DataCubeSpatialLayer(DataCube dc):base(dc.getRaster(0))
		{
			_layer=0;
			_dataCube=dc;
		}
		
		public DataCube dataCube
		{
			get {return _dataCube;}
			set 
			{
				_dataCube = value;
				_layer=0;
				raster=_dataCube.getRaster(0);
			}
		}

		public int layer
		{
			get {return _layer;}
			set
			{
				_layer=value;
				raster=_dataCube.getRaster(_layer);
			
			}
		}
		
		public override Data data{	
			get 
			{
                if (_dataCube == null)
                    return null;
                return _dataCube;}
		}
			

	}

}
