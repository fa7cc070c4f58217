/*
 * Builds plug-in objects through the Model helper and checks their behaviour through named values
 * and relations: cascading deletion, status updates, read-only values, computed names and flags,
 * and reading a symbol's value from memory. Each test makes its objects with generators, links
 * them with Model.Link (child first, then parent), and asserts on Get and Set results. Set returns
 * false when a write is refused. Several tests share the WithStatus and MemoryValue helpers to
 * build the same object graphs.
 */
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;

using Xunit;

using static Tests.Model;

using Flags = torneTec.EIF.Datamanager.Application.Entities.AddressableFlags;
using MemoryFlags = torneTec.EIF.Dataobject.Definitions.Memory.Flags;
using SegmentFlags = torneTec.EIF.Dataobject.Definitions.Segment.Flags;
using SymbolFlags = torneTec.EIF.Dataobject.Definitions.Symbol.Flags;

namespace Tests
{
    /// <summary>
    /// Each Fact builds its own objects from scratch, so no test depends on another's data.
    /// </summary>
    public class PropertySetTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for every test, so each test gets a fresh
        /// Model with its own Id and its own cached relation accessors.
        /// </summary>
        private readonly Model model = new Model();

        /// <summary>
        /// A configuration entity (of the given type) with two status objects, and a status object
        /// whose original it is.
        /// </summary>
        private (IObjectBase Entity, IObjectBase FirstStatus, IObjectBase SecondStatus, IObjectBase CopyStatus) WithStatus(IObjectBase entity)
        {
            IObjectBase first = this.model.Make("torneTec_EIF_Cfg_Status");
            IObjectBase second = this.model.Make("torneTec_EIF_Cfg_Status");
            IObjectBase copy = this.model.Make("torneTec_EIF_Cfg_Status");
            this.model.Link(Status, first, entity);
            this.model.Link(Status, second, entity);
            // The argument order is reversed from the two lines above: the entity is the child and
            // the copy status is the parent under the Original relation.
            this.model.Link(Original, entity, copy);
            return (entity, first, second, copy);
        }

        /// <summary>
        /// Deletes the entity, checks the status handling, then undeletes it: only its own flag changes.
        /// </summary>
        private void AssertDeleteHandlesStatus(IObjectBase entity, params IObjectBase[] deletedWithIt)
        {
            // The status objects are built inside this helper, so callers only pass the entity and
            // whatever should be deleted with it.
            var s = this.WithStatus(entity);
            Assert.True(this.model.Set("IsDeleted", entity, true));
            Assert.True(this.model.Get<bool>("IsDeleted", entity));
            // The copy status, which names the entity as its original, is expected to get status 1
            // on deletion.
            Assert.Equal(1u, this.model.Get<uint>("Status", s.CopyStatus));
            // The raw stored flag is read because status objects are checked without their
            // property set; only the first linked status is expected to be marked, not the second.
            Assert.True(this.model.StoredDeleted(s.FirstStatus));
            Assert.False(this.model.StoredDeleted(s.SecondStatus));
            Assert.All(deletedWithIt, o => Assert.True(this.model.Get<bool>("IsDeleted", o)));

            // Undeleting reverts only the entity's flag: the first status stays marked and every
            // cascaded object stays deleted.
            Assert.True(this.model.Set("IsDeleted", entity, false));
            Assert.False(this.model.Get<bool>("IsDeleted", entity));
            Assert.True(this.model.StoredDeleted(s.FirstStatus));
            Assert.All(deletedWithIt, o => Assert.True(this.model.Get<bool>("IsDeleted", o)));
        }

        [Fact]
        public void ApplicationRenameIsHeard()
        {
            IObjectBase pump = this.model.Make(Application, "Pump");
            IDataAccessor<string> name = this.model.Data.GetDataAccessor<string>("Name");
            int heard = 0;
            // The handler is attached before the write, so exactly one Changed event must be
            // counted for one successful rename.
            name.Changed += (sender, args) => heard++;

            Assert.True(name.SetValue(pump, "Valve").Succeeded);
            Assert.Equal("Valve", this.model.Get<string>("Name", pump));
            Assert.Equal(1, heard);
        }

