using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data;
using System.Collections;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.GraphAlgorithms;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Provider for access to virtual properties of Occurrence using the datamanager-API.
    /// </summary>
    [PropertySet("torneTec_EIF_SWModule_OccurrenceAble")]
    public class OccurrenceAble
    {

        // --------------------------- private member
        private Access dataKernel;
        private Access dataManagement;
        private Container Handle;
        private IDataAccessor<string> datEntityTypeName;
        private IDataAccessor<string> datNameAcc;
        private IDataAccessor<ulong> datAddress;
        private IDataAccessor<bool> datIsCondIf;
        private IDataAccessor<bool> datIsCondElse;
        private IDataAccessor<IObjectBase> datParentSWModule;
        private IDataAccessor<uint> datFlags;
        private IDataAccessor<string> datType;

        #region Relation
        private IRelationAccessor relAddressable;
        private IRelationAccessor relSWModuleToOccurrence;
        private IRelationAccessor relSWModuleToOccurrenceInverse;
        private IRelationAccessor relCfgEntToStatus;
        #endregion

        /// <summary>
        /// Initializes variables and internal accessors of this class.
        /// </summary>
        private void InitAccessors()
        {
            // The handle is filled with both accesses before any relation accessor is requested,
            // because each relation accessor is created with this handle.
            Handle = new Container("torneTec_EIF_OccurrenceAble", "Handle handling Occurrenceable entity");
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataKernel);

            // EntityTypeName and Type come from the base (kernel) access; the other data values
            // come from the management access.
            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");

            datNameAcc = dataManagement.DataAspect.GetDataAccessor<string>("Name");
            datAddress = dataManagement.DataAspect.GetDataAccessor<ulong>("Address");

            datIsCondIf = dataManagement.DataAspect.GetDataAccessor<bool>("IsCondIf");
            datIsCondElse = dataManagement.DataAspect.GetDataAccessor<bool>("IsCondElse");

            datParentSWModule = dataManagement.DataAspect.GetDataAccessor<IObjectBase>("ParentSWModule");

            datFlags = dataManagement.DataAspect.GetDataAccessor<uint>("Flags");

            datType = dataKernel.DataAspect.GetDataAccessor<string>("Type");

            #region Relation
            // The Addressable relation is resolved on the kernel access, and the
            // SWModule-to-Occurrence relation on the management access.
            relAddressable = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Addressable", Handle);
            
            relSWModuleToOccurrence = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", Handle);
            relSWModuleToOccurrenceInverse =  dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceInverse", Handle);
            relCfgEntToStatus = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status", Handle);
            #endregion
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="initInfo">Datamanager initialisation information</param>
        public OccurrenceAble(IInitializationInfo initInfo)
        {
            // Both accesses must be stored before InitAccessors runs, because every accessor and
            // relation below is fetched from them.
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            InitAccessors();
        }
        /// <summary>
        /// Dataaccessor for Dataapspect property "Name" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<string> Name(IList args)
        {
            // Each provider call returns a new functor accessor; args is not used by this or any
            // other provider here.
            return new FunctorBasedDataAccessor<string>(GetName);
        }


        /// <summary>
        /// Dataaccessor for Dataapspect property "AddressHex" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<string> AddressHex(IList args)
        {
            return new FunctorBasedDataAccessor<string>(GetAddressHex);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "FlagsHex" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<string> FlagsHex(IList args)
        {
            return new FunctorBasedDataAccessor<string>(GetFlagsHex);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsFunction" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsFunction(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsFunction);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsFunctionCall" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsFunctionCall(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsFunctionCall);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsReadAccess" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsReadAccess(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsReadAccess);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsWriteAccess" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsWriteAccess(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsWriteAccess);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsCondIf" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsCondIf(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsCondIf);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsCondElse" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsCondElse(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsCondElse);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsMoveable" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsMoveable(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsMoveable);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsHidden" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsHidden(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsHidden);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "HasVisibleChildren" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> HasVisibleChildren(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetHasVisibleChildren);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "ParentSWModule" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<IObjectBase> ParentSWModule(IList args)
        {
            return new FunctorBasedDataAccessor<IObjectBase>(GetParentSWModule);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "ClearParentSWModuleSymbols" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> ClearParentSWModuleSymbols(IList args)
        {
            // The accessor reads as bool but clears the cache as a side effect each time its value
            // is fetched.
            return new FunctorBasedDataAccessor<bool>(ClearParentSWModuleSymbolsFcn);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "IsForLibrary" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsForLibrary(IList args)
        {
            return new FunctorBasedDataAccessor<bool>(GetIsForLibrary);
        }

        /// <summary>
        /// Dataaccessor for Dataapspect property "Type" of "torneTec_EIF_SWModule_OccurrenceAble".
        /// </summary>
        /// <param name="args">Dataaccessor parameters</param>
        /// <returns>Accessor</returns>
        [DataAccessorProvider]
        public IDataAccessor<string> Type(IList args)
        {
            // Unlike the other properties, Type passes the kernel Type value straight through, and
            // it is marked writable so callers can also set it.
            SimpleDecoratorDataAccessor<string> f = new SimpleDecoratorDataAccessor<string>(datType);
            f.SettableFunction = TorneTec.Hbc.Data.Helpers.Function.SettableFunctions.Writable;
            return f;
        }

        /// <summary>
        /// Functor used for dynamic names; most occurrence objects use the
        /// name of the symbol of the accessed variable
        /// </summary>
        /// <param name="obj">Objectbase instance</param>
        /// <returns></returns>
        private string GetName(IObjectBase obj)
        {
            IObjectBase symbol = relAddressable.Children(obj).FirstOrDefault();
            if (symbol != null)
            {
                return datNameAcc.GetValue(symbol);
            }
            else if (datIsCondIf.GetValue(obj))
            {
                return "IF";
            }
            else if (datIsCondElse.GetValue(obj))
            {
                return "ELSE";
            }
            else
            {
                // The address uses "X" formatting, which is uppercase with no leading zeros, so
                // address 0 gives "<0x0>".
                return "<0x" + datAddress.GetValue(obj).ToString("X") + ">";
            }
        }

        private string GetAddressHex(IObjectBase obj)
        {
            // Same format as the name fallback but without angle brackets. For example, 255 gives
            // "0xFF".
            return "0x" + datAddress.GetValue(obj).ToString("X");
        }

        private string GetFlagsHex(IObjectBase obj)
        {
            return "0x" + datFlags.GetValue(obj).ToString("X");
        }

        private bool GetIsFunction(IObjectBase obj)
        {
            // The masked value is compared with the full flag value, so a flag made of several
            // bits counts only when all of them are set. Every flag test in this class follows
            // this pattern.
            return ((datFlags.GetValue(obj) & (uint)AddressableFlags.AddrFlagFunction) == (uint)AddressableFlags.AddrFlagFunction);
        }

        private bool GetIsFunctionCall(IObjectBase obj)
        {
            return ((datFlags.GetValue(obj) & (uint)AddressableFlags.AddrFlagFunctionCall) == (uint)AddressableFlags.AddrFlagFunctionCall);
        }

        private bool GetIsReadAccess(IObjectBase obj)
        {
            return ((datFlags.GetValue(obj) & ((uint)AddressableFlags.AddrFlagRead)) == (uint)AddressableFlags.AddrFlagRead);
        }

        private bool GetIsWriteAccess(IObjectBase obj)
        {
            return ((datFlags.GetValue(obj) & ((uint)AddressableFlags.AddrFlagWrite)) == (uint)AddressableFlags.AddrFlagWrite);
        }

        private bool GetIsCondIf(IObjectBase obj)
        {
            return ((datFlags.GetValue(obj) & ((uint)AddressableFlags.AddrFlagIsCondIf)) == (uint)AddressableFlags.AddrFlagIsCondIf);
        }

        private bool GetIsCondElse(IObjectBase obj)
        {
            return ((datFlags.GetValue(obj) & ((uint)AddressableFlags.AddrFlagIsCondElse)) == (uint)AddressableFlags.AddrFlagIsCondElse);
        }

        private bool GetIsMoveable(IObjectBase obj)
        {
            if ((datFlags.GetValue(obj) & ((uint)AddressableFlags.AddrFlagIsMoveable)) == (uint)AddressableFlags.AddrFlagIsMoveable)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// An occurrence is hidden when it is a condition marker, when it has no addressable
        /// symbol, or when its first symbol carries the moveable flag. The moveable flag is read
        /// from the symbol here, not from the occurrence as in GetIsMoveable.
        /// </summary>
        private bool GetIsHidden(IObjectBase obj)
        {
            // short Cuts
            if (GetIsCondIf(obj) || GetIsCondElse(obj))
            {
                return true;
            }

            // Only the first addressable child is considered; any further children are ignored.
            IObjectBase symbol = relAddressable.Children(obj).FirstOrDefault();
            if (symbol == null)
            {
                return true;
            }

            if ((datFlags.GetValue(symbol) & ((uint)AddressableFlags.AddrFlagIsMoveable)) == (uint)AddressableFlags.AddrFlagIsMoveable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false at once when the root's own symbol is moveable. Otherwise it searches
        /// along the SWModule-to-Occurrence relation, starting from obj, for any node that is not
        /// hidden.
        /// </summary>
        private bool GetHasVisibleChildren(IObjectBase obj)
        {
            
            //initial root check
            IObjectBase symbol = relAddressable.Children(obj).FirstOrDefault();
            if ((symbol != null) && (datFlags.GetValue(symbol) & ((uint)AddressableFlags.AddrFlagIsMoveable)) == (uint)AddressableFlags.AddrFlagIsMoveable)
            {
                return false;
            }
            
            IObjectBase foundItem = null;
            //begin of recursive node search, means test for hidden struct
            return FindNodes.FindOne<IObjectBase>(out foundItem, relSWModuleToOccurrence, new IObjectBase[] {obj}, o =>
            {
                return !GetIsHidden(o);
            });
        }


        // cache occurrences parents
        static Dictionary<IObjectBase, IObjectBase> cacheOccurrenceParents = new Dictionary<IObjectBase, IObjectBase>();

        /// <summary>
        /// Resolves the owning software module. The result is kept in a static cache shared by all
        /// instances and keyed by object, so later changes to the relations stay invisible until
        /// ClearParentSWModuleSymbols drops the entry. A cached null is also returned as is.
        /// </summary>
        private IObjectBase GetParentSWModule(IObjectBase obj)
        {
            IObjectBase result = null;

            // A hit skips every lookup, and TryGetValue guarding each Add keeps Add from meeting a
            // duplicate key on this path.
            if (!cacheOccurrenceParents.TryGetValue(obj, out result))
            {
                // For a real SWModule occurrence, the module is the ParentSWModule value of its
                // inverse-related entity. First() throws if that relation is empty.
                if (datEntityTypeName.GetValue(obj) == "torneTec_EIF_SWModule_Occurrence")
                {
                    IObjectBase occurrence = relSWModuleToOccurrenceInverse.Children(obj).First();
                    result = datParentSWModule.GetValue(occurrence);

                    cacheOccurrenceParents.Add(obj, result);
                }
                else
                {
                    // For other entities, the module is reached through the first related symbol
                    // when one exists. In that case the result is the symbol's inverse child, not
                    // a ParentSWModule value.
                    IObjectBase symbol = relSWModuleToOccurrence.Children(obj).FirstOrDefault();

                    if (symbol != null)
                    {
                        result = relSWModuleToOccurrenceInverse.Children(symbol).First();
                        cacheOccurrenceParents.Add(obj, result);
                    }
                    else
                    {
                        // With no related symbol, this falls back to the same inverse lookup as an
                        // occurrence. First() again throws on an empty relation.
                        IObjectBase occurrence = relSWModuleToOccurrenceInverse.Children(obj).First();
                        result = datParentSWModule.GetValue(occurrence);

                        cacheOccurrenceParents.Add(obj, result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Drops every cached entry whose parent is this occurrence's module, so the next
        /// GetParentSWModule call resolves those entries again. Returns false and leaves the cache
        /// untouched when the occurrence has no ParentSWModule.
        /// </summary>
        private bool ClearParentSWModuleSymbolsFcn(IObjectBase occurrence)
        {
            IObjectBase parentSWModule = datParentSWModule.GetValue(occurrence);

            if (parentSWModule != null)
            {
                // The static dictionary is replaced by a filtered copy rather than edited in
                // place. Entries for other modules keep their values.
                cacheOccurrenceParents = cacheOccurrenceParents.Where(o => o.Value != parentSWModule).ToDictionary(o => o.Key, o => o.Value);

                // Forces a full collection after the cache swap so the old dictionary and its
                // released entries can be reclaimed.
                System.GC.Collect();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The checks run in a fixed order, and any failure returns false. Each step must pass: the
        /// occurrence has the function flag; it has no configuration status entry; it has a symbol;
        /// that symbol has the IsFunction flag; and the symbol is not moveable.
        /// </summary>
        private bool GetIsForLibrary(IObjectBase obj)
        {
            // 1st check of flag: AddrFlagFunction - only functions needed for selection
            if ((datFlags.GetValue(obj) & ((uint)AddressableFlags.AddrFlagFunction)) != (uint)AddressableFlags.AddrFlagFunction)
            {
                return false;
            }

            // 2nd check: no need for instrumentation, if addressable is removed by VarPruning

            if (relCfgEntToStatus.Children(obj).FirstOrDefault() != null)
            {
                return false;
            }

            IObjectBase symbol = relAddressable.Children(obj).FirstOrDefault();

            // THIS symbol should always be there! No symbol indicates Datakernel error or something else...
            if (symbol != null)
            {
                // From this point on, the remaining checks read the symbol's flags rather than the
                // occurrence's flags.
                uint symFlags = datFlags.GetValue(symbol); // fetch flags from this symbol for the rest of the checks

                // if symbol is NOT a FUNCTION address then return false
                if ((symFlags & ((uint)AddressableFlags.AddrFlagIsFunction)) != (uint)AddressableFlags.AddrFlagIsFunction)
                {
                    return false;
                }

                // if it IS a DVAR then return false
                if ((symFlags & ((uint)AddressableFlags.AddrFlagIsMoveable)) == (uint)AddressableFlags.AddrFlagIsMoveable)
                {
                    return false;
                }

                // else it isFunction -> reasoning is based on the justification that there are only
                // two types of certain interest:
                // 1. A called FUNCTION addresss -> needs instrumenting
                // 2. A FUNCTION address which thread code is jumping to -> needs instrumenting
                // both occurrences have AddrFlagIsFunction set at the associated symbol => instrument
                return true;
            }

            return false;
        }
    }
}
