using System.Linq;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Management;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Property set of CfgGUIObj.
    /// </summary>
    [Management.PropertySetAttribute("torneTec_EIF_Cfg_GUIObj")]
    public class CfgGUIObj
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
        /// Property dtaaccessor of IsMoveable property.
        /// </summary>
        private IDataAccessor<bool> datIsMoveable;

        /// <summary>
        /// Property dtaaccessor of EntityTypeName property.
        /// </summary>
        private IDataAccessor<string> datEntityTypeName;

        /// <summary>
        /// Property dtaaccessor of IsDeleted property.
        /// </summary>
        private IDataAccessor<Bool3> datIsDeleted;

        /// <summary>
        /// Property dtaaccessor of IsDisabled property.
        /// </summary>
        private IDataAccessor<bool> datIsDisabled;

        /// <summary>
        /// Property dtaaccessor of Status property.
        /// </summary>
        private IDataAccessor<uint> datStatus;

        /// <summary>
        /// Configuration entity to configuration state relation.
        /// </summary>
        private IRelationAccessor relCfgEntToStatus;

        /// <summary>
        ///  Configuration state to entity relation.
        /// </summary>
        private IRelationAccessor relStatusToOrigCfgEntInv;

        /// <summary>
        /// Initializes the data accessors, generators and links to acquired services.
        /// </summary>
        private void InitAccessors()
        {
            this.datEntityTypeName = this.dataManagement.DataAspect.GetDataAccessor<string>("EntityTypeName");
            this.datIsDeleted = this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            this.datIsDisabled = this.dataKernel.DataAspect.GetDataAccessor<bool>("IsDisabled");
            this.datStatus = this.dataKernel.DataAspect.GetDataAccessor<uint>("Status");
            this.datIsMoveable = this.dataManagement.DataAspect.GetDataAccessor<bool>("IsMoveable");

            this.relCfgEntToStatus = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status");
            this.relStatusToOrigCfgEntInv = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CfgGUIObj"/> class.
        /// </summary>
        /// <param name="initInfo">Initialization info.</param>
        public CfgGUIObj(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        /// <summary>
        /// Gets the accessor for the IsDeleted property.
        /// </summary>
        /// <returns>Accessor for property IsDeleted.</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDeleted()
        {
            // IsDeleted is exposed as bool while stored as Bool3; only a true Bool3 reads as
            // deleted.
            return new FunctorBasedDataAccessor<bool>(this.GetIsDeleted, this.SetIsDeleted);
        }

        /// <summary>
        /// Gets the accessor for the IsDisabled property.
        /// </summary>
        /// <returns>Accessor for property IsDisabled.</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDisabled()
        {
            // The pre-function adjusts the status before the flag is written, and the settable
            // check can forbid the write entirely.
            PreSetPostSetDataAccessor<bool> prop = new PreSetPostSetDataAccessor<bool>(this.datIsDisabled, this.IsDisabledPreFcn);
            prop.SetSettableFunction(this.CheckIfCanBeDisabled);
            return prop;
        }

        /// <summary>
        /// Gets the IsDeleted value.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>True if deleted, false otherwise.</returns>
        private bool GetIsDeleted(IObjectBase obj)
        {
            // Any Bool3 state other than true, including an undetermined one, yields false.
            if (this.datIsDeleted.GetValue(obj).IsTrue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the IsDeleted value.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value to set. True to delete, false to undelete.</param>
        /// <returns>Success if successful, an error otherwise.</returns>
        private IResult SetIsDeleted(IObjectBase obj, bool value)
        {
            if (value)
            {
                // On delete, every entity reached through the inverse relation gets status 1; only
                // the original data is touched.
                var origCfgEntInv = this.relStatusToOrigCfgEntInv.Children(obj);
                if (origCfgEntInv != null)
                {
                    foreach (var segment in origCfgEntInv)
                    {
                        this.datStatus.SetValue(segment, 1);  // Original data is only considered here!!!
                    }
                }

                // Only the first related status object is marked deleted along with the object
                // itself.
                IObjectBase cfgGUIObj = this.relCfgEntToStatus.Children(obj).FirstOrDefault();
                if (cfgGUIObj != null)
                {
                    if (value)
                    {
                        this.datIsDeleted.SetValue(cfgGUIObj, Bool3.True);
                    }
                }

                return this.datIsDeleted.SetValue(obj, Bool3.True);
            }
            else
            {
                // Undeleting resets only the object's own flag; related status values and objects
                // are left unchanged.
                return this.datIsDeleted.SetValue(obj, Bool3.False);
            }
        }

        /// <summary>
        /// IsDisabledPreFcn implementation.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        /// <returns>Success result if successful, an error otherwise.</returns>
        private IResult IsDisabledPreFcn(IObjectBase obj, bool value)
        {
            // Without a related status object, disabling still succeeds and nothing else changes.
            IObjectBase configStatusObject = this.relCfgEntToStatus.Children(obj).FirstOrDefault();
            if (configStatusObject != null)
            {
                if (value)
                {
                    // Only status 0 turns into 2 and only 2 returns to 0, so any other status
                    // survives enabling and disabling.
                    if (this.datStatus.GetValue(configStatusObject) == 0)
                    {
                        this.datStatus.SetValue(configStatusObject, 2);  // 2: UserDisabled
                    }
                }
                else
                {
                    if (this.datStatus.GetValue(configStatusObject) == 2)
                    {
                        this.datStatus.SetValue(configStatusObject, 0);  // 0: ConfigElem
                    }
                }
            }

            // The pre-function never blocks the write; blocking is left to CheckIfCanBeDisabled.
            return Result.Success;
        }
        /// <summary>
        /// Determines if an object could be disabled. An occurrence of a movable component
        /// should not be allowed to be disabled.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>true, if a disable is allowed. false otherwise.</returns>
        private Bool3 CheckIfCanBeDisabled(IObjectBase obj)
        {
            // Movable components cannot be disabled.
            if (this.datEntityTypeName.GetValue(obj) == "torneTec_EIF_SWModule_Occurrence")
            {
                // Other entity types, and non-movable occurrences, may always be disabled.
                if (this.datIsMoveable.GetValue(obj))
                {
                    return Bool3.False;
                }
            }

            return Bool3.True;
        }
    }
}
