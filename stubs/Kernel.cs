// Stand-in for the data manager's kernel: one in-memory object store with named values, ordered
// relations and plain generators.
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;

namespace TorneTec.Hbc.Data.Management
{
    internal class ObjectBase : IObjectBase
    {
        public ObjectBase(string entityTypeName, Dictionary<string, object> values)
        {
            this.EntityTypeName = entityTypeName;
            this.Values = values;
        }

        public string EntityTypeName { get; private set; }

        public Dictionary<string, object> Values { get; private set; }
    }

    /// <summary>
    /// The kernel layer: values and relations as they are stored.
    /// </summary>
    internal class Kernel : IDataAspect
    {
        private readonly List<ObjectBase> objects = new List<ObjectBase>();
        private readonly Dictionary<string, object> accessors = new Dictionary<string, object>();
        private readonly Dictionary<string, IRelationAccessor> relations = new Dictionary<string, IRelationAccessor>();
        private readonly Dictionary<string, Dictionary<IObjectBase, List<IObjectBase>>> links = new Dictionary<string, Dictionary<IObjectBase, List<IObjectBase>>>();

        /// <summary>
        /// An unset value reads as default(T), as does a value stored with another type;
        /// "EntityTypeName" reads the object's type.
        /// </summary>
        public IDataAccessor<T> GetDataAccessor<T>(string name, params object[] args)
        {
            string key = name + ":" + typeof(T);
            object accessor;
            if (!this.accessors.TryGetValue(key, out accessor))
            {
                FunctorBasedDataAccessor<T> created = new FunctorBasedDataAccessor<T>();
                created.SetGetterFunction(obj =>
                {
                    object value;
                    if (name == "EntityTypeName")
                    {
                        return (T)(object)((ObjectBase)obj).EntityTypeName;
                    }

                    return ((ObjectBase)obj).Values.TryGetValue(name, out value) && value is T ? (T)value : default(T);
                });
                created.SetSetterFunction((obj, value) =>
                {
                    ((ObjectBase)obj).Values[name] = value;
                    created.RaiseEvent(new PropertyChangedEventArgs<IObjectBase, T>(obj));
                    return Result.Success;
                });
                this.accessors[key] = accessor = created;
            }

            return (IDataAccessor<T>)accessor;
        }

        /// <summary>
        /// "&lt;R&gt;Inverse" reads relation R backwards; "&lt;T&gt;Entities" is the extent of entity
        /// type T; any other name is a stored relation.
        /// </summary>
        public IRelationAccessor GetRelationAccessor(string name, params object[] args)
        {
            IRelationAccessor relation;
            if (!this.relations.TryGetValue(name, out relation))
            {
                if (name.EndsWith("Entities"))
                {
                    relation = new KernelExtent(name, this.objects, name.Substring(0, name.Length - "Entities".Length));
                }
                else if (name.EndsWith("Inverse"))
                {
                    relation = new KernelRelation(name, this.Links(name.Substring(0, name.Length - "Inverse".Length)), true);
                }
                else
                {
                    relation = new KernelRelation(name, this.Links(name), false);
                }

                this.relations[name] = relation;
            }

            return relation;
        }

        public IGenerator<T> GetGenerator<T>(string name, params object[] args)
        {
            return (IGenerator<T>)new KernelGenerator(name, this.objects);
        }

        private Dictionary<IObjectBase, List<IObjectBase>> Links(string name)
        {
            Dictionary<IObjectBase, List<IObjectBase>> relationLinks;
            if (!this.links.TryGetValue(name, out relationLinks))
            {
                this.links[name] = relationLinks = new Dictionary<IObjectBase, List<IObjectBase>>();
            }

            return relationLinks;
        }
    }

    /// <summary>
    /// A stored relation, or its inverse (children of x are the parents of x), which is only read.
    /// </summary>
    internal class KernelRelation : RelationAccessorBase
    {
        private readonly string name;
        private readonly Dictionary<IObjectBase, List<IObjectBase>> links;
        private readonly bool inverse;

        public KernelRelation(string name, Dictionary<IObjectBase, List<IObjectBase>> links, bool inverse)
        {
            this.name = name;
            this.links = links;
            this.inverse = inverse;
        }

        /// <summary>
        /// The parents that are nobody's child.
        /// </summary>
        public override IEnumerable<IObjectBase> TopNodes
        {
            get
            {
                List<KeyValuePair<IObjectBase, IObjectBase>> pairs = this.Pairs().ToList();
                return pairs.Select(p => p.Key).Distinct().Where(parent => !pairs.Any(p => p.Value == parent)).ToList();
            }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.Pairs().Where(p => p.Key == t).Select(p => p.Value).ToList();
        }

        public override void Add(IObjectBase child, IObjectBase parent, IObjectBase follower)
        {
            List<IObjectBase> children;
            if (!this.links.TryGetValue(parent, out children))
            {
                this.links[parent] = children = new List<IObjectBase>();
            }

            int position = follower == null ? -1 : children.IndexOf(follower);
            children.Insert(position < 0 ? children.Count : position, child);
        }

        public override void Remove(IEnumerable<IObjectBase> children, IObjectBase parent)
        {
            foreach (IObjectBase child in children.ToList())
            {
                this.Links(parent).Remove(child);
            }
        }

        public override void Clear(IObjectBase parent)
        {
            this.Links(parent).Clear();
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// The parent-child pairs, in stored order, as this relation reads them.
        /// </summary>
        private IEnumerable<KeyValuePair<IObjectBase, IObjectBase>> Pairs()
        {
            return this.links.SelectMany(l => l.Value.Select(c => this.inverse ? new KeyValuePair<IObjectBase, IObjectBase>(c, l.Key) : new KeyValuePair<IObjectBase, IObjectBase>(l.Key, c)));
        }

        private List<IObjectBase> Links(IObjectBase parent)
        {
            List<IObjectBase> children;
            return this.links.TryGetValue(parent, out children) ? children : new List<IObjectBase>();
        }
    }

    /// <summary>
    /// The extent of an entity type: its top nodes are all objects of that type.
    /// </summary>
    internal class KernelExtent : RelationAccessorBase
    {
        private readonly string name;
        private readonly List<ObjectBase> objects;
        private readonly string entityTypeName;

        public KernelExtent(string name, List<ObjectBase> objects, string entityTypeName)
        {
            this.name = name;
            this.objects = objects;
            this.entityTypeName = entityTypeName;
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.objects.Where(o => o.EntityTypeName == this.entityTypeName).ToList(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return Enumerable.Empty<IObjectBase>();
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>
    /// Makes objects of one entity type; given one object, a new object of its type with a copy of
    /// its stored values.
    /// </summary>
    internal class KernelGenerator : IGenerator<IObjectBase>
    {
        private readonly string name;
        private readonly List<ObjectBase> objects;

        public KernelGenerator(string name, List<ObjectBase> objects)
        {
            this.name = name;
            this.objects = objects;
        }

        public IObjectBase Generate(params object[] args)
        {
            ObjectBase original = args.Length == 1 ? args[0] as ObjectBase : null;
            ObjectBase created = original == null
                ? new ObjectBase(this.name, new Dictionary<string, object>())
                : new ObjectBase(original.EntityTypeName, new Dictionary<string, object>(original.Values));
            this.objects.Add(created);
            return created;
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
