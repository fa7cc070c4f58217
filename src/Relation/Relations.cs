using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
namespace torneTec.EIF.Datamanager.Application.Relation {
    /// <summary>
    /// Defines accessors which access relations.
    /// </summary>
    [RelationAccessor("torneTec_EIF_Application_Occurrence2SWModule")]
    [RelationAccessor("torneTec_EIF_Segment")]
    [RelationAccessor("torneTec_EIF_Segmentable_StringInt")]
    [RelationAccessor("torneTec_EIF_SWModule")]
    [RelationAccessor("torneTec_EIF_SWModuleInverse")]
    [RelationAccessor("torneTec_EIF_Symbol")]
    [RelationAccessor("torneTec_EIF_SymbolInverse")]
    [RelationAccessor("torneTec_EIF_Application_Occurrence2Application")]
    [RelationAccessor("torneTec_EIF_Application_SWModule2Application")]
    [RelationAccessor("torneTec_EIF_Application2Memory")]
    [RelationAccessor("torneTec_EIF_Application2Segment")]
    [RelationAccessor("torneTec_EIF_Application2Symbol")]
    [RelationAccessor("torneTec_EIF_Application2Occurrence")]
    [RelationAccessor("torneTec_EIF_SWModule_Actions")]
    [RelationAccessor("torneTec_EIF_SegmentInverse")]
    [RelationAccessor("torneTec_EIF_Segment_Param_Content_StringInt")]
    [RelationAccessor("torneTec_EIF_Application")]
    [RelationAccessor("torneTec_EIF_ApplicationInverse")]
    [RelationAccessor("torneTec_EIF_CopyConfig")]
    [RelationAccessor("torneTec_EIF_CopyConfigInverse")]
    [RelationAccessor("torneTec_EIF_Memory")]
    [RelationAccessor("torneTec_EIF_MemoryInverse")]
    [RelationAccessor("torneTec_EIF_Tag")]
    [RelationAccessor("torneTec_EIF_TagInverse")]
    [RelationAccessor("torneTec_EIF_SWModule_Occurrence")]
    [RelationAccessor("torneTec_EIF_SWModule_OccurrenceInverse")]
    [RelationAccessor("torneTec_EIF_SWModule_Parameter")]
    [RelationAccessor("torneTec_EIF_SWModule_ParameterInverse")]
    public class Relations {

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application")]
        public static IRelationAccessor ApplicationRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The result is cached under the relation name together with args, so repeated
            // requests for one occurrence reuse a single redirect accessor. The factory lambda
            // ignores its own name2 and args2 parameters. It captures initInfo and args from the
            // first call instead, so the cached accessor keeps whatever those held when it was
            // built. The redirect accessor itself is requested through Access, while both
            // relations it wraps come from BaseAccess. The first wrapped relation supplies the
            // entity set and the second supplies the relation content. args[0] must be present,
            // because an empty list throws when the factory runs.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Application", args, 0, (name2, args2)=> {
                return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Application"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_Application'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_ApplicationInverse")]
        public static IRelationAccessor ApplicationInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The inverse uses the same entity set as the forward Application relation and only
            // swaps in the base inverse relation. Both directions must therefore keep naming the
            // same entities relation, or the two will disagree about which entities exist.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_ApplicationInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_CopyConfig'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_CopyConfig")]
        public static IRelationAccessor CopyConfigRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // Here the entity argument is "torneTec_EIF_Invalid", taken from Access rather than
            // from BaseAccess like every entity set elsewhere in this class. Only the relation
            // itself comes from base storage.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_CopyConfig", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Invalid"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_CopyConfig"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_CopyConfig'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_CopyConfigInverse")]
        public static IRelationAccessor CopyConfigInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The inverse pairs the same Access-side "torneTec_EIF_Invalid" entity argument with
            // the base inverse relation, matching the forward CopyConfig provider.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_CopyConfigInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Invalid"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_CopyConfigInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Memory'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Memory")]
        public static IRelationAccessor MemoryRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // Memory entities and the Memory relation both come from base storage. The cache is
            // keyed per relation name and args, so forward and inverse Memory accessors are cached
            // separately.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Memory", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_MemoryEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Memory"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_Memory'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_MemoryInverse")]
        public static IRelationAccessor MemoryInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This shares the "torneTec_EIF_MemoryEntities" entity set with the forward Memory
            // provider. Keep the two in step when either is changed.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_MemoryInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_MemoryEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_MemoryInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Tag'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Tag")]
        public static IRelationAccessor TagRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the forward Tag redirect. The entities and relation are read from base
            // storage and cached per occurrence args.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Tag", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TagEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Tag"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_Tag'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_TagInverse")]
        public static IRelationAccessor TagInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This shares "torneTec_EIF_TagEntities" with the forward Tag provider, and only the
            // relation differs.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_TagInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TagEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TagInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_SWModule_Occurrence'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModule_Occurrence")]
        public static IRelationAccessor SWModuleOccurrenceRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The cache key string must stay equal to the attribute name. Otherwise different
            // providers could share or miss cached entries.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModule_Occurrence", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_SWModule_Occurrence'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModule_OccurrenceInverse")]
        public static IRelationAccessor SWModuleOccurrenceInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This inverse is also requested by name from the Occurrence2SWModule provider, so
            // renaming it here breaks that recursive lookup as well.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModule_OccurrenceInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_SWModule_Parameter'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModule_Parameter")]
        public static IRelationAccessor SWModuleParameterRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the SWModule_Parameter redirect, cached per occurrence args like the others.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModule_Parameter", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Parameter"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Parameter"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_SWModule_Parameter'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModule_ParameterInverse")]
        public static IRelationAccessor SWModuleParameterInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the inverse for SWModule_Parameter. The entity argument is the same base
            // relation used by the forward provider.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModule_ParameterInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Parameter"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_ParameterInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Segment'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Segment")]
        public static IRelationAccessor SegmentRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the forward Segment redirect. The Application2Segment chain reaches it by
            // name through Access.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Segment", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SegmentEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Segment"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_Segment'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SegmentInverse")]
        public static IRelationAccessor SegmentInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This shares "torneTec_EIF_SegmentEntities" with the forward Segment provider.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SegmentInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SegmentEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SegmentInverse"));

            });
        }

        /// <summary>
        /// Redirects to the relation accessor for accessing wrapped relation 'torneTec_EIF_Segment_Param_Content_StringInt'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Segment_Param_Content_StringInt")]
        public static IRelationAccessor SegmentParamContentStringIntRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Segment_Param_Content_StringInt", args, 0, (name2, args2)=> {
              // This provider is joined rather than redirected. "torneTec_EIF_ConcatenateDispatch"
              // takes the string-valued relation first and the int-valued one second, both from
              // base storage. Reordering them changes the order of the combined relation as the
              // dispatch sees it.
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_ConcatenateDispatch",
                args[0],
                initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Segment_Param_Content_String"),
                initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Segment_Param_Content_Int"));
            });
        }

        /// <summary>
        /// Redirects to the relation accessor for accessing wrapped relation 'torneTec_EIF_Segmentable_StringInt'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Segmentable_StringInt")]
        public static IRelationAccessor SegmentableStringIntRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Segmentable_StringInt", args, 0, (name2, args2)=> {
              // This is the same string-then-int join as the segment parameter content relation,
              // applied to the Segmentable pair from base storage.
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_ConcatenateDispatch",
                args[0],
                initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_String"),
                initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_Int"));
            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_SWModule'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModule")]
        public static IRelationAccessor SWModuleRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The Application, Application2* and Occurrence2Application providers all request this
            // relation by name. Its result is cached per occurrence, so those callers share one
            // accessor for the same args.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModule", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModuleEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_SWModule'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModuleInverse")]
        public static IRelationAccessor SWModuleInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The SWModule2Application provider uses this inverse as the source before restricting
            // it to Application entities.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModuleInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModuleEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModuleInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Symbol'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Symbol")]
        public static IRelationAccessor SymbolRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the forward Symbol redirect, reached by name from the Application2Symbol
            // chain.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Symbol", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SymbolEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_Symbol"));

            });
        }

        /// <summary>
        /// Redirects to the inverse relation accessor for accessing relation 'torneTec_EIF_Symbol'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SymbolInverse")]
        public static IRelationAccessor SymbolInverseRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This shares "torneTec_EIF_SymbolEntities" with the forward Symbol provider.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SymbolInverse", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SymbolEntities"),
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SymbolInverse"));

            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application_Occurrence2SWModule'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application_Occurrence2SWModule")]
        public static IRelationAccessor Occurrence2SWModuleRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The target here is built from this layer's own accessors rather than base storage.
            // "torneTec_EIF_SWModule_OccurrenceInverse" is requested through Access with the same
            // occurrence id, so it goes through the occurrence-scoped provider of that name. That
            // inverse relation is passed twice. The first copy is wrapped in
            // "torneTec_EIF_Restricted" with the type list {"torneTec_EIF_SWModule"}, and the
            // second copy is passed to "torneTec_EIF_Recursive" unchanged. Swapping the two
            // arguments or the type name changes which entities the recursion yields, while the
            // redirect still only exposes "torneTec_EIF_SWModuleEntities".
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Application_Occurrence2SWModule", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModuleEntities"),
                  initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Recursive",
                 args[0],
                 initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Restricted",
                    args[0],
                    initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceInverse", args[0]),
                    new string[]{"torneTec_EIF_SWModule"}),
                 initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_OccurrenceInverse", args[0]))
                );
            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application_Occurrence2Application'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application_Occurrence2Application")]
        public static IRelationAccessor Occurrence2ApplicationRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // The second relation here is "torneTec_EIF_HeadEntities", built over the Application
            // and SWModule relations. Both are requested through Access with args[0], so their
            // results are the redirected, per-occurrence ones from this class, not the raw base
            // relations. Their order in the call is kept as given, Application first and SWModule
            // second.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Application_Occurrence2Application", args, 0, (name2, args2)=> {
                return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationEntities"),
                  initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_HeadEntities",
                    args[0],
                    initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Application", args[0]),
                    initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", args[0])));
            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application_SWModule2Application'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application_SWModule2Application")]
        public static IRelationAccessor SWModule2ApplicationRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // Only the module inverse relation is used, and it is narrowed by
            // "torneTec_EIF_Restricted" to the single type name "torneTec_EIF_Application". Adding
            // names to that array widens what this relation returns. Entities are still taken from
            // "torneTec_EIF_ApplicationEntities" in base storage.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_Application_SWModule2Application", args, 0, (name2, args2)=> {
                return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
                  args[0],
                  initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationEntities"),
                  initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Restricted",
                   args[0],
                   initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModuleInverse", args[0]),
                   new string[]{"torneTec_EIF_Application"}
                   )
                 );
            });
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application2Memory'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application2Memory")]
        public static IRelationAccessor Application2MemoryRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This provider is not wrapped in RelationAccessorCache, unlike the redirecting ones,
            // so every call builds a fresh chain accessor. The two links are requested through
            // Access by name with the same occurrence id, so they come from the cached SWModule
            // and Memory providers of matching name. The array order is the traversal order,
            // SWModule first and then Memory. args[0] is read directly here, so an empty args list
            // throws at call time rather than inside a cache factory.
            return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_RelationChain",args[0],
              new IRelationAccessor[]{
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", args[0]),
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Memory", args[0])});
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application2Segment'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application2Segment")]
        public static IRelationAccessor Application2SegmentRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the same uncached chain shape as the memory chain above, with Segment as the
            // second link. The SWModule link must stay first because the chain runs in array
            // order.
            return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_RelationChain",args[0],
              new IRelationAccessor[]{
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", args[0]),
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Segment", args[0])});
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application2Symbol'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application2Symbol")]
        public static IRelationAccessor Application2SymbolRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the same uncached two-link chain, going from SWModule to Symbol. Each call
            // returns a new chain accessor, even though both links come from cached providers.
            return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_RelationChain",args[0],
              new IRelationAccessor[]{
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", args[0]),
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Symbol", args[0])});
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_Application2Occurrence'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_Application2Occurrence")]
        public static IRelationAccessor Application2OccurrenceRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the same uncached chain, with "torneTec_EIF_SWModule_Occurrence" as the
            // second link, which is resolved through its own cached provider.
            return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_RelationChain",args[0],
              new IRelationAccessor[]{
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", args[0]),
              initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", args[0])});
        }

        /// <summary>
        /// Redirects to a the relation accessor for accessing relation 'torneTec_EIF_SWModule_Actions'.
        /// </summary>
        /// <returns>A relation accessor</returns>
        /// <param name="args">OccurrenceId</param>
        [RelationAccessorProvider("torneTec_EIF_SWModule_Actions")]
        public static IRelationAccessor SWModuleActionsRelation(IInitializationInfo initInfo, System.Collections.IList args) {
            // This is the Actions redirect, reading its entity set from
            // "torneTec_EIF_SWModule_ActionsEntities" in base storage and cached per occurrence
            // args.
            return torneTec.EIF.Tools.Base.RelationAccessorCache.CacheAsDefaultObject("torneTec_EIF_SWModule_Actions", args, 0, (name2, args2)=> {
              return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect",
              args[0],
              initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_ActionsEntities"),
              initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Actions"));

            });
        }
    }
}
