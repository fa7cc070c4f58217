/*
 * Exercises derived relations through a fresh Model in each test. Each test builds objects with
 * Make and links each child under a parent with Link, which takes the child first and the parent
 * second. It then asserts what Children, TopNodes or a relation accessor returns. The relations
 * checked redirect stored relations and their inverses, collect an application's content across
 * its modules, and find the owning module or application. Others merge Int and String kinds, put
 * original segments ahead of their copies, and list services. Assertions compare sequences, so the
 * expected order is part of each contract.
 */
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;

using Xunit;

using static Tests.Model;

using AddressableFlags = torneTec.EIF.Datamanager.Application.Entities.AddressableFlags;
using MemoryFlags = torneTec.EIF.Dataobject.Definitions.Memory.Flags;
using SymbolFlags = torneTec.EIF.Dataobject.Definitions.Symbol.Flags;

namespace Tests
{
    public class RelationTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test method, so every test starts with an
        /// empty model; the single-object expectations in the first test depend on that.
        /// </summary>
        private readonly Model model = new Model();

        [Fact]
        public void RedirectRelationsReadStoredChildrenAndEntityExtents()
        {
            // One object of each type, made before any relation is filled; for most redirects this
            // object is expected to be the relation's only top node, e.g. the Symbol made here is
            // the sole top node of torneTec_EIF_Symbol.
            Dictionary<string, IObjectBase> extents = new Dictionary<string, IObjectBase>
            {
                ["Application"] = this.model.Make(Application),
                ["SWModule"] = this.model.Make(SWModule),
                ["Segment"] = this.model.Make(Segment),
                ["Symbol"] = this.model.Make(Symbol, "S", 0UL, 1UL),
                ["Memory"] = this.model.Make(Memory, 0UL, new List<byte>(), (MemoryFlags)0),
                ["Tag"] = this.model.Make(Tag),
                ["SWModule_Occurrence"] = this.model.Make(Occurrence),
                ["SWModule_Actions"] = this.model.Make(Actions, "A", "1"),
            };

            // The two extra names have no object in extents and get their top nodes by the rules
            // noted below.
            foreach (string type in extents.Keys.Concat(new[] { "SWModule_Parameter", "CopyConfig" }))
            {
                string name = "torneTec_EIF_" + type;
                IObjectBase parent = this.model.Make("Folder");
                IObjectBase child = this.model.Make("Folder");
                // Parent and child are plain Folder objects, so only the stored link, not the
                // object types, can make the child visible.
                this.model.Relation(name).Add(child, parent);

                // SWModule_Parameter takes its top nodes from the relation itself, CopyConfig from none.
                IObjectBase[] top = type == "SWModule_Parameter" ? new[] { parent } : type == "CopyConfig" ? new IObjectBase[0] : new[] { extents[type] };
                Assert.Equal(new[] { child }, this.model.Children(name, parent));
                Assert.Equal(top, this.model.Relation(name).TopNodes);

                // SWModule_Actions has no inverse redirect.
                if (type != "SWModule_Actions")
                {
                    // The inverse swaps the direction: asked from the child it yields the parent,
                    // yet keeps the same top nodes.
                    Assert.Equal(new[] { parent }, this.model.Children(name + "Inverse", child));
                    Assert.Equal(top, this.model.Relation(name + "Inverse").TopNodes);
                }
            }
        }
        [Fact]
        public void ApplicationRelationsReachAllItsModules()
        {
            IObjectBase application = this.model.Make(Application);
            // One list per content kind, in the same index order as the relations array; filled
            // module by module, so each list holds the first module's item before the second's.
            List<IObjectBase>[] expected = { new List<IObjectBase>(), new List<IObjectBase>(), new List<IObjectBase>(), new List<IObjectBase>() };
            for (int i = 0; i < 2; i++)
            {
                IObjectBase module = this.model.Make(SWModule);
                this.model.Link(SWModule, module, application);
                IObjectBase[] content =
                {
                    this.model.Make(Memory, 0x100UL, new List<byte> { 1 }, (MemoryFlags)0),
                    this.model.Make(Segment),
                    this.model.Make(Symbol, "S", 0UL, 1UL),
                    this.model.Make(Occurrence),
                };
                string[] relations = { Memory, Segment, Symbol, Occurrence };
                for (int j = 0; j < 4; j++)
                {
                    this.model.Link(relations[j], content[j], module);
                    expected[j].Add(content[j]);
                }
            }

            // Each Application2 relation reaches content stored under modules and never linked to
            // the application itself, e.g. two Memory objects, one per module, in module link
            // order.
            Assert.Equal(expected[0], this.model.Children("torneTec_EIF_Application2Memory", application));
            Assert.Equal(expected[1], this.model.Children("torneTec_EIF_Application2Segment", application));
            Assert.Equal(expected[2], this.model.Children("torneTec_EIF_Application2Symbol", application));
            Assert.Equal(expected[3], this.model.Children("torneTec_EIF_Application2Occurrence", application));
        }

