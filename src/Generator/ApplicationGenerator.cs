/*
 * Creates application objects and gives each one a name that no top node of the
 * application-entities relation already carries. Generate1 gets a new object from the kernel
 * generator and picks either the requested or the default name. It resolves any clash through
 * GetApplicationName and then stores the name through the Name accessor. GenerateMultiple1 simply
 * repeats Generate1.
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

namespace torneTec.EIF.Datamanager.Application.Generator
{
    [Generator("torneTec_EIF_Application")]
    public class ApplicationGenerator : GeneratorBase<IObjectBase>
    {
        #region VariableDeclaration

        private Access dataKernel;
        private Access dataManagement;

        // For object definition
        IDataAccessor<string> datName;
        IRelationAccessor applicationEntities;
	    private IGenerator<IObjectBase> generator;
        #endregion

        #region Helpers

        /// <summary>
        /// Requires dataKernel to be assigned already; the constructor sets it before calling this.
        /// </summary>
        void InitAccessors()
        {
            datName = dataKernel.DataAspect.GetDataAccessor<string>("Name");
            generator = dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Application");
            applicationEntities = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ApplicationEntities");
        }

        #endregion

        #region Constructors

        public ApplicationGenerator(IInitializationInfo initInfo)
        {
            
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            InitAccessors();
        }

        #endregion

        #region Generator

        public IObjectBase Generate1(System.Collections.IList args)
        {
            IObjectBase obj = generator.Generate<IObjectBase>();
            string name = "";

			// Only the first argument is read, and it is cast to string, so a first argument that
			// is not a string throws InvalidCastException.
			if (args.Count != 0)
			{
				name = GetApplicationName((string)args[0]);
			}
			else
			{
				name = GetApplicationName("Application_001");
			}
            datName.SetValue(obj, name);
            return obj;
        }

        /// <summary>
        /// Each iteration checks its name against the relation's top nodes as they stand at that
        /// moment. An n of zero or less gives an empty list.
        /// </summary>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, System.Collections.IList args)
        {
            var objs = new List<IObjectBase>();
            for (int i = 0; i < n; i++)
            {
                objs.Add(Generate1(args));
            }
            return objs;
        }

        /// <summary>
        /// This function return an unused name like "Application_001"/"Application_002... depend on 
        /// the existing application names.
        /// If exists application with a name "Application_001" then returns "Application_002" etc.
        /// </summary>
        /// <returns>A free name based an application number</returns>
        string GetApplicationName(string defaultName)
        {
            // The requested name is returned unchanged unless some top node already carries
            // exactly that name, compared with ordinal string equality.
            if (applicationEntities.TopNodes.Any(appl => datName.GetValue(appl) == defaultName))
            {

                string strPrefix = defaultName;
                // The default name is cut back to its bare prefix so that numbering gives
                // Application_002 instead of Application_001_001. Any other taken name gets a
                // suffix instead: if "Pump" is taken, the loop tries "Pump_001", then "Pump_002".
                if( defaultName == "Application_001" )
                    strPrefix = "Application";
                int i = 1;
                string applName = "";
                do
                {
                    // D3 pads to at least three digits, so 1 becomes "001" and 42 becomes "042",
                    // while 1000 stays "1000". With Application_001 and Application_002 taken, the
                    // loop returns Application_003.
                    applName = strPrefix + "_" + i.ToString("D3");
                    i++;
                } while (applicationEntities.TopNodes.Any(appl => datName.GetValue(appl) == applName));

                return applName;
            }

            return defaultName;            
        }
        public override string ToString()
        {
            return "torneTec_EIF_Application";
        }
        #endregion
    }
}
