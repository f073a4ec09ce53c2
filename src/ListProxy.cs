/*
 * Presents member values, method results or a plain object as the non-generic IList, and creates
 * an empty List<T> for a given element type.
 */
namespace SharpProxy
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public class ListProxy : IListProxy
    {
        public IList GetPropertyAsList(PropertyInfo property, object obj)
        {
            return (IList)property.GetValue(obj, null);
        }

        public IList GetFieldAsList(FieldInfo field, object obj)
        {
            return (IList)field.GetValue(obj);
        }
        public IList GetMethodReturnList(MethodInfo method, object obj, object[] parameters)
        {
            // The method's return value must implement IList, otherwise the cast throws.
            return (IList)method.Invoke(obj, parameters);
        }

        public IList ObjectAsList(object obj)
        {
            // A null object returns null; any other object that is not an IList throws on the
            // cast.
            if (obj == null)
            {
                return null;
            }
            return (IList)obj;
        }

        public IList NewList(Type typ)
        {
            return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(typ));
        }
    }
}
