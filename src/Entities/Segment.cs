using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.EIF.Datamanager.Base.DataAccessor;



using torneTec.EIF.Action;
using torneTec.EIF.Tools;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Management;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Property class <em>Segment</em> for code generation. Supplies accessors for attributes and derived additions.
    /// </summary>
    [PropertySet("torneTec_EIF_Segment")]
    public class Segment
    {
        #region private object fields
        private Access dataKernel;

        private Access dataManagement;
        #endregion
        #region private data management & datakernel fields
        private Container Handle;

        private IDataAccessor<uint> iDatKernelFlags;

        private IDataAccessor<ulong> iDatKernelContentAddrInt;

        private IDataAccessor<string> iDatKernelContentAddrString;

        private IDataAccessor<Bool3> datIsDeleted;

        /// <summary>
        /// relation between segment and interger parameter
        /// </summary>
        private IRelationAccessor iRelSegmentParamContentInt;

        /// <summary>
        /// relation between segment and string parameter
        /// </summary>
        private IRelationAccessor iRelSegmentParamContentString;

        private IRelationAccessor relSegStringInt;

        private IGenerator<IObjectBase> iGenSegmentParamContentInt;

        private IGenerator<IObjectBase> iGenSegmentParamContentString;
        #endregion

        /// <summary>
        /// initializes the Accessor only needed once
        /// </summary>
        private void InitAccessors()
        {
            // The container hands both access layers to the relation lookup below; the kernel one
            // is registered under the key "DataKernel".
            this.Handle = new Container("torneTec_EIF_Segment", "Handle handling Segment entity");
            this.Handle.Add(typeof(Access), this.dataManagement);
            this.Handle.Add("DataKernel", typeof(Access), this.dataKernel);


            this.iDatKernelContentAddrInt = this.dataKernel.DataAspect.GetDataAccessor<ulong>("Address");
            this.iDatKernelContentAddrString = this.dataKernel.DataAspect.GetDataAccessor<string>("Address");
            this.iDatKernelFlags = this.dataKernel.DataAspect.GetDataAccessor<uint>("Flags");
            this.datIsDeleted = this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");

            this.iRelSegmentParamContentInt = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Segment_Param_Content_Int");
            this.iRelSegmentParamContentString = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Segment_Param_Content_String");
            // This relation is resolved through the management layer with the handle, unlike the
            // other kernel relations.
            this.relSegStringInt = this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_StringInt", this.Handle);

            this.iGenSegmentParamContentInt = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segment_Param_Content_Int");
            this.iGenSegmentParamContentString = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segment_Param_Content_String");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Segment" /> class.
        /// </summary>
        /// <param name="initInfo">The initialization info.</param>
        public Segment(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        /// <summary>
        /// Gets a data accessor that allows to access the content of a <see cref="Segment"/>. The content may be of different type, e.g. number or formula.
        /// </summary>
        /// <param name="args">
        /// Container element containing the Action Processor Function.
        /// </param>
        /// <returns>
        /// The content of a <see cref="Segment"/> entity based on its actual instantiation.
        /// </returns>
        [DataAccessorProvider("ContentAddr")]
        public IDataAccessor<ulong> ContentAddr(IList args)
        {
            // Without arguments an empty container is used, so the processor lookup finds nothing
            // and the standard processor is created.
            Container c = args.Count > 0 ? (Container)args[0] : new Container("Dummy", "Dummy container to make code more easily");
            //// get FunctionProcessor object from entity management
            //// Function-Processor is new or taken from entity container
            IFFunctionProcessor fp = c.Get<IFFunctionProcessor>();
            if (fp == null)
            {
                fp = new FunctionProcessorStandard2();
            }

            // String addresses are turned into numbers through the function processor.
            ActionProcessorDataAccessorUInt64 accString
                                        = new ActionProcessorDataAccessorUInt64(this.iDatKernelContentAddrString, fp);
            SimpleDecoratorDataAccessor<ulong> accUInt64
                                        = new SimpleDecoratorDataAccessor<ulong>(this.iDatKernelContentAddrInt);

            // The other accessor is only used as variant 2, hence - if desired, used it in the further course.
            accUInt64.SettableFunction = SettableFunctions.Writable;

            // Integer parameters take priority: if a segment has both kinds, the first integer
            // child is used and string children are ignored.
            DispatchingReferencingDataAccessor<ulong> acc =
                new DispatchingReferencingDataAccessor<ulong>(
                    (iObjectBase) =>
                    {
                        // get segment param int
                        var contIntList = this.iRelSegmentParamContentInt.Children(iObjectBase);

                        // get segment param string
                        var contStringList = this.iRelSegmentParamContentString.Children(iObjectBase);

                        if (contIntList.Any())
                        {
                            // return segment addr read accessor referencing segment param int out of list
                            return new Pair<IObjectBase, IDataAccessor<ulong>>(contIntList.First(), accUInt64);
                        }
                        else if (contStringList.Any())
                        {
                            // return segment addr read accessor referencing segment param string out of list
                            return new Pair<IObjectBase, IDataAccessor<ulong>>(contStringList.First(), accString);
                        }
                        else
                        {
                            // Reading the address of a segment with no content creates and
                            // attaches a new integer parameter, so the first read changes the
                            // data.
                            var paramInt = this.iGenSegmentParamContentInt.Generate();
                            this.iRelSegmentParamContentInt.Add(paramInt, iObjectBase);
                            // return segment addr read accessor with new segment param int
                            return new Pair<IObjectBase, IDataAccessor<ulong>>(paramInt, accUInt64);
                        }
                    });
            // The outer wrapper makes the combined accessor read-only even though the integer
            // branch is writable.
            return new SimpleDecoratorDataAccessor<ulong>(acc) { SettableFunction = SettableFunctions.ReadOnly };
        }

        /// <summary>
        /// [The data manager automatically detects dependencies between
        /// attributes and properties managed by it and fires events
        /// depending on changes. Applications may denote whether such
        /// an event (value changed) was triggered by another, dependent
        /// event (derived) or the application itself (base). This
        /// functionality is handled by the data manager automatically.
        /// This method checks whether the content of the segment is available.]
        /// </summary>
        /// <param name="args">
        /// No arguments used.
        /// </param>
        /// <returns>
        /// Data accessor the content of this segment.
        /// </returns>
        [DataAccessorProvider("ContentAvail")]
        public IDataAccessor<bool> ContentAvail(IList args)
        {
            Debug.Assert(args.Count == 0, "ContentAddr: args are currently ignored");

            // we need a special setter function. Therefore, we take this approach and
            // not the concatenated approach. Note that one could also use an updating
            // data accessor here
            FunctorBasedDataAccessor<bool> acc = new FunctorBasedDataAccessor<bool>();
            acc.SetGetterFunction(
                (iObjectBase) =>
                {
                    var contIntList = this.iRelSegmentParamContentInt.Children(iObjectBase);
                    var contStringList = this.iRelSegmentParamContentString.Children(iObjectBase);
                    // Content counts as available when at least one integer or string parameter is
                    // attached.
                    return contIntList.Any() || contStringList.Any();
                });

            acc.SetSetterFunction((iObjectBase, value) =>
                {
                    // Only false can be set, which detaches all parameters; setting true returns
                    // an error because content cannot be created here.
                    if (!value)
                    {
                        this.iRelSegmentParamContentInt.Clear(iObjectBase);
                        this.iRelSegmentParamContentString.Clear(iObjectBase);
                        return Result.Success;
                    }

                    return Result.Error;
                });
            acc.SettableFunction = SettableFunctions.Writable;
            // Changes to either address value mark this derived value as changed.
            acc.AddDependency(this.iDatKernelContentAddrInt);
            acc.AddDependency(this.iDatKernelContentAddrString);

            // Required so that dependencies are discovered.
            acc.SetEventsEndRegistrationFunctors(this.dataManagement, "ContentAvail");

            return acc;
        }

        /// <summary>
        /// returns the accessor for an attribute called "IsDeleted"
        /// corresponding to its generated placeholder with the same name
        /// The accessor might be further derived with a delete propagation
        /// in case someone initialized its predecessor relation
        /// </summary>
        /// <param name="args">
        /// No arguments needed.
        /// </param>
        /// <returns>
        /// An accessor that provides and allows setting the data for an object while propagatig deletion through the object's relation hierarchy to provide.
        /// </returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDeleted(IList args)
        {
            FunctorBasedDataAccessor<Bool3> acc = new FunctorBasedDataAccessor<Bool3>(this.GetIsDeleted, this.SetIsDeleted);
            var res = new DeletePropagationDataAccessor(acc, this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted"));
            // Deletion is first passed on through the string-int relation before the segment
            // itself is marked.
            res.PreDelete = this.relSegStringInt;

            return res;
        }

        /// <summary>
        /// getter for delete information with calling a method
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// delete information (being marked as empty, used or unused)
        /// </returns>
        private Bool3 GetIsDeleted(IObjectBase obj)
        {
            return this.datIsDeleted.GetValue(obj);
        }

        /// <summary>
        /// methods marking all imediately related object
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        private IResult SetIsDeleted(IObjectBase obj, Bool3 value)
        {
            // Deleting marks every integer and string parameter child as deleted first, then the
            // segment; results of the child writes are not checked.
            if (value.IsTrue)
            {
                // The children are copied to a list so marking them cannot disturb the
                // enumeration.
                List<IObjectBase> objListCont = this.iRelSegmentParamContentInt.Children(obj).ToList();
                for (int i = 0; i < objListCont.Count; i++)
                {
                    this.datIsDeleted.SetValue(objListCont[i], Bool3.True);
                }

                List<IObjectBase> objListContString = this.iRelSegmentParamContentString.Children(obj).ToList();
                for (int i = 0; i < objListContString.Count; i++)
                {
                    this.datIsDeleted.SetValue(objListContString[i], Bool3.True);
                }

                return this.datIsDeleted.SetValue(obj, Bool3.True);
            }

            // Any value that is not true, including the third state, stores false, and children
            // are left unchanged.
            return this.datIsDeleted.SetValue(obj, Bool3.False);
        }
    }
}
