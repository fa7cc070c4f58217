/*
 * Exposes a memory entity's stored content and deletion state through data accessor providers. The
 * constructor takes both accesses from the initialization info, and InitAccessors then fetches the
 * kernel's Content and IsDeleted accessors. The two providers wrap those accessors in new objects
 * on each call instead of handing them out directly.
 */
using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GraphAlgorithms;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    [PropertySet("torneTec_EIF_Memory")]
    public class Memory
    {
        #region VariableDeclaration

        private Access dataKernel;
        private Access dataManagement;

        private Container Handle;

        IDataAccessor<IList<byte>> datContent;
        IDataAccessor<Bool3> datIsDeleted;

        #endregion

        #region Helpers

        /// <summary>
        /// Must run after both access fields are set, because the container and the kernel accessor
        /// lookups read them; the constructor assigns them first.
        /// </summary>
        private void InitAccessors()
        {
            Handle = new Container("torneTec_EIF_Symbol", "Handle handling Symbol entity");
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataKernel);
            datContent = dataKernel.DataAspect.GetDataAccessor<IList<byte>>("Content");
            datIsDeleted = dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
        }

        #endregion

        #region Constructors

        public Memory(IInitializationInfo initInfo)
        {
            
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            InitAccessors();
        }

        #endregion

        #region Data Accessors
        /// <summary>
        /// Each call returns a fresh decorator over the kernel Content accessor with its settable
        /// function set to ReadOnly, so this provider offers the content for reading rather than
        /// for setting.
        /// </summary>
        [DataAccessorProvider]
        public IDataAccessor<IList<byte>> Content(System.Collections.IList args)
        {
            var ret = new SimpleDecoratorDataAccessor<IList<byte>>(datContent);
            ret.SettableFunction = TorneTec.Hbc.Data.Helpers.Function.SettableFunctions.ReadOnly;
            return ret;
        }

        /// <summary>
        /// Pairs the kernel's three-valued IsDeleted accessor with the management layer's boolean
        /// IsDeleted accessor in one DeletePropagationDataAccessor, built anew on every call.
        /// </summary>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDeleted(System.Collections.IList args)
        {

            return new DeletePropagationDataAccessor(datIsDeleted, dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted"));
        }      
        #endregion
    }
}
