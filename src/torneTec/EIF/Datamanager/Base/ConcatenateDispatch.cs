using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datamanager.Base
{
    /// <summary>
    /// Arguments (id, first, second): the children of both relations, the first's first; a child is
    /// added to the relation named after its entity type.
    /// </summary>
    [RelationAccessor("torneTec_EIF_ConcatenateDispatch")]
    public class ConcatenateDispatch : RelationAccessorBase
    {
        private IDataAccessor<string> datEntityTypeName;
        private IRelationAccessor[] relations;

        public ConcatenateDispatch(IInitializationInfo initInfo, IList args)
        {
            this.datEntityTypeName = initInfo.BaseAccess.DataAspect.GetDataAccessor<string>("EntityTypeName");
            this.relations = new[] { (IRelationAccessor)args[1], (IRelationAccessor)args[2] };
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.relations.SelectMany(r => r.Children(t));
        }

        public override void Add(IObjectBase child, IObjectBase parent, IObjectBase follower)
        {
            string entityTypeName = this.datEntityTypeName.GetValue(child);
            this.relations.First(r => r.ToString() == entityTypeName).Add(child, parent, follower);
        }
    }
}
