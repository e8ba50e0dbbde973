/*
 * Holds one ParameterSpec per model parameter, keyed by member, along with the objective values
 * reached with these values. A set can be filled from a model type (defaults or a fresh instance),
 * from a model instance, from another set, from its tab-separated text form or from XML.
 * Constraints are created from SubjectTo attributes only after every spec exists, because a
 * constraint looks up the specs that constrain it. Copies clone each constraint against the new
 * set, so its bounds follow the copy's values. Searches use sortedForOptimisation and CompareTo;
 * applyParametersTo writes the values back into a model before a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TIME.Core.Metadata;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// The values of the parameters (double or int members marked [Parameter]) of a model type,
    /// each with its range and status, and the objective value reached with them. Parameter sets
    /// sort by their minimisable objective value (not yet evaluated last).
    /// </summary>
    [Serializable]
    public class ParameterSet : IComparable, IXmlSerializable
    {
        private const string ParameterElement = "Parameter";
        /// <summary>
        /// Text and XML use the invariant culture and the "R" format, so doubles read back to the
        /// same value whatever the current culture is.
        /// </summary>
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        private Type _modelType;
        private Dictionary<AccessorMemberInfo, ParameterSpec> _specs = new Dictionary<AccessorMemberInfo, ParameterSpec>();
        /// <summary>
        /// NaN means the set has not been evaluated; CompareTo sorts such sets last.
        /// </summary>
        private double _objValue = double.NaN;
        private double _minimisableObjValue = double.NaN;
        private bool _ignoreConstraints;

        /// <summary>
        /// Starts with no specs and no model type; tryParse and XML reading fill it in.
        /// </summary>
        public ParameterSet()
        {
        }

        public ParameterSet(Type modelType) : this(modelType, false)
        {
        }

        /// <summary>
        /// With useInstanceDefaults, the values are those of a new instance of the model type;
        /// otherwise the members' DefaultValue (0 without one)
        /// </summary>
        public ParameterSet(Type modelType, bool useInstanceDefaults)
        {
            _modelType = modelType;
            // With useInstanceDefaults the model type needs a public parameterless constructor.
            object instance = useInstanceDefaults ? Activator.CreateInstance(modelType) : null;
            foreach (AccessorMemberInfo ami in parameterMembers(modelType))
            {
                double value = instance != null ? Convert.ToDouble(ami.GetValue(instance)) : defaultValue(ami);
                _specs[ami] = new ParameterSpec(ami, value, this);
            }
            // Runs after the loop, because a constraint's constrainers are found through paramSpec
            // and must already be in the set.
            initConstraints();
        }

        /// <summary>
        /// The parameters of the model's type, with the model's values
        /// </summary>
        public ParameterSet(object model)
        {
            _modelType = model.GetType();
            foreach (AccessorMemberInfo ami in parameterMembers(_modelType))
            {
                _specs[ami] = new ParameterSpec(ami, Convert.ToDouble(ami.GetValue(model)), this);
            }
            initConstraints();
        }

        public ParameterSet(ParameterSet source)
        {
            _modelType = source._modelType;
            _objValue = source._objValue;
            _minimisableObjValue = source._minimisableObjValue;
            _ignoreConstraints = source._ignoreConstraints;
            // The first pass creates every spec bound to this set. The second clones the
            // constraints, so that a clone bound to this set finds all its specs already in place.
            foreach (ParameterSpec spec in source._specs.Values)
            {
                _specs[spec.accessor] = new ParameterSpec(spec, this);
            }
            foreach (ParameterSpec spec in source._specs.Values)
            {
                if (spec._constraint != null)
                    _specs[spec.accessor]._constraint = spec._constraint.clone(this);
            }
        }

        private static List<AccessorMemberInfo> parameterMembers(Type modelType)
        {
            List<AccessorMemberInfo> result = new List<AccessorMemberInfo>();
            // Double members come before int members; only members carrying ParameterAttribute are
            // taken.
            result.AddRange(AccessorMemberInfo.GetFieldsAndProperties(modelType, typeof (double), typeof (ParameterAttribute)));
            result.AddRange(AccessorMemberInfo.GetFieldsAndProperties(modelType, typeof (int), typeof (ParameterAttribute)));
            return result;
        }

        private static double defaultValue(AccessorMemberInfo ami)
        {
            object[] attributes = ami.GetCustomAttributes(typeof (DefaultValueAttribute), true);
            // Without a DefaultValue attribute the value is 0; the attribute's value is converted,
            // so an int default works too.
            return attributes.Length == 0 ? 0.0 : Convert.ToDouble(((DefaultValueAttribute) attributes[0]).Value);
        }

        private void initConstraints()
        {
            foreach (ParameterSpec spec in _specs.Values)
            {
                // Only the first SubjectTo attribute of a member is used.
                object[] subjectTo = spec.member.GetCustomAttributes(typeof (SubjectToAttribute), true);
                if (subjectTo.Length == 0)
                    continue;
                // The constraint type is created with this set as its constructor argument, so it
                // must have a constructor that accepts a ParameterSet.
                spec._constraint = (Constraint) Activator.CreateInstance(((SubjectToAttribute) subjectTo[0]).ConstraintType, this);
                foreach (AccessorMemberInfo constrainer in spec._constraint.constrainedBy)
                {
                    ParameterSpec constraining = paramSpec(constrainer);
                    // A constrainer that is not a parameter of this set is skipped rather than
                    // marked.
                    if (constraining != null)
                        constraining._constrains = true;
                }
            }
        }

        public Type modelType
        {
            get { return _modelType; }
        }

        public int Count
        {
            get { return _specs.Count; }
        }

        public Dictionary<AccessorMemberInfo, ParameterSpec>.KeyCollection Keys
        {
            get { return _specs.Keys; }
        }

        internal IEnumerable<ParameterSpec> specs
        {
            get { return _specs.Values; }
        }

        public double objValue
        {
            get { return _objValue; }
            set { _objValue = value; }
        }

        public double minimisableObjValue
        {
            get { return _minimisableObjValue; }
            set { _minimisableObjValue = value; }
        }

        /// <summary>
        /// Counts int parameters as well, which optimisedParameters leaves out of the searches.
        /// </summary>
        public int CountFreeParams
        {
            get
            {
                int result = 0;
                foreach (ParameterSpec spec in _specs.Values)
                {
                    if (!spec.isFixed) result++;
                }
                return result;
            }
        }

        /// <summary>
        /// Write-only: the flag is passed to every spec.
        /// </summary>
        public bool enforceBoundaries
        {
            set
            {
                foreach (ParameterSpec spec in _specs.Values)
                {
                    spec.enforceBoundaries = value;
                }
            }
        }

        /// <summary>
        /// While true, constraints do not bound the parameters; turned off, the constrained values
        /// are brought back within their constraints.
        /// </summary>
        public bool ignoreConstraints
        {
            get { return _ignoreConstraints; }
            set
            {
                _ignoreConstraints = value;
                // Switching constraints on only sets the flag. Switching them off runs each
                // constrained value back through setValue, so it is bounded again by its
                // constraint.
                if (value) return;
                foreach (ParameterSpec spec in _specs.Values)
                {
                    if (spec.isConstrained) spec.setValue(spec.Value);
                }
            }
        }

        /// <summary>
        /// The parameters, those constraining others first
        /// </summary>
        public ParameterSpec[] sortedForOptimisation
        {
            get
            {
                List<ParameterSpec> result = new List<ParameterSpec>(_specs.Values);
                // Both groups keep the dictionary's order. Example: a constrained by b, then b and
                // c, gives b, a, c, so b's value is set before the bounds of a depend on it.
                List<ParameterSpec> constraining = result.FindAll(s => s.constrains);
                result.RemoveAll(s => s.constrains);
                constraining.AddRange(result);
                return constraining.ToArray();
            }
        }

        /// <summary>
        /// The parameters in the order of their members (by name)
        /// </summary>
        public ParameterSpec[] sortedEntries
        {
            get
            {
                List<AccessorMemberInfo> keys = new List<AccessorMemberInfo>(_specs.Keys);
                keys.Sort();
                return keys.ConvertAll(k => _specs[k]).ToArray();
            }
        }

        public ParameterSpec paramSpec(AccessorMemberInfo ami)
        {
            ParameterSpec spec;
            // Gives null for a null key or a member that is not in the set; the indexers, minimum,
            // maximum and isFixed then throw a NullReferenceException.
            return ami != null && _specs.TryGetValue(ami, out spec) ? spec : null;
        }

        public ParameterSpec paramSpec(MemberInfo member)
        {
            return member == null ? null : paramSpec(AccessorMemberInfo.instance(member));
        }

        public double this[AccessorMemberInfo ami]
        {
            get { return paramSpec(ami).Value; }
            // The setter goes through setValue, whereas Add and CopyValuesFrom assign Value
            // directly.
            set { paramSpec(ami).setValue(value); }
        }

        public double this[MemberInfo member]
        {
            get { return paramSpec(member).Value; }
            set { paramSpec(member).setValue(value); }
        }

        public double this[FieldInfo field]
        {
            get { return this[(MemberInfo) field]; }
            set { this[(MemberInfo) field] = value; }
        }

        /// <summary>
        /// Adds (or sets) the parameter of the member; a null member is ignored
        /// </summary>
        public void Add(MemberInfo member, double value)
        {
            if (member == null) return;
            AccessorMemberInfo ami = AccessorMemberInfo.instance(member);
            // An existing spec keeps its range and status and only its value changes. A new spec
            // gets no constraint, since initConstraints does not run here.
            if (_specs.ContainsKey(ami))
                _specs[ami].Value = value;
            else
                _specs[ami] = new ParameterSpec(ami, value, this);
        }

        public double minimum(AccessorMemberInfo ami)
        {
            return paramSpec(ami).min;
        }

        public double maximum(AccessorMemberInfo ami)
        {
            return paramSpec(ami).max;
        }

        public bool isFixed(AccessorMemberInfo ami)
        {
            return paramSpec(ami).isFixed;
        }

        /// <summary>
        /// Takes the values of the parameters both sets have
        /// </summary>
        public void CopyValuesFrom(ParameterSet source)
        {
            foreach (ParameterSpec spec in source._specs.Values)
            {
                ParameterSpec mine = paramSpec(spec.accessor);
                // Parameters found only in the source are ignored, and those found only here keep
                // their values. The objective values are not copied.
                if (mine != null) mine.Value = spec.Value;
            }
        }

        /// <summary>
        /// Sets the parameter values into the model (rounded for int members)
        /// </summary>
        public void applyParametersTo(object model)
        {
            foreach (ParameterSpec spec in _specs.Values)
            {
                Type valueType = spec.member is FieldInfo ? ((FieldInfo) spec.member).FieldType : ((PropertyInfo) spec.member).PropertyType;
                // Int members receive Math.Round of the value, which rounds halves to even: 2.5
                // gives 2 and 3.5 gives 4. Fixed parameters are written too.
                object value = valueType == typeof (int) ? (object) (int) Math.Round(spec.Value) : spec.Value;
                spec.accessor.SetValue(model, value);
            }
        }

        /// <summary>
        /// The smallest interval holding the values of the parameter in the sets
        /// </summary>
        public static void GetSmallestIntervalForValues(ParameterSet[] sets, AccessorMemberInfo ami, out double min, out double max)
        {
            // Example: values 0.3, 0.1 and 0.7 give min 0.1 and max 0.7. With no sets, min stays
            // double.MaxValue and max stays double.MinValue. Every set must hold the parameter.
            min = double.MaxValue;
            max = double.MinValue;
            foreach (ParameterSet set in sets)
            {
                min = Math.Min(min, set[ami]);
                max = Math.Max(max, set[ami]);
            }
        }

        public int CompareTo(object obj)
        {
            // Comparing with an object that is not a ParameterSet throws an InvalidCastException.
            ParameterSet other = (ParameterSet) obj;
            if (double.IsNaN(_minimisableObjValue))
                return double.IsNaN(other._minimisableObjValue) ? 0 : 1;
            if (double.IsNaN(other._minimisableObjValue))
                return -1;
            // Example: minimisable values 2, NaN and 1 sort to 1, 2, NaN, so index 0 of a sorted
            // array holds the best evaluated set.
            return _minimisableObjValue.CompareTo(other._minimisableObjValue);
        }

        #region Text form

        /// <summary>
        /// A header with the objective value, then one line per parameter:
        /// name, value, min, max, fixed and decimal places, separated by tabs
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The header has exactly two tab-separated fields, and tryParse recognises it by that
            // count. Only objValue is written; minimisableObjValue and ignoreConstraints are not
            // part of the text form.
            sb.Append("Parameter set, objective value\t").Append(_objValue.ToString("R", Invariant)).Append(Environment.NewLine);
            foreach (ParameterSpec spec in _specs.Values)
            {
                // Six fields per parameter. The name must be one that
                // AccessorMemberInfo.getMemberInfo can find on the model type when the text is
                // read back. isFixed is written as True or False, which bool.Parse accepts.
                sb.Append(spec.Name).Append('\t')
                    .Append(spec.Value.ToString("R", Invariant)).Append('\t')
                    .Append(spec.min.ToString("R", Invariant)).Append('\t')
                    .Append(spec.max.ToString("R", Invariant)).Append('\t')
                    .Append(spec.isFixed).Append('\t')
                    .Append(spec.decimalPlaces).Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads a parameter set of the model type back from its ToString form
        /// </summary>
        public static bool tryParse(out ParameterSet result, string text, Type modelType)
        {
            result = null;
            ParameterSet ps = new ParameterSet {_modelType = modelType};
            // Splitting on both characters and dropping empty entries handles both \r\n and \n
            // line endings.
            foreach (string line in text.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = line.Split('\t');
                // Any line with two fields is taken as the header, wherever it appears. If its
                // number fails to parse, the whole text is rejected.
                if (fields.Length == 2)
                {
                    double obj;
                    if (!double.TryParse(fields[1], NumberStyles.Float, Invariant, out obj)) return false;
                    ps._objValue = obj;
                    continue;
                }
                // Any other field count rejects the whole text, and result stays null.
                if (fields.Length != 6) return false;
                // A value that fails to parse, caught as FormatException or ArgumentException,
                // also makes the method return false.
                try
                {
                    ps.addSpec(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5]);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            // minimisableObjValue stays NaN, so a parsed set sorts after evaluated ones until it
            // is evaluated.
            ps.initConstraints();
            result = ps;
            return true;
        }

        private void addSpec(string name, string value, string min, string max, string isFixed, string decimalPlaces)
        {
            AccessorMemberInfo ami = AccessorMemberInfo.getMemberInfo(_modelType, name);
            // The range and status are set after construction. If a name appears twice, the later
            // line replaces the earlier spec.
            ParameterSpec spec = new ParameterSpec(ami, double.Parse(value, Invariant), this);
            spec.min = double.Parse(min, Invariant);
            spec.max = double.Parse(max, Invariant);
            spec.isFixed = bool.Parse(isFixed);
            spec.decimalPlaces = int.Parse(decimalPlaces, Invariant);
            _specs[ami] = spec;
        }

        #endregion

        #region XML serialisation

        XmlSchema IXmlSerializable.GetSchema()
        {
            // Returns null, as IXmlSerializable implementations are expected to.
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Type.GetType gets the assembly-qualified name that WriteXml wrote, so the model type
            // can be found outside this assembly.
            _modelType = Type.GetType(reader.GetAttribute("modelType"));
            _objValue = double.Parse(reader.GetAttribute("objValue"), Invariant);
            _minimisableObjValue = double.Parse(reader.GetAttribute("minimisableObjValue"), Invariant);
            // IsEmptyElement must be read before ReadStartElement moves past the element. An empty
            // element has no end tag to read.
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty) return;
            // MoveToContent skips whitespace, and the loop stops at the end tag of the set.
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                addSpec(reader.GetAttribute("name"), reader.GetAttribute("value"), reader.GetAttribute("min"),
                        reader.GetAttribute("max"), reader.GetAttribute("isFixed"), reader.GetAttribute("decimalPlaces"));
                // Skip moves past the whole Parameter element, including any content it holds.
                reader.Skip();
            }
            reader.ReadEndElement();
            // As in the constructors, constraints are built only once every spec has been read.
            initConstraints();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // The enclosing element is written by the caller; this method adds its attributes and
            // one Parameter child per spec.
            writer.WriteAttributeString("modelType", _modelType.AssemblyQualifiedName);
            writer.WriteAttributeString("objValue", _objValue.ToString("R", Invariant));
            writer.WriteAttributeString("minimisableObjValue", _minimisableObjValue.ToString("R", Invariant));
            foreach (ParameterSpec spec in _specs.Values)
            {
                writer.WriteStartElement(ParameterElement);
                writer.WriteAttributeString("name", spec.Name);
                writer.WriteAttributeString("value", spec.Value.ToString("R", Invariant));
                writer.WriteAttributeString("min", spec.min.ToString("R", Invariant));
                writer.WriteAttributeString("max", spec.max.ToString("R", Invariant));
                writer.WriteAttributeString("isFixed", spec.isFixed.ToString());
                writer.WriteAttributeString("decimalPlaces", spec.decimalPlaces.ToString(Invariant));
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
