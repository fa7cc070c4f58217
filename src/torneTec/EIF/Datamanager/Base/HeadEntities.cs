using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datamanager.Base
{
    /// <summary>
    /// Arguments (id, heads, members): the top nodes of the heads relation from which t is reached by
    /// following the children of heads and members, one step or more.
    /// </summary>
    [RelationAccessor("torneTec_EIF_HeadEntities")]
    public class HeadEntities : RelationAccessorBase
    {
        private IRelationAccessor heads;
        private IRelationAccessor members;

        public HeadEntities(IInitializationInfo initInfo, IList args)
        {
            this.heads = (IRelationAccessor)args[1];
            this.members = (IRelationAccessor)args[2];
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.heads.TopNodes.Where(head => this.Reaches(head, t)).ToList();
        }

        private bool Reaches(IObjectBase from, IObjectBase t)
        {
            return this.heads.Children(from).Concat(this.members.Children(from)).Any(next => next == t || this.Reaches(next, t));
        }
    }
}
