// Stand-in for the data manager's data interfaces (TorneTec.Hbc.Data): the host program that loads
// this plug-in is not here; these are the members that the plug-in calls.
using System;
using System.Collections.Generic;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Visitor;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data
{
    /// <summary>
    /// An object of the data store.
    /// </summary>
    public interface IObjectBase
    {
    }

    public interface IResult
    {
        bool Succeeded { get; }
    }

    public class PropertyChangedEventArgs<TObject, TValue>
    {
        public PropertyChangedEventArgs(TObject obj)
        {
            this.Object = obj;
        }

        /// <summary>
        /// The object whose value changed.
        /// </summary>
        public TObject Object { get; private set; }
    }

    /// <summary>
    /// Reads and writes one named value of objects.
    /// </summary>
    public interface IDataAccessor<T>
    {
        event VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> Changed;

        T GetValue(IObjectBase obj);

        /// <summary>
        /// Writes the value; refused with a failed result when the object may not be set.
        /// </summary>
        IResult SetValue(IObjectBase obj, T value);

        /// <summary>
        /// Whether the value of the object may be set.
        /// </summary>
        Bool3 IsSettable(IObjectBase obj);
    }

    /// <summary>
    /// An ordered parent-to-children relation.
    /// </summary>
    public interface IRelationAccessor
    {
        IEnumerable<IObjectBase> TopNodes { get; }

        IEnumerable<IObjectBase> Children(IObjectBase t);

        void Add(IObjectBase child, IObjectBase parent);

        void Add(IEnumerable<IObjectBase> children, IObjectBase parent);

        /// <summary>
        /// Inserts the child before the follower; appends it when the follower is null.
        /// </summary>
        void Add(IObjectBase child, IObjectBase parent, IObjectBase follower);

        void Remove(IEnumerable<IObjectBase> children, IObjectBase parent);

        void Clear(IObjectBase parent);

        /// <summary>
        /// Visits every descendant of the roots (not the roots) for which the predicate holds.
        /// </summary>
        void Find(IEnumerable<IObjectBase> roots, CollectAllVisitor<IObjectBase> visitor, Functor<IObjectBase, bool> predicate);
    }

    public interface IGenerator<T>
    {
        T Generate(params object[] args);

        TOut Generate<TOut>(params object[] args)
        {
            return (TOut)(object)this.Generate(args);
        }
    }

    /// <summary>
    /// Named values, relations and generators of one layer of the data manager.
    /// </summary>
    public interface IDataAspect
    {
        IDataAccessor<T> GetDataAccessor<T>(string name, params object[] args);

        IRelationAccessor GetRelationAccessor(string name, params object[] args);

        IGenerator<T> GetGenerator<T>(string name, params object[] args);
    }

    /// <summary>
    /// One layer of the data manager: the kernel or the management layer.
    /// </summary>
    public class Access
    {
        public Access(IDataAspect dataAspect)
        {
            this.DataAspect = dataAspect;
        }

        public IDataAspect DataAspect { get; private set; }
    }

    /// <summary>
    /// A handle that carries objects by the type they are registered as.
    /// </summary>
    public class Container
    {
        private readonly List<Tuple<Type, object>> entries = new List<Tuple<Type, object>>();

        public Container(string name, string description)
        {
        }

        public void Add(Type type, object obj)
        {
            this.entries.Add(Tuple.Create(type, obj));
        }

        public void Add(string key, Type type, object obj)
        {
            this.Add(type, obj);
        }

        /// <summary>
        /// The first object registered as a <typeparamref name="T"/>, or null.
        /// </summary>
        public T Get<T>()
        {
            foreach (Tuple<Type, object> entry in this.entries)
            {
                if (entry.Item1 == typeof(T))
                {
                    return (T)entry.Item2;
                }
            }

            return default(T);
        }
    }
}
