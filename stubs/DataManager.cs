// Stand-in for the data manager, the host program that loads this plug-in: one in-memory store
// (the kernel) and the management layer that the plug-in assembly's attributes build on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using TorneTec.Hbc.Data.Helpers.DataAccessor;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data.Management
{
    /// <summary>
    /// Loads a plug-in assembly: its entity-type schema (resource EntityTypes.txt, lines
    /// "type: base base"), property sets, generators and relation accessors.
    /// </summary>
    public class DataManager : IInitializationInfo, IDataAspect
    {
        private readonly Kernel kernel = new Kernel();
        private readonly Dictionary<string, string[]> baseTypes = new Dictionary<string, string[]>();
        private readonly Dictionary<string, Type> propertySetTypes = new Dictionary<string, Type>();
        private readonly Dictionary<Type, object> propertySets = new Dictionary<Type, object>();
        private readonly Dictionary<string, Type> generatorTypes = new Dictionary<string, Type>();
        private readonly Dictionary<string, object> generators = new Dictionary<string, object>();
        private readonly Dictionary<string, Type> relationTypes = new Dictionary<string, Type>();
        private readonly Dictionary<string, MethodInfo> relationProviders = new Dictionary<string, MethodInfo>();

        public DataManager(Assembly plugin)
        {
            this.BaseAccess = new Access(this.kernel);
            this.Access = new Access(this);

            using (StreamReader schema = new StreamReader(plugin.GetManifestResourceStream("EntityTypes.txt")))
            {
                string line;
                while ((line = schema.ReadLine()) != null)
                {
                    string[] parts = line.Split(':');
                    if (parts.Length == 2)
                    {
                        this.baseTypes[parts[0].Trim()] = parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
            }

            foreach (Type type in plugin.GetTypes())
            {
                foreach (PropertySetAttribute attribute in type.GetCustomAttributes<PropertySetAttribute>())
                {
                    this.propertySetTypes[attribute.Name] = type;
                }

                foreach (GeneratorAttribute attribute in type.GetCustomAttributes<GeneratorAttribute>())
                {
                    this.generatorTypes[attribute.Name] = type;
                }

                // A class that only lists names (as Relations does) is not itself a relation accessor.
                if (typeof(IRelationAccessor).IsAssignableFrom(type))
                {
                    foreach (RelationAccessorAttribute attribute in type.GetCustomAttributes<RelationAccessorAttribute>())
                    {
                        this.relationTypes[attribute.Name] = type;
                    }
                }

                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    foreach (RelationAccessorProviderAttribute attribute in method.GetCustomAttributes<RelationAccessorProviderAttribute>())
                    {
                        this.relationProviders[attribute.Name] = method;
                    }
                }
            }
        }

        public Access Access { get; private set; }

        public Access BaseAccess { get; private set; }

        /// <summary>
        /// An accessor that, for each object, uses the provider of the object's own entity type,
        /// else of its base types in schema order, else the kernel value.
        /// </summary>
        public IDataAccessor<T> GetDataAccessor<T>(string name, params object[] args)
        {
            return new ManagedDataAccessor<T>(this, name, args);
        }

        public IRelationAccessor GetRelationAccessor(string name, params object[] args)
        {
            MethodInfo provider;
            Type type;
            if (this.relationProviders.TryGetValue(name, out provider))
            {
                return (IRelationAccessor)provider.Invoke(null, new object[] { this, args });
            }

            if (this.relationTypes.TryGetValue(name, out type))
            {
                ConstructorInfo constructor = type.GetConstructors()[0];
                return (IRelationAccessor)constructor.Invoke(constructor.GetParameters().Length == 1 ? new object[] { this } : new object[] { this, args });
            }

            return this.kernel.GetRelationAccessor(name);
        }

        public IGenerator<T> GetGenerator<T>(string name, params object[] args)
        {
            Type type;
            object generator;
            if (!this.generatorTypes.TryGetValue(name, out type))
            {
                return this.kernel.GetGenerator<T>(name);
            }

            if (!this.generators.TryGetValue(name, out generator))
            {
                this.generators[name] = generator = Activator.CreateInstance(type, this);
            }

            return (IGenerator<T>)generator;
        }

        /// <summary>
        /// The entity type and its base types, in schema order.
        /// </summary>
        internal IEnumerable<string> TypeAndBases(IObjectBase obj)
        {
            string type = this.kernel.GetDataAccessor<string>("EntityTypeName").GetValue(obj);
            string[] bases;
            return new[] { type }.Concat(this.baseTypes.TryGetValue(type, out bases) ? bases : new string[0]);
        }

        /// <summary>
        /// The provider method and the property set instance (created once, on first use) that
        /// provide value <paramref name="name"/> of type T for the entity type, or null.
        /// </summary>
        internal Tuple<MethodInfo, object> Provider<T>(string entityTypeName, string name)
        {
            Type type;
            object propertySet;
            if (!this.propertySetTypes.TryGetValue(entityTypeName, out type))
            {
                return null;
            }

            MethodInfo method = type.GetMethods().FirstOrDefault(m =>
                m.GetCustomAttribute<DataAccessorProviderAttribute>() is DataAccessorProviderAttribute provider
                && (provider.Name ?? m.Name) == name
                && m.ReturnType == typeof(IDataAccessor<T>));
            if (method == null)
            {
                return null;
            }

            if (!this.propertySets.TryGetValue(type, out propertySet))
            {
                this.propertySets[type] = propertySet = Activator.CreateInstance(type, this);
            }

            return Tuple.Create(method, propertySet);
        }

        internal IEnumerable<string> PropertySetEntityTypes
        {
            get { return this.propertySetTypes.Keys; }
        }
    }

    /// <summary>
    /// The management accessor of one value: it resolves the provider per object when the object is
    /// read or written, and its Changed reaches subscribers when the value it shows changes.
    /// </summary>
    internal class ManagedDataAccessor<T> : FunctorBasedDataAccessor<T>
    {
        private readonly DataManager manager;
        private readonly string name;
        private readonly object[] args;
        private readonly IDataAccessor<T> kernelAccessor;
        private readonly Dictionary<string, IDataAccessor<T>> provided = new Dictionary<string, IDataAccessor<T>>();

        public ManagedDataAccessor(DataManager manager, string name, object[] args)
        {
            this.manager = manager;
            this.name = name;
            this.args = args;
            this.kernelAccessor = manager.BaseAccess.DataAspect.GetDataAccessor<T>(name);
            this.SetGetterFunction(obj => this.Resolve(obj).GetValue(obj));
            this.SetSetterFunction((obj, value) => this.Resolve(obj).SetValue(obj, value));

            // A source's change reaches subscribers when the object shows that source's value.
            VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, T>> forward = (sender, e) =>
            {
                if (e == null || e.Object == null || this.Resolve(e.Object) == sender)
                {
                    this.RaiseEvent(e);
                }
            };
            this.ChangedWrapper.ConnectFunctor = sender =>
            {
                foreach (IDataAccessor<T> source in this.Sources())
                {
                    source.Changed += forward;
                }
            };
            this.ChangedWrapper.UnConnectFunctor = sender =>
            {
                foreach (IDataAccessor<T> source in this.Sources())
                {
                    source.Changed -= forward;
                }
            };
        }

        public override Bool3 IsSettable(IObjectBase obj)
        {
            return this.Resolve(obj).IsSettable(obj);
        }

        private IDataAccessor<T> Resolve(IObjectBase obj)
        {
            return this.manager.TypeAndBases(obj).Select(this.Provided).FirstOrDefault(a => a != null) ?? this.kernelAccessor;
        }

        /// <summary>
        /// The kernel accessor and those of every property set that provides this value.
        /// </summary>
        private IEnumerable<IDataAccessor<T>> Sources()
        {
            return this.manager.PropertySetEntityTypes.Select(this.Provided).Where(a => a != null).Concat(new[] { this.kernelAccessor }).ToList();
        }

        /// <summary>
        /// The accessor that the entity type's provider gives (made once), or null when it has none.
        /// </summary>
        private IDataAccessor<T> Provided(string entityTypeName)
        {
            IDataAccessor<T> accessor;
            if (!this.provided.TryGetValue(entityTypeName, out accessor))
            {
                Tuple<MethodInfo, object> provider = this.manager.Provider<T>(entityTypeName, this.name);
                if (provider != null)
                {
                    object[] parameters = provider.Item1.GetParameters().Length == 0 ? new object[0] : new object[] { (IList)this.args };
                    accessor = (IDataAccessor<T>)provider.Item1.Invoke(provider.Item2, parameters);
                }

                this.provided[entityTypeName] = accessor;
            }

            return accessor;
        }
    }
}
