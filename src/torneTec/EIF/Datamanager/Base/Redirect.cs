/*
 * Presents one relation under another relation's top nodes. TopNodes comes from entities, while
 * Children, Add, Remove and Clear go straight to relation, so changes made through this accessor
 * touch relation only and never entities.
 */
using System.Collections;
using System.Collections.Generic;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datamanager.Base
{
    /// <summary>
    /// Arguments (id, entities, relation): the top nodes of the entities relation, and the children of
    /// the other relation, which also takes every change.
    /// </summary>
    [RelationAccessor("torneTec_EIF_Redirect")]
    public class Redirect : RelationAccessorBase
    {
        private IRelationAccessor entities;
        private IRelationAccessor relation;

        public Redirect(IInitializationInfo initInfo, IList args)
        {
            // Position 0 of the argument list is not read; a value at position 1 or 2 that is not
            // a relation accessor fails this cast.
            this.entities = (IRelationAccessor)args[1];
            this.relation = (IRelationAccessor)args[2];
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.entities.TopNodes; }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.relation.Children(t);
        }

        /// <summary>
        /// The follower is passed on unchanged, so its insert-before rule is that of relation.
        /// </summary>
        public override void Add(IObjectBase child, IObjectBase parent, IObjectBase follower)
        {
            this.relation.Add(child, parent, follower);
        }

        public override void Remove(IEnumerable<IObjectBase> children, IObjectBase parent)
        {
            this.relation.Remove(children, parent);
        }

        public override void Clear(IObjectBase parent)
        {
            this.relation.Clear(parent);
        }
    }
}
