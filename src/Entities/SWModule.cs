/*
 * Exposes a software module entity to the data management layer as a property set: each provider
 * method hands out a data accessor that either wraps a kernel attribute read-only or calls one of
 * the private functions below for each queried object. The constructor takes the kernel and
 * management access objects from the initialization info and then builds every accessor once in
 * InitAccessors, so those fields are shared by all later calls. Writing true through the IsDeleted
 * accessor flags the module's occurrences, segments, memories, symbols, tags and actions as
 * deleted, resets linked configuration entities and marks the module and its status object
 * deleted.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    [PropertySet("torneTec_EIF_SWModule")]
    public class SWModule
    {
        /// <summary>
        /// Kernel-side access; attributes read through it use the tri-state Bool3 for IsDeleted,
        /// while the management side reads the same attribute as a plain bool.
        /// </summary>
        private Access dataKernel;
        private Access dataManagement;

        /// <summary>
        /// Container passed to every management-side relation accessor; it carries the management
        /// access as the default Access and the kernel access under the key DataKernel.
        /// </summary>
        private Container Handle;
        private IDataAccessor<string> datBaseSystemName;
        private IDataAccessor<string> datPackage;
        private IDataAccessor<Bool3> datIsDeleted;
        private IDataAccessor<bool> datIsDeletedClient;
        private IDataAccessor<uint> datFlags;
        private IDataAccessor<bool> datClearParentSWModuleSymbols;
        private IDataAccessor<uint> datStatus;
        private IDataAccessor<string> datEntityTypeName;

        private IRelationAccessor relSWModuleToSymbol;
        private IRelationAccessor relCfgEntToStatus;
        private IRelationAccessor relStatusToOrigCfgEnt;
        private IRelationAccessor relSWModuleToOccurrence;
        private IRelationAccessor relStatusToOrigCfgEntInv;
        private IRelationAccessor relSegments;
        private IRelationAccessor relMemories;
        private IRelationAccessor relSymbols;
        private IRelationAccessor relOccurrences;
        private IRelationAccessor relTags;
        private IRelationAccessor iRelSWModuleActions;
        private IRelationAccessor relDelete;

        /// <summary>
        /// Static cache shared by all instances and keyed by module object; it holds only positive
        /// results, so modules without add-on symbols are recomputed on each query, and an entry is
        /// dropped when its module is deleted.
        /// </summary>
        static private Dictionary<IObjectBase, bool> cacheIsAddOnCode = new Dictionary<IObjectBase, bool>();

        private void InitAccessors()
        {
            // Handle must be built before the management relation accessors below, which receive
            // it as an argument, and both access fields must already be assigned, which the
            // constructor does before calling this method.
            Handle = new Container("torneTec_EIF_SWModule", "Handle handling sw module entity");
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataKernel);

            // Attribute accessors
            datBaseSystemName = dataKernel.DataAspect.GetDataAccessor<string>("BaseSystemName");
            datPackage = dataKernel.DataAspect.GetDataAccessor<string>("Package");
            datIsDeleted = dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            // Same attribute name as datIsDeleted but read through the management access as a
            // plain bool; SetIsDeleted uses it for every dependent child it flags.
            datIsDeletedClient = dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted");
            datFlags = dataKernel.DataAspect.GetDataAccessor<uint>("Flags");
            datClearParentSWModuleSymbols = dataManagement.DataAspect.GetDataAccessor<bool>("ClearParentSWModuleSymbols");
            datStatus = dataKernel.DataAspect.GetDataAccessor<uint>("Status");
            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");

            // Relation accessors
            relSWModuleToSymbol = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Symbol");
            relCfgEntToStatus = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status");
            relStatusToOrigCfgEnt = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrig");
            relSWModuleToOccurrence = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", Handle);
            relStatusToOrigCfgEntInv = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse");
            relSegments = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segment", Handle);
            relMemories = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Memory", Handle);
            relSymbols = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Symbol", Handle);
            relOccurrences = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", Handle);
            relTags = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Tag", Handle);
            iRelSWModuleActions = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Actions");
            relDelete = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Delete", Handle);
        }

        public SWModule(IInitializationInfo initInfo)
        {
            // Both access objects are stored before InitAccessors runs because it reads them to
            // build the Handle and all accessors.
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        #region DataAccessProviders

        /// <summary>
        /// The name of the software base system.
        /// </summary>
        [DataAccessorProvider("BaseSystemName")]
        public IDataAccessor<string> BaseSystemName(IList args)
        {
            // Reads pass through to the kernel accessor, while the wrapper is marked read-only
            // through its SettableFunction.
            SimpleDecoratorDataAccessor<string> acc = new SimpleDecoratorDataAccessor<string>(this.datBaseSystemName);
            acc.SettableFunction = TorneTec.Hbc.Data.Helpers.Function.SettableFunctions.ReadOnly;
            return acc;
        }

        /// <summary>
        /// The name of the software package (only for A2L).
        /// </summary>
        [DataAccessorProvider("Package")]
        public IDataAccessor<string> Package(IList args)
        {
            SimpleDecoratorDataAccessor<string> acc = new SimpleDecoratorDataAccessor<string>(this.datPackage);
            acc.SettableFunction = TorneTec.Hbc.Data.Helpers.Function.SettableFunctions.ReadOnly;
            return acc;
        }

        /// <summary>
        /// True if the software base system contains reused code created by hand, otherwise false.
        /// </summary>
        [DataAccessorProvider("IsAddOnCode")]
        public IDataAccessor<bool> IsAddOnCode(IList args)
        {
            // Computed per object by GetIsAddOnCode; no setter is supplied.
            return new FunctorBasedDataAccessor<bool>(GetIsAddOnCode);
        }

        /// <summary>
        /// The parent swmodule this filder belongs to
        /// </summary>
        [DataAccessorProvider()]
        public IDataAccessor<IObjectBase> ParentSWModule(IList args)
        {
            return new FunctorBasedDataAccessor<IObjectBase>(GetParentSWModule);
        }

        /// <summary>
        /// Flag that marks if the symbols under this filder should be cleared when decalred by the
        /// parent swmodule during another import (only used rt02).
        /// </summary>
        [DataAccessorProvider()]
        public IDataAccessor<bool> ClearParentSWModuleSymbols(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(ClearParentSWModuleSymbolsFcn);
        }

        /// <summary>
        /// Returns Deleted flag of that object.
        /// </summary>
        /// <returns>True, if this object is deleted, elsewise false.</returns>
        /// <remarks>
        /// The data accessor returned from this method handles the Deleted state of an object.
        /// </remarks>
        [DataAccessorProvider()]
        public IDataAccessor<bool> IsDeleted()
        {
            // Unlike the other providers this pairs a getter with SetIsDeleted, so writing true
            // through it triggers the cascade there.
            return new FunctorBasedDataAccessor<bool>(this.GetIsDeleted, this.SetIsDeleted);
        }

        #endregion

        #region Implementation

        private IObjectBase GetParentSWModule(IObjectBase obj)
        {
            // The module object is returned as its own parent.
            return obj;
        }

        private bool ClearParentSWModuleSymbolsFcn(IObjectBase swmodule)
        {
            // Only the first occurrence child is consulted; with no occurrence the result is
            // false.
            IObjectBase swModuleOccurence = this.relSWModuleToOccurrence.Children(swmodule).FirstOrDefault();
            if ((swModuleOccurence != null) && (this.datClearParentSWModuleSymbols.GetValue(swModuleOccurence)))
            {
                return true;
            }

            return false;
        }

        private bool GetIsAddOnCode(IObjectBase obj)
        {
            bool isAddOnCode = false;
            IObjectBase origCfg = obj;

            // A cached true is returned at once; a miss does not mean false, because only true
            // results are ever cached.
            if (cacheIsAddOnCode.TryGetValue(obj, out isAddOnCode))
            {
                return isAddOnCode;
            }

            // If the object has a status, symbols are read from the original configuration entity
            // behind that status; with no status the object itself is searched, and a status with
            // no original entity leaves origCfg null and the result false.
            IObjectBase status = this.relCfgEntToStatus.Children(obj).FirstOrDefault();
            if (status != null)
            {
                origCfg = this.relStatusToOrigCfgEnt.Children(status).FirstOrDefault();
            }

            if (origCfg != null)
            {
                // A symbol counts when the bit with value 32 is set in its Flags, e.g. Flags 33
                // gives 33 & 32 = 32 and matches, while Flags 16 gives 0 and does not.
                IEnumerable<IObjectBase> addOnSymbols = this.relSWModuleToSymbol.Children(origCfg).Where(o => (this.datFlags.GetValue(o) & 32u) == 32u);
                if (addOnSymbols.Any())
                {
                    cacheIsAddOnCode.Add(obj, true);
                    isAddOnCode = true;
                }
            }

            return isAddOnCode;
        }

        /// <summary>
        /// Returns Deleted flag of that object.
        /// </summary>
        /// <returns>True, if this object is deleted, elsewise false.</returns>
        /// <remarks>This method is used by the data accessor returned from IsDeleted method.</remarks>
        private bool GetIsDeleted(IObjectBase obj)
        {
            // Only a Bool3 that is true counts as deleted; any other state reads as not deleted.
            if (this.datIsDeleted.GetValue(obj).IsTrue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the Deleted flag of that object.
        /// </summary>
        /// <remarks>This method is used by the data accessor returned from IsDeleted method.</remarks>
        private IResult SetIsDeleted(IObjectBase obj, bool value)
        {
            // Setting true cascades the deletion to dependent objects before flagging the module
            // itself; setting false only clears the module's own kernel flag and leaves its
            // children untouched.
            if (value == true)
            {
                this.datClearParentSWModuleSymbols.GetValue(obj);

                // Drops any cached add-on result so a later query recomputes it.
                cacheIsAddOnCode.Remove(obj);

                // The children are materialized into a list before any flag is set in the loop.
                List<IObjectBase> occurrences = this.relOccurrences.Children(obj).ToList();

                for (int i = 0; i < occurrences.Count; i++)
                {
                    // Children whose entity type name equals the occurrence type get the
                    // management deleted flag; for any other child the module's occurrence
                    // children are removed through the delete relation instead.
                    if (this.datEntityTypeName.GetValue(occurrences[i]) == "torneTec_EIF_SWModule_Occurrence")
                    {
                        this.datIsDeletedClient.SetValue(occurrences[i], true);
                    }
                    else
                    {
                        this.relDelete.Remove(this.relOccurrences.Children(obj), obj);
                    }
                }

                // DIRECT CHILDREN

                List<IObjectBase> segments = this.relSegments.Children(obj).ToList();
                for (int i = 0; i < segments.Count; i++)
                {
                    this.datIsDeletedClient.SetValue(segments[i], true);
                }

                List<IObjectBase> memories = this.relMemories.Children(obj).ToList();
                for (int i = 0; i < memories.Count; i++)
                {
                    this.datIsDeletedClient.SetValue(memories[i], true);
                }

                List<IObjectBase> symbols = this.relSymbols.Children(obj).ToList();
                for (int i = 0; i < symbols.Count; i++)
                {
                    this.datIsDeletedClient.SetValue(symbols[i], true);
                }

                // These are the tags that are directly connected the SW module and can be removed save from here
                // All the tags that are connected to the removed symbols have to removed by their generator
                // because those will not be reached by delete node algo
                List<IObjectBase> tags = this.relTags.Children(obj).ToList();
                for (int i = 0; i < tags.Count; i++)
                {
                    this.datIsDeletedClient.SetValue(tags[i], true);
                }

                List<IObjectBase> actions = this.iRelSWModuleActions.Children(obj).ToList();
                for (int i = 0; i < actions.Count; i++)
                {
                    this.datIsDeletedClient.SetValue(actions[i], true);
                }

                // Configuration entities reached through the inverse status relation get Status
                // set to 1; a null result is skipped.
                IEnumerable<IObjectBase> configurationEntities = this.relStatusToOrigCfgEntInv.Children(obj);
                if (configurationEntities != null)
                {
                    foreach (var configEntity in configurationEntities)
                    {
                        this.datStatus.SetValue(configEntity, 1u);
                    }
                }

                // The module's status object, if any, is flagged deleted in the kernel before the
                // module itself, and only the result of the module's own write is returned.
                IObjectBase status = this.relCfgEntToStatus.Children(obj).FirstOrDefault();
                if (status != null)
                {
                    if (value == true)
                    {
                        this.datIsDeleted.SetValue(status, Bool3.True);
                    }
                }

                return this.datIsDeleted.SetValue(obj, Bool3.True);
            }
            else
            {
                // Clearing deletion only resets the module's kernel flag and returns the result of
                // that write.
                return this.datIsDeleted.SetValue(obj, Bool3.False);
            }
        }

        #endregion
    }
}
