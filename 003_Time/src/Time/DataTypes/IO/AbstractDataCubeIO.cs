using System;
using TIME.Core;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Base of the readers and writers of files holding one data cube.
    /// </summary>
    public abstract class AbstractDataCubeIO : DataFileIO
    {
        protected DataCube _cube;

        public override Data[] dataSets
        {
            get { return _cube == null ? new Data[0] : new Data[] { _cube }; }
        }

        public override IGeometry geometry
        {
            get { return _cube; }
        }

        /// <summary>
        /// True when there is a cube to save.
        /// </summary>
        public override bool canSave(string filename)
        {
            return _cube != null;
        }

        protected override void useData(Data d)
        {
            _cube = (DataCube)d;
        }

        /// <summary>
        /// The date of a layer as written in file and entry names: yyyyMMdd for daily layers,
        /// yyyyMM monthly, yyyy annual, yyyyMMddHHmm for the other even steps (hourly...).
        /// </summary>
        protected string dateString(DataCube cube, int layer)
        {
            DateTime dt = cube.timeForLayer(layer);
            TimeStep ts = cube.timeStep;
            if (ts == TimeStep.Daily)
                return dt.ToString("yyyyMMdd");
            if (ts == TimeStep.Monthly)
                return dt.ToString("yyyyMM");
            if (ts == TimeStep.Annual)
                return dt.ToString("yyyy");
            if (ts == TimeStep.Hourly || ts is EvenTimeStep)
                return dt.ToString("yyyyMMddHHmm");
            return dt.ToString("yyyyMMdd");
        }
    }
}
