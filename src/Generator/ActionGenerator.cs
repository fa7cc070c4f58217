/*
 * Creates Action objects through the kernel's "Action" generator. Generate1 accepts exactly one
 * string argument, stores it as the Action and starts Value at 0 with ValueValid false;
 * GenerateMultiple1 repeats that n times with the same arguments. Either constructor must supply
 * the kernel Access before InitAccessors resolves the accessors.
 */
using System;
using torneTec.EIF.Action;
using torneTec.EIF.Tools;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using System.Collections;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.DataAccessor;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    [Generator(@"Action")]
    public class ActionGenerator : GeneratorBase<IObjectBase>
    {
        private Access dataKernel;
        IDataAccessor<string> datAction;
        IDataAccessor<long> datValue;
        IDataAccessor<bool> datValueValid;
        IGenerator<IObjectBase> generator;

        private IObjectBase follower;
        private IObjectBase parent;

        /// <summary>
        /// Also stores parent and follower objects, which this class does not read.
        /// </summary>
        public ActionGenerator(Access dataKernel, IObjectBase parent, IObjectBase follower)
        {
            this.dataKernel = dataKernel;
            this.follower = follower;
            this.parent = parent;
            InitAccessors();
        }

        void InitAccessors()
        {
            datAction = dataKernel.DataAspect.GetDataAccessor<string>("Action");
            datValue = dataKernel.DataAspect.GetDataAccessor<long>("Value");
            datValueValid = dataKernel.DataAspect.GetDataAccessor<bool>("ValueValid");
            generator = dataKernel.DataAspect.GetGenerator<IObjectBase>("Action");
        }

        public ActionGenerator(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            InitAccessors();
        }

        public IObjectBase Generate1(IList args)
        {
            /* function with 1 argument */
            Type[] argumentset0 = { typeof(string) };
            Type[][] argumentsetList = { argumentset0 }; //alle möglichen signaturen

            IObjectBase rtnObj = null;
            string argstr = "";

            // A result of 0 means args matched the only signature, a single string; any other
            // result returns null and generates nothing.
            int argSchemaMatched = ArgumentParser.CheckArgumentSchema(args, argumentsetList);

            if (argSchemaMatched == 0)
                argstr = (string)args[0];
            else
                return null;


            rtnObj = generator.Generate();
            datAction.SetValue(rtnObj, argstr);

            //set Init
            datValue.SetValue(rtnObj, 0);
            // A new action starts with Value 0 and ValueValid false.
            datValueValid.SetValue(rtnObj, false);

            return rtnObj;
        }

        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            List<IObjectBase> rtn = new List<IObjectBase>();
            for (int i = 0; i < n; i++)
                rtn.Add(Generate1(args));
            return rtn;
        }

        public override string ToString()
        {
            return @"Action";
        }
    }
}
