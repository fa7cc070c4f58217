using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Entity type torneTec_EIF_Tag
    /// </summary>
    /// <note>
    /// Used to attach meta data information to an entity. The tag value is read only.
    /// </note>
    [PropertySet("torneTec_EIF_Tag")]
    public class Tag
    {
        #region Internal members

        private TorneTec.Hbc.Data.Access                                              dataKernel;
        private TorneTec.Hbc.Data.Access                                              dataManagement;


        private IDataAccessor<string>                                               datValue;
        private IDataAccessor<Bool3>                                                datIsDeleted;

        private IRelationAccessor                                                   relTag;

        private void InitAccessors()
        {
            this.datValue                                                           =                           this.dataKernel.DataAspect.GetDataAccessor<string>("Value");
            this.datIsDeleted                                                       =                           this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            this.relTag                                                             =                           this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Tag");
        }
        #endregion

        /// <summary>
        /// Initialization call back
        /// </summary>
        /// <param name="initInfo">Access and base access to the underlying data store objects</param>
        public Tag(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;

            InitAccessors();
        }

        /// <summary>
        /// Access data accessor Value
        /// </summary>
        /// <param name="args">Data accessor parameter</param>
        /// <returns>Data accessor instance</returns>
        [DataAccessorProvider()]
        public IDataAccessor<string> Value(IList args)
        {
            // The wrapper lets callers read the stored value while refusing writes.
            SimpleDecoratorDataAccessor<string> res = new SimpleDecoratorDataAccessor<string>(datValue);
            res.SettableFunction = SettableFunctions.ReadOnly;
            return res;
        }


        /// <summary>
        /// Access data accessor IsDeleted
        /// </summary>
        /// <param name="args">Data accessor parameter</param>
        /// <returns>Data accessor instance</returns>
        [DataAccessorProvider()]
        public IDataAccessor<bool> IsDeleted(IList args)
        {
            // Deletion is propagated across the tag relation before the tag itself is marked
            // deleted.
            return new DeletePropagationDataAccessor(
                this.datIsDeleted
              , this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted")
            )
            {
                PreDelete = this.relTag
            };
        }

    }
}
