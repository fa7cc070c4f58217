/*
 * Creates Symbol entity objects from one of seven argument layouts and links each new symbol to a
 * newly generated segmentable string-int object. Generate1 matches the arguments against the
 * layouts and builds the segmentable object from either a pair of strings or an offset and length.
 * It then generates the symbol, sets its Name and Flags and adds the relation. The base access
 * supplies Name, Flags and the plain symbol generator. The management access, together with a
 * container of both accesses, supplies the segmentable generator and relation, and
 * GenerateMultiple1 repeats Generate1 with the same arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Dataobject.Definitions;
using torneTec.EIF.Tools;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    /// <summary>
    /// Generator for entity torneTec_EIF_Symbol
    /// </summary>
    [Generator("torneTec_EIF_Symbol")]
    public class SymbolGenerator : GeneratorBase<IObjectBase>
    {
        /// <summary>
        /// Base access from the initialization info; Name, Flags and the plain symbol generator are
        /// taken from it.
        /// </summary>
        private TorneTec.Hbc.Data.Access                                              dataKernel;
        /// <summary>
        /// Management access; the segmentable string-int generator and relation are taken from it
        /// together with Handle.
        /// </summary>
        private TorneTec.Hbc.Data.Access                                              dataManagement;

        /// <summary>
        /// Holds both accesses, the management one registered by its type and the base one under
        /// the key "DataKernel"; it is built before the segmentable accessors are requested so it
        /// can be passed to them.
        /// </summary>
        private Container                                                           Handle;

        private IDataAccessor<string>                                               iDatName;
        private IDataAccessor<uint>                                                 iDatFlags;

        private IGenerator<IObjectBase>                                             iGenSymbol;
        private IGenerator<IObjectBase>                                             iGenSegmentableStringInt;
        private IRelationAccessor                                                   iRelSegmentableStringInt;

        /// <summary>
        /// Must run only after both access fields are set, since Handle stores them and every
        /// accessor is read from them.
        /// </summary>
        private void InitAccessors()
        {
            this.Handle = new Container("torneTec_EIF_Symbol", "Container handling symbol entity");
            this.Handle.Add(typeof(Access), this.dataManagement);
            this.Handle.Add("DataKernel", typeof(Access), this.dataKernel);

            this.iDatName                                                            =                           this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.iDatFlags                                                           =                           this.dataKernel.DataAspect.GetDataAccessor<uint>("Flags");

            this.iGenSymbol                                                          =                           this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Symbol");
            this.iGenSegmentableStringInt                                            =                           this.dataManagement.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segmentable_StringInt", this.Handle);
            this.iRelSegmentableStringInt                                            =                           this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_StringInt", this.Handle);
        }
        /// <summary>
        /// Initialization call back for generator
        /// </summary>
        /// <param name="initInfo">Access and base access to the underlying data store objects</param>
        public SymbolGenerator(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            // InitAccessors reads both access fields, so it is called after they are assigned.
            InitAccessors();
        }

        /// <summary>
        /// Generator method used by that generator. Potentially overloaded
        /// </summary>
        /// <param name="args">Variable list for generator parameter</param>
        /// <returns>Instance of type IObjectBase if OK, Null on error</returns>
        public IObjectBase Generate1(IList args)
        {
            // Indexes 0 to 3 identify the segmentable part by strings, and indexes 4 to 6 by a
            // ulong offset and an optional ulong length; flags are optional in both groups.
            var parameterSet1 = new Type[] { typeof(string), typeof(string) };
            var parameterSet2 = new Type[] { typeof(string), typeof(string), typeof(string) };
            var parameterSet3 = new Type[] { typeof(string), typeof(string), typeof(string), typeof(Symbol.Flags) };
            var parameterSet4 = new Type[] { typeof(string), typeof(string), typeof(Symbol.Flags) };
            var parameterSet5 = new Type[] { typeof(string), typeof(ulong), typeof(ulong) };
            var parameterSet6 = new Type[] { typeof(string), typeof(ulong), typeof(ulong), typeof(Symbol.Flags) };
            var parameterSet7 = new Type[] { typeof(string), typeof(ulong), typeof(Symbol.Flags) };
            var parameterSetList = new Type[][] {parameterSet1, parameterSet2, parameterSet3, parameterSet4, parameterSet5, parameterSet6, parameterSet7};

            // Index of the first matching layout in parameterSetList; a negative value means no
            // layout matched, and no object is created.
            var idx = args.CheckArgumentSchema(parameterSetList);
            if( 0 > idx)
              return null;

            IObjectBase result = null;
            IObjectBase segInt = null;


            // String group. Example: ("a", "b") matches index 0, so the segmentable object is
            // generated from ("b", "0") and the symbol gets name "a" and flags Undefined.
            if (4 > idx)
            {
                var name                                                             =                           string.Empty;
                var symName                                                          =                           string.Empty;
                // Address text used when the layout carries none, as in indexes 0 and 3.
                var addr                                                             =                           "0";
                var flags                                                            =                           Symbol.Flags.Undefined;
                switch (idx)
                {
                    case 0:
                        name = (string)args[0];
                        symName = (string)args[1];
                        break;
                    case 1:
                        name = (string)args[0];
                        symName = (string)args[1];
                        addr = (string)args[2];
                        break;
                    case 2:
                        name = (string)args[0];
                        symName = (string)args[1];
                        addr = (string)args[2];
                        flags = (Symbol.Flags)args[3];
                        break;
                    case 3:
                        name = (string)args[0];
                        symName = (string)args[1];
                        flags = (Symbol.Flags)args[2];
                        break;
                }

                // The segmentable object is generated before the symbol, so when it fails no
                // symbol is created and null is returned.
                segInt = this.iGenSegmentableStringInt.Generate(symName, addr);
                if (null == segInt)
                    return null;

                result = this.iGenSymbol.Generate();
                if (null == result)
                    return null;

                // Flags are stored as their uint value.
                this.iDatName.SetValue(result, name);
                this.iDatFlags.SetValue(result, (uint)flags);
                // Connects the segmentable object to the symbol through the segmentable string-int
                // relation, with the segmentable object as the first argument.
                this.iRelSegmentableStringInt.Add(segInt, result);

                return result;
            }
            else if (8 > idx)
            {
                // Numeric group. Example: ("n", 16UL, f) matches index 6, so length stays 0 and
                // the segmentable object is generated from (16, 0).
                var name                                                             =                           string.Empty;
                ulong offset                                                         =                           0UL;
                ulong length                                                         =                           0UL;
                var flags                                                            =                           Symbol.Flags.Undefined;
                switch (idx)
                {
                    case 4:
                        name = (string)args[0];
                        offset = (ulong)args[1];
                        length = (ulong)args[2];
                        break;
                    case 5:
                        name = (string)args[0];
                        offset = (ulong)args[1];
                        length = (ulong)args[2];
                        flags = (Symbol.Flags)args[3];
                        break;
                    case 6:
                        name = (string)args[0];
                        offset = (ulong)args[1];
                        flags = (Symbol.Flags)args[2];
                        break;
                }

                segInt = this.iGenSegmentableStringInt.Generate(offset, length);
                if (null == segInt)
                    return null;

                result = this.iGenSymbol.Generate();
                if (null == result)
                    return null;

                this.iDatName.SetValue(result, name);
                this.iDatFlags.SetValue(result, (uint)flags);
                this.iRelSegmentableStringInt.Add(segInt, result);

                return result;
            }

            return null;
        }


        /// <summary>
        /// Generator method for multiple generation. Potentially overloaded
        /// </summary>
        /// <param name="n">Number of instances, to be generated</param>
        /// <param name="args">Variable list for generator parameter</param>
        /// <returns>List of generated instances</returns>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            // Each iteration calls Generate1 separately, so n objects are generated with identical
            // arguments; a failed call adds a null entry, and n of zero or less yields an empty
            // list.
            var res = new List<IObjectBase>();
            for (int cc = 0; cc < n; cc++)
            {
                res.Add(this.Generate1(args));
            }
            return res;
        }

        public override string ToString()
        {
            // Returns the entity type name the generator is registered for.
            return ("torneTec_EIF_Symbol");
        }
    }
}