        [Fact]
        public void ApplicationNameRefusesTakenNames()
        {
            this.model.Make(Application, "Engine");
            IObjectBase pump = this.model.Make(Application, "Pump");

            // A name held by another application is refused.
            Assert.False(this.model.Set("Name", pump, "Engine"));
            // Writing the name the object already has also fails, so an unchanged value is not
            // reported as a success.
            Assert.False(this.model.Set("Name", pump, "Pump"));
            Assert.Equal("Pump", this.model.Get<string>("Name", pump));
        }

        [Fact]
        public void ApplicationDeleteDeletesExporterAndStatus()
        {
            IObjectBase application = this.model.Make(Application);
            IObjectBase exporter = this.model.Make("torneTec_EIF_Exporter");
            IObjectBase status = this.model.Make("torneTec_EIF_Cfg_Status");
            // The exporter is the child in the exporter-application relation and the status is the
            // child in the Status relation, so the delete must reach children of both relations.
            this.model.Link("torneTec_EIF_Exporter_Application", exporter, application);
            this.model.Link(Status, status, application);

            Assert.True(this.model.Set("IsDeleted", application, true));
            Assert.True(this.model.Get<bool>("IsDeleted", exporter));
            Assert.True(this.model.Get<bool>("IsDeleted", status));
            Assert.True(this.model.Get<bool>("IsDeleted", application));
        }

        [Fact]
        public void CfgGUIObjDeleteHandlesStatus()
        {
            // A GUI object has nothing else deleted with it, so only the status handling is
            // checked.
            this.AssertDeleteHandlesStatus(this.model.Make("torneTec_EIF_Cfg_GUIObj"));
        }

        [Fact]
        public void OccurrenceDisableMovesStatusBetweenZeroAndTwo()
        {
            // This generator call passes only address and flags and no symbol list, unlike
            // OccurrenceOf, so the occurrence has no symbol.
            var s = this.WithStatus(this.model.Make(Occurrence, 0x10UL, 0u));

            Assert.True(this.model.Set("IsDisabled", s.Entity, true));
            Assert.True(this.model.Get<bool>("IsDisabled", s.Entity));
            // Disabling moves the first status from 0 to 2, and enabling moves it back to 0.
            Assert.Equal(2u, this.model.Get<uint>("Status", s.FirstStatus));
            Assert.True(this.model.Set("IsDisabled", s.Entity, false));
            Assert.Equal(0u, this.model.Get<uint>("Status", s.FirstStatus));
        }

        [Fact]
        public void OccurrenceDisableKeepsOtherStatusesAndRefusesMoveable()
        {
            var s = this.WithStatus(this.model.Make(Occurrence, 0x10UL, 0u));
            // Statuses other than 0 and 2 are left alone: 1 stays 1 on disable and 3 stays 3 on
            // enable.
            this.model.Set("Status", s.FirstStatus, 1u);
            Assert.True(this.model.Set("IsDisabled", s.Entity, true));
            Assert.Equal(1u, this.model.Get<uint>("Status", s.FirstStatus));
            this.model.Set("Status", s.FirstStatus, 3u);
            Assert.True(this.model.Set("IsDisabled", s.Entity, false));
            Assert.Equal(3u, this.model.Get<uint>("Status", s.FirstStatus));

            // A moveable occurrence refuses to be disabled: Set returns false and the flag stays
            // false.
            IObjectBase moveable = this.model.Make(Occurrence, 0x10UL, (uint)Flags.AddrFlagIsMoveable);
            Assert.False(this.model.Set("IsDisabled", moveable, true));
            Assert.False(this.model.Get<bool>("IsDisabled", moveable));
        }

        [Fact]
        public void MemoryContentIsReadOnly()
        {
            IObjectBase memory = this.model.Make(Memory, 0x100UL, new List<byte> { 1, 2 }, (MemoryFlags)0);

            Assert.Equal(new byte[] { 1, 2 }, this.model.Get<IList<byte>>("Content", memory));
            // Writing Content is refused and the bytes stay the same, but deleting the memory
            // block is still allowed.
            Assert.False(this.model.Set<IList<byte>>("Content", memory, new List<byte> { 3 }));
            Assert.Equal(new byte[] { 1, 2 }, this.model.Get<IList<byte>>("Content", memory));
            Assert.True(this.model.Set("IsDeleted", memory, true));
            Assert.True(this.model.Get<bool>("IsDeleted", memory));
        }

