/*
 * Checks each proxy with xUnit against a local Sample type: loading and finding assemblies, lists
 * and dictionaries reached through fields, properties and method results, enum values from ints,
 * decimals set from doubles, an out parameter and the fields of a returned struct. xUnit creates a
 * new ProxyTests per test, so the sample field starts fresh and nothing changed in one test is
 * seen in another. Most checks read Sample members directly after going through a proxy, showing
 * the proxy handed back the object's own collection rather than a copy. The last two tests pin the
 * results on null, on misses and on bad input.
 */
namespace SharpProxy.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using Xunit;

    /// <summary>
    /// Blue is 2 and Red is 0; tests pass these as ints cast from the enum.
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
    /// Has fields and properties of list, dictionary and decimal type, so each field and property
    /// variant of the proxies has a target.
    /// </summary>
    public class Sample
    {
        public List<int> Numbers = new List<int>();
        public Dictionary<string, int> Counts = new Dictionary<string, int>();
        public decimal Price;

        public List<string> Names { get; set; } = new List<string> { "a" };
        public Dictionary<Colour, string> Colours { get; set; } = new Dictionary<Colour, string> { { Colour.Blue, "sky" } };
        public decimal Amount { get; set; }

        public List<string> GetNames()
        {
            return this.Names;
        }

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

    public class ProxyTests
    {
        private readonly Sample sample = new Sample();

        [Fact]
        public void AppProxyLoadsAssemblyFileAndFindsLoadedAssembly()
        {
            IAppProxy app = new AppProxy();
            string path = typeof(Sample).Assembly.Location;

            // Comparing Location with the path shows that the named file was the one loaded.
            Assembly loaded = (Assembly)app.LoadAssembly(path);
            Assert.Equal(path, loaded.Location);
            Assert.NotNull(loaded.GetType("SharpProxy.Tests.Sample"));

            // FindAssembly is given a simple name, which the check compares with GetName().Name.
            Assembly found = (Assembly)app.FindAssembly("SharpProxy.Tests");
            Assert.Equal("SharpProxy.Tests", found.GetName().Name);
        }

        [Fact]
        public void ListProxyHandsBackListsThatReachTheObject()
        {
            IListProxy lists = new ListProxy();

            IList names = lists.GetPropertyAsList(typeof(Sample).GetProperty("Names"), this.sample);
            names.Add("b");
            // The property's own list receives the Add, so Names becomes "a", "b".
            Assert.Equal(new[] { "a", "b" }, this.sample.Names);

            lists.GetFieldAsList(typeof(Sample).GetField("Numbers"), this.sample).Add(7);
            Assert.Equal(new[] { 7 }, this.sample.Numbers);

            IList returned = lists.GetMethodReturnList(typeof(Sample).GetMethod("GetNames"), this.sample, new object[0]);
            // Assert.Same checks reference identity, so a copied list would fail here.
            Assert.Same(this.sample.Names, returned);
            Assert.Same(this.sample.Numbers, lists.ObjectAsList(this.sample.Numbers));

            IList created = lists.NewList(typeof(string));
            // The element type picks the generic list built, here List<string>, and it starts
            // empty.
            Assert.IsType<List<string>>(created);
            Assert.Empty(created);
        }

        [Fact]
        public void DictionaryProxyHandsBackDictionariesAndLooksUpEnumKeysByInt()
        {
            IDictionaryProxy dictionaries = new DictionaryProxy();

            IDictionary colours = dictionaries.GetPropertyAsDictionary(typeof(Sample).GetProperty("Colours"), this.sample);
            // (int)Colour.Blue is 2, which the proxy must map back to the Blue key to find "sky".
            Assert.Equal("sky", dictionaries.GetEnumKeyValue(colours, typeof(Colour), (int)Colour.Blue));

            // The IDictionary indexer adds key "x" with 3 to the field's own dictionary.
            dictionaries.GetFieldAsDictionary(typeof(Sample).GetField("Counts"), this.sample)["x"] = 3;
            Assert.Equal(3, this.sample.Counts["x"]);
            Assert.Same(this.sample.Counts, dictionaries.GetDictionary(this.sample.Counts));

            IDictionary created = dictionaries.NewDictionary(typeof(int), typeof(string));
            Assert.IsType<Dictionary<int, string>>(created);
            Assert.Empty(created);
        }

        [Fact]
        public void EnumProxyTurnsIntIntoEnumValue()
        {
            IEnumProxy enums = new EnumProxy();
            // 1 is the value of Green.
            Assert.Equal(Colour.Green, enums.intToObject(typeof(Colour), 1));
        }

        [Fact]
        public void MemberProxySetsDecimalsFromDoubles()
        {
            IMemberProxy members = new MemberProxy();

            members.SetDecimalFieldValue(typeof(Sample).GetField("Price"), this.sample, 12.5);
            // 12.5 and 0.25 are exact in binary, so the decimal equality below holds exactly.
            members.SetDecimalPropertyValue(typeof(Sample).GetProperty("Amount"), this.sample, 0.25);

            Assert.Equal(12.5m, this.sample.Price);
            Assert.Equal(0.25m, this.sample.Amount);
        }

        [Fact]
        public void MemberProxyInvokeMethodHandsBackResultAndOutParameter()
        {
            IMemberProxy members = new MemberProxy();
            object remainder;

            // 2 is the index of the out slot in the argument array.
            object quotient = members.InvokeMethod(typeof(Sample).GetMethod("Divide"), this.sample, new object[] { 17, 5, null }, 2, out remainder);

            Assert.Equal(3, quotient);
            Assert.Equal(2, remainder);
        }

        [Fact]
        public void StructProxyReadsReturnedStructFieldsByName()
        {
            IStructProxy structs = new StructProxy();

            IStructor point = structs.InvokeStructReturnMethod(typeof(Sample).GetMethod("MakePoint"), this.sample, new object[] { 4 });

            // Field values come back as strings, so X of 4 reads as "4".
            Assert.Equal("4", point.GetField("X"));
            Assert.Equal("p4", point.GetField("Name"));
        }

        [Fact]
        public void NullAndMissesComeBackAsNull()
        {
            Assert.Null(new ListProxy().ObjectAsList(null));
            // Red is absent from Colours, so the lookup gives null rather than throwing
            // KeyNotFoundException.
            Assert.Null(new DictionaryProxy().GetEnumKeyValue(this.sample.Colours, typeof(Colour), (int)Colour.Red));
            Assert.Null(new AppProxy().FindAssembly("No.Such.Assembly.Loaded"));
        }

        [Fact]
        public void BadInputsThrow()
        {
            Assert.Throws<InvalidCastException>(() => new ListProxy().ObjectAsList("not a list"));
            // double.MaxValue lies beyond the decimal range, so the conversion throws and Price
            // keeps its default 0.
            Assert.Throws<OverflowException>(() => new MemberProxy().SetDecimalFieldValue(typeof(Sample).GetField("Price"), this.sample, double.MaxValue));
            Assert.Equal(0m, this.sample.Price);

            // A Structor can also be built directly from a struct type and a boxed value.
            IStructor point = new Structor(typeof(Point), new Point { X = 1, Name = "p" });
            // An unknown field name throws NullReferenceException rather than giving null.
            Assert.Throws<NullReferenceException>(() => point.GetField("Missing"));
        }
    }
}