        [Fact]
        public void OwnerRelationsFindTheNearestModuleAndTheApplication()
        {
            IObjectBase application = this.model.Make(Application);
            IObjectBase folder = this.model.Make(SWModule);
            IObjectBase module = this.model.Make(SWModule);
            IObjectBase occurrence = this.model.Make(Occurrence);
            IObjectBase nested = this.model.Make(Occurrence);
            this.model.Link(SWModule, folder, application);
            this.model.Link(SWModule, module, application);
            // module now has two parents: the application directly, and folder, itself an SWModule
            // under the application.
            this.model.Link(SWModule, module, folder);
            this.model.Link(Occurrence, occurrence, module);
            // nested sits under another occurrence, so its owning module is two steps up.
            this.model.Link(Occurrence, nested, occurrence);
            IObjectBase folded = this.model.Make(SWModule);
            this.model.Link(SWModule, folded, folder);

            // From nested the walk passes the intermediate occurrence and stops at the nearest
            // SWModule.
            Assert.Equal(new[] { module }, this.model.Children("torneTec_EIF_Application_Occurrence2SWModule", nested));
            Assert.Equal(new[] { module }, this.model.Children("torneTec_EIF_Application_Occurrence2SWModule", occurrence));
            // Two paths lead from module to the application, yet the application appears once.
            Assert.Equal(new[] { application }, this.model.Children("torneTec_EIF_Application_SWModule2Application", module));
            // folded reaches the application only through folder; this relation is expected to
            // give nothing for it, while the Occurrence2Application relation below still yields
            // the application.
            Assert.Empty(this.model.Children("torneTec_EIF_Application_SWModule2Application", folded));
            Assert.Equal(new[] { application }, this.model.Children("torneTec_EIF_Application_Occurrence2Application", folded));
        }

        [Fact]
        public void StringIntRelationsJoinBothKindsAndAddEachToItsOwn()
        {
            foreach (string kind in new[] { Segmentables, "torneTec_EIF_Segment_Param_Content_StringInt" })
            {
                // Strips the trailing StringInt, so each kind must end in it:
                // torneTec_EIF_Segment_Param_Content_StringInt gives the prefix
                // torneTec_EIF_Segment_Param_Content_ and the types
                // torneTec_EIF_Segment_Param_Content_Int and
                // torneTec_EIF_Segment_Param_Content_String.
                string prefix = kind.Substring(0, kind.Length - "StringInt".Length);
                IObjectBase parent = this.model.Make("Folder");
                IObjectBase number = this.model.Make(prefix + "Int");
                IObjectBase text = this.model.Make(prefix + "String");
                this.model.Link(kind, number, parent);
                this.model.Link(kind, text, parent);

                // The number is linked first, but the joined relation lists the String object
                // before the Int one.
                Assert.Equal(new[] { text, number }, this.model.Children(kind, parent));
                Assert.Equal(new[] { number }, this.model.Children(prefix + "Int", parent));
                Assert.Equal(new[] { text }, this.model.Children(prefix + "String", parent));
            }
        }

