using System.Collections;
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
    public class ConcatenateDispatch : CombinedRelationAccessor
    {
        private IDataAccessor<string> datEntityTypeName;
        private IRelationAccessor[] relations;

        public ConcatenateDispatch(IInitializationInfo initInfo, IList args)
            : this(initInfo, new[] { (IRelationAccessor)args[1], (IRelationAccessor)args[2] })
        {
        }

        private ConcatenateDispatch(IInitializationInfo initInfo, IRelationAccessor[] relations) : base(relations)
        {
            this.datEntityTypeName = initInfo.BaseAccess.DataAspect.GetDataAccessor<string>("EntityTypeName");
            this.relations = relations;
        }

        public override void Add(IObjectBase child, IObjectBase parent, IObjectBase follower)
        {
            string entityTypeName = this.datEntityTypeName.GetValue(child);
            this.relations.First(r => r.ToString() == entityTypeName).Add(child, parent, follower);
        }
    }
}
