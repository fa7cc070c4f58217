/*
 * Filters a relation's children by entity type. Children keeps, in the relation's order, each
 * child whose EntityTypeName, read from the kernel layer, exactly equals one of types. Only the
 * object's own type counts and not its base types, so a child of a derived type is dropped unless
 * that type is listed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datamanager.Base
{
    /// <summary>
    /// Arguments (id, relation, types): the children of the relation whose entity type is one of the
    /// given types.
    /// </summary>
    [RelationAccessor("torneTec_EIF_Restricted")]
    public class Restricted : RelationAccessorBase
    {
        private IDataAccessor<string> datEntityTypeName;
        private IRelationAccessor relation;
        private string[] types;

        public Restricted(IInitializationInfo initInfo, IList args)
        {
            this.datEntityTypeName = initInfo.BaseAccess.DataAspect.GetDataAccessor<string>("EntityTypeName");
            this.relation = (IRelationAccessor)args[1];
            this.types = (string[])args[2];
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            // The filter is lazy, so it runs again each time the result is enumerated.
            return this.relation.Children(t).Where(o => this.types.Contains(this.datEntityTypeName.GetValue(o)));
        }
    }
}
