// Stand-in for the data manager's helper library (TorneTec.Hbc.Data.Helpers): accessors, relation
// accessors, settable functions and results, with the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data.Helpers.Misc;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Visitor;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data.Helpers.Misc
{
    public class Result : IResult
    {
        public static readonly Result Success = new Result(true);
        public static readonly Result Error = new Result(false);

        public Result(bool succeeded)
        {
            this.Succeeded = succeeded;
        }

        public bool Succeeded { get; private set; }
    }
}

namespace TorneTec.Hbc.Data.Helpers.Function
{
    public static class SettableFunctions
    {
        public static Bool3 ReadOnly(IObjectBase obj)
        {
            return Bool3.False;
        }

        public static Bool3 Writable(IObjectBase obj)
        {
            return Bool3.True;
        }
    }
}

namespace TorneTec.Hbc.Data.Helpers.DataAccessor
{
    /// <summary>
    /// The handlers of an accessor's Changed event; ConnectFunctor runs when the first handler
    /// joins, UnConnectFunctor when the last one leaves.
    /// </summary>
    public class ChangedWrapper<T>
    {
        private VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> handlers;

        public VoidFunctor<object> ConnectFunctor { get; set; }

        public VoidFunctor<object> UnConnectFunctor { get; set; }

        internal void Add(object sender, VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> handler)
        {
            if (this.handlers == null && this.ConnectFunctor != null)
            {
                this.ConnectFunctor(sender);
            }

            this.handlers += handler;
        }

        internal void Remove(object sender, VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> handler)
        {
            this.handlers -= handler;
            if (this.handlers == null && this.UnConnectFunctor != null)
            {
                this.UnConnectFunctor(sender);
            }
        }

        internal void Raise(object sender, PropertyChangedEventArgs<IObjectBase, T> args)
        {
            if (this.handlers != null)
            {
                this.handlers(sender, args);
            }
        }
    }

    /// <summary>
    /// An accessor made of a getter and a setter; without a setter it is read-only.
    /// </summary>
    public class FunctorBasedDataAccessor<T> : IDataAccessor<T>
    {
        private Functor<IObjectBase, T> getter;
        private Functor<IObjectBase, T, IResult> setter;

        public FunctorBasedDataAccessor()
        {
            this.ChangedWrapper = new ChangedWrapper<T>();
        }

        public FunctorBasedDataAccessor(Functor<IObjectBase, T> getter, Functor<IObjectBase, T, IResult> setter = null) : this()
        {
            this.getter = getter;
            this.setter = setter;
        }

        public event VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> Changed
        {
            add { this.ChangedWrapper.Add(this, value); }
            remove { this.ChangedWrapper.Remove(this, value); }
        }

        public ChangedWrapper<T> ChangedWrapper { get; private set; }

        public Functor<IObjectBase, Bool3> SettableFunction { get; set; }

        public void SetGetterFunction(Functor<IObjectBase, T> getter)
        {
            this.getter = getter;
        }

        public void SetSetterFunction(Functor<IObjectBase, T, IResult> setter)
        {
            this.setter = setter;
        }

        public void RaiseEvent(PropertyChangedEventArgs<IObjectBase, T> args)
        {
            this.ChangedWrapper.Raise(this, args);
        }

        /// <summary>
        /// A change of the given accessor is a change of this one.
        /// </summary>
        public void AddDependency<TOther>(IDataAccessor<TOther> accessor)
        {
            accessor.Changed += (sender, args) => this.RaiseEvent(new PropertyChangedEventArgs<IObjectBase, T>(args == null ? null : args.Object));
        }

        /// <summary>
        /// Registers the accessor with the management layer; AddDependency already covers all
        /// that this stand-in needs.
        /// </summary>
        public void SetEventsEndRegistrationFunctors(Access access, string name)
        {
        }

        public T GetValue(IObjectBase obj)
        {
            return this.getter(obj);
        }

        public IResult SetValue(IObjectBase obj, T value)
        {
            return this.IsSettable(obj).IsTrue ? this.setter(obj, value) : new Result(false);
        }

        public virtual Bool3 IsSettable(IObjectBase obj)
        {
            if (this.setter == null)
            {
                return Bool3.False;
            }

            return this.SettableFunction != null ? this.SettableFunction(obj) : Bool3.True;
        }
    }

    /// <summary>
    /// Passes reads and writes to an inner accessor; with no settable function set, it may be
    /// set where the inner one may.
    /// </summary>
    public class SimpleDecoratorDataAccessor<T> : FunctorBasedDataAccessor<T>
    {
        private readonly IDataAccessor<T> inner;

        public SimpleDecoratorDataAccessor(IDataAccessor<T> inner) : base(inner.GetValue, inner.SetValue)
        {
            this.inner = inner;
            this.AddDependency(inner);
        }

        public override Bool3 IsSettable(IObjectBase obj)
        {
            return this.SettableFunction != null ? this.SettableFunction(obj) : this.inner.IsSettable(obj);
        }
    }

