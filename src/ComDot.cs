/*
 * Declares the COM-visible interfaces, each with a fixed GUID, through which a COM client drives
 * .NET reflection: reading members as dictionaries or lists, building generic collections, turning
 * ints into enum values, setting decimal members from doubles, invoking methods and reading struct
 * results. Two of the implementations live here. Structor pairs a struct value with its type so
 * that its fields can be read by name. AppProxy loads or finds assemblies and hands them back as
 * the COM-visible _Assembly interface, which is where a client gets the Type and member objects
 * the other proxies take.
 */
namespace SharpProxy
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [Guid("84000FBA-BAB4-4978-B74D-D16E520BD7BD"), ComVisible(true)]
    public interface IDictionaryProxy
    {
        IDictionary GetPropertyAsDictionary(PropertyInfo property, object obj);
        IDictionary GetFieldAsDictionary(FieldInfo field, object obj);
        IDictionary NewDictionary(Type typKey, Type typValue);
        IDictionary GetDictionary(object obj);
        /// <summary>
        /// The key arrives as a plain int, and the implementation turns it into a value of typKey
        /// before the lookup.
        /// </summary>
        object GetEnumKeyValue(IDictionary dictionary, Type typKey, int key);
    }

    [Guid("1CDD82AF-E37C-4482-A02F-D27BB7DE11DE"), ComVisible(true)]
    public interface IEnumProxy
    {
        object intToObject(Type typ, int value);
    }

    [ComVisible(true), Guid("4871C7E5-836C-40AF-A413-23BD1C270099")]
    public interface IListProxy
    {
        IList GetPropertyAsList(PropertyInfo property, object obj);
        IList GetFieldAsList(FieldInfo field, object obj);
        IList GetMethodReturnList(MethodInfo method, object obj, object[] parameters);
        IList ObjectAsList(object obj);
        IList NewList(Type typ);
    }
    [ComVisible(true), Guid("C862DC82-646B-472D-BAF0-804D9F02C1C4")]
    public interface IMemberProxy
    {
        void SetDecimalFieldValue(FieldInfo field, object obj, double value);
        void SetDecimalPropertyValue(PropertyInfo property, object obj, double value);
        /// <summary>
        /// After the call, outParam is read from parameters at outIndex, so that slot must exist in
        /// the array the caller passes.
        /// </summary>
        object InvokeMethod(MethodInfo method, object obj, object[] parameters, int outIndex, out object outParam);
    }
    [ComVisible(true), Guid("0FFBC893-579F-4BDE-98A0-C0E3A98C3694")]
    public interface IStructProxy
    {
        /// <summary>
        /// The result comes back wrapped in IStructor, so a COM caller reads struct fields by name
        /// instead of receiving the struct itself.
        /// </summary>
        IStructor InvokeStructReturnMethod(MethodInfo method, object obj, object[] parameters);
    }
    [Guid("67473AB8-251A-496E-9002-E1189D5D7B50"), ComVisible(true)]
    public interface IStructor
    {
        string GetField(string name);
    }
    [ComVisible(true)]
    public class Structor : IStructor
    {
        /// <summary>
        /// Used only to look up fields by name in GetField.
        /// </summary>
        private Type structType;
        private object structValue;

        public Structor(Type typ, object value)
        {
            this.structType = typ;
            this.structValue = value;
        }

        public string GetField(string name)
        {
            // An unknown or non-public field name makes GetField return null and this line throws,
            // as does a field whose value is null.
            return this.structType.GetField(name).GetValue(this.structValue).ToString();
        }
    }
    [Guid("643BC741-BAA2-4395-BEB5-1C8A73A6AF2D"), ComVisible(true)]
    public interface IAppProxy
    {
        System.Runtime.InteropServices._Assembly LoadAssembly(string AssemblyFile);

        System.Runtime.InteropServices._Assembly FindAssembly(string name);
    }

    [ComVisible(true)]
    public class AppProxy : IAppProxy
    {
        public System.Runtime.InteropServices._Assembly LoadAssembly(string AssemblyFile)
        {
            // Assembly.LoadFile needs a fully qualified path and loads the file into the current
            // application domain.
            return Assembly.LoadFile(AssemblyFile);
        }
        public System.Runtime.InteropServices._Assembly FindAssembly(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // This is a substring match on the full display name, so the first loaded assembly
                // whose name contains the text wins, and null means no match.
                if (assembly.FullName.Contains(name))
                {
                    return assembly;
                }
            }
            return null;
        }
    }
}
