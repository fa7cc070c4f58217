/*
 * Composes relations: Children starts from the single node t and, for each relation in order,
 * replaces the node set with all children of its nodes. With relations [A, B], if t's A children
 * are x and y, the result is B(x) followed by B(y), with duplicates kept. An empty array gives t
 * itself.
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
    /// Arguments (id, relations): the nodes reached from t through each relation in turn.
    /// </summary>
    [RelationAccessor("torneTec_EIF_RelationChain")]
    public class RelationChain : RelationAccessorBase
    {
        private IRelationAccessor[] relations;

        public RelationChain(IInitializationInfo initInfo, IList args)
        {
            // The cast requires an actual IRelationAccessor array at position 1.
            this.relations = (IRelationAccessor[])args[1];
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            IEnumerable<IObjectBase> nodes = new[] { t };
            foreach (IRelationAccessor relation in this.relations)
            {
                // Each step is materialised at once, so a step that yields nothing makes the final
                // result empty.
                nodes = nodes.SelectMany(relation.Children).ToList();
            }

            return nodes;
        }
    }
}
