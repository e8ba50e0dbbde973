/*
 * Accumulates a raster member of a reflected item over a run. The first recordValues stores a copy
 * of the current raster, and each later call passes the current raster to add on that copy.
 */
using System;

using TIME.DataTypes;
using TIME.Tools.Reflection;

namespace TIME.Tools.ModelExecution
{
    public class RasterDataManagementItem : IDataManagementItem
    {
        public RasterDataManagementItem(ReflectedItem item)
        {
            _item = item;
        }
        
        private ReflectedItem _item;
        private Raster _raster;

        public Raster raster
        {
            get 
            {
                return _raster;
            }
        }

        #region IDataManagementItem Members

        public void recordValues(DateTime now)
        {
            Raster currentRaster = (Raster)(_item.itemValue);
            if (_raster == null)
            {
                _raster = (Raster)(currentRaster.copy());
            }
            else
            {
                _raster.add(currentRaster);
            }
        }

        public void initialiseDataStores(DateTime start, DateTime end, TimeStep tStep)
        {
            // Clearing the copy makes the next recordValues start a new accumulation. The start,
            // end and tStep arguments are not used.
            _raster = null;
        }

        public IDataManagementItem copy()
        {
            // Shares the same reflected item but starts with no accumulated raster.
            return new RasterDataManagementItem(_item);
        }

        #endregion
    }
}
