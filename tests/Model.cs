using System.Collections.Generic;
using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.EIF.Datamanager.Application.Entities;

using Definitions = torneTec.EIF.Dataobject.Definitions;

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
        public const string Application = "torneTec_EIF_Application";
        public const string SWModule = "torneTec_EIF_SWModule";
        public const string Occurrence = "torneTec_EIF_SWModule_Occurrence";
        public const string Symbol = "torneTec_EIF_Symbol";
        public const string Memory = "torneTec_EIF_Memory";
        public const string Segment = "torneTec_EIF_Segment";
        public const string Tag = "torneTec_EIF_Tag";
        public const string Actions = "torneTec_EIF_SWModule_Actions";
        public const string Segmentables = "torneTec_EIF_Segmentable_StringInt";
        public const string Status = "torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status";
        public const string Original = "torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrig";

        public Model()
        {
            this.Access = new DataManager(typeof(torneTec.EIF.Datamanager.Application.Entities.Application).Assembly).Access;
            this.Data = this.Access.DataAspect;
        }

        public Access Access { get; private set; }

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

        public void Link(string relation, IObjectBase child, IObjectBase parent)
        {
            this.Relation(relation).Add(child, parent);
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

        /// <summary>
        /// Whether the stored deletion flag (a Bool3) of an object without a property set is true.
        /// </summary>
        public bool StoredDeleted(IObjectBase obj)
        {
            return this.Get<Bool3>("IsDeleted", obj).IsTrue;
        }

        /// <summary>
        /// An occurrence with the given flags that addresses a new symbol with the given flags.
        /// </summary>
        public IObjectBase OccurrenceOf(AddressableFlags flags, AddressableFlags symbolFlags, string symbolName = "Speed")
        {
            IObjectBase symbol = this.Make(Symbol, symbolName, 0UL, 1UL, (Definitions.Symbol.Flags)symbolFlags);
            return this.Make(Occurrence, new List<IObjectBase> { symbol }, 0x10UL, (uint)flags);
        }
    }
}
