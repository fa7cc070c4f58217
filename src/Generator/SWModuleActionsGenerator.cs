/*
 * Creates SWModule action objects through the kernel generator and fills their Name and Action
 * attributes from a two-string argument list. Generate1 makes one object, returning null when the
 * arguments don't match or the action is empty, and GenerateMultiple1 repeats it and keeps only
 * the non-null results.
 */
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Tools;
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    [Generator("torneTec_EIF_SWModule_Actions")]
    public class SWModuleActionsGenerator : GeneratorBase<IObjectBase>
    {
        private Access dataKernel;
        private Access dataManagement;


        private IDataAccessor<string> iDatName;
        private IDataAccessor<string> iDatAction;

        private IGenerator<IObjectBase> iGenSWModuleActions;


        /// <summary>
        /// Initialize properties and relation accessors.
        /// </summary>
        private void InitAccessors()
        {
            // Attribute accessors
            this.iDatName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.iDatAction = this.dataKernel.DataAspect.GetDataAccessor<string>("Action");

            // Relation accessors
            this.iGenSWModuleActions = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_SWModule_Actions");
        }

        /// <summary>
        /// Constructor. Called by the data management process.
        /// </summary>
        public SWModuleActionsGenerator(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;

            this.InitAccessors();
        }

        /// <summary>
        /// Generates a SWModule Action
        /// </summary>
        public IObjectBase Generate1(IList args)
        {
            // The single accepted signature is (name, action), both strings; only schema index 0
            // is taken as a match.
            var signature0 = new[] { typeof(string), typeof(string) };
            Type[][] schemas = new Type[][] { signature0 };

            IObjectBase obj = null;
            string name = string.Empty;
            string action = string.Empty;
            int schemaIndex = ArgumentParser.CheckArgumentSchema(args, schemas);

            if (schemaIndex == 0)
            {
                name = (string)args[0];
                action = (string)args[1];
            }

            // A missing or empty action creates nothing and returns null, so mismatched arguments
            // also yield null since action stays empty; an empty name is still accepted.
            if (!string.IsNullOrEmpty(action))
            {
                obj = this.iGenSWModuleActions.Generate();
                this.iDatName.SetValue(obj, name);
                this.iDatAction.SetValue(obj, action);
            }

            return obj;
        }


        /// <summary>
        /// Generates the given number of the SWModule actions.
        /// </summary>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int count, IList args)
        {
            var objects = new List<IObjectBase>();
            // Each pass reuses the same args, so every created action has the same name and
            // action; nulls are skipped, so e.g. count 3 with an empty action gives an empty list,
            // and a count of 0 or less gives none.
            for (int i = 0; i < count; i++)
            {
                IObjectBase swModuleAction = this.Generate1(args);
                if (swModuleAction != null)
                {
                    objects.Add(swModuleAction);
                }
            }
            return objects;
        }

        public override string ToString()
        {
            // Returns the same key as the Generator attribute.
            return "torneTec_EIF_SWModule_Actions";
        }
    }
}
