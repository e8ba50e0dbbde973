using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using TIME.Tools.Reflection;

namespace TIME.Winforms.ReflectedItems {
    /// <summary>
    /// Class for handling class-types for listboxes and comboboxes
    /// </summary>
    public class TypeWrapper : MemberInfoWrapper {
        /// <summary>
        /// allows parameterizing of the "type" part of the string representation
        /// </summary>
        public const string TYPE_MEMBER_NAME = "type";
        
        // private member variables

        /// <summary>
        /// type to wrap around
        /// </summary>
        private readonly Type _type;

        /// <summary>
        /// Override Constructor
        /// </summary>
        /// <param name="t"></param>
        public TypeWrapper(Type t) : base(t) {
            _type = t;
        }

        /// <summary>
        /// wrapped type
        /// </summary>
        public Type type {
            get { return this._type; }
        }

        /// <summary>
        /// creates wrappers for an array of types
        ///</summary>
        /// <param name="types"></param>
        public static TypeWrapper[] wrappers(Type[] types) {
            TypeWrapper[] wrappers = new TypeWrapper[types.Length];
            for (int i = 0; i < types.Length; i++) {
                wrappers[i] = new TypeWrapper(types[i]);
            }
            return wrappers;
        } //static TypeWrapper[] wrappers(Type[] types)


        /// <summary>
        /// gets the currently selected Type from a listBox
        /// </summary>
        /// <param name="listBox"></param>
        public static Type selectedItem(ListBox listBox) {
            object o = listBox.SelectedItem;
            TypeWrapper wrapper = o as TypeWrapper;
            if (wrapper != null) {
                return wrapper.type;
            } else {
                return null;
            }
        } //static Type selectedItem(ListBox listBox)


        /// <summary>
        /// gets the currently selected Type from a comboBox
        /// </summary>
        /// <param name="comboBox"></param>
        public static Type selectedItem(ComboBox comboBox) {
            object o = comboBox.SelectedItem;
            TypeWrapper wrapper = o as TypeWrapper;
            if (wrapper != null) {
                return wrapper.type;
            } else {
                return null;
            }
        } //static Type selectedItem(ComboBox comboBox)


        /// <summary>
        /// finds a type in a comboBox and sets this as SelectedItem
        /// </summary>
        /// <param name="selectedType"></param>
        /// <param name="cb"></param>
        public static void findInComboBox(Type selectedType, ComboBox cb) {
            TypeWrapper searchFor = null;
            foreach (object o in cb.Items) {
                TypeWrapper wrapper = o as TypeWrapper;
                if ((wrapper != null) && (wrapper.type == selectedType)) {
                    searchFor = wrapper;
                    break;
                }
            }
            if (searchFor != null) {
                cb.SelectedItem = searchFor;
            }
        } //static void findInComboBox


        /// <summary>
        /// Retrieves all types from a collection of Types
        /// </summary>
        public static Type[] types(ICollection collection) {
            List<Type> result = new List<Type>();
            foreach (TypeWrapper wrapper in collection) {
                result.Add(wrapper.type);
            }
            return result.ToArray();
        } //static Type[] types(ICollection collection)


        /// <summary>
        /// Configures a ListBox for showing TypeWrappers for a set of types
        /// </summary>
        /// <param name="listCtrl"></param>
        /// <param name="types"></param>
        public static void configure(ListBox listCtrl, Type[] types) {
            listCtrl.SuspendLayout();
            listCtrl.BeginUpdate();
            listCtrl.Items.Clear();
            listCtrl.Items.AddRange(wrappers(types));

            ReflectionWrapper.configure(listCtrl);

            listCtrl.EndUpdate();
            listCtrl.ResumeLayout();
        } //static void configure(ListBox listCtrl, Type[] types)


        /// <summary>
        /// Configures a ComboBox for showing TypeWrappers for a set of types
        /// </summary>
        public static void configure(ComboBox comboBox, Type[] types) {
            comboBox.SuspendLayout();
            comboBox.BeginUpdate();
            comboBox.Items.Clear();
            comboBox.Items.AddRange(wrappers(types));

            ReflectionWrapper.configure(comboBox);

            comboBox.EndUpdate();
            comboBox.ResumeLayout();
        } //static void configure(ComboBox comboBox, Type[] types)
    } //class TypeWrapper
} //namespace TIME.Winforms.ReflectedItems
