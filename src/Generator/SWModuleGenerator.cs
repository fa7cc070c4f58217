namespace torneTec.EIF.Datamanager.Application.Generator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using torneTec.Common.Foundation.BasicDataStructureInterfaces;
    using torneTec.EIF.Datamanager.Base.DataAccessor;
    using torneTec.EIF.Tools;
    using torneTec.Common.Foundation.FundamentalTypes;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.DataAccessor;
    using TorneTec.Hbc.Data.Management;
    using TorneTec.Hbc.Data.Helpers.Misc;

    /// <summary>
    /// Provides a SWModuleGenerator generator.
    /// </summary>
    [Generator("torneTec_EIF_SWModule")]
    public class SWModuleGenerator : GeneratorBase<IObjectBase>
    {
        private Access dataKernel;

        private Access dataManagement;

        private IDataAccessor<string> datName;

        private IDataAccessor<string> datVersion;

        private IDataAccessor<string> datBaseSystemName;

        private IDataAccessor<string> datPackage;

        private IGenerator<IObjectBase> generator;

        /// <summary>
        /// Initializes the accessors.
        /// </summary>
        private void InitAccessors()
        {
            this.datName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.datVersion = this.dataKernel.DataAspect.GetDataAccessor<string>("Version");
            this.datBaseSystemName = this.dataKernel.DataAspect.GetDataAccessor<string>("BaseSystemName");
            this.datPackage = this.dataKernel.DataAspect.GetDataAccessor<string>("Package");
            // The generator looked up here is the registered one under the same name, used to
            // create the bare record that this class then fills.
            this.generator = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_SWModule");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SWModuleGenerator" /> class.
        /// </summary>
        /// <param name="initInfo">The init info.</param>
        public SWModuleGenerator(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        /// <summary>
        /// Generates a single instance. The given arguments are used for the generation.
        /// </summary>
        /// <param name="args">The generation arguments.</param>
        /// <returns>
        /// The newly generated element.
        /// </returns>
        public IObjectBase Generate1(IList args)
        {
            // The record is generated before the arguments are checked, so a mismatched argument
            // list still creates a record and then returns null.
            IObjectBase obj = this.generator.Generate();
            // An empty argument list is allowed and yields a record with none of its four fields
            // set.
            if (args.Count != 0)
            {
                var sig1 = new[] { typeof(string), typeof(string), typeof(string), typeof(string) };
                var fsig = new[] { sig1 };
                bool argumentsValid = false;
                string name = string.Empty;
                string version = string.Empty;
                string bsname = string.Empty;
                string package = string.Empty;
                // Only one schema exists, four strings in the order name, version, base system
                // name, package; any other shape selects the default branch.
                int sigNr = ArgumentParser.CheckArgumentSchema(args, fsig);
                switch (sigNr)
                {
                    case 0:
                        name = (string)args[0];
                        version = (string)args[1];
                        bsname = (string)args[2];
                        package = (string)args[3];
                        argumentsValid = true;
                        break;
                    default:
                        return null;
                }

                // Fields are written only after all four casts succeeded, so a record never gets a
                // partial set of values.
                if (argumentsValid)
                {
                    this.datName.SetValue(obj, name);
                    this.datVersion.SetValue(obj, version);
                    this.datBaseSystemName.SetValue(obj, bsname);
                    this.datPackage.SetValue(obj, package);
                }
            }

            return obj;
        }

        /// <summary>
        /// Generates a multiple. The given arguments are used for the generation.
        /// </summary>
        /// <param name="n">The number of elements to generate.</param>
        /// <param name="args">The generation arguments.</param>
        /// <returns>
        /// An enumeration over the newly generated elements.
        /// </returns>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            List<IObjectBase> list = new List<IObjectBase>();

            // Each element is produced by a separate call with the same arguments, so a mismatched
            // list yields n null entries rather than an error; n of zero or less gives an empty
            // list.
            for (int i = 0; i < n; i++)
            {
                list.Add(this.Generate1(args));
            }

            return list;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Matches the generator name in the attribute and the one looked up in InitAccessors.
            return "torneTec_EIF_SWModule";
        }
    }
}