        [Fact]
        public void ApplicationSegmentsPutOriginalsFirstAndLeaveOutTheirCopies()
        {
            IObjectBase application = this.model.Make(Application);
            IObjectBase module = this.model.Make(SWModule);
            IObjectBase original = this.model.Make(SWModule);
            IObjectBase other = this.model.Make(SWModule);
            IObjectBase status = this.model.Make("torneTec_EIF_Cfg_Status");
            // Five separate segments: 0 and 1 go under the original, 2 is a copy of 0, 3 is
            // module's own and 4 belongs to other.
            IObjectBase[] segments = Enumerable.Range(0, 5).Select(i => this.model.Make(Segment)).ToArray();
            this.model.Link(SWModule, module, application);
            this.model.Link(SWModule, other, application);
            this.model.Link(Status, status, module);
            // The original module is reached only through module's status object and is never
            // linked to the application.
            this.model.Link(Original, original, status);
            this.model.Link(Segment, segments[0], original);
            this.model.Link(Segment, segments[1], original);
            // Marks segments[2] as a copy of segments[0] before it is also stored under module.
            this.model.Link("torneTec_EIF_CopyConfig", segments[2], segments[0]);
            this.model.Link(Segment, segments[2], module);
            this.model.Link(Segment, segments[3], module);
            this.model.Link(Segment, segments[4], other);

            // Expected order: the original's segments, then module's without the copy, then
            // other's, giving 0, 1, 3, 4.
            Assert.Equal(new[] { segments[0], segments[1], segments[3], segments[4] }, this.model.Children("torneTec_EIF_ApplicationSegments", application));
        }

        /// <summary>
        /// A moveable function-call occurrence with the given service id.
        /// </summary>
        private IObjectBase Service(uint serviceID, IObjectBase parent)
        {
            // Both flags are set; an occurrence with only the function-call flag is expected to be
            // left out of the service lists.
            IObjectBase service = this.model.Make(Occurrence, 0x10UL, (uint)(AddressableFlags.AddrFlagFunctionCall | AddressableFlags.AddrFlagIsMoveable));
            this.model.Set("ServiceID", service, serviceID);
            this.model.Link(Occurrence, service, parent);
            return service;
        }

        [Fact]
        public void ApplicationServicesListTheServicesOfAllModules()
        {
            IObjectBase application = this.model.Make(Application);
            IObjectBase first = this.model.Make(SWModule);
            IObjectBase second = this.model.Make(SWModule);
            this.model.Link(SWModule, first, application);
            this.model.Link(SWModule, second, application);
            IObjectBase three = this.Service(3, first);
            // Service one is nested under service three rather than under a module, yet it is
            // still listed.
            IObjectBase one = this.Service(1, three);
            IObjectBase two = this.Service(2, second);

            // Order follows ServiceID across modules, 1, 2, 3, not module or link order.
            Assert.Equal(new[] { one, two, three }, this.model.Data.GetRelationAccessor("torneTec_EIF_ApplicationServices").Children(application));
        }

        [Fact]
        public void ApplicationServicesLeaveOutAddOnModulesAndOtherOccurrences()
        {
            IObjectBase application = this.model.Make(Application);
            IObjectBase module = this.model.Make(SWModule);
            IObjectBase addOn = this.model.Make(SWModule);
            this.model.Link(SWModule, module, application);
            this.model.Link(SWModule, addOn, application);
            // Only addOn gets a symbol with flag value 0x20; its service with id 0 is expected in
            // no list.
            this.model.Link(Symbol, this.model.Make(Symbol, "A", 0UL, 1UL, (SymbolFlags)0x20), addOn);
            IObjectBase two = this.Service(2, module);
            IObjectBase one = this.Service(1, module);
            this.Service(0, addOn);
            // A function-call occurrence without the moveable flag and without a ServiceID.
            this.model.Link(Occurrence, this.model.Make(Occurrence, 0x10UL, (uint)AddressableFlags.AddrFlagFunctionCall), module);

            // With false as second argument the order is link order, two before one; the default
            // accessor below sorts by id.
            Assert.Equal(new[] { two, one }, this.model.Data.GetRelationAccessor("torneTec_EIF_ApplicationServices", false).Children(application));
            // Starting from module itself also works and yields its services in ascending id
            // order.
            Assert.Equal(new[] { one, two }, this.model.Data.GetRelationAccessor("torneTec_EIF_ApplicationServices").Children(module));
            // Even when asked directly, addOn yields no services.
            Assert.Empty(this.model.Data.GetRelationAccessor("torneTec_EIF_ApplicationServices").Children(addOn));
        }
    }
}
