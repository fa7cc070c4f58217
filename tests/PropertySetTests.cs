using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;

using Xunit;

using static Tests.Model;

using Flags = torneTec.EIF.Datamanager.Application.Entities.AddressableFlags;

namespace Tests
{
    public class PropertySetTests
    {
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
            this.model.Link(Original, entity, copy);
            return (entity, first, second, copy);
        }

        /// <summary>
        /// Deletes the entity, checks the status handling, then undeletes it: only its own flag changes.
        /// </summary>
        private void AssertDeleteHandlesStatus(IObjectBase entity, params IObjectBase[] deletedWithIt)
        {
            var s = this.WithStatus(entity);
            Assert.True(this.model.Set("IsDeleted", entity, true));
            Assert.True(this.model.Get<bool>("IsDeleted", entity));
            Assert.Equal(1u, this.model.Get<uint>("Status", s.CopyStatus));
            Assert.True(this.model.StoredDeleted(s.FirstStatus));
            Assert.False(this.model.StoredDeleted(s.SecondStatus));
            Assert.All(deletedWithIt, o => Assert.True(this.model.Get<bool>("IsDeleted", o)));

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

            Assert.False(this.model.Set("Name", pump, "Engine"));
            Assert.False(this.model.Set("Name", pump, "Pump"));
            Assert.Equal("Pump", this.model.Get<string>("Name", pump));
        }

        [Fact]
        public void ApplicationDeleteDeletesExporterAndStatus()
        {
            IObjectBase application = this.model.Make(Application);
            IObjectBase exporter = this.model.Make("torneTec_EIF_Exporter");
            IObjectBase status = this.model.Make("torneTec_EIF_Cfg_Status");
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
            this.AssertDeleteHandlesStatus(this.model.Make("torneTec_EIF_Cfg_GUIObj"));
        }

        [Fact]
        public void OccurrenceDisableMovesStatusBetweenZeroAndTwo()
        {
            var s = this.WithStatus(this.model.Make(Occurrence, 0x10UL, 0u));

            Assert.True(this.model.Set("IsDisabled", s.Entity, true));
            Assert.True(this.model.Get<bool>("IsDisabled", s.Entity));
            Assert.Equal(2u, this.model.Get<uint>("Status", s.FirstStatus));
            Assert.True(this.model.Set("IsDisabled", s.Entity, false));
            Assert.Equal(0u, this.model.Get<uint>("Status", s.FirstStatus));
        }

        [Fact]
        public void OccurrenceDisableKeepsOtherStatusesAndRefusesMoveable()
        {
            var s = this.WithStatus(this.model.Make(Occurrence, 0x10UL, 0u));
            this.model.Set("Status", s.FirstStatus, 1u);
            Assert.True(this.model.Set("IsDisabled", s.Entity, true));
            Assert.Equal(1u, this.model.Get<uint>("Status", s.FirstStatus));
            this.model.Set("Status", s.FirstStatus, 3u);
            Assert.True(this.model.Set("IsDisabled", s.Entity, false));
            Assert.Equal(3u, this.model.Get<uint>("Status", s.FirstStatus));

            IObjectBase moveable = this.model.Make(Occurrence, 0x10UL, (uint)Flags.AddrFlagIsMoveable);
            Assert.False(this.model.Set("IsDisabled", moveable, true));
            Assert.False(this.model.Get<bool>("IsDisabled", moveable));
        }

        [Fact]
        public void MemoryContentIsReadOnly()
        {
            IObjectBase memory = this.model.Make(Memory, 0x100UL, new List<byte> { 1, 2 }, (torneTec.EIF.Dataobject.Definitions.Memory.Flags)0);

            Assert.Equal(new byte[] { 1, 2 }, this.model.Get<IList<byte>>("Content", memory));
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
            this.model.Link(Occurrence, other, occurrence);
            this.model.Link("torneTec_EIF_GUIHandler_Delete", other, occurrence);
            this.model.Link("torneTec_EIF_Opcode", opcode, occurrence);

            this.AssertDeleteHandlesStatus(occurrence, nested, opcode);
            Assert.Empty(this.model.Children("torneTec_EIF_GUIHandler_Delete", occurrence));
            Assert.False(this.model.Get<bool>("IsDeleted", other));
        }

