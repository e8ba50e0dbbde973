/*
 * Builds small IL methods that read or write one field or property of an object passed in as
 * object, and wraps them in the GetHandler and SetHandler delegates. Every handler first loads and
 * converts its target argument, then loads or stores the member, and boxes or unboxes the value so
 * that values cross the delegate boundary as object. Value-type targets are handled through the
 * address of the boxed content, so setters change the boxed copy they receive.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace TIME.Tools.Reflection
{
    /// <summary>
    /// Compiles getters and setters of fields and properties into dynamic methods, which run faster than
    /// FieldInfo/PropertyInfo GetValue and SetValue.
    /// </summary>
    public static class DynamicMethodCompiler
    {
        public static GetHandler CreateGetHandler(Type type, FieldInfo field)
        {
            // The getter signature is object(object), matching GetHandler.
            DynamicMethod method = newMethod(typeof (object), new Type[] {typeof (object)});
            ILGenerator il = method.GetILGenerator();
            loadTarget(il, type);
            il.Emit(OpCodes.Ldfld, field);
            // The delegate returns object, so a value-type field such as a double must be boxed
            // before Ret.
            boxIfNeeded(il, field.FieldType);
            il.Emit(OpCodes.Ret);
            return (GetHandler) method.CreateDelegate(typeof (GetHandler));
        }

        public static SetHandler CreateSetHandler(Type type, FieldInfo field)
        {
            // A null return type makes the setter void, matching SetHandler.
            DynamicMethod method = newMethod(null, new Type[] {typeof (object), typeof (object)});
            ILGenerator il = method.GetILGenerator();
            loadTarget(il, type);
            il.Emit(OpCodes.Ldarg_1);
            // Unbox_Any unboxes a value type and acts as a cast for a reference type, so a wrong
            // value type fails at run time.
            il.Emit(OpCodes.Unbox_Any, field.FieldType);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            return (SetHandler) method.CreateDelegate(typeof (SetHandler));
        }

        public static GetHandler CreateGetHandler(Type type, PropertyInfo property)
        {
            // Passing true also returns a non-public getter; the skipVisibility flag in newMethod
            // lets the IL call it.
            MethodInfo getter = property.GetGetMethod(true);
            DynamicMethod method = newMethod(typeof (object), new Type[] {typeof (object)});
            ILGenerator il = method.GetILGenerator();
            loadTarget(il, type);
            // A value-type target is an address to the unboxed data, which needs a direct call;
            // class targets use a virtual call.
            il.Emit(type.IsValueType ? OpCodes.Call : OpCodes.Callvirt, getter);
            boxIfNeeded(il, property.PropertyType);
            il.Emit(OpCodes.Ret);
            return (GetHandler) method.CreateDelegate(typeof (GetHandler));
        }

        public static SetHandler CreateSetHandler(Type type, PropertyInfo property)
        {
            MethodInfo setter = property.GetSetMethod(true);
            DynamicMethod method = newMethod(null, new Type[] {typeof (object), typeof (object)});
            ILGenerator il = method.GetILGenerator();
            loadTarget(il, type);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Unbox_Any, property.PropertyType);
            il.Emit(type.IsValueType ? OpCodes.Call : OpCodes.Callvirt, setter);
            il.Emit(OpCodes.Ret);
            return (SetHandler) method.CreateDelegate(typeof (SetHandler));
        }

        private static DynamicMethod newMethod(Type returnType, Type[] parameterTypes)
        {
            // skipVisibility lets the method reach non-public members and types
            return new DynamicMethod(string.Empty, returnType, parameterTypes, typeof (DynamicMethodCompiler).Module, true);
        }

        private static void loadTarget(ILGenerator il, Type type)
        {
            il.Emit(OpCodes.Ldarg_0);
            // a boxed struct is changed in place through the address of its content
            il.Emit(type.IsValueType ? OpCodes.Unbox : OpCodes.Castclass, type);
        }

        private static void boxIfNeeded(ILGenerator il, Type valueType)
        {
            if (valueType.IsValueType)
                il.Emit(OpCodes.Box, valueType);
        }
    }
}
