/*
 * Covers the object helpers, which clone, copy members and convert to and from XML, and the string
 * and array extension methods. The small Cliente type mixes properties, a public field and an
 * array, so each assertion shows which members a helper reaches and whether it copies deeply.
 * Derivato adds nothing and serves as a type that differs from Cliente. The string tests fix the
 * exact results of comparison, replacement, trimming, splitting, hashing and encoding, and the
 * array tests fix blank removal and the bounds rules of SubArray.
 */
using System;
using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using Xunit;

namespace PellaRen.Tests
{
    [Serializable]
    public class Cliente
    {
        public string Nome { get; set; }
        public int Anni { get; set; }
        /// <summary>
        /// Nota is a field, not a property, which tells apart the helpers that copy properties only
        /// from those that copy every member.
        /// </summary>
        public string Nota;
        public string[] Tag { get; set; }
    }

    public class Derivato : Cliente
    {
    }

    public class ObjectsTests
    {
        [Fact]
        public void Objects_are_cloned_copied_and_taken_to_and_from_XML()
        {
            var cliente = new Cliente { Nome = "Anna", Anni = 40, Nota = "n", Tag = new[] { "a" } };

            Cliente clone = ObjectsUtils.CloneObject(cliente);
            // The clone is expected to be deep: the array is a new instance with the same
            // contents.
            Assert.NotSame(cliente.Tag, clone.Tag);
            Assert.Equal(new object[] { "Anna", 40, "n", "a" }, new object[] { clone.Nome, clone.Anni, clone.Nota, clone.Tag[0] });

            var copia = new Cliente();
            cliente.CopyPropertiesTo(copia);
            // CopyPropertiesTo leaves the field Nota at its null default.
            Assert.Equal(new object[] { "Anna", 40, null }, new object[] { copia.Nome, copia.Anni, copia.Nota });
            // This call also carries the public field across.
            cliente.CopyMembersTo(copia, false, true);
            Assert.Equal("n", copia.Nota);
            // Copying to an object of a different runtime type, even a derived one, is rejected
            // with ArgumentException.
            Assert.Throws<ArgumentException>(() => ObjectsUtils.CopyMembers(cliente, new Derivato()));

            string xml = cliente.ToXml();
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            Assert.Equal(xml, ObjectsUtils.ConvertToXML(cliente));
            // With both flags true the XML declaration and the namespace attributes are dropped,
            // so the text starts right at the root element.
            Assert.StartsWith("<Cliente>", cliente.ToXml(true, true));
            Assert.DoesNotContain("xmlns", cliente.ToXml(true, true));
            Cliente back = ObjectsUtils.GetInstanceFromXML<Cliente>(xml);
            Assert.Equal(new object[] { "Anna", 40, "n", "a" }, new object[] { back.Nome, back.Anni, back.Nota, back.Tag[0] });
            Assert.Equal("Anna", ((Cliente)ObjectsUtils.GetInstanceFromXML(xml, typeof(Cliente))).Nome);

            var caricato = new Cliente { Nota = "resta" };
            // Nome is overwritten from the XML, while the field Nota keeps the value it had before
            // loading.
            ObjectsUtils.LoadInstanceFromXML(xml, ref caricato);
            Assert.Equal(new object[] { "Anna", "resta" }, new object[] { caricato.Nome, caricato.Nota });
            // A null object gives an empty string, while a Dictionary, which XmlSerializer cannot
            // handle, gives null instead of an exception.
            Assert.Equal(string.Empty, ObjectsUtils.ConvertToXML(null));
            Assert.Null(ObjectsUtils.ConvertToXML(new System.Collections.Generic.Dictionary<string, string>()));
        }
    }

    public class StringsAndArraysTests
    {
        [Fact]
        public void String_extensions_compare_replace_trim_and_split()
        {
            Assert.True("Mario".EqualOfAny(true, "luigi", "MARIO"));
            // An empty string matches nothing, even an equal empty candidate.
            Assert.False("".EqualOfAny(true, ""));
            Assert.Equal("x", ((string)null).GetNotNull("x"));
            Assert.True(" \t".IsNullOrWhitespaces());
            // With the true flag the search ignores case, so both a and A count.
            Assert.Equal(new[] { 0, 3 }, "AbcaBC".AllIndexesOf('a', true));
            // Matches are taken left to right without overlap, so aaaa holds two aa and gives bb;
            // the true flag in the next call ignores case, so AA matches too.
            Assert.Equal("bb", "aaaa".Replace("aa", "b", false));
            Assert.Equal("x-y-", "xAAyaa".Replace("aa", "-", true));
            Assert.Equal("ab", "xxabxx".Trim("x", StringComparison.Ordinal));
            // Only the leading occurrence is replaced, and an empty replacement simply removes it.
            Assert.Equal("ab", "--ab".ReplaceStart("--", "", StringComparison.Ordinal));
            Assert.Equal("++ab", "--ab".ReplaceStart("--", "++", StringComparison.Ordinal));
            Assert.Equal("ab!", "ab?".ReplaceEnd("?", "!", StringComparison.Ordinal));
            // The empty-string Trim runs on a task with a five-second limit, so a loop that never
            // ends fails the test instead of hanging it; the string is expected back unchanged.
            var emptyTrim = System.Threading.Tasks.Task.Run(() => "ab".Trim("", StringComparison.Ordinal));
            Assert.True(emptyTrim.Wait(5000));
            Assert.Equal("ab", emptyTrim.Result);
            Assert.Equal("cba", "abc".Reverse());
            // The last piece is shorter when the length does not divide evenly.
            Assert.Equal(new[] { "abc", "def", "g" }, "abcdefg".SplitOnfixedLengthSubStrings(3));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".GetMD5HashCode());
            // These are the two UTF-8 bytes of è.
            Assert.Equal(new byte[] { 0xC3, 0xA8 }, "è".ConvertToBytes());
            // Two nulls are equal, but a non-null string never equals null.
            Assert.True(((string)null).IsEqual(null, true));
            Assert.False("a".IsEqual(null, StringComparison.Ordinal));
            Assert.True("A".IsEqual("a", true));
        }

        [Fact]
        public void Array_extensions_drop_blanks_and_cut_sub_arrays_within_bounds()
        {
            // Null and whitespace-only entries are dropped with order kept, and a null array gives
            // null back.
            Assert.Equal(new[] { "a", "b" }, new[] { "a", null, " ", "b" }.RemoveNullOrWhitespaces());
            Assert.Null(((string[])null).RemoveNullOrWhitespaces());
            // The arguments are start index and count: two items from index 1.
            Assert.Equal(new[] { 2, 3 }, new[] { 1, 2, 3, 4 }.SubArray(1, 2));
            // With a single argument the result holds that many items taken from the start.
            Assert.Equal(new[] { 1 }, new[] { 1, 2 }.SubArray(1));
            // A start at the end, a range past the end and a null array all raise
            // ArgumentException rather than index or null-reference errors.
            Assert.Throws<ArgumentException>(() => new[] { 1, 2 }.SubArray(2, 1));
            Assert.Throws<ArgumentException>(() => new[] { 1, 2 }.SubArray(1, 2));
            Assert.Throws<ArgumentException>(() => ((int[])null).SubArray(0, 1));
        }
    }
}
