/*
 * Exposes an IsDeleted property for software-module occurrence entities as a functor-based
 * accessor that reads the kernel's three-valued deletion flag and cascades a deletion when set.
 * The constructor stores two Access handles from the init info, then InitAccessors builds a
 * Container holding both and resolves data and relation accessors on the kernel or management
 * side. Setting true marks children and opcode children deleted, resets Status on inverse-related
 * objects to 1, flags the first related configuration entity and finally the object itself.
 * Setting false clears only the object's own flag.
 */
using System;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Management;
using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using System.Linq;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    [PropertySet("torneTec_EIF_SWModule_Occurrence")]
    public class Occurrence
    {
        Access dataKernel;
        Access dataManagement;

        /// <summary>
        /// Passed to the management-side occurrence and delete relation accessors; holds the
        /// management Access by type and the kernel Access under the key "DataKernel".
        /// </summary>
        Container Handle;

        IDataAccessor<Bool3> datIsDeleted;
        IDataAccessor<Boolean> datClientIsDeleted;
        IDataAccessor<uint> datStatus;
        IDataAccessor<string> datEntityTypeName;
        IRelationAccessor relCfgEntToStatus;
        IRelationAccessor relStatusToOrigCfgEntInv;
        IRelationAccessor relOpcode;
        IRelationAccessor relOccurrences;
        IRelationAccessor relDelete;

        void InitAccessors()
        {
            // The Container must be filled before the relation accessors below that take it are
            // resolved.
            Handle = new Container("torneTec_EIF_SWModule", "Handle handling sw module entity");
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataKernel);

            datIsDeleted = dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            datClientIsDeleted = dataManagement.DataAspect.GetDataAccessor<Boolean>("IsDeleted");
            datStatus = dataKernel.DataAspect.GetDataAccessor<uint>("Status");
            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");
            relOccurrences = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", Handle);
            relCfgEntToStatus = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status");
            relStatusToOrigCfgEntInv = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse");
            relOpcode = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Opcode");
            relDelete = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Delete", Handle);
        }

        public Occurrence(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            // InitAccessors reads both Access fields, so they must be assigned first.
            InitAccessors();
        }

        [DataAccessorProviderAttribute]
        public IDataAccessor<Boolean> IsDeleted()
        {
            // Wraps getter and setter so the property reads as a plain Boolean while the stored
            // value is Bool3.
            return new FunctorBasedDataAccessor<bool>(GetIsDeleted, SetIsDeleted);
        }

        private Boolean GetIsDeleted(IObjectBase obj)
        {
            // Only a Bool3 that IsTrue counts as deleted; every other state reads as false.
            if (datIsDeleted.GetValue(obj).IsTrue)
                return true;
            return false;
        }

        private IResult SetIsDeleted(IObjectBase obj, Boolean value)
        {
            if (value) //deletion
            {
                // Children are copied into a list first; those whose EntityTypeName equals the
                // occurrence property-set name get the management-side IsDeleted set, others go
                // through the delete relation.
                List<IObjectBase> childrenList = relOccurrences.Children(obj).ToList();
                for (int i = 0; i < childrenList.Count; i++)
                {
                    if (datEntityTypeName.GetValue(childrenList[i]) == "torneTec_EIF_SWModule_Occurrence")
                    {
                        datClientIsDeleted.SetValue(childrenList[i], true);
                    }
                    else
                    {
                        relDelete.Remove(relOccurrences.Children(obj), obj);
                    }
                }

                List<IObjectBase> opcodeList = relOpcode.Children(obj).ToList();
                for (int i = 0; i < opcodeList.Count; i++)
                {
                    // Every opcode child is marked deleted through the management-side flag.
                    datClientIsDeleted.SetValue(opcodeList[i], true);
                }

			// Objects reached through the inverse status relation get Status 1; a null sequence
			// skips this step.
			var inv = relStatusToOrigCfgEntInv.Children(obj);
			if (inv != null)
			foreach (var o in inv)
			{
				datStatus.SetValue(o, 1);
			}
                // Only the first configuration entity reached through the status relation is
                // flagged; if there is none, nothing is set.
                IObjectBase cfgEnt = relCfgEntToStatus.Children(obj).FirstOrDefault();
                if (cfgEnt != null)
                {
                    if (value)
                        datIsDeleted.SetValue(cfgEnt, Bool3.True);
                }
                // The object's own flag is set last, and the result of this set is what the caller
                // receives.
                return datIsDeleted.SetValue(obj, Bool3.True);
            }
            else //undeletion
            {
                // Undeletion touches only this object; children, opcodes, status and configuration
                // entity stay as they are.
                return datIsDeleted.SetValue(obj, Bool3.False);
            }
        }
    }
}
