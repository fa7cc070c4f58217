using System;
using System.Collections;
using System.Collections.Generic;

using TorneTec.Hbc.Data;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.EIF.Tools.Base
{
    /// <summary>
    /// Keeps relation accessors by relation name and caller id, so that a caller gets one accessor
    /// per relation.
    /// </summary>
    public static class RelationAccessorCache
    {
        private static Dictionary<Tuple<string, object>, IRelationAccessor> cache = new Dictionary<Tuple<string, object>, IRelationAccessor>();

        /// <summary>
        /// Returns the accessor kept under <paramref name="name"/> and args[index] (null when args is
        /// shorter); on a miss the factory makes it once.
        /// </summary>
        public static IRelationAccessor CacheAsDefaultObject(string name, IList args, int index, Functor<string, IList, IRelationAccessor> factory)
        {
            Tuple<string, object> key = Tuple.Create(name, args.Count > index ? args[index] : null);
            IRelationAccessor accessor;
            if (!cache.TryGetValue(key, out accessor))
            {
                accessor = factory(name, args);
                cache.Add(key, accessor);
            }

            return accessor;
        }
    }
}
