/*
 * Loads its own assembly through IAppProxy, finds Sample and Colour by full name in it and creates
 * a Sample from that assembly. Each proxy is then given reflection members and that instance in
 * turn: a list and a dictionary reached through properties, an enum value built from an int, a
 * decimal field set from a double, a method with an out parameter and a method that returns a
 * struct. Names and Price are read back by reflection on the instance, so the console shows
 * whether each change reached the object.
 */
namespace SharpProxy.Example
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Members take the default values Red 0, Green 1 and Blue 2, which the int arguments in Main
    /// rely on.
    /// </summary>
    public enum Colour
    {
        Red,
        Green,
        Blue
    }

    public struct Point
    {
        public int X;
        public string Name;
    }

    /// <summary>
    /// What a COM client cannot reach by itself: a generic list, an enum-keyed dictionary, a
    /// decimal, an out parameter and a struct return value.
    /// </summary>
    public class Sample
    {
        public decimal Price;

        public List<string> Names { get; set; } = new List<string> { "a", "b" };
        public Dictionary<Colour, string> Colours { get; set; } = new Dictionary<Colour, string> { { Colour.Blue, "sky" } };

        /// <summary>
        /// For 17 and 5 the result is 3 and the remainder 2; a divisor of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public int Divide(int dividend, int divisor, out int remainder)
        {
            remainder = dividend % divisor;
            return dividend / divisor;
        }

        public Point MakePoint(int x)
        {
            return new Point { X = x, Name = "p" + x };
        }
    }

    /// <summary>
    /// Plays the COM client: it creates the proxies, uses them only through their COM interfaces
    /// and reaches the sample type only by reflection on the assembly that IAppProxy loads.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            IAppProxy app = new AppProxy();
            _Assembly assembly = app.LoadAssembly(Assembly.GetExecutingAssembly().Location);
            Type sampleType = assembly.GetType("SharpProxy.Example.Sample");
            Type colourType = assembly.GetType("SharpProxy.Example.Colour");
            // The parameterless constructor runs, so Names starts as "a", "b" and Colours holds
            // the single key Blue.
            object sample = assembly.CreateInstance("SharpProxy.Example.Sample");
            Console.WriteLine("LoadAssembly: " + assembly.FullName);
            Console.WriteLine("FindAssembly(\"SharpProxy\"): " + app.FindAssembly("SharpProxy").FullName);

            IListProxy lists = new ListProxy();
            IList names = lists.GetPropertyAsList(sampleType.GetProperty("Names"), sample);
            names.Add("c");
            // Names is read again by reflection, not through the returned IList, so "c" appears
            // only if the proxy handed back the object's own list.
            Console.WriteLine("Names after Add(\"c\"): " + string.Join(", ", (IEnumerable<string>)sampleType.GetProperty("Names").GetValue(sample, null)));
            IList created = lists.NewList(typeof(int));
            created.Add(42);
            Console.WriteLine("NewList(int): " + created.GetType().Name + " holding " + created[0]);

            IDictionaryProxy dictionaries = new DictionaryProxy();
            IDictionary colours = dictionaries.GetPropertyAsDictionary(sampleType.GetProperty("Colours"), sample);
            // 2 is the value of Blue, the only key present, so the lookup finds "sky".
            Console.WriteLine("GetEnumKeyValue(2): " + dictionaries.GetEnumKeyValue(colours, colourType, 2));

            IEnumProxy enums = new EnumProxy();
            Console.WriteLine("intToObject(1): " + enums.intToObject(colourType, 1));

            IMemberProxy members = new MemberProxy();
            members.SetDecimalFieldValue(sampleType.GetField("Price"), sample, 9.99);
            Console.WriteLine("Price set from 9.99: " + sampleType.GetField("Price").GetValue(sample));

            object remainder;
            // The null in slot 2 stands for the out parameter, and 2 names that slot so
            // InvokeMethod can hand back what the call writes there: 3 remainder 2.
            object quotient = members.InvokeMethod(sampleType.GetMethod("Divide"), sample, new object[] { 17, 5, null }, 2, out remainder);
            Console.WriteLine("Divide(17, 5): " + quotient + " remainder " + remainder);

            IStructProxy structs = new StructProxy();
            // GetField looks up a field of the returned Point by name.
            IStructor point = structs.InvokeStructReturnMethod(sampleType.GetMethod("MakePoint"), sample, new object[] { 4 });
            Console.WriteLine("MakePoint(4): X=" + point.GetField("X") + " Name=" + point.GetField("Name"));
        }
    }
}
