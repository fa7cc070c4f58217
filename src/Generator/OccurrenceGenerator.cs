using System;
using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Dataobject.Definitions;
using torneTec.EIF.Tools;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    /// <summary>
    /// Generator for entity torneTec_EIF_SWModule_Occurrence
    /// </summary>
    /// <note>
    ///  Generator supports multiple parameter sets:
    ///    - GENERATE1: Address of occurrence (ulong), flags of occurrence (uint)
    ///    - GENERATE2: Address of occurrence (ulong), flags of occurrence (Occurrence.Flags)
    ///    - GENERATE3: Object whose flags are taken over (IObjectBase), address of occurrence (ulong)
    ///    - GENERATE4: Sequence of followers connected to the occurrence (IEnumerable&lt;IObjectBase&gt;),
    ///                 address of occurrence (ulong), flags of occurrence (uint)
    /// </note>
    [Generator("torneTec_EIF_SWModule_Occurrence")]
    public class OccurrenceGenerator : GeneratorBase<IObjectBase>
    {
        /// <summary>
        /// The index returned by CheckArgumentSchema is the position in this array, and the cases
        /// in Generate1 rely on that order.
        /// </summary>
        private static Type[][] ParameterSets                                       = new Type[][]
        {   new Type[] {typeof(ulong), typeof(uint)},                                        // GENERATE1
            new Type[] {typeof(ulong), typeof(SWModule.Occurrence.Flags)},                   // GENERATE2
            new Type[] {typeof(IObjectBase), typeof(ulong)},                         // GENERATE3
            new Type[] {typeof(IEnumerable<IObjectBase>), typeof(ulong), typeof(uint)},      // GENERATE4
        
        };


        /// <summary>
        /// Without an access modifier this field defaults to private.
        /// </summary>
        TorneTec.Hbc.Data.Access                                                      dataKernel;
        private IDataAccessor<ulong>                                                datAddress;               // address of occurrence
        private IDataAccessor<uint>                                                 datFlags;                 // flags of occurrence
        private IDataAccessor<string>                                               datType;                  // type of occurrence
        private IRelationAccessor                                                   iRelAddressable;
        private IGenerator<IObjectBase>                                             gen;
        private IObjectBase                                                         follower;                  // A single follower, when the occurence is constructed 
        private IObjectBase                                                         parent;                    // Parent entity, when the occurence is constructed 


        /// <summary>
        /// Explicit constructor for occurrence generator. Initializes predecessor
        /// </summary>
        /// <param name="dataKernel">Access to the underlying data store</param>
        /// <param name="parent">Parent entity</param>
        /// <param name="follower">Consumer entry</param>
        public OccurrenceGenerator(TorneTec.Hbc.Data.Access dataKernel, IObjectBase parent, IObjectBase follower)
        {
            // Parent and follower are only stored; the generation path below does not read them.
            this.dataKernel = dataKernel;
            this.follower = follower;
            this.parent = parent;
            InitAccessors();
        }

        private void InitAccessors()
        {
            this.datAddress                                                         =                           this.dataKernel.DataAspect.GetDataAccessor<ulong>("Address");
            this.datFlags                                                           =                           this.dataKernel.DataAspect.GetDataAccessor<uint>("Flags");
            this.datType                                                            =                           this.dataKernel.DataAspect.GetDataAccessor<string>("Type");
            this.gen                                                                =                           this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_SWModule_Occurrence");
            this.iRelAddressable                                                    =                           this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Addressable");
        }
        /// <summary>
        /// Initialization call back for generator
        /// </summary>
        /// <param name="initInfo">Access and base access to the underlying data store objects</param>
        public OccurrenceGenerator(IInitializationInfo initInfo)
        {
            // This constructor leaves parent and follower null.
            dataKernel = initInfo.BaseAccess;
            InitAccessors();
        }

        /// <summary>
        /// Generator method used by that generator. Potentially overloaded
        /// </summary>
        /// <param name="args">Variable list for generator parameter</param>
        /// <returns>Instance of type IObjectBase if OK, Null on error</returns>
        public IObjectBase Generate1(IList args)
        {
            // The object is created before the arguments are checked, so unmatched or empty
            // arguments still return a new object with default values.
            IObjectBase obj                                                         =                           this.gen.Generate();
            if (args.Count != 0)
            {
                var okToInit = false;
                ulong adr = 0;
                uint flags = 0;
                IEnumerable<IObjectBase> followerSeq = null;
                switch (args.CheckArgumentSchema(ParameterSets))
                {
                    case 0:
                        adr = (ulong)args[0];
                        flags = (uint)args[1];
                        okToInit = true;
                        break;
                    case 1:
                        adr = (ulong)args[0];
                        // The enum value is cast to int first, then reinterpreted as uint. This
                        // assumes the Occurrence.Flags enum has an int underlying type, otherwise
                        // the unboxing fails.
                        flags = (uint)(int)args[1];
                        okToInit = true;
                        break;
                    case 2:
                        // Flags are copied from the given object, which must expose a Flags value.
                        flags = this.datFlags.GetValue((IObjectBase)args[0]);
                        adr = (ulong)args[1];
                        okToInit = true;
                        break;
                    case 3:
                        followerSeq = (IEnumerable<IObjectBase>)args[0];
                        adr = (ulong)args[1];
                        flags = (uint)args[2];
                        okToInit = true;
                        break;
                }

                if (okToInit)
                {
                    this.datAddress.SetValue(obj, adr);
                    this.datFlags.SetValue(obj, flags);
                    // Every initialized occurrence starts with type "Unknown".
                    this.datType.SetValue(obj, "Unknown");

                    // Only set 3 links followers, and they all relate to the one new occurrence.
                    if (null != followerSeq)
                        this.iRelAddressable.Add(followerSeq, obj);

                }
            }

            return obj;
        }

        /// <summary>
        /// Generator method for multiple generation. Potentially overloaded
        /// </summary>
        /// <param name="n">Number of instances, to be generated</param>
        /// <param name="args">Variable list for generator parameter</param>
        /// <returns>List of generated instances</returns>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            var res = new List<IObjectBase>();
            for (int cc = 0; cc < n; cc++)
            {
                res.Add(this.Generate1(args));
            }
            return res;
        }

        public override string ToString()
        {
            return ("torneTec.EIF.SWModule.Occurrence");
        }
    }
}
