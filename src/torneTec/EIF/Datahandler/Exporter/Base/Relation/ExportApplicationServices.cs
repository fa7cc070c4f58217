#region using

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;

using torneTec.Common.Foundation.BasicDataStructures.Visitor;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GraphAlgorithms;

using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using TorneTec.Hbc.Data.Helpers.DataAccessor;

#endregion

namespace torneTec.EIF.Datahandler.Exporter.Base.Relation
{
	/// <summary>
	/// Handles the expots of an application's service tree.
	/// </summary>
	[RelationAccessor("torneTec_EIF_ApplicationServices")]
    public class ExportApplicationServices : RelationAccessorBase
    {
		private Access   dataKernel;
		private Access   dataManagement;

		private Container Handle;

		private IRelationAccessor relApplicationSWModules;
		private IRelationAccessor relSWModuleOccurrence;
		private IDataAccessor<bool> datIsAddOnCode;
		private IDataAccessor<UInt32> datServiceID;
		private IDataAccessor<bool> datIsMoveable;
		private IDataAccessor<bool> datIsFunctionCall;
		private IDataAccessor<string> datEntityTypeName;
	    
	    /// <summary>
	    /// Sorting by service ID is on unless the single argument turns it off.
	    /// </summary>
	    private bool orderByServiceID = true;
        
        /// <summary>
        /// Creates an instance of class <c>ExportApplicationServices</c> that handles properties and methods of 
        /// entities of type <c>torneTec_EIF_Application</c> or <c>torneTec_EIF_SWMmodule</c> and passes them to the internal 
        /// tree structure for export.
        /// </summary>
        /// <param name="initInfo">Provides data access service (Access).</param>
        /// <param name="args">The array of providing parameters passed by the constructor of the RelationAccessor.</param>
		public ExportApplicationServices(IInitializationInfo initInfo, IList args)
		{
			this.dataKernel = initInfo.BaseAccess;
			this.dataManagement = initInfo.Access;

            // The container passes both access services to the relation accessors fetched below.
            Handle = new Container("torneTec_EIF_Datahandler_Palladion_Exporter_Base", "");

			// add data and function access service
            Handle.Add(typeof(Access), dataManagement);
            Handle.Add("DataKernel", typeof(Access), dataKernel);

            datServiceID = dataManagement.DataAspect.GetDataAccessor<UInt32>("ServiceID");
            datIsAddOnCode = dataManagement.DataAspect.GetDataAccessor<bool>("IsAddOnCode");
            datIsMoveable = dataManagement.DataAspect.GetDataAccessor<bool>("IsMoveable");
            datIsFunctionCall = dataManagement.DataAspect.GetDataAccessor<bool>("IsFunctionCall");
            relApplicationSWModules = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule", Handle);
            relSWModuleOccurrence = dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", Handle);
			datEntityTypeName = dataKernel.DataAspect.GetDataAccessor<string>("EntityTypeName");

            // Any other argument count leaves the default order; a non-bool single argument makes
            // the cast throw.
            if (args.Count == 1)
            {
                orderByServiceID = (bool)args[0];
            }
		}

        // IForest<IObjectBase>
        public override IEnumerable<IObjectBase> TopNodes
        {
            // No roots are exposed; this relation is only walked from a given application or
            // module.
            get { return Enumerable.Empty<IObjectBase>(); }
		}

        // IForest<IObjectBase>
		public override IEnumerable<IObjectBase> Children(IObjectBase t)
		{
			// Sort key for the service occurrences; the value is boxed to object for OrderBy.
			Func<IObjectBase, object> predServiceID = delegate(IObjectBase obj) { return datServiceID.GetValue(obj); };

			IEnumerable<IObjectBase> entities = Enumerable.Empty<IObjectBase>();
			// An application expands to its software modules, a module stands for itself, and any
			// other type yields nothing.
			if (datEntityTypeName.GetValue(t) == "torneTec_EIF_Application")
			{
                entities = relApplicationSWModules.Children(t);
			}
			else if (datEntityTypeName.GetValue(t) == "torneTec_EIF_SWModule")
			{
				entities = new List<IObjectBase>() { t };
			}

			if (entities != null)
			{
			    // Add-on code modules are left out of the export.
			    entities = entities.Where(o => datIsAddOnCode.GetValue(o) == false);
				// The occurrences of all non-add-on modules are collected first, then ordered.
                CollectAllVisitor<IObjectBase> cav = new CollectAllVisitor<IObjectBase>();
				foreach (IObjectBase swModule in entities)
			    {
                    // Only occurrences that are both movable and function calls are collected.
                    relSWModuleOccurrence.Find(new IObjectBase[] { swModule }, 
                                               cav, 
                                               new Functor<IObjectBase, bool>(o => datIsMoveable.GetValue(o) && datIsFunctionCall.GetValue(o)));
			    }

                    if (orderByServiceID)
                    {
                        return cav.Elements.OrderBy(predServiceID);
                    }
                    else
                    {
                        return cav.Elements;
                    }
			}

		    // Reached only when the module relation gives no list.
		    return Enumerable.Empty<IObjectBase>();
		}
    }
}
