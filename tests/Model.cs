using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

using Xunit;

// The plug-in keeps static caches, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The stand-in data manager with the plug-in loaded, reached as its users reach it: values,
    /// relations and generators by name through the management Access.
    /// </summary>
    public class Model
    {
        public Model()
        {
            this.Data = new DataManager(typeof(torneTec.EIF.Datamanager.Application.Entities.Application).Assembly).Access.DataAspect;
        }

        public IDataAspect Data { get; private set; }

        /// <summary>
        /// The caller's id: relation accessors are cached by it, so each model has its own.
        /// </summary>
        public object Id { get; } = new object();

        public IObjectBase Make(string type, params object[] args)
        {
            return this.Data.GetGenerator<IObjectBase>(type).Generate(args);
        }

        public IRelationAccessor Relation(string name)
        {
            return this.Data.GetRelationAccessor(name, this.Id);
        }

        public List<IObjectBase> Children(string relation, IObjectBase parent)
        {
            return this.Relation(relation).Children(parent).ToList();
        }

        public T Get<T>(string name, IObjectBase obj)
        {
            return this.Data.GetDataAccessor<T>(name).GetValue(obj);
        }

        public bool Set<T>(string name, IObjectBase obj, T value)
        {
            return this.Data.GetDataAccessor<T>(name).SetValue(obj, value).Succeeded;
        }
    }
}
