using System;
using System.Collections.Generic;
using System.Text;

using TIME.Core;
using TIME.Core.Metadata;

using TIME.DataTypes;
using TIME.DataTypes.Utils;
using TIME.Tools.InitialStateMementos;

using TIME.Tools.Reflection;

namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// Takes a specialised view of a memento (BasicReflectionMemento) and serialises it into a string.
    /// </summary>
    /// <remarks>
    /// This serialiser is part of a regime set up to compact the strings representing the memento
    /// so that they are as short as possible, and so that jiggling around with contents of mementos
    /// doesn't break anything.
    /// 
    /// All functions are currently mapped so that the memento needs to be a BasicReflectionMemento.
    /// </remarks>
    [WorksWith(typeof(BasicReflectionMemento))]
    public class BasicMementoSerialiser : MementoSerialiser
    {
        #region Constructors

        static BasicMementoSerialiser()
        {
            entryseparator = '|';
            separator = ';';
            _formatter = new DoubleNumericValueFormatter();
        }

        public BasicMementoSerialiser()
        {
        }
        #endregion

        #region Core Functionality

        public override string serialise(IMemento memento)
        {
            // presume memento is a BasicReflectionMemento
            BasicReflectionMemento basicReflectionMemento = memento as BasicReflectionMemento;

            if (basicReflectionMemento.reflectedType == null)
                return "";

            StringBuilder sb = new StringBuilder();

            // add the type of the referenced object
            sb.Append(basicReflectionMemento.reflectedType.AssemblyQualifiedName);
            sb.Append(entryseparator);

            AccessorToValue accessorToValue = basicReflectionMemento.dictionary;
            foreach (AccessorMemberInfo mi in accessorToValue.Keys)
            {
                // add the property or field name
                sb.Append(mi.Name);
                sb.Append(separator);

                // add the value
                sb.Append(_formatter.toString(accessorToValue[mi]));
                sb.Append(entryseparator);
            }

            // remove the final entry separator
            sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        public override IMemento deserialise(string str)
        {
            BasicReflectionMemento memento = createEmpty();
            String[] components = str.Split(entryseparator);
            if (components.Length == 0 || components[0].Length == 0)
                return memento;

            Type reflectedType = Type.GetType(components[0]);
            memento.setReflectedType(reflectedType);

            // handle unknown types
            if (reflectedType == null)
            {
                throw new Exception("BasicMementoSerialiser.deserialise, unknown type '" + components[0] + "'");
            }

            for (int i = 1; i < components.Length; i++)
            {
                String[] nameAndValue = components[i].Split(separator);
                AccessorMemberInfo member = AccessorMemberInfo.instance(reflectedType, nameAndValue[0]);

                memento.dictionary[member] = (_formatter.parse(nameAndValue[1]));
            }
            return memento;
        }

        #endregion

        #region Protected Methods

        protected virtual BasicReflectionMemento createEmpty()
        {
            return new BasicReflectionMemento();
        }

        #endregion

        #region Protected Fields

        protected static DoubleNumericValueFormatter _formatter; // not very elegant ... blinkered to only look at doubles

        /// <summary>  
        /// entryseparator separates the entries (the type name and each name-value pair);
        /// separator separates a name from its value
        /// </summary>
        protected static char
            entryseparator,
            separator;

        #endregion
    }

    /// <summary>
    /// Deserialises memory state mementos from strings, (i.e. mementos created
    /// using the (Basic)MemoryStateMemento.
    /// </summary>
    public class BasicMemoryMementoSerialiser : BasicMementoSerialiser
    {
        #region Protected Methods

        protected override BasicReflectionMemento createEmpty()
        {
            return new BasicMemoryStateMemento();
        }

        #endregion
    }
}
