// Stand-in: a small replacement of the maker's foundation library (torneTec.Common.Foundation),
// written from what the plug-in calls, with those members only.
using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Visitor;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>
    /// A boolean with a third, unset state; the default value is unset and is not true.
    /// </summary>
    public struct Bool3
    {
        public static readonly Bool3 True = new Bool3(1);
        public static readonly Bool3 False = new Bool3(-1);

        private readonly int state;

        private Bool3(int state)
        {
            this.state = state;
        }

        public bool IsTrue
        {
            get { return this.state == 1; }
        }
    }
}

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    public delegate TResult Functor<T1, TResult>(T1 arg1);

    public delegate TResult Functor<T1, T2, TResult>(T1 arg1, T2 arg2);

    public delegate void VoidFunctor<T1>(T1 arg1);

    public delegate void VoidFunctor<T1, T2>(T1 arg1, T2 arg2);

    public class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            this.First = first;
            this.Second = second;
        }

        public TFirst First { get; private set; }

        public TSecond Second { get; private set; }
    }
}

namespace torneTec.Common.Foundation.BasicDataStructures.Visitor
{
    /// <summary>
    /// Keeps every element it visits, in visiting order.
    /// </summary>
    public class CollectAllVisitor<T>
    {
        private readonly List<T> elements = new List<T>();

        public List<T> Elements
        {
            get { return this.elements; }
        }

        public void Visit(T element)
        {
            this.elements.Add(element);
        }
    }
}

namespace torneTec.Common.Foundation.GraphAlgorithms
{
    public static class FindNodes
    {
        /// <summary>
        /// Finds the first descendant of the roots (not a root itself) for which the predicate holds.
        /// </summary>
        public static bool FindOne<T>(out T found, IRelationAccessor relation, IEnumerable<T> roots, Functor<T, bool> predicate) where T : IObjectBase
        {
            CollectAllVisitor<IObjectBase> visitor = new CollectAllVisitor<IObjectBase>();
            relation.Find(roots.Cast<IObjectBase>(), visitor, o => predicate((T)o));
            found = (T)visitor.Elements.FirstOrDefault();
            return visitor.Elements.Count > 0;
        }
    }
}
