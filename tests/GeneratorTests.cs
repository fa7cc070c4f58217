/*
 * Tests the data manager's plug-in generators through a shared Model. Most tests make objects with
 * Make, passing a generator name and a parameter list, then read values back with Get and related
 * objects with Children. They assert what each parameter set is expected to produce, and they
 * treat a null from Make as a rejected parameter set. The private helpers turn segmentables and
 * segment parameters into short texts such as "Int 256 8", so that one string comparison covers
 * kind, address and length together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using TorneTec.Hbc.Data;

using torneTec.EIF.Datamanager.Application.Generator;

using Xunit;

using static Tests.Model;

using MemoryFlags = torneTec.EIF.Dataobject.Definitions.Memory.Flags;
using OccurrenceFlags = torneTec.EIF.Dataobject.Definitions.SWModule.Occurrence.Flags;
using SegmentFlags = torneTec.EIF.Dataobject.Definitions.Segment.Flags;
using SymbolFlags = torneTec.EIF.Dataobject.Definitions.Symbol.Flags;

namespace Tests
{
    public class GeneratorTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for every test, so each test gets its own
        /// Model and never sees objects made by another test.
        /// </summary>
        private readonly Model model = new Model();

        /// <summary>
        /// Reads one named value of type T from each object, in argument order, so one Assert.Equal
        /// can compare the same value across several objects. The sequence is lazy and is read only
        /// when the assertion enumerates it.
        /// </summary>
        private IEnumerable<T> Values<T>(string name, params IObjectBase[] objects)
        {
            return objects.Select(o => this.model.Get<T>(name, o));
        }

        /// <summary>
        /// Length must equal the number of content bytes. For example, AssertBlock(b, 0x100, 1, 2,
        /// 3) expects Address 0x100, Length 3 and Content [1, 2, 3].
        /// </summary>
        private void AssertBlock(IObjectBase block, ulong address, params byte[] content)
        {
            Assert.Equal(address, this.model.Get<ulong>("Address", block));
            Assert.Equal((ulong)content.Length, this.model.Get<ulong>("Length", block));
            Assert.Equal(content, this.model.Get<IList<byte>>("Content", block));
        }

        /// <summary>
        /// The kind and Address and Length values of the single segmentable of an object.
        /// </summary>
        private string Segmentable(IObjectBase obj)
        {
            // Single throws unless the object has exactly one segmentable child, so every caller
            // of this helper also asserts that count.
            return this.Describe(this.model.Children(Segmentables, obj).Single());
        }

        private string Describe(IObjectBase segmentable)
        {
            // The integer kind reads Address and Length as ulong, and every other kind reads them
            // as strings. An integer segmentable at 256 with length 8 gives "Int 256 8"; a text
            // one with "Base" and "4" gives "String Base 4".
            string type = this.model.Get<string>("EntityTypeName", segmentable);
            return type == "torneTec_EIF_Segmentable_Int"
                ? "Int " + this.model.Get<ulong>("Address", segmentable) + " " + this.model.Get<ulong>("Length", segmentable)
                : "String " + this.model.Get<string>("Address", segmentable) + " " + this.model.Get<string>("Length", segmentable);
        }

        /// <summary>
        /// The Address value of the single address parameter of a segment, with its kind.
        /// </summary>
        private string Parameter(IObjectBase segment)
        {
            // Single again requires exactly one address parameter. Its kind decides whether
            // Address is read as a number or as text, so 0x20 stored as a number gives "Int 32".
            IObjectBase parameter = this.model.Children("torneTec_EIF_Segment_Param_Content_StringInt", segment).Single();
            return this.model.Get<string>("EntityTypeName", parameter) == "torneTec_EIF_Segment_Param_Content_Int"
                ? "Int " + this.model.Get<ulong>("Address", parameter)
                : "String " + this.model.Get<string>("Address", parameter);
        }

        [Fact]
        public void ActionGeneratorKeepsTheText()
        {
            // The text is expected to be kept as given, while Value stays 0 and ValueValid stays
            // false after making. With an int instead of a text, Make is expected to give null.
            IObjectBase action = this.model.Make("Action", "1+2");

            Assert.Equal("1+2", this.model.Get<string>("Action", action));
            Assert.Equal(0L, this.model.Get<long>("Value", action));
            Assert.False(this.model.Get<bool>("ValueValid", action));
            Assert.Null(this.model.Make("Action", 1));
        }

        [Fact]
        public void ActionGroupGeneratorMakesAnActionForEachNodeOfItsName()
        {
            ActionGroupGenerator generator = new ActionGroupGenerator(this.model.Access, null, null);
            XmlDocument document = new XmlDocument();
            // Only the attributes of a and c are named Init, so the Other attribute of b must not
            // become an action. The Init element is reached only by the element query further
            // down.
            document.LoadXml("<r><a Init='1+2'/><b Other='3'/><c Init='0x10'/><Init>7</Init></r>");

            // Given only a name, the group is expected to carry that name and have no actions.
            IObjectBase empty = generator.Generate("Init");
            // //@* selects every attribute in the document. The expected actions are the values of
            // those named Init, in document order: "1+2", then "0x10".
            IObjectBase group = generator.Generate("Init", document.SelectNodes("//@*"));

            Assert.Equal(new[] { "Init", "Init" }, this.Values<string>("Name", empty, group));
            Assert.Empty(this.model.Children("ActionGroupToAction", empty));
            Assert.Equal(new[] { "1+2", "0x10" }, this.Values<string>("Action", this.model.Children("ActionGroupToAction", group).ToArray()));
            // With element nodes, the expected action is the element's text, so <Init>7</Init>
            // gives "7".
            IObjectBase elements = generator.Generate("Init", document.SelectNodes("//Init"));
            Assert.Equal(new[] { "7" }, this.Values<string>("Action", this.model.Children("ActionGroupToAction", elements).ToArray()));
        }

        [Fact]
        public void ApplicationGeneratorGivesFreeNames()
        {
            // Without a name, the default name is numbered: Application_001, then Application_002.
            // A name that is already taken gets the next free number, so the second "Pump" becomes
            // Pump_001. A name not yet used, such as "Free", is kept unchanged.
            IObjectBase first = this.model.Make(Application);
            IObjectBase second = this.model.Make(Application);
            this.model.Make(Application, "Pump");
            IObjectBase pump = this.model.Make(Application, "Pump");
            IObjectBase free = this.model.Make(Application, "Free");

            Assert.Equal(new[] { "Application_001", "Application_002", "Pump_001", "Free" }, this.Values<string>("Name", first, second, pump, free));
        }

        [Fact]
        public void MemoryGeneratorMakesAndCopiesBlocks()
        {
            // The parameters are address, content and flags. Passing the block alone is expected
            // to make a new object with the same address and content.
            IObjectBase block = this.model.Make(Memory, 0x100UL, new List<byte> { 1, 2, 3 }, (MemoryFlags)5);
            IObjectBase copy = this.model.Make(Memory, block);

            this.AssertBlock(block, 0x100, 1, 2, 3);
            Assert.Equal(5u, this.model.Get<uint>("Flags", block));
            Assert.NotSame(block, copy);
            this.AssertBlock(copy, 0x100, 1, 2, 3);
            // An address text is evaluated, so "0x10 + 0x10" gives 0x20. A name such as "Base"
            // makes Make give null.
            this.AssertBlock(this.model.Make(Memory, "0x10 + 0x10", new List<byte> { 9 }, (MemoryFlags)0), 0x20, 9);
            Assert.Null(this.model.Make(Memory, "Base", new List<byte> { 9 }, (MemoryFlags)0));
        }

        [Fact]
        public void MemoryGeneratorMergesOverlappingBlocks()
        {
            // The block covers 0x100 to 0x107 and holds the bytes 0 to 7. Each later call passes
            // this block, a new address, new bytes and a bool.
            IObjectBase block = this.model.Make(Memory, 0x100UL, new List<byte> { 0, 1, 2, 3, 4, 5, 6, 7 }, (MemoryFlags)5);

            // With true, each merge is expected to return a new object and leave the block as it
            // was. That is why the head case below still finds bytes 1 to 7. The tail starts at
            // 0x106 and runs three bytes past 0x105, so the result keeps 0 to 5 and grows to 9
            // bytes.
            IObjectBase tail = this.model.Make(Memory, block, 0x106UL, new List<byte> { 0xA, 0xB, 0xC }, true);
            // The head covers 0xFE to 0x100, so its 0xC replaces the block's byte at 0x100. The
            // result starts at 0xFE and holds 10 bytes.
            IObjectBase head = this.model.Make(Memory, block, 0xFEUL, new List<byte> { 0xA, 0xB, 0xC }, true);
            // Ten bytes from 0xFF reach 0x108, which covers the whole block, so every byte of the
            // result is 0xA.
            IObjectBase covering = this.model.Make(Memory, block, 0xFFUL, Enumerable.Repeat((byte)0xA, 10).ToList(), true);
            // 0x108 is the first address after the block (0x100 + 8). A byte there touches the
            // block but does not overlap it, and Make is expected to give null.
            Assert.Null(this.model.Make(Memory, block, 0x108UL, new List<byte> { 0xA }, true));
            // With false, the merge is expected to write into the given block itself and return
            // it. Here bytes 0x102 and 0x103 become 0xA and 0xB.
            IObjectBase inside = this.model.Make(Memory, block, 0x102UL, new List<byte> { 0xA, 0xB }, false);

            this.AssertBlock(tail, 0x100, 0, 1, 2, 3, 4, 5, 0xA, 0xB, 0xC);
            this.AssertBlock(head, 0xFE, 0xA, 0xB, 0xC, 1, 2, 3, 4, 5, 6, 7);
            this.AssertBlock(covering, 0xFF, Enumerable.Repeat((byte)0xA, 10).ToArray());
            Assert.Same(block, inside);
            this.AssertBlock(block, 0x100, 0, 1, 0xA, 0xB, 4, 5, 6, 7);
            // Both merged blocks are expected to keep the block's flags, 5.
            Assert.Equal(new[] { 5u, 5u }, this.Values<uint>("Flags", tail, inside));
        }

        [Fact]
        public void OccurrenceGeneratorTakesFourParameterSets()
        {
            IObjectBase symbol = this.model.Make(Symbol, "S", 0UL, 1UL);
            // The flags may be given as a uint or as the flags enum. The third set takes another
            // occurrence plus an address and is expected to copy that occurrence's flags, 5. The
            // fourth set links the given symbols as addressables.
            IObjectBase first = this.model.Make(Occurrence, 0x10UL, 5u);
            IObjectBase second = this.model.Make(Occurrence, 0x20UL, (OccurrenceFlags)6);
            IObjectBase third = this.model.Make(Occurrence, first, 0x30UL);
            IObjectBase fourth = this.model.Make(Occurrence, new List<IObjectBase> { symbol }, 0x40UL, 8u);
            IObjectBase bare = this.model.Make(Occurrence);

            Assert.Equal(new[] { 0x10UL, 0x20UL, 0x30UL, 0x40UL, 0UL }, this.Values<ulong>("Address", first, second, third, fourth, bare));
            Assert.Equal(new[] { 5u, 6u, 5u, 8u, 0u }, this.Values<uint>("Flags", first, second, third, fourth, bare));
            // An occurrence made without parameters is expected to keep defaults (address 0, flags
            // 0, no Type). Each occurrence made from a parameter set is expected to get Type
            // "Unknown".
            Assert.Equal(new[] { "Unknown", "Unknown", "Unknown", "Unknown", null }, this.Values<string>("Type", first, second, third, fourth, bare));
            Assert.Equal(new[] { symbol }, this.model.Children("torneTec_EIF_Addressable", fourth));
        }

        [Fact]
        public void SWModuleActionsGeneratorNeedsAnAction()
        {
            IObjectBase action = this.model.Make(Actions, "Init", "1");

            Assert.Equal("Init", this.model.Get<string>("Name", action));
            Assert.Equal("1", this.model.Get<string>("Action", action));
            // An empty action text, or no action text at all, is expected to give null.
            Assert.Null(this.model.Make(Actions, "Init", ""));
            Assert.Null(this.model.Make(Actions, "Init"));
        }

        [Fact]
        public void SWModuleGeneratorTakesFourTexts()
        {
            IObjectBase module = this.model.Make(SWModule, "Control", "1.0", "Base", "Package");

            // The four texts are expected to be stored in order as name, version, base system name
            // and package. Three texts are too few and give null.
            Assert.Equal(new[] { "Control", "1.0", "Base", "Package" }, new[] { "Name", "Version", "BaseSystemName", "Package" }.Select(name => this.model.Get<string>(name, module)));
            Assert.Null(this.model.Make(SWModule, "Control", "1.0", "Base"));
        }

        [Fact]
        public void SegmentGeneratorTakesFourSchemas()
        {
            // Number texts are evaluated into an integer segmentable, so "0x100" and "8" give "Int
            // 256 8". A fifth argument becomes the segment's single address parameter, and without
            // it the segment has none.
            IObjectBase texts = this.model.Make(Segment, "A", "0x100", "8", (SegmentFlags)1);
            IObjectBase textsAddressed = this.model.Make(Segment, "B", "1", "2", (SegmentFlags)2, "0x20");
            IObjectBase numbers = this.model.Make(Segment, "C", 3UL, 4UL, (SegmentFlags)3);
            IObjectBase numbersAddressed = this.model.Make(Segment, "D", 5UL, 6UL, (SegmentFlags)4, 0x30UL);

            Assert.Equal(new[] { "A", "B", "C", "D" }, this.Values<string>("Name", texts, textsAddressed, numbers, numbersAddressed));
            Assert.Equal(new[] { 1u, 2u, 3u, 4u }, this.Values<uint>("Flags", texts, textsAddressed, numbers, numbersAddressed));
            Assert.Equal(new[] { "Int 256 8", "Int 1 2", "Int 3 4", "Int 5 6" }, new[] { texts, textsAddressed, numbers, numbersAddressed }.Select(this.Segmentable));
            Assert.Empty(this.model.Children("torneTec_EIF_Segment_Param_Content_StringInt", texts));
            // 0x20 as text and 0x30 as a number both end up as integer parameters, giving 32 and
            // 48.
            Assert.Equal(new[] { "Int 32", "Int 48" }, new[] { textsAddressed, numbersAddressed }.Select(this.Parameter));
        }

        [Fact]
        public void SegmentGeneratorKeepsNamesAsText()
        {
            // Texts that are not numbers, such as "Size" and "Start", are expected to stay text.
            // Both the segmentable and the parameter are therefore of the string kind, and "0x100"
            // is kept as written rather than evaluated.
            IObjectBase segment = this.model.Make(Segment, "A", "0x100", "Size", (SegmentFlags)1, "Start");

            Assert.Equal("String 0x100 Size", this.Segmentable(segment));
            Assert.Equal("String Start", this.Parameter(segment));
        }

        [Fact]
        public void SegmentableStringIntGeneratorEvaluatesNumberTexts()
        {
            Assert.Equal("Int 1 2", this.Describe(this.model.Make(Segmentables, 1UL, 2UL)));
            Assert.Equal("Int 16 4", this.Describe(this.model.Make(Segmentables, "0x10", "4")));
            // Once the address is a name, the segmentable is of the string kind. The length text "
            // 4 " is still expected to read back as "4". A single argument, or a text mixed with a
            // number, gives null.
            Assert.Equal("String Base 4", this.Describe(this.model.Make(Segmentables, "Base", " 4 ")));
            Assert.Null(this.model.Make(Segmentables, 1UL));
            Assert.Null(this.model.Make(Segmentables, "Base", 1UL));
        }

        [Fact]
        public void SymbolGeneratorTakesSevenParameterSets()
        {
            // Each set holds a name, an address given as text or number, an optional length and
            // optional flags. A missing length is expected to give 0, as in "String Base 0" and
            // "Int 1 0". Missing flags are expected to give 0.
            object[][] parameterSets =
            {
                new object[] { "N", "Base" },
                new object[] { "N", "Base", "2" },
                new object[] { "N", "Base", "2", (SymbolFlags)3 },
                new object[] { "N", "Base", (SymbolFlags)4 },
                new object[] { "N", 1UL, 2UL },
                new object[] { "N", 1UL, 2UL, (SymbolFlags)6 },
                new object[] { "N", 1UL, (SymbolFlags)7 },
            };
            IObjectBase[] symbols = parameterSets.Select(args => this.model.Make(Symbol, args)).ToArray();

            Assert.Equal(Enumerable.Repeat("N", 7), this.Values<string>("Name", symbols));
            Assert.Equal(new[] { 0u, 0u, 3u, 4u, 0u, 6u, 7u }, this.Values<uint>("Flags", symbols));
            Assert.Equal(new[] { "String Base 0", "String Base 2", "String Base 2", "String Base 0", "Int 1 2", "Int 1 2", "Int 1 0" }, symbols.Select(this.Segmentable));
            // A name alone is too few, and Make is expected to give null.
            Assert.Null(this.model.Make(Symbol, "N"));
        }

        [Fact]
        public void TagGeneratorSetsNameAndValueWhenGiven()
        {
            IObjectBase tag = this.model.Make(Tag, "Key", "Value");
            IObjectBase bare = this.model.Make(Tag, "Key");

            Assert.Equal(new[] { "Key", "Value" }, new[] { this.model.Get<string>("Name", tag), this.model.Get<string>("Value", tag) });
            // With only the name given, both Name and Value are expected to stay null, not only
            // Value.
            Assert.Equal(new string[] { null, null }, new[] { this.model.Get<string>("Name", bare), this.model.Get<string>("Value", bare) });
        }
    }
}
