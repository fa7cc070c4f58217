/*
 * Builds a segment object from an address and a length given either as two strings or as two
 * UInt64 values. Strings are first evaluated with Action.ProcessAction and a
 * FunctionProcessorStandard2; if both evaluate, an integer segment is generated, otherwise a
 * string segment holding the processed action strings. UInt64 inputs go straight to an integer
 * segment. Accessors and generators are resolved once from the kernel Access at construction.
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
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.EIF.Datamanager.Application.Generator
{ 
	[Generator("torneTec_EIF_Segmentable_StringInt")] 
	public class SegmentableStringIntGenerator : GeneratorBase<IObjectBase> 
	{ 
        private Access dataKernel;
        private Access dataManagement;

        IDataAccessor<string> iDatAddressString;
        IDataAccessor<string> iDatLengthString;
        IDataAccessor<UInt64> iDatAddressInt;
        IDataAccessor<UInt64> iDatLengthInt;
        IGenerator<IObjectBase> iGenSegmentableInt;
        IGenerator<IObjectBase> iGenSegmentableString;

        void InitAccessors()
        {
            iDatAddressString = dataKernel.DataAspect.GetDataAccessor<string>("Address");
            iDatAddressInt = dataKernel.DataAspect.GetDataAccessor<UInt64>("Address");
            iDatLengthString = dataKernel.DataAspect.GetDataAccessor<string>("Length");
            iDatLengthInt = dataKernel.DataAspect.GetDataAccessor<UInt64>("Length");

            iGenSegmentableInt = dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segmentable_Int");
            iGenSegmentableString = dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segmentable_String");
        }

		public SegmentableStringIntGenerator(IInitializationInfo initInfo)
        {
			dataKernel = initInfo.BaseAccess;
			dataManagement = initInfo.Access;
			InitAccessors();
		}

		public IObjectBase Generate1(IList args)
		{
			/* function with 2 argument */
			Type[] argumentset0 = { typeof(string), typeof(string) };
			Type[] argumentset1 = { typeof(UInt64), typeof(UInt64) };
			Type[][] argumentsetList = { argumentset0, argumentset1 }; //alle möglichen signaturen

            // Index 0 selects the string pair and 1 the UInt64 pair; a negative result means no
            // signature matched, so null is returned.
            int argSchemaMatched = ArgumentParser.CheckArgumentSchema(args, argumentsetList);

			if (argSchemaMatched < 0)
				return null;
            IObjectBase rtnObj = null;

            // Both strings start as "0" and both integers as 0, and the switch overwrites only the
            // pair that matched.
            string addrOrAction = "0";
            string lenOrAction = "0";
            UInt64 addrInt = 0;
            UInt64 len = 0;
            bool isString = false;

            IFFunctionProcessor fp = new FunctionProcessorStandard2();

            switch (ArgumentParser.CheckArgumentSchema(args, argumentsetList))
            {
                case 0:
                    addrOrAction = (string)args[0];
                    lenOrAction = (string)args[1];
					isString = true;
                    break;
                case 1:
                    addrInt = (UInt64)args[0];
                    len = (UInt64)args[1];
					isString = false;
                    break;
            }

			if (isString)
			{
				bool ok = true;
				if (ok)
					addrInt = Action.Action.ProcessAction(fp, addrOrAction, new string[0], out ok);
				// Length is evaluated only if the address succeeded; if the address evaluates but
				// the length does not, ok ends false, isString stays true and a string segment is
				// made from both original strings.
				if (ok)
					len = Action.Action.ProcessAction(fp, lenOrAction, new string[0], out ok);
				isString = !ok;
			}

            if (isString)
			{
                rtnObj = iGenSegmentableString.Generate();
                // Each string is wrapped in a new Action and stored as GetActionString returns it
                // with the same processor, not as given.
                iDatAddressString.SetValue(rtnObj, (new Action.Action(addrOrAction)).GetActionString(fp));
                iDatLengthString.SetValue(rtnObj, (new Action.Action(lenOrAction)).GetActionString(fp));
            }
			else
			{
				rtnObj = iGenSegmentableInt.Generate();
                // addrInt and len hold either the raw UInt64 arguments or the values evaluated
                // from the strings.
                iDatAddressInt.SetValue(rtnObj, addrInt);
                iDatLengthInt.SetValue(rtnObj, len);
			}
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
			return @"torneTec_EIF_Segmentable_StringInt";
		}
	}
}