        [Fact]
        public void OccurrenceDeleteDeletesNestedOccurrencesAndOpcodes()
        {
            IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, 0u);
            IObjectBase nested = this.model.Make(Occurrence, 0x20UL, 0u);
            IObjectBase other = this.model.Make("torneTec_EIF_Folder");
            IObjectBase opcode = this.model.Make("torneTec_EIF_Opcode");
            this.model.Link(Occurrence, nested, occurrence);
            // The folder is linked under both the occurrence relation and the delete-handler
            // relation, so it shows that only occurrences and opcodes are deleted along with the
            // occurrence.
            this.model.Link(Occurrence, other, occurrence);
            this.model.Link("torneTec_EIF_GUIHandler_Delete", other, occurrence);
            this.model.Link("torneTec_EIF_Opcode", opcode, occurrence);

            this.AssertDeleteHandlesStatus(occurrence, nested, opcode);
            // After the delete and undelete cycle, the delete-handler relation of the occurrence
            // has no children left, while the folder itself is not deleted.
            Assert.Empty(this.model.Children("torneTec_EIF_GUIHandler_Delete", occurrence));
            Assert.False(this.model.Get<bool>("IsDeleted", other));
        }

        [Fact]
        public void OccurrenceNameShowsSymbolConditionOrAddress()
        {
            IObjectBase plain = this.model.Make(Occurrence, 255UL, (uint)Flags.AddrFlagRead);

            // The name is picked in this order: the symbol's name, then "IF" or "ELSE" from the
            // condition flags, then the address in hex inside angle brackets.
            Assert.Equal("Speed", this.model.Get<string>("Name", this.model.OccurrenceOf(0, 0)));
            Assert.Equal("IF", this.model.Get<string>("Name", this.model.Make(Occurrence, 255UL, (uint)Flags.AddrFlagIsCondIf)));
            Assert.Equal("ELSE", this.model.Get<string>("Name", this.model.Make(Occurrence, 255UL, (uint)Flags.AddrFlagIsCondElse)));
            // 255 is formatted as "0xFF": a 0x prefix, upper-case digits and no padding, and
            // FlagsHex uses the same format.
            Assert.Equal("<0xFF>", this.model.Get<string>("Name", plain));
            Assert.Equal("0xFF", this.model.Get<string>("AddressHex", plain));
            Assert.Equal("0x4", this.model.Get<string>("FlagsHex", plain));
        }

        [Fact]
        public void OccurrenceFlagsFollowTheOccurrence()
        {
            Dictionary<string, Flags> flags = new Dictionary<string, Flags>
            {
                ["IsFunction"] = Flags.AddrFlagFunction,
                ["IsFunctionCall"] = Flags.AddrFlagFunctionCall,
                ["IsReadAccess"] = Flags.AddrFlagRead,
                ["IsWriteAccess"] = Flags.AddrFlagWrite,
                ["IsCondIf"] = Flags.AddrFlagIsCondIf,
                ["IsCondElse"] = Flags.AddrFlagIsCondElse,
                ["IsMoveable"] = Flags.AddrFlagIsMoveable,
            };

            foreach (KeyValuePair<string, Flags> flag in flags)
            {
                IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, (uint)flag.Value);
                // Where keeps the names whose value equals whether that name is the current key.
                // The kept list equals all keys only when the matching property is true and the
                // other six are false, e.g. for AddrFlagRead only IsReadAccess may be true.
                Assert.Equal(flags.Keys, flags.Keys.Where(name => this.model.Get<bool>(name, occurrence) == (name == flag.Key)));
            }
        }

        [Fact]
        public void OccurrenceIsHiddenWithoutAVisibleSymbol()
        {
            // The occurrence is visible only when it has a symbol, has no condition flag, and its
            // symbol is not moveable.
            Assert.False(this.model.Get<bool>("IsHidden", this.model.OccurrenceOf(0, 0)));
            Assert.True(this.model.Get<bool>("IsHidden", this.model.OccurrenceOf(Flags.AddrFlagIsCondIf, 0)));
            Assert.True(this.model.Get<bool>("IsHidden", this.model.Make(Occurrence, 0x10UL, 0u)));
            // Here the moveable flag goes to the symbol, since OccurrenceOf casts its second
            // argument to symbol flags.
            Assert.True(this.model.Get<bool>("IsHidden", this.model.OccurrenceOf(0, Flags.AddrFlagIsMoveable)));
        }

        [Fact]
        public void OccurrenceHasVisibleChildrenWhenADescendantIsVisible()
        {
            IObjectBase parent = this.model.OccurrenceOf(0, 0);
            IObjectBase hidden = this.model.Make(Occurrence, 0x10UL, 0u);
            this.model.Link(Occurrence, hidden, parent);
            // A child that is itself hidden, with nothing below it, does not count as a visible
            // child.
            Assert.False(this.model.Get<bool>("HasVisibleChildren", parent));

            this.model.Link(Occurrence, this.model.OccurrenceOf(0, 0), hidden);
            // The check goes down through the hidden child: a visible grandchild makes the answer
            // true.
            Assert.True(this.model.Get<bool>("HasVisibleChildren", parent));

            IObjectBase moveable = this.model.OccurrenceOf(0, Flags.AddrFlagIsMoveable);
            this.model.Link(Occurrence, this.model.OccurrenceOf(0, 0), moveable);
            // Under a moveable parent the answer is false even with a visible child.
            Assert.False(this.model.Get<bool>("HasVisibleChildren", moveable));
        }

        [Fact]
        public void OccurrenceParentSWModuleIsRememberedUntilCleared()
        {
            IObjectBase first = this.model.Make(SWModule);
            IObjectBase second = this.model.Make(SWModule);
            IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, 0u);
            IObjectBase nested = this.model.Make(Occurrence, 0x20UL, 0u);
            this.model.Link(Occurrence, occurrence, first);
            this.model.Link(Occurrence, nested, occurrence);
            // The nested occurrence finds the module through its parent occurrence.
            Assert.Equal(first, this.model.Get<IObjectBase>("ParentSWModule", nested));

            this.model.Relation(Occurrence).Remove(new[] { occurrence }, first);
            this.model.Link(Occurrence, occurrence, second);
            // After the move, the occurrence still reports the first module, so the result is
            // remembered rather than worked out again on each read.
            Assert.Equal(first, this.model.Get<IObjectBase>("ParentSWModule", occurrence));

            // Reading this value clears what was remembered and returns true; after that both the
            // occurrence and its nested child report the second module.
            Assert.True(this.model.Get<bool>("ClearParentSWModuleSymbols", occurrence));
            Assert.Equal(second, this.model.Get<IObjectBase>("ParentSWModule", occurrence));
            Assert.Equal(second, this.model.Get<IObjectBase>("ParentSWModule", nested));
        }

        [Fact]
        public void OccurrenceIsForLibraryOnlyForAnUninstrumentedFunction()
        {
            // True only when the occurrence has the function flag and its symbol has the function
            // flag without the moveable flag.
            Assert.True(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(Flags.AddrFlagFunction, Flags.AddrFlagIsFunction)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(0, Flags.AddrFlagIsFunction)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(Flags.AddrFlagFunction, 0)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(Flags.AddrFlagFunction, Flags.AddrFlagIsFunction | Flags.AddrFlagIsMoveable)));
            // Linking status objects through WithStatus makes the same combination false.
            Assert.False(this.model.Get<bool>("IsForLibrary", this.WithStatus(this.model.OccurrenceOf(Flags.AddrFlagFunction, Flags.AddrFlagIsFunction)).Entity));
        }

        [Fact]
        public void OccurrenceTypeIsWritable()
        {
            IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, 0u);
            // A new occurrence starts as "Unknown" and takes any string written to it.
            Assert.Equal("Unknown", this.model.Get<string>("Type", occurrence));
            Assert.True(this.model.Set("Type", occurrence, "Call"));
            Assert.Equal("Call", this.model.Get<string>("Type", occurrence));
        }

        [Fact]
        public void SWModuleValuesAreReadOnly()
        {
            // The generator arguments are read by position: the third is BaseSystemName and the
            // fourth is Package, per the asserts below.
            IObjectBase module = this.model.Make(SWModule, "Control", "1.0", "Base", "Package");

            Assert.False(this.model.Set("BaseSystemName", module, "Other"));
            Assert.False(this.model.Set("Package", module, "Other"));
            Assert.Equal("Base", this.model.Get<string>("BaseSystemName", module));
            Assert.Equal("Package", this.model.Get<string>("Package", module));
            // A module is its own parent module.
            Assert.Equal(module, this.model.Get<IObjectBase>("ParentSWModule", module));
        }

        [Fact]
        public void SWModuleIsAddOnCodeWithAnAddOnSymbolOfItselfOrItsOriginal()
        {
            IObjectBase plain = this.model.Make(SWModule);
            IObjectBase addOn = this.model.Make(SWModule);
            IObjectBase copy = this.model.Make(SWModule);
            IObjectBase status = this.model.Make("torneTec_EIF_Cfg_Status");
            this.model.Link(Symbol, this.model.Make(Symbol, "A", 0UL, 1UL, (SymbolFlags)0x20), addOn);
            this.model.Link(Symbol, this.model.Make(Symbol, "B", 0UL, 1UL, (SymbolFlags)0x21), copy);
            this.model.Link(Status, status, copy);
            // The module's original is reached through the copy's status: plain is the child of
            // the status under the Original relation.
            this.model.Link(Original, plain, status);

            Assert.False(this.model.Get<bool>("IsAddOnCode", plain));
            Assert.True(this.model.Get<bool>("IsAddOnCode", addOn));
            // The copy is not add-on code while its original is plain, even though it has a symbol
            // of its own.
            Assert.False(this.model.Get<bool>("IsAddOnCode", copy));

            this.model.Link(Original, addOn, status);
            // After the swap addOn is the copy's only original, and the copy then reports add-on
            // code.
            this.model.Relation(Original).Remove(new[] { plain }, status);
            Assert.True(this.model.Get<bool>("IsAddOnCode", copy));
        }

        [Fact]
        public void SWModuleDeleteDeletesItsContent()
        {
            IObjectBase module = this.model.Make(SWModule);
            IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, 0u);
            IObjectBase segment = this.model.Make(Segment);
            IObjectBase memory = this.model.Make(Memory, 0x100UL, new List<byte> { 1 }, (MemoryFlags)0);
            IObjectBase symbol = this.model.Make(Symbol, "S", 0UL, 1UL);
            IObjectBase tag = this.model.Make(Tag, "Key", "Value");
            IObjectBase action = this.model.Make(Actions, "Init", "1");
            this.model.Link(Occurrence, occurrence, module);
            this.model.Link(Segment, segment, module);
            this.model.Link(Memory, memory, module);
            this.model.Link(Symbol, symbol, module);
            this.model.Link(Tag, tag, module);
            this.model.Link(Actions, action, module);

            // Each kind of content is linked under the relation named after its type, and all six
            // must be deleted with the module and stay deleted after the undelete.
            this.AssertDeleteHandlesStatus(module, occurrence, segment, memory, symbol, tag, action);
        }

        [Fact]
        public void SWModuleActionsAreReadOnly()
        {
            IObjectBase action = this.model.Make(Actions, "Init", "1+2");

            Assert.False(this.model.Set("Name", action, "Other"));
            // Both the name and the action text are refused, but deleting the action is still
            // allowed.
            Assert.False(this.model.Set("Action", action, "3"));
            Assert.Equal("Init", this.model.Get<string>("Name", action));
            Assert.Equal("1+2", this.model.Get<string>("Action", action));
            Assert.True(this.model.Set("IsDeleted", action, true));
            Assert.True(this.model.Get<bool>("IsDeleted", action));
        }
        [Fact]
        public void SegmentContentAddrReadsItsParameter()
        {
            // The sixth generator argument is the content address, kept in an integer parameter.
            IObjectBase withInt = this.model.Make(Segment, "S", 0UL, 0UL, (SegmentFlags)0, 0x20UL);
            IObjectBase withString = this.model.Make(Segment);
            IObjectBase text = this.model.Make("torneTec_EIF_Segment_Param_Content_String");
            // The string parameter's Address "0x10" is read as hex, giving 0x10.
            this.model.Set("Address", text, "0x10");
            this.model.Link("torneTec_EIF_Segment_Param_Content_StringInt", text, withString);
            IObjectBase bare = this.model.Make(Segment);

            Assert.Equal(0x20UL, this.model.Get<ulong>("ContentAddr", withInt));
            Assert.Equal(0x10UL, this.model.Get<ulong>("ContentAddr", withString));
            // A bare segment reports no content until ContentAddr is read; the read returns 0 and
            // after it ContentAvail is true.
            Assert.False(this.model.Get<bool>("ContentAvail", bare));
            Assert.Equal(0UL, this.model.Get<ulong>("ContentAddr", bare));
            Assert.True(this.model.Get<bool>("ContentAvail", bare));
            // ContentAddr cannot be written, and ContentAvail can be set to false but not to true.
            Assert.False(this.model.Set("ContentAddr", withInt, 1UL));
            Assert.Equal(0x20UL, this.model.Get<ulong>("ContentAddr", withInt));
            Assert.False(this.model.Set("ContentAvail", withInt, true));
            Assert.True(this.model.Set("ContentAvail", withInt, false));
            Assert.False(this.model.Get<bool>("ContentAvail", withInt));
        }

        [Fact]
        public void SegmentDeleteDeletesSegmentableAndParameters()
        {
            IObjectBase segment = this.model.Make(Segment, "S", 0UL, 0UL, (SegmentFlags)0, 0x20UL);
            // The generator creates exactly one segmentable and one content parameter for this
            // segment, so Single() succeeds.
            IObjectBase segmentable = this.model.Children(Segmentables, segment).Single();
            IObjectBase parameter = this.model.Children("torneTec_EIF_Segment_Param_Content_StringInt", segment).Single();

            Assert.True(this.model.Set("IsDeleted", segment, true));
            Assert.True(this.model.Get<bool>("IsDeleted", segment));
            Assert.True(this.model.Get<bool>("IsDeleted", segmentable));
            // The parameter is checked through its raw stored flag.
            Assert.True(this.model.StoredDeleted(parameter));
        }

        [Fact]
        public void SegmentableStringValuesAreWritableText()
        {
            IObjectBase text = this.model.Make(Segmentables, "Base", "Size");
            IObjectBase number = this.model.Make(Segmentables, 1UL, 2UL);

            // Segmentables made from strings keep Address and Length as writable expression text,
            // while ones made from integers take only integers.
            Assert.True(this.model.Set("Address", text, "Base+4"));
            Assert.True(this.model.Set("Length", text, "Size-1"));
            Assert.Equal("Base+4", this.model.Get<string>("Address", text));
            Assert.Equal("Size-1", this.model.Get<string>("Length", text));
            Assert.True(this.model.Set("IsDeleted", text, true));
            Assert.True(this.model.Set("IsDeleted", number, true));
            Assert.True(this.model.Get<bool>("IsDeleted", text));
            Assert.True(this.model.Get<bool>("IsDeleted", number));
        }

        [Fact]
        public void SymbolAddressAndLengthComeFromItsSegmentable()
        {
            IObjectBase number = this.model.Make(Symbol, "N", 0x100UL, 4UL);
            IObjectBase text = this.model.Make(Symbol, "T", "Base", "0x8");

            Assert.Equal(0x100UL, this.model.Get<ulong>("Address", number));
            Assert.Equal(4UL, this.model.Get<ulong>("Length", number));
            // For a text symbol, "Base" yields an address of 0 and "0x8" is read as hex, giving a
            // length of 8.
            Assert.Equal(0UL, this.model.Get<ulong>("Address", text));
            Assert.Equal(8UL, this.model.Get<ulong>("Length", text));
        }

        [Fact]
        public void SymbolWithoutSegmentableGetsANewIntegerOne()
        {
            IObjectBase symbol = this.model.Make(Symbol, "N", 0x100UL, 4UL);
            IObjectBase text = this.model.Make(Symbol, "T", "Base", "0x8");
            // The integer segmentable is linked to the text symbol, and the text symbol's Address
            // then reads 0x200 from it.
            this.model.Link("torneTec_EIF_Segmentable_Int", this.model.Make(Segmentables, 0x200UL, 2UL), text);
            // Clearing the relation leaves the integer symbol with no segmentable of its own.
            this.model.Relation("torneTec_EIF_Segmentable_Int").Clear(symbol);

            Assert.Equal(0x200UL, this.model.Get<ulong>("Address", text));
            Assert.Equal(0UL, this.model.Get<ulong>("Length", symbol));
            // The read on the previous line leaves exactly one child under the string-int
            // relation, and its type is the integer segmentable.
            Assert.Equal("torneTec_EIF_Segmentable_Int", this.model.Get<string>("EntityTypeName", this.model.Children(Segmentables, symbol).Single()));
        }

        /// <summary>
        /// A module whose original holds a memory block at 0x1000 with bytes 01 02 03 04 05 06 07 08,
        /// and a symbol of the module; the original has a symbol of the same name.
        /// </summary>
        private ulong MemoryValue(ulong address, ulong length, uint flags)
        {
            // The module's own symbol has address and length 0, so any value read must come from
            // the original's symbol with the same name.
            IObjectBase module = this.model.Make(SWModule);
            IObjectBase original = this.model.Make(SWModule);
            IObjectBase symbol = this.model.Make(Symbol, "Speed", 0UL, 0UL);
            IObjectBase originalSymbol = this.model.Make(Symbol, "Speed", address, length, (SymbolFlags)flags);
            // The original is a child of the module under this relation, which is how the module
            // reaches its original's symbols and memory.
            this.model.Link("torneTec_EIF_Datahandler_Configuration_Object_Original", original, module);
            this.model.Link(Symbol, symbol, module);
            // "Other" sits at 0x1000 with length 1, so a lookup that ignored the name would give
            // values different from those expected below.
            this.model.Link(Symbol, this.model.Make(Symbol, "Other", 0x1000UL, 1UL, (SymbolFlags)0x40), original);
            this.model.Link(Symbol, originalSymbol, original);
            // The block covers 0x1000 through 0x1007, one byte per address.
            this.model.Link(Memory, this.model.Make(Memory, 0x1000UL, new List<byte> { 1, 2, 3, 4, 5, 6, 7, 8 }, (MemoryFlags)0), original);
            return this.model.Get<ulong>("MemoryValue", symbol);
        }

        [Fact]
        public void SymbolMemoryValueReadsTheOriginalsMemory()
        {
            // Address 0x1004 holds 05 and 0x1005 holds 06; with flags 0x40 the lower address is
            // the low byte, giving 0x0605.
            Assert.Equal(0x0605UL, this.MemoryValue(0x1004, 2, 0x40));
        }

        [Fact]
        public void SymbolMemoryValueByteOrderAndRange()
        {
            // With flags 0x80 the lower address is the high byte: 05 06 07 08 gives 0x05060708,
            // while with 0x40 the bytes 01 02 03 04 give 0x04030201.
            Assert.Equal(0x05060708UL, this.MemoryValue(0x1004, 4, 0x80));
            Assert.Equal(0x04030201UL, this.MemoryValue(0x1000, 4, 0x40));
            Assert.Equal(0x0304UL, this.MemoryValue(0x1002, 2, 0x80));
            Assert.Equal(0x08UL, this.MemoryValue(0x1007, 1, 0x80));
            // 0x1008 is just past the block, so the result is 0.
            Assert.Equal(0UL, this.MemoryValue(0x1008, 1, 0x40));
            // With flags 0 the result is 0 even though the bytes are present.
            Assert.Equal(0UL, this.MemoryValue(0x1004, 2, 0));
            // A 4-byte read from 0x1006 would run to 0x1009, past the end, so the whole result is
            // 0 rather than a partial value.
            Assert.Equal(0UL, this.MemoryValue(0x1006, 4, 0x40));
        }

        [Fact]
        public void SymbolDeleteDeletesItsSegmentable()
        {
            IObjectBase symbol = this.model.Make(Symbol, "N", 0x100UL, 4UL);
            // The symbol's generator creates one segmentable for it, and deleting the symbol
            // deletes that segmentable too.
            IObjectBase segmentable = this.model.Children(Segmentables, symbol).Single();

            Assert.True(this.model.Set("IsDeleted", symbol, true));
            Assert.True(this.model.Get<bool>("IsDeleted", segmentable));
            Assert.True(this.model.Get<bool>("IsDeleted", symbol));
        }

        [Fact]
        public void TagValueIsReadOnly()
        {
            IObjectBase tag = this.model.Make(Tag, "Key", "Value");
            IObjectBase inner = this.model.Make(Tag, "Inner", "1");
            this.model.Link(Tag, inner, tag);

            // Value is refused on write, while deleting the tag succeeds and also deletes the tag
            // nested under it.
            Assert.False(this.model.Set("Value", tag, "Other"));
            Assert.Equal("Value", this.model.Get<string>("Value", tag));
            Assert.True(this.model.Set("IsDeleted", tag, true));
            Assert.True(this.model.Get<bool>("IsDeleted", tag));
            Assert.True(this.model.Get<bool>("IsDeleted", inner));
        }
    }
}