        [Fact]
        public void OccurrenceNameShowsSymbolConditionOrAddress()
        {
            IObjectBase plain = this.model.Make(Occurrence, 255UL, (uint)Flags.AddrFlagRead);

            Assert.Equal("Speed", this.model.Get<string>("Name", this.model.OccurrenceOf(0, 0)));
            Assert.Equal("IF", this.model.Get<string>("Name", this.model.Make(Occurrence, 255UL, (uint)Flags.AddrFlagIsCondIf)));
            Assert.Equal("ELSE", this.model.Get<string>("Name", this.model.Make(Occurrence, 255UL, (uint)Flags.AddrFlagIsCondElse)));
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
                Assert.Equal(flags.Keys, flags.Keys.Where(name => this.model.Get<bool>(name, occurrence) == (name == flag.Key)));
            }
        }

        [Fact]
        public void OccurrenceIsHiddenWithoutAVisibleSymbol()
        {
            Assert.False(this.model.Get<bool>("IsHidden", this.model.OccurrenceOf(0, 0)));
            Assert.True(this.model.Get<bool>("IsHidden", this.model.OccurrenceOf(Flags.AddrFlagIsCondIf, 0)));
            Assert.True(this.model.Get<bool>("IsHidden", this.model.Make(Occurrence, 0x10UL, 0u)));
            Assert.True(this.model.Get<bool>("IsHidden", this.model.OccurrenceOf(0, Flags.AddrFlagIsMoveable)));
        }

        [Fact]
        public void OccurrenceHasVisibleChildrenWhenADescendantIsVisible()
        {
            IObjectBase parent = this.model.OccurrenceOf(0, 0);
            IObjectBase hidden = this.model.Make(Occurrence, 0x10UL, 0u);
            this.model.Link(Occurrence, hidden, parent);
            Assert.False(this.model.Get<bool>("HasVisibleChildren", parent));

            this.model.Link(Occurrence, this.model.OccurrenceOf(0, 0), hidden);
            Assert.True(this.model.Get<bool>("HasVisibleChildren", parent));

            IObjectBase moveable = this.model.OccurrenceOf(0, Flags.AddrFlagIsMoveable);
            this.model.Link(Occurrence, this.model.OccurrenceOf(0, 0), moveable);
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
            Assert.Equal(first, this.model.Get<IObjectBase>("ParentSWModule", nested));

            this.model.Relation(Occurrence).Remove(new[] { occurrence }, first);
            this.model.Link(Occurrence, occurrence, second);
            Assert.Equal(first, this.model.Get<IObjectBase>("ParentSWModule", occurrence));

            Assert.True(this.model.Get<bool>("ClearParentSWModuleSymbols", occurrence));
            Assert.Equal(second, this.model.Get<IObjectBase>("ParentSWModule", occurrence));
            Assert.Equal(second, this.model.Get<IObjectBase>("ParentSWModule", nested));
        }

        [Fact]
        public void OccurrenceIsForLibraryOnlyForAnUninstrumentedFunction()
        {
            Assert.True(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(Flags.AddrFlagFunction, Flags.AddrFlagIsFunction)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(0, Flags.AddrFlagIsFunction)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(Flags.AddrFlagFunction, 0)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.model.OccurrenceOf(Flags.AddrFlagFunction, Flags.AddrFlagIsFunction | Flags.AddrFlagIsMoveable)));
            Assert.False(this.model.Get<bool>("IsForLibrary", this.WithStatus(this.model.OccurrenceOf(Flags.AddrFlagFunction, Flags.AddrFlagIsFunction)).Entity));
        }

        [Fact]
        public void OccurrenceTypeIsWritable()
        {
            IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, 0u);
            Assert.Equal("Unknown", this.model.Get<string>("Type", occurrence));
            Assert.True(this.model.Set("Type", occurrence, "Call"));
            Assert.Equal("Call", this.model.Get<string>("Type", occurrence));
        }

        [Fact]
        public void SWModuleValuesAreReadOnly()
        {
            IObjectBase module = this.model.Make(SWModule, "Control", "1.0", "Base", "Package");

            Assert.False(this.model.Set("BaseSystemName", module, "Other"));
            Assert.False(this.model.Set("Package", module, "Other"));
            Assert.Equal("Base", this.model.Get<string>("BaseSystemName", module));
            Assert.Equal("Package", this.model.Get<string>("Package", module));
            Assert.Equal(module, this.model.Get<IObjectBase>("ParentSWModule", module));
        }

        [Fact]
        public void SWModuleIsAddOnCodeWithAnAddOnSymbolOfItselfOrItsOriginal()
        {
            IObjectBase plain = this.model.Make(SWModule);
            IObjectBase addOn = this.model.Make(SWModule);
            IObjectBase copy = this.model.Make(SWModule);
            IObjectBase status = this.model.Make("torneTec_EIF_Cfg_Status");
            this.model.Link(Symbol, this.model.Make(Symbol, "A", 0UL, 1UL, (torneTec.EIF.Dataobject.Definitions.Symbol.Flags)0x20), addOn);
            this.model.Link(Symbol, this.model.Make(Symbol, "B", 0UL, 1UL, (torneTec.EIF.Dataobject.Definitions.Symbol.Flags)0x21), copy);
            this.model.Link(Status, status, copy);
            this.model.Link(Original, plain, status);

            Assert.False(this.model.Get<bool>("IsAddOnCode", plain));
            Assert.True(this.model.Get<bool>("IsAddOnCode", addOn));
            Assert.False(this.model.Get<bool>("IsAddOnCode", copy));

            this.model.Link(Original, addOn, status);
            this.model.Relation(Original).Remove(new[] { plain }, status);
            Assert.True(this.model.Get<bool>("IsAddOnCode", copy));
        }

        [Fact]
        public void SWModuleDeleteDeletesItsContent()
        {
            IObjectBase module = this.model.Make(SWModule);
            IObjectBase occurrence = this.model.Make(Occurrence, 0x10UL, 0u);
            IObjectBase segment = this.model.Make(Segment);
            IObjectBase memory = this.model.Make(Memory, 0x100UL, new List<byte> { 1 }, (torneTec.EIF.Dataobject.Definitions.Memory.Flags)0);
            IObjectBase symbol = this.model.Make(Symbol, "S", 0UL, 1UL);
            IObjectBase tag = this.model.Make(Tag, "Key", "Value");
            IObjectBase action = this.model.Make(Actions, "Init", "1");
            this.model.Link(Occurrence, occurrence, module);
            this.model.Link(Segment, segment, module);
            this.model.Link(Memory, memory, module);
            this.model.Link(Symbol, symbol, module);
            this.model.Link(Tag, tag, module);
            this.model.Link(Actions, action, module);

            this.AssertDeleteHandlesStatus(module, occurrence, segment, memory, symbol, tag, action);
        }

        [Fact]
        public void SWModuleActionsAreReadOnly()
        {
            IObjectBase action = this.model.Make(Actions, "Init", "1+2");

            Assert.False(this.model.Set("Name", action, "Other"));
            Assert.False(this.model.Set("Action", action, "3"));
            Assert.Equal("Init", this.model.Get<string>("Name", action));
            Assert.Equal("1+2", this.model.Get<string>("Action", action));
            Assert.True(this.model.Set("IsDeleted", action, true));
            Assert.True(this.model.Get<bool>("IsDeleted", action));
        }
    }
}
