/*
 * Converts an int from a COM caller into a boxed value of the given enum type.
 */
namespace SharpProxy
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public class EnumProxy : IEnumProxy
    {
        public object intToObject(Type typ, int value)
        {
            return Enum.ToObject(typ, value);
        }
    }
}
