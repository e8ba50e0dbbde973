/*
 * Shows a ParameterSet as a six-column DataTable with Name, Value, Min, Max, Units and
 * Description, and writes edits back to the set. Assigning the parameters property checks
 * modelType and rebuilds all rows through createRows. When a cell changes, ColumnChanged pushes a
 * Value, Min or Max edit into the ParameterSet, turns on boundary enforcement, and reloads every
 * row from the set. The _loadingData flag keeps the handler from reacting to rows the table writes
 * itself.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using TIME.Tools.Optimisation;

namespace TIME.Winforms.Parameters
{
    /// <summary>
    /// Represents a DataTable that can be bound to a ParameterSet.  The class
    /// is intended to be used as a provider to databinding between a ParameterSet
    /// and a DataGridView.
    /// </summary>
    [ToolboxItem(true)] 
    public class ParamSetDataTable : DataTable
    {
        /// <summary>
        /// The constructors set this to true and only createRows clears it, so cell edits are
        /// ignored until a parameter set has been assigned.
        /// </summary>
        private bool _loadingData = false;
        private ParameterSet _parameters;
        private DataColumn maxColumn;

        private DataColumn members;

        private DataColumn minColumn;
        private DataColumn parameterValues;
        private bool _readOnly = false;
        #region Constructors
        public ParamSetDataTable()
        {
            initConstructor();
            addColumns();
        }

        public ParamSetDataTable(string s) : base(s)
        {
            initConstructor();
            addColumns();
        }
        #endregion
        /// <summary>
        /// A null assignment is ignored, so the previous set and its rows stay in place. A non-null
        /// set without a modelType throws before anything is replaced.
        /// </summary>
        public ParameterSet parameters
        {
            get { return _parameters; }
            set
            {
                if (value != null)
                {
                    if (value.modelType == null)
                        throw new ArgumentNullException("value.modelType", 
                            this.GetType() + " requires a parameter set with its modelType property non-null");
                    _parameters = value;
                    createRows();
                }
            }
        }

        public bool readOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                // Only the Value column changes here. Min and Max keep their old flag until
                // loadDataFromParameterSet restores all three from _readOnly.
                _readOnly = value;
                if (parameterValues != null)
                {
                    parameterValues.ReadOnly = value;
                }
            }
        }

        private void initConstructor()
        {
            _loadingData = true;
            this.ColumnChanged += new DataColumnChangeEventHandler(ParamSetDataTable_ColumnChanged);
        }
        private void addColumns()
        {
            // BeginInit and EndInit bracket the rebuild, so the six columns are committed together
            // in the order they are added below.
            this.BeginInit();
            this.Columns.Clear();
            members = new DataColumn("Name");
            members.DataType = typeof(ReflectedItems.MemberInfoWrapper);
            members.ReadOnly = true;

            parameterValues = new DataColumn("Value");
            parameterValues.DataType = Type.GetType("System.Double");
            parameterValues.DefaultValue = 0;
            parameterValues.ReadOnly = _readOnly;

            minColumn = new DataColumn("Min");
            minColumn.DataType = Type.GetType("System.Double");
            minColumn.DefaultValue = 0;
            minColumn.ReadOnly = _readOnly;

            maxColumn = new DataColumn("Max");
            maxColumn.DataType = Type.GetType("System.Double");
            maxColumn.DefaultValue = 0;
            maxColumn.ReadOnly = _readOnly;

            DataColumn units = new DataColumn("Units");
            units.DataType = typeof(TIME.Core.Unit);
            units.DefaultValue = System.DBNull.Value;
            units.ReadOnly = true;

            DataColumn description = new DataColumn("Description");
            description.DataType = typeof(string);
            description.DefaultValue = System.DBNull.Value;
            description.ReadOnly = true;

            this.Columns.Add(members);
            this.Columns.Add(parameterValues);
            this.Columns.Add(minColumn);
            this.Columns.Add(maxColumn);
            this.Columns.Add(units);
            this.Columns.Add(description);
            this.EndInit();
        }
        private void createRows()
        {
            _loadingData = true;
            try
            {
                Rows.Clear();
                if (_parameters != null)
                {
                    // Rows follow sortedEntries order. loadDataFromParameterSet later matches rows
                    // to entries by this same index.
                    foreach (ParameterSpec parameterInfo in _parameters.sortedEntries)
                    {
                        // The open limits Double.MinValue and Double.MaxValue are shown as
                        // negative and positive infinity. For example, a spec with max equal to
                        // Double.MaxValue displays +∞ in the Max cell.
                        this.Rows.Add(new object[] {
                            new ReflectedItems.MemberInfoWrapper(parameterInfo.accessor.member),
                            parameterInfo.Value,
                            parameterInfo.min == Double.MinValue ? Double.NegativeInfinity : parameterInfo.min, 
                            parameterInfo.max == Double.MaxValue ? Double.PositiveInfinity : parameterInfo.max,
                            Core.Metadata.CalculationUnitsAttribute.ExpectedUnits(parameterInfo.accessor.member),
                            description(parameterInfo.accessor.member)
                        });
                    }
                }
            }
            finally
            {
                _loadingData = false;
            }
        }

        private string description(MemberInfo member)
        {
            string descr = Core.Metadata.SummaryAttribute.GetSummary(member);
            // Only an empty summary falls back to the aka name. A null summary is returned as is.
            if (descr == "")
            {
                descr = Core.Metadata.AkaAttribute.FindAka(member);
            }
            return descr;
        }
        /// <summary>
        /// Refresh the existing rows of this table from the parameters in _parameters,
        /// then accept changes.
        /// </summary>
        private void loadDataFromParameterSet()
        {
            _loadingData = true;
            BeginLoadData();

            try
            {
                // Every column is made writable first, because ADO.NET refuses to assign a value
                // to a read-only column on an existing row.
                allColumnsReadOnly(false);
                if (_parameters != null)
                {
                    ParameterSpec[] allEntries = _parameters.sortedEntries;
                    // Row i is overwritten with entry i. This assumes the rows were created by
                    // createRows from the same set, so the order and count match.
                    for (int i = 0; i < allEntries.Length; i++)
                    {
                        ParameterSpec parameterInfo = allEntries[i];
                        Rows[i].ItemArray = new object[] {
                            new ReflectedItems.MemberInfoWrapper(parameterInfo.accessor.member),
                            parameterInfo.Value,
                            parameterInfo.min == Double.MinValue ? Double.NegativeInfinity : parameterInfo.min, 
                            parameterInfo.max == Double.MaxValue ? Double.PositiveInfinity : parameterInfo.max,
                            Core.Metadata.CalculationUnitsAttribute.ExpectedUnits(parameterInfo.accessor.member),
                            description(parameterInfo.accessor.member)
                        };
                    }
                    // AcceptChanges marks the reloaded rows as unchanged, so the reload does not
                    // appear as a pending user edit.
                    AcceptChanges();
                }
            } 
            finally
            {
                // Locking all columns and then unlocking only Value, Min and Max by _readOnly
                // keeps Name, Units and Description permanently read-only.
                allColumnsReadOnly(true);

                parameterValues.ReadOnly = _readOnly;
                minColumn.ReadOnly = _readOnly;
                maxColumn.ReadOnly = _readOnly;

                EndLoadData();
                _loadingData = false;

            }
        }

        private void allColumnsReadOnly(bool readOnly)
        {
            foreach (DataColumn c in Columns)
            {
                c.ReadOnly = readOnly;
            }
        }

        /// <summary>
        /// Handles the event when a table column value changes.  In this case the table should already have been
        /// modified, but the associated ParameterSet may not be up to date.
        /// </summary>
        private void ParamSetDataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The table's own writes during createRows and loadDataFromParameterSet end here,
            // which prevents a reload loop.
            if (_loadingData) return;

            DataRow row = e.Row;
            // The Name cell holds the wrapper that identifies which ParameterSpec the row edits.
            MemberInfo member = ((ReflectedItems.MemberInfoWrapper)(row[this.members])).member;

            // A cleared (DBNull) cell is not written to the set, but the reload below still
            // overwrites it with the set's current value.
            if (member != null && !row.IsNull(e.Column))
            {
                if (e.Column == parameterValues)
                {
                    Double newValue = (Double)row[this.parameterValues];
                    this._parameters[member] = newValue;
                }
                else if (e.Column == minColumn)
                {
                    Double newMin = (Double)row[minColumn];
                    this._parameters.paramSpec(member).min = newMin;
                }
                else if (e.Column == maxColumn)
                {
                    Double newMax = (Double)row[maxColumn];
                    this._parameters.paramSpec(member).max = newMax;
                }

            }
            //Because min/max changes may necessitate revisiting the values of all parameters...
            _parameters.enforceBoundaries = true;
            // The whole table is refreshed, so a value the set has adjusted to a new limit shows
            // the adjusted number. For example, lowering Max below Value may change that row's
            // Value cell.
            loadDataFromParameterSet();
        }
    }
}
