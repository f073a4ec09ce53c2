/*
 * Invokes a method and pairs its result with the declared return type in a Structor for reading
 * fields by name.
 */
namespace SharpProxy
{
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public class StructProxy : IStructProxy
    {
        public IStructor InvokeStructReturnMethod(MethodInfo method, object obj, object[] parameters)
        {
            return new Structor(method.ReturnType, method.Invoke(obj, parameters));
        }
    }
}
