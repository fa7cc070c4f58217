using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datamanager.Base
{
    /// <summary>
    /// Arguments (id, target, step): the target children of t when it has any, else, found the same
    /// way, those of each step child of t; for an owner relation, the nearest owner up the tree.
    /// </summary>
    [RelationAccessor("torneTec_EIF_Recursive")]
    public class Recursive : RelationAccessorBase
    {
        private IRelationAccessor target;
        private IRelationAccessor step;

        public Recursive(IInitializationInfo initInfo, IList args)
        {
            this.target = (IRelationAccessor)args[1];
            this.step = (IRelationAccessor)args[2];
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            List<IObjectBase> found = this.target.Children(t).ToList();
            return found.Any() ? found : this.step.Children(t).SelectMany(this.Children).ToList();
        }
    }
}
