using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Management;

using System.Collections;

using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Property set of SWModuleActions.
    /// </summary>
    [Management.PropertySetAttribute("torneTec_EIF_SWModule_Actions")]
    public class SWModuleActions
    {
        /// <summary>
        /// Access to EIF data kernel
        /// </summary>
        private Access dataKernel;

        /// <summary>
        /// Access to EIF data management
        /// </summary>
        private Access dataManagement;

        /// <summary>
        /// Property dtaaccessor of SWModule Actions Name property.
        /// </summary>
        private IDataAccessor<string> iDatName;

        /// <summary>
        /// Property datasccesor of SWModule Actions Action property.
        /// </summary>
        private IDataAccessor<string> iDatAction;

        /// <summary>
        /// Property datasccesor of SWModule Actions IsDeleted property.
        /// </summary>
        private IDataAccessor<Bool3> iDatIsDeleted;

        /// <summary>
        /// Relationaccessor of the SWModuleActions.
        /// </summary>
        private IRelationAccessor iRelSWModuleActions;

        /// <summary>
        /// Initializes the data accessors, generators and links to acquired services.
        /// </summary>
        private void InitAccessors()
        {
            this.iDatName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.iDatAction = this.dataKernel.DataAspect.GetDataAccessor<string>("Action");
            this.iDatIsDeleted = this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            this.iRelSWModuleActions = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Actions");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SWModuleActions"/> class.
        /// </summary>
        /// <param name="initInfo">Initialization info.</param>
        public SWModuleActions(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        /// <summary>
        /// Gets the accessor for the Name property.
        /// </summary>
        /// <param name="args">not relevant.</param>
        /// <returns>Accessor for property Name.</returns>
        [DataAccessorProvider]
        public IDataAccessor<string> Name(IList args)
        {
            SimpleDecoratorDataAccessor<string> prop = new SimpleDecoratorDataAccessor<string>(this.iDatName);
            // Name and Action can be read but not set through these accessors.
            prop.SettableFunction = SettableFunctions.ReadOnly;
            return prop;
        }

        /// <summary>
        /// Gets the accessor for the Action property.
        /// </summary>
        /// <param name="args">not relevant.</param>
        /// <returns>Accessor for property Action.</returns>
        [DataAccessorProvider]
        public IDataAccessor<string> Action(IList args)
        {
            SimpleDecoratorDataAccessor<string> prop = new SimpleDecoratorDataAccessor<string>(this.iDatAction);
            prop.SettableFunction = SettableFunctions.ReadOnly;
            return prop;
        }

        /// <summary>
        /// Gets the accessor for the IsDeleted property.
        /// </summary>
        /// <param name="args">not relevant.</param>
        /// <returns>Accessor for property IsDeleted.</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDeleted(IList args)
        {
            // Deletion works on the kernel Bool3 flag and is exposed as bool; the actions relation
            // is handed over as PreDelete.
            return new DeletePropagationDataAccessor(this.iDatIsDeleted, this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted")) { PreDelete = this.iRelSWModuleActions};
        }
    }
}
