/*
 * Exposes dictionaries to COM callers by casting member values to the non-generic IDictionary,
 * creating an empty Dictionary<K,V> from two types, and reading entries whose keys are enums.
 */
namespace SharpProxy
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public class DictionaryProxy : IDictionaryProxy
    {
        public IDictionary GetPropertyAsDictionary(PropertyInfo property, object obj)
        {
            // The null index list means this only handles non-indexed properties; a value that is
            // not an IDictionary throws InvalidCastException.
            return (IDictionary)property.GetValue(obj, null);
        }
        public IDictionary GetFieldAsDictionary(FieldInfo field, object obj)
        {
            return (IDictionary)field.GetValue(obj);
        }
        public IDictionary NewDictionary(Type typKey, Type typValue)
        {
            return (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typKey, typValue));
        }
        public IDictionary GetDictionary(object obj)
        {
            return (IDictionary)obj;
        }
        public object GetEnumKeyValue(IDictionary dictionary, Type typKey, int key)
        {
            // Enum.ToObject boxes, for example, key 2 as the typKey member with value 2, so it
            // equals the stored enum key; a missing key yields null.
            return dictionary[Enum.ToObject(typKey, key)];
        }
    }
}
