/*
 * Creates memory objects holding an address, byte content, a length and flags, either from scratch
 * or by merging new bytes into an existing memory object. Generate1 matches the argument list
 * against four type schemas and fills local variables from the matching one. In the first three
 * schemas the length comes from the content's count rather than from an argument. Results are
 * produced by the kernel's memory generator and filled through the Address, Length, Content and
 * Flags accessors. GenerateMultiple1 repeats Generate1.
 */
using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GraphAlgorithms;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    [Generator("torneTec_EIF_Memory")]
    public class MemoryGenerator : GeneratorBase<IObjectBase>
    {
        #region VariableDeclaration

        private Access dataKernel;
        private Access dataManagement;

        IDataAccessor<UInt64> iDatAddress;
        IDataAccessor<UInt64> iDatLength;
        IDataAccessor<UInt32> iDatFlags;
        IDataAccessor<IList<byte>> iDatContent;

        IGenerator<IObjectBase> iGenMemory;
		#endregion

        #region Helpers

        void InitAccessors()
        {
            iDatAddress = dataKernel.DataAspect.GetDataAccessor<UInt64>("Address");
            iDatLength = dataKernel.DataAspect.GetDataAccessor<UInt64>("Length");
            iDatContent = dataKernel.DataAspect.GetDataAccessor<IList<byte>>("Content");
            iDatFlags = dataKernel.DataAspect.GetDataAccessor<UInt32>("Flags");

            iGenMemory = dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Memory");
        }

        #endregion

        #region Constructors

        public MemoryGenerator(IInitializationInfo initInfo)
        {
            
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            InitAccessors();
        }

        #endregion

        #region Generator
        public IObjectBase Generate1(System.Collections.IList args)
	    {
	        // The position of each schema in the arguments array is the index that
	        // CheckArgumentSchema returns and that the switch below branches on. Reordering these
	        // rows therefore changes which case handles which kind of call.
	        Type[] arguments0 = {typeof(UInt64),
	                             typeof(List<byte>),
                                 typeof(torneTec.EIF.Dataobject.Definitions.Memory.Flags)};
            Type[] arguments1 = {typeof(String),
	                             typeof(List<byte>),
                                 typeof(torneTec.EIF.Dataobject.Definitions.Memory.Flags)};
            Type[] arguments2 = {typeof(IObjectBase),
                                 typeof(UInt64),
	                             typeof(List<byte>),
                                 typeof(bool)};
	        Type[] arguments3 = {typeof(IObjectBase)};
	        Type[][] arguments = new Type[4][];
	        arguments[0] = arguments0;
	        arguments[1] = arguments1;
	        arguments[2] = arguments2;
	        arguments[3] = arguments3;
            
	        IObjectBase outObj = null;
            UInt64 uLAddress = 0;
            UInt64 uLLength = 0;
            torneTec.EIF.Dataobject.Definitions.Memory.Flags flags = default(torneTec.EIF.Dataobject.Definitions.Memory.Flags);
            IList<byte> content = new List<byte>();

			IObjectBase cloneFrom=null;
			// clone starts as true and only the schema-2 argument can change it; cloneShallow is
			// set only by schema 3.
			bool clone=true;
	        bool cloneShallow = false;
	        // Only the string-address schema can clear noError.
	        bool noError = true;

            // Check the schema of the Arguments and select the Function
            switch (torneTec.EIF.Tools.ArgumentParser.CheckArgumentSchema(args, arguments))
            {
                case 0:
                    // (UInt64 address, List<byte> content, torneTec.EIF.Dataobject.Definitions.Memory.Flags flags)
                    uLAddress = (UInt64)args[0];
                    content = (IList<byte>)args[1];
                    flags = (torneTec.EIF.Dataobject.Definitions.Memory.Flags)args[2];
                    uLLength = (UInt64)content.Count;
                    break;

                case 1:
                    // (String address, List<byte> content, torneTec.EIF.Dataobject.Definitions.Memory.Flags flags)
                    uLAddress = torneTec.EIF.Action.Action.ProcessAction(new torneTec.EIF.Action.FunctionProcessorStandard2(), (String)args[0], new string[0], out noError);
                    content = (IList<byte>)args[1];
                    flags = (torneTec.EIF.Dataobject.Definitions.Memory.Flags)args[2];
                    uLLength = (UInt64)content.Count;
                    break;

                case 2:
                    // (IObjectBase memory, UInt64 address, List<byte> content, bool clone)
                    cloneFrom = (IObjectBase)args[0];
                    uLAddress = (UInt64)args[1];
                    content = (IList<byte>)args[2];
                    clone = (bool)args[3];
                    uLLength = (UInt64)content.Count;
                    break;

                case 3:
                    // (IObjectBase cloneFrom)
                    cloneFrom = (IObjectBase)args[0];
                    clone = true;
                    // Schema 3 carries no address or content, so it never reaches the merge; it
                    // passes the source object straight to the memory generator.
                    cloneShallow = true;
                    break;

                // An argument list that matches none of the schemas yields null rather than an
                // exception.
                default:
                    return null;
            }
            
            if (!noError) {
                return null;
            }

			if (cloneFrom != null)
			{
				if (cloneShallow)
				{
					return iGenMemory.Generate(cloneFrom);
				}

                // lastAddress is inclusive: a source at 0x100 with length 0x10 ends at 0x10F.
                UInt64 address = iDatAddress.GetValue(cloneFrom);
                UInt64 lastAddress = address + iDatLength.GetValue(cloneFrom) - 1;
                UInt64 newAddress = uLAddress;
                UInt64 newLength = uLLength;

                // Both lists are copied so that the inserts and appends below change neither the
                // source object's stored content nor the caller's list.
                List<byte> content1 = new List<byte>( iDatContent.GetValue(cloneFrom) );
                List<byte> content2 = new List<byte>( content );
                UInt64 offsetEnd = uLAddress + uLLength - 1;

                // 0, there is no intersection
                if (lastAddress < uLAddress || address > offsetEnd)
                {
                    return null;
                }

                // 1, content2 covers content1.
                if (address >= uLAddress && lastAddress <= offsetEnd) {
                    // simply do copy.
                    newAddress = uLAddress;
                    newLength = uLLength;
                } else {
                    // New bytes win in the overlap; only the parts of the source that stick out on
                    // either side are kept. For example, take a source at 0x100..0x10F and 4 new
                    // bytes at 0x104, ending at 0x107. The 4 leading source bytes are prepended,
                    // so the address becomes 0x100. Then the last 8 source bytes, indices 8 to 15,
                    // are appended, giving a length of 16.
                    if (address < uLAddress) {
                        int nLen = (int)(uLAddress - address);
                        newAddress = address;
                        newLength += (UInt64)nLen;
                        content2.InsertRange(0, content1.GetRange(0, nLen));
                    }

                    if (offsetEnd < lastAddress) {
                        int nLen = (int)(lastAddress - offsetEnd);
                        newLength += (UInt64)nLen;
                        content2.AddRange(content1.GetRange(content1.Count - nLen, nLen));
                    }
                }

                // new memory dataobject if cloned
                if (clone) {
                    outObj = iGenMemory.Generate();
                } else {
                    outObj = cloneFrom;
                }

                // assignment
                iDatAddress.SetValue(outObj, newAddress);
                iDatLength.SetValue(outObj, newLength);
                iDatContent.SetValue(outObj, content2);
                // The merged object keeps the source's flags, because schema 2 supplies no flags
                // of its own.
                iDatFlags.SetValue(outObj, iDatFlags.GetValue(cloneFrom));
            }

            else
            {
                outObj = iGenMemory.Generate();
                iDatAddress.SetValue(outObj, uLAddress);
                iDatLength.SetValue(outObj, uLLength);
                iDatContent.SetValue(outObj, content);
                // Flags are stored as their UInt32 value through the Flags accessor.
                iDatFlags.SetValue(outObj, (UInt32)flags);
            }

            return outObj;
        }

        /// <summary>
        /// An n of zero or less gives an empty list. Entries can be null wherever Generate1 rejects
        /// the arguments.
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

        public override string ToString()
        {
            return "torneTec_EIF_Memory";
        }
        #endregion
    }
}
