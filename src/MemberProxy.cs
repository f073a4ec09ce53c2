/*
 * Sets decimal-typed fields and properties from doubles, and invokes methods while passing back
 * one out or ref argument.
 */
namespace SharpProxy
{
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public class MemberProxy : IMemberProxy
    {
        public void SetDecimalFieldValue(FieldInfo field, object obj, double value)
        {
            // The double is converted to decimal before storing, because reflection will not widen
            // a double into a decimal member.
            field.SetValue(obj, (decimal)value);
        }

        public void SetDecimalPropertyValue(PropertyInfo property, object obj, double value)
        {
            property.SetValue(obj, (decimal)value, null);
        }
        public object InvokeMethod(MethodInfo method, object obj, object[] parameters, int outIndex, out object outParam)
        {
            object ret = method.Invoke(obj, parameters);
            // Reflection writes out and ref results back into parameters, so this slot holds the
            // method's out value.
            outParam = parameters[outIndex];
            return ret;
        }
    }
}
