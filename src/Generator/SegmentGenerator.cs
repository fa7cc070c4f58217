using System;
using System.Collections;
using System.Collections.Generic;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

using torneTec.EIF.Action;
using torneTec.EIF.Dataobject.Definitions.Segment;
using torneTec.EIF.Tools;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    /// <summary>
    /// SegmentGenerator class.
    /// </summary>
    [Management.GeneratorAttribute("torneTec_EIF_Segment")]
    public class SegmentGenerator : GeneratorBase<IObjectBase>
    {
        #region Private Fields
        /// <summary>
        /// Access for the data part of EIF.
        /// </summary>
        private Access dataKernel;
        /// <summary>
        /// Access for the management part of EIF.
        /// </summary>
        private Access dataManagement;
        /// <summary>
        /// Container for data accessors.
        /// </summary>
        private Container Handle;
        /// <summary>
        /// Name dataaccessor.
        /// </summary>
        private IDataAccessor<string> iDatName;
        /// <summary>
        /// Flags dataaccessor.
        /// </summary>
        private IDataAccessor<uint> iDatFlags;
        /// <summary>
        /// Content dataaccessor.
        /// </summary>
        private IDataAccessor<string> iDatContentAddrString;
        /// <summary>
        /// Content dataaccessor.
        /// </summary>
        private IDataAccessor<ulong> iDatContentAddrInt;
        /// <summary>
        /// Segment generator.
        /// </summary>
        private IGenerator<IObjectBase> iGenSegment;
        /// <summary>
        /// Segmentable generator.
        /// </summary>
        private IGenerator<IObjectBase> iGenSegmentable;
        /// <summary>
        /// Segmentable Parameter generator.
        /// </summary>
        private IGenerator<IObjectBase> iGenSegmentParamContentString;
        /// <summary>
        /// Segmentable Parameter generator.
        /// </summary>
        private IGenerator<IObjectBase> iGenSegmentParamContentInt;
        /// <summary>
        /// StartAddress or ContentName to Segment Relationaccessor.
        /// </summary>
        private IRelationAccessor iRelSegStringInt;
        /// <summary>
        /// Path or Offset to Segment Relationaccessor.
        /// </summary>
        private IRelationAccessor iRelSegParContentStringInt;
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes accessors.
        /// </summary>
        private void InitAccessors()
        {
            // The container carries both accesses to the relation accessors; the management access
            // is keyed by type only, the kernel access under the name "DataKernel".
            this.Handle = new Container("torneTec_EIF_Segment", "Handle handling segment entity");
            this.Handle.Add(typeof(Access), this.dataManagement);
            this.Handle.Add("DataKernel", typeof(Access), this.dataKernel);

            this.iDatName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.iDatFlags = this.dataKernel.DataAspect.GetDataAccessor<uint>("Flags");
            // "Address" is fetched twice with different value types; which one is written depends
            // on whether the address resolves to a number.
            this.iDatContentAddrInt = this.dataKernel.DataAspect.GetDataAccessor<ulong>("Address");
            this.iDatContentAddrString = this.dataKernel.DataAspect.GetDataAccessor<string>("Address");

            // Both relation accessors are built with the handle, so the handle must be filled
            // before these calls.
            this.iRelSegStringInt = this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_StringInt", this.Handle);
            this.iRelSegParContentStringInt = this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segment_Param_Content_StringInt", this.Handle);

            this.iGenSegment = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segment");
            // Unlike the other generators, the segmentable generator comes from the management
            // access and receives the path and offset as arguments.
            this.iGenSegmentable = this.dataManagement.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segmentable_StringInt");
            this.iGenSegmentParamContentString = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segment_Param_Content_String");
            this.iGenSegmentParamContentInt = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segment_Param_Content_Int");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentGenerator"/> class.
        /// </summary>
        /// <param name="initInfo">InitializationInfo object.</param>
        public SegmentGenerator(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        /// <summary>
        /// Generates a segment object including all params and relations.
        /// </summary>
        /// <param name="args">
        /// args[0] : the (C)ontent.</br>
        /// args[1] : the path as a string or the ID of the content segmentable .</br>
        /// args[2] : the offset as a string or the IDxxx ID of the symbolic segmentable .</br>
        /// args[3] : the type (Flags) of the segment .</br>
        /// args[4] optional: the address of the segment as a string, an integer or the ID of an param object referenced by the segment.
        /// </param>
        /// <returns>The generated object.</returns>
        public IObjectBase Generate1(IList args)
        {
            // Schemas are matched by index: 0 and 1 take path and offset as text, 2 and 3 take
            // them as numbers; 1 and 3 add the optional address.
            Type[] schema1 = { typeof(string), typeof(string), typeof(string), typeof(Flags) };
            Type[] schema2 = { typeof(string), typeof(string), typeof(string), typeof(Flags), typeof(string) };
            Type[] schema3 = { typeof(string), typeof(ulong), typeof(ulong), typeof(Flags) };
            Type[] schema4 = { typeof(string), typeof(ulong), typeof(ulong), typeof(Flags), typeof(ulong) };
            Type[][] schemata = { schema1, schema2, schema3, schema4 };

            // If no schema matches, every flag stays false, so a segmentable is still requested
            // with the default "0" strings via the numeric branch and a segment without name or
            // flags is created.
            IObjectBase segment = null;
            IObjectBase segmentable = null;
            IObjectBase paramContent = null;
            bool genName = false;
            string contentName = string.Empty;
            // The "0" defaults are the text passed to the generator when no schema sets them.
            string contentIdPath = "0";
            string contentIdOffset = "0";
            string contentIdAddress = "0";
            ulong contentIdPathNumber = 0UL;
            ulong contentIdOffsetNumber = 0UL;
            ulong contentIdAddressNumber = 0UL;
            bool isPar = false;
            bool isString = false;
            bool addressIsString = false;
            Flags flags = default(Flags);

            IFFunctionProcessor functionProc = new FunctionProcessorStandard2();
            switch (ArgumentParser.CheckArgumentSchema(args, schemata))
            {
                case 0:
                    contentName = (string)args[0];
                    contentIdPath = (string)args[1];
                    contentIdOffset = (string)args[2];
                    flags = (Flags)args[3];

                    // Without an address no parameter object is created and no parameter relation
                    // is added.
                    isPar = false;
                    addressIsString = true;
                    isString = true;
                    genName = true;
                    break;
                case 1:
                    contentName = (string)args[0];
                    contentIdPath = (string)args[1];
                    contentIdOffset = (string)args[2];
                    flags = (Flags)args[3];
                    contentIdAddress = (string)args[4];

                    isPar = true;
                    addressIsString = true;
                    isString = true;
                    genName = true;
                    break;
                case 2:
                    contentName = (string)args[0];
                    contentIdPathNumber = (UInt64)args[1];
                    contentIdOffsetNumber = (UInt64)args[2];
                    flags = (Flags)args[3];

                    isPar = false;
                    addressIsString = false;
                    isString = false;
                    genName = true;
                    break;
                case 3:
                    contentName = (string)args[0];
                    contentIdPathNumber = (UInt64)args[1];
                    contentIdOffsetNumber = (UInt64)args[2];
                    flags = (Flags)args[3];
                    contentIdAddressNumber = (UInt64)args[4];

                    isPar = true;
                    addressIsString = false;
                    isString = false;
                    genName = true;
                    break;
                default:
                    break;
            }

            // The address parameter is created before the segmentable, so a failed parameter
            // returns null before any segment exists.
            if (isPar)
            {

                // A textual address that evaluates to a number is stored through the integer
                // accessor instead of as text.
                if (addressIsString)
                {
                    bool addressIsNumber = false;
                    contentIdAddressNumber = Action.Action.ProcessAction(functionProc, contentIdAddress, new string[0], out addressIsNumber);
                    addressIsString = !addressIsNumber;
                }

                // Text addresses keep the original string; numeric ones keep the evaluated value.
                if (addressIsString)
                {
                    paramContent = this.iGenSegmentParamContentString.Generate();
                    this.iDatContentAddrString.SetValue(paramContent, contentIdAddress);
                }
                else
                {
                    paramContent = this.iGenSegmentParamContentInt.Generate();
                    this.iDatContentAddrInt.SetValue(paramContent, contentIdAddressNumber);
                }

                // The value is set before this check, so a null parameter reaches SetValue first.
                if (paramContent == null)
                {
                    return null;
                }
            }

            // Path and offset are evaluated as expressions; the offset is evaluated only when the
            // path already gave a number.
            if (isString)
            {
                bool isNumber = true;
                contentIdPathNumber = Action.Action.ProcessAction(functionProc, contentIdPath, new string[0], out isNumber);

                if (isNumber)
                {
                    contentIdOffsetNumber = Action.Action.ProcessAction(functionProc, contentIdOffset, new string[0], out isNumber);
                }

                // If either part is not a number, both are passed on as the original text rather
                // than a mix of number and text.
                isString = !isNumber;
            }

            if (isString)
            {
                segmentable = this.iGenSegmentable.Generate(contentIdPath, contentIdOffset);
            }
            else
            {
                segmentable = this.iGenSegmentable.Generate(contentIdPathNumber, contentIdOffsetNumber);
            }

            // No segment is created when the segmentable cannot be generated.
            if (segmentable == null)
            {
                return null;
            }

            segment = this.iGenSegment.Generate();

            // genName is set by every matching schema, so only an unmatched argument list leaves
            // name and flags unset.
            if (genName)
            {
                this.iDatName.SetValue(segment, contentName);
                this.iDatFlags.SetValue(segment, (uint)flags);
            }

            // The segmentable is the parent and the segment the child in both relations.
            this.iRelSegStringInt.Add(segmentable, segment);

            if (paramContent != null)
            {
                this.iRelSegParContentStringInt.Add(paramContent, segment);
            }

            return segment;
        }

        /// <summary>
        /// Generates multilpe segment objects.
        /// </summary>
        /// <param name="n">the number of objects to generate.</param>
        /// <param name="args">see: Generate method.</param>
        /// <returns>A list of generated objects.</returns>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            // Each call parses args again, so every object gets its own segmentable and parameter;
            // failed calls add null entries, so the list always has n items.
            List<IObjectBase> list = new List<IObjectBase>();
            for (int i = 0; i < n; ++i)
            {
                list.Add(this.Generate1(args));
            }

            return list;
        }

        /// <summary>
        /// Returns a string, which is unique for this generator.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return "torneTec_EIF_Segment";
        }
        #endregion
    }
}
