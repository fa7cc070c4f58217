using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Management;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Application class.
    /// </summary>
    [Management.PropertySetAttribute("torneTec_EIF_Application")]
    public class Application
    {
        /// <summary>
        /// Access to EIF data kernel
        /// </summary>
        private Access dataKernel;

        /// <summary>
        /// Access to EIF data management
        /// </summary>
        private Access dataManagement;

        #region local data accessors
        /// <summary>
        /// Name dataaccessor.
        /// </summary>
        private IDataAccessor<string> datName;

        /// <summary>
        /// IsDeleted dataaccessor.
        /// </summary>
        private IDataAccessor<Bool3> datIsDeleted;

        /// <summary>
        /// Relation to work entities.
        /// </summary>
        private IRelationAccessor applicationEntities;

        #endregion

        /// <summary>
        /// initiates the data accessors.
        /// </summary>
        private void InitAccessors()
        {
            this.datName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.datIsDeleted = this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            this.applicationEntities = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationEntities");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Application"/> class.
        /// </summary>
        /// <param name="initInfo">InitializationInfo object.</param>
        public Application(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        #region local accessors
        /// <summary>
        /// Gets the accessor for the IsDeleted property.
        /// </summary>
        /// <returns>Accessor for property IsDeleted.</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDeleted()
        {
            // Both the exporter relation and the configuration status relation are given as
            // PreDelete for an application.
            return new DeletePropagationDataAccessor(this.datIsDeleted, this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted")) 
            { 
                PreDelete = new CombinedRelationAccessor(new IRelationAccessor[] 
                {
                    this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Exporter_Application"),
                    this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status")
                })
            };
        }

        /// <summary>
        /// Gets accessor to the name property.
        /// </summary>
        /// <returns>The property accessor.</returns>
        [Management.DataAccessorProvider]
        public IDataAccessor<string> Name()
        {
            FunctorBasedDataAccessor<string> prop = new FunctorBasedDataAccessor<string>(this.GetName, this.SetName);
            // Changes of the stored name are forwarded as a change of this wrapper, with no object
            // or value given.
            VoidFunctor<object, PropertyChangedEventArgs<IObjectBase, string>> eventHandler = (o, c) => prop.RaiseEvent(null);
            // The handler is attached only while someone listens, and the same delegate instance
            // is used so it can be detached again.
            prop.ChangedWrapper.ConnectFunctor = o => this.datName.Changed += eventHandler;
            prop.ChangedWrapper.UnConnectFunctor = o => this.datName.Changed -= eventHandler;
            return prop;
        }

        /// <summary>
        /// Gets the name property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Name of the object.</returns>
        private string GetName(IObjectBase obj)
        {
            return this.datName.GetValue(obj);
        }

        /// <summary>
        /// Sets the name with a unique string.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        /// <returns>Sucessfull result if setting was successfull. Error otherwise.</returns>
        private IResult SetName(IObjectBase obj, string value)
        {
            // Uniqueness is checked against the names of the top nodes of the application
            // relation; a duplicate returns a failed result without writing. The check also
            // matches the object itself, so setting its current name again fails.
            if (!this.applicationEntities.TopNodes.Any(appl => this.GetName(appl) == value ))
            {
                return this.datName.SetValue(obj, value);
            }

            return new Result(false);
        }
        #endregion
    }
}
