/*
 * Derives the segments of an application by walking its software modules and putting original
 * segments in place of their copies. For an application object, Children works through each module
 * in turn. It adds the segments of the module's original configuration entity, reached through the
 * module's first configuration status. It then adds the module's own segments, leaving out those
 * that are the copy-configuration of an original segment. TopNodes is always empty, and any other
 * entity type has no children.
 */
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GraphAlgorithms;


using torneTec.EIF.Datamanager.Base;

namespace torneTec.EIF.Datamanager.Application.Relation
{
    [RelationAccessor("torneTec_EIF_ApplicationSegments")]
    public class ApplicationSegments : RelationAccessorBase
    {
        #region VariableDeclaration

        private Access dataKernel;
        private Access dataManagement;

        private Container Handle;

        private IRelationAccessor relSWModule;
        private IRelationAccessor relSegment;
        private IRelationAccessor iRelCopyConfig;

        private IRelationAccessor relCfgEntToStatus;
        private IRelationAccessor relStatusToOrigCfgEnt;

        private IDataAccessor<string> datEntityTypeName;

        #endregion

        #region Constructor

        public ApplicationSegments(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;

            // The container passes both accesses to the management-side relation accessors below,
            // so it must be filled before those lookups run.
            Handle = new Container("torneTec_EIF_Segment", "Container handling segment entity");
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataKernel);
            


            relSWModule = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", Handle);
            relSegment = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segment", Handle);
	        iRelCopyConfig = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_CopyConfig", Handle);

            relCfgEntToStatus = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status");
            relStatusToOrigCfgEnt = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrig");

            datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");
        }
        #endregion

        #region IForest<IObjectBase> Members

        public override IEnumerable<IObjectBase> TopNodes
        {
            get { return Enumerable.Empty<IObjectBase>(); }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            IObjectBase cfgStatus,origCfgEnt;
            IEnumerable<IObjectBase> allSegments;
            List<IObjectBase> liCopyCfgSegNoDis;
	        IEnumerable<IObjectBase> liOrigSegments;
			IObjectBase copyCfg;

			if (datEntityTypeName.GetValue(t) == "torneTec_EIF_Application")
			{
				List<IObjectBase> segs = new List<IObjectBase>();

				foreach (IObjectBase swModule in relSWModule.Children(t))
				{
					// Only the first status and the first original entity are followed. A module
					// that lacks either contributes just its own segments, since liOrigSegments
					// and the exclusion list stay empty.
					cfgStatus = relCfgEntToStatus.Children(swModule).FirstOrDefault();
					origCfgEnt = null;
                    allSegments = relSegment.Children(swModule);
		            liCopyCfgSegNoDis = new List<IObjectBase>();
					liOrigSegments = Enumerable.Empty<IObjectBase>();

					if (cfgStatus != null)
					{
						origCfgEnt = relStatusToOrigCfgEnt.Children(cfgStatus).FirstOrDefault();
					}

					if (origCfgEnt != null)
					{
						liOrigSegments = relSegment.Children(origCfgEnt);

						foreach (IObjectBase seg in liOrigSegments)
						{
							// The first copy-configuration of each original segment is recorded so
							// that it can be removed from the module's own segments below.
							copyCfg = iRelCopyConfig.Children(seg).FirstOrDefault();
							if (copyCfg != null) {
								liCopyCfgSegNoDis.Add(copyCfg);
							}
						}
					}
					
					// For each module, original segments come first, followed by the remaining own
					// segments. Except compares by default equality and also drops duplicates
					// within the module's own segments.
					segs.AddRange(liOrigSegments);
					segs.AddRange( allSegments.Except( liCopyCfgSegNoDis ));
				}

				return segs;
			}

			else
			{
				return Enumerable.Empty<IObjectBase>();
			}
        }

        #endregion
    }
}
