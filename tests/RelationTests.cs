using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;

using torneTec.EIF.Dataobject.Definitions;

using Xunit;

namespace Tests
{
    public class RelationTests
    {
        private readonly Model model = new Model();

        [Fact]
        public void RedirectRelationsReadStoredChildrenAndEntityExtents()
        {
            Dictionary<string, IObjectBase> extents = new Dictionary<string, IObjectBase>
            {
                ["Application"] = this.model.Make("torneTec_EIF_Application"),
                ["SWModule"] = this.model.Make("torneTec_EIF_SWModule"),
                ["Segment"] = this.model.Make("torneTec_EIF_Segment"),
                ["Symbol"] = this.model.Make("torneTec_EIF_Symbol", "S", 0UL, 1UL),
                ["Memory"] = this.model.Make("torneTec_EIF_Memory", 0UL, new List<byte>(), (Memory.Flags)0),
                ["Tag"] = this.model.Make("torneTec_EIF_Tag"),
                ["SWModule_Occurrence"] = this.model.Make("torneTec_EIF_SWModule_Occurrence"),
                ["SWModule_Actions"] = this.model.Make("torneTec_EIF_SWModule_Actions", "A", "1"),
            };

            foreach (string type in extents.Keys.Concat(new[] { "SWModule_Parameter", "CopyConfig" }))
            {
                string name = "torneTec_EIF_" + type;
                IObjectBase parent = this.model.Make("Folder");
                IObjectBase child = this.model.Make("Folder");
                this.model.Relation(name).Add(child, parent);

                // SWModule_Parameter takes its top nodes from the relation itself, CopyConfig from none.
                IObjectBase[] top = type == "SWModule_Parameter" ? new[] { parent } : type == "CopyConfig" ? new IObjectBase[0] : new[] { extents[type] };
                Assert.Equal(new[] { child }, this.model.Children(name, parent));
                Assert.Equal(top, this.model.Relation(name).TopNodes);

                // SWModule_Actions has no inverse redirect.
                if (type != "SWModule_Actions")
                {
                    Assert.Equal(new[] { parent }, this.model.Children(name + "Inverse", child));
                    Assert.Equal(top, this.model.Relation(name + "Inverse").TopNodes);
                }
            }
        }
    }
}
