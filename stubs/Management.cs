// Stand-in for the data manager's management interfaces (TorneTec.Hbc.Data.Management): the
// attributes by which the host loads a plug-in, the initialization info it hands to each class,
// and the generator base class.
using System;
using System.Collections;
using System.Collections.Generic;

namespace TorneTec.Hbc.Data.Management
{
    /// <summary>
    /// The two layers that the data manager hands to each plug-in class.
    /// </summary>
    public interface IInitializationInfo
    {
        /// <summary>
        /// The management layer: the kernel plus what the plug-in classes provide.
        /// </summary>
        Access Access { get; }

        /// <summary>
        /// The data kernel: raw stored values and relations.
        /// </summary>
        Access BaseAccess { get; }
    }

    /// <summary>
    /// Marks a class that provides the values of an entity type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertySetAttribute : Attribute
    {
        public PropertySetAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Marks a method that provides the accessor of a value; the name defaults to the method's.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DataAccessorProviderAttribute : Attribute
    {
        public DataAccessorProviderAttribute(string name = null)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class GeneratorAttribute : Attribute
    {
        public GeneratorAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RelationAccessorAttribute : Attribute
    {
        public RelationAccessorAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RelationAccessorProviderAttribute : Attribute
    {
        public RelationAccessorProviderAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The base of plug-in generators: Generate calls the subclass's public Generate1(IList).
    /// </summary>
    public abstract class GeneratorBase<T> : IGenerator<T>
    {
        public T Generate(params object[] args)
        {
            return (T)this.GetType().GetMethod("Generate1").Invoke(this, new object[] { args });
        }

        public abstract IEnumerable<T> GenerateMultiple1(int n, IList args);
    }
}