    /// <summary>
    /// A decorator whose writes run a pre-set function first and stop on its failed result.
    /// </summary>
    public class PreSetPostSetDataAccessor<T> : SimpleDecoratorDataAccessor<T>
    {
        public PreSetPostSetDataAccessor(IDataAccessor<T> inner, Functor<IObjectBase, T, IResult> preSet) : base(inner)
        {
            this.SetSetterFunction((obj, value) =>
            {
                IResult result = preSet(obj, value);
                return result.Succeeded ? inner.SetValue(obj, value) : result;
            });
        }

        public void SetSettableFunction(Functor<IObjectBase, Bool3> settableFunction)
        {
            this.SettableFunction = settableFunction;
        }
    }

    /// <summary>
    /// Reads and writes, for each object, the accessor at the target that the dispatch gives.
    /// </summary>
    public class DispatchingReferencingDataAccessor<T> : FunctorBasedDataAccessor<T>
    {
        private readonly Functor<IObjectBase, Pair<IObjectBase, IDataAccessor<T>>> dispatch;

        public DispatchingReferencingDataAccessor(Functor<IObjectBase, Pair<IObjectBase, IDataAccessor<T>>> dispatch)
            : base(
                obj =>
                {
                    Pair<IObjectBase, IDataAccessor<T>> target = dispatch(obj);
                    return target.Second.GetValue(target.First);
                },
                (obj, value) =>
                {
                    Pair<IObjectBase, IDataAccessor<T>> target = dispatch(obj);
                    return target.Second.SetValue(target.First, value);
                })
        {
            this.dispatch = dispatch;
        }

        public override Bool3 IsSettable(IObjectBase obj)
        {
            Pair<IObjectBase, IDataAccessor<T>> target = this.dispatch(obj);
            return target.Second.IsSettable(target.First);
        }
    }

    /// <summary>
    /// Shows a stored Bool3 deletion flag as bool; deleting first deletes, through the management
    /// IsDeleted, every child of PreDelete.
    /// </summary>
    public class DeletePropagationDataAccessor : FunctorBasedDataAccessor<bool>
    {
        public DeletePropagationDataAccessor(IDataAccessor<Bool3> stored, IDataAccessor<bool> isDeleted)
        {
            this.SetGetterFunction(obj => stored.GetValue(obj).IsTrue);
            this.SetSetterFunction((obj, value) =>
            {
                if (value && this.PreDelete != null)
                {
                    foreach (IObjectBase child in this.PreDelete.Children(obj).ToList())
                    {
                        isDeleted.SetValue(child, true);
                    }
                }

                return stored.SetValue(obj, value ? Bool3.True : Bool3.False);
            });
            this.AddDependency(stored);
        }

        public IRelationAccessor PreDelete { get; set; }
    }
}

namespace TorneTec.Hbc.Data.Helpers.RelationAccessor
{
    /// <summary>
    /// The base of relation accessors: subclasses give top nodes and children, and override the
    /// changes that they support.
    /// </summary>
    public abstract class RelationAccessorBase : IRelationAccessor
    {
        public abstract IEnumerable<IObjectBase> TopNodes { get; }

        public abstract IEnumerable<IObjectBase> Children(IObjectBase t);

        public void Add(IObjectBase child, IObjectBase parent)
        {
            this.Add(child, parent, null);
        }

        public void Add(IEnumerable<IObjectBase> children, IObjectBase parent)
        {
            foreach (IObjectBase child in children.ToList())
            {
                this.Add(child, parent, null);
            }
        }

        public virtual void Add(IObjectBase child, IObjectBase parent, IObjectBase follower)
        {
            throw new NotSupportedException(this.ToString());
        }

        public virtual void Remove(IEnumerable<IObjectBase> children, IObjectBase parent)
        {
            throw new NotSupportedException(this.ToString());
        }

        public virtual void Clear(IObjectBase parent)
        {
            throw new NotSupportedException(this.ToString());
        }

        public void Find(IEnumerable<IObjectBase> roots, CollectAllVisitor<IObjectBase> visitor, Functor<IObjectBase, bool> predicate)
        {
            foreach (IObjectBase root in roots)
            {
                foreach (IObjectBase child in this.Children(root))
                {
                    if (predicate(child))
                    {
                        visitor.Visit(child);
                    }

                    this.Find(new[] { child }, visitor, predicate);
                }
            }
        }
    }

    /// <summary>
    /// The children of each of several relations, in order.
    /// </summary>
    public class CombinedRelationAccessor : RelationAccessorBase
    {
        private readonly IRelationAccessor[] relations;

        public CombinedRelationAccessor(IRelationAccessor[] relations)
        {
            this.relations = relations;
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return this.relations.SelectMany(r => r.TopNodes); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            return this.relations.SelectMany(r => r.Children(t));
        }
    }
}
