#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.EIF.Action;
using torneTec.EIF.Datamanager.Base.DataAccessor;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using TorneTec.Hbc.Data.Helpers.DataAccessor;

#endregion

namespace torneTec.EIF.Datamanager.Application.Entities
{
	/// <summary>
	/// Access to properties of <c>UINT64</c> or <c>STRING</c> types for <c>torneTec_EIF_Datastore_Segmentable_StringInt</c>.
	/// </summary>
	[PropertySet("torneTec_EIF_Segmentable_StringInt")]
	public class SegmentableStringInt
	{
		private Access					dataKernel;
		private Access					dataManagement;

		private IDataAccessor<UInt64>	iDatKernelAddressInt;
		private IDataAccessor<UInt64>	iDatKernelLengthInt;
		private IDataAccessor<string>	iDatKernelAddressString;
		private IDataAccessor<string>	iDatKernelLengthString;
		private IRelationAccessor		iRelSegmentableInt;
		private IRelationAccessor		iRelSegmentableString;
		private IGenerator<IObjectBase> iGenSegmentParamInt;
		private IGenerator<IObjectBase> iGenSegmentParamString;

		/// <summary>
		/// The same relation name serves as both relation accessor and generator, so segment
		/// objects created here are the ones the Int relation later finds as children.
		/// </summary>
		private void InitAccessors()
		{
			// Address and Length are each fetched twice, as UInt64 and as string, because one
			// property may be stored either as a number or as an expression string.
			iDatKernelAddressInt = dataKernel.DataAspect.GetDataAccessor<UInt64>("Address");
			iDatKernelLengthInt = dataKernel.DataAspect.GetDataAccessor<UInt64>("Length");
			iDatKernelAddressString = dataKernel.DataAspect.GetDataAccessor<string>("Address");
			iDatKernelLengthString = dataKernel.DataAspect.GetDataAccessor<string>("Length");
			iRelSegmentableInt = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_Int");
			iRelSegmentableString = dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_String");
			iGenSegmentParamInt = dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segmentable_Int");
			iGenSegmentParamString = dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Segmentable_String");
		}

		/// <summary>
		/// Creates an instance of class <c>SegmentableStringInt</c> that provides access to properties of type <c>UINT64</c> or <c>STRING</c>.
		/// </summary>
		/// <param name="initInfo">Provides a <see cref="TorneTec.Hbc.Data.Access">data access service</see> and an array of
		/// provider parameters for initializing the data object.</param>
		public SegmentableStringInt(IInitializationInfo initInfo)
		{
			// dataKernel is the base access used for every accessor below; dataManagement is
			// stored but not read in this class.
			dataKernel = initInfo.BaseAccess;
			dataManagement = initInfo.Access;
			InitAccessors();
		}

		/// <summary>
		/// Provides a property accessor for retrieving the address of a segmentable value.
		/// </summary>
		/// <param name="args">The array of providing parameters passed by the constructor <see cref="SegmentableStringInt(IInitializationInfo)"/>.</param>
		/// <returns>Property accessor for getting the <c>Address</c> property.</returns>
		[DataAccessorProvider("Address")]
		public IDataAccessor<UInt64> Address(IList args)
		{
			// With no arguments an empty container is used, so the lookup below finds no processor
			// and the default one is taken.
			Container handle = args.Count > 0 ? (Container)args[0] : new Container("Dummy", "Dummy container to make code more easily");
			var actionProcessor = handle.Get<IFFunctionProcessor>();
			if (actionProcessor == null)
			{
				actionProcessor = new FunctionProcessorStandard2();
			}

			// String-stored values go through the function processor, which turns the expression
			// string into a UInt64.
			var accString = new ActionProcessorDataAccessorUInt64(iDatKernelAddressString, actionProcessor);
			var accUInt64 = new SimpleDecoratorDataAccessor<UInt64>(iDatKernelAddressInt);
			// The dispatch runs per object: a numeric child wins over a string child, and only the
			// first child of either kind is used.
			return new DispatchingReferencingDataAccessor<UInt64>(iObjectBase =>
				{
					var listInt = iRelSegmentableInt.Children(iObjectBase);
					var listString = iRelSegmentableString.Children(iObjectBase);
					if (listInt.Any())
					{
						return new Pair<IObjectBase, IDataAccessor<UInt64>>(listInt.First(), accUInt64);
					}
					else
					{
						if (listString.Any())
						{
							return new Pair<IObjectBase, IDataAccessor<UInt64>>(listString.First(), accString);
						}
						else
						{
							// With no segment child at all, a numeric one is created and linked,
							// so merely reading the address has the side effect of adding a child
							// object. Later reads then find it through the Int relation.
							var paramObject = iGenSegmentParamInt.Generate();
							iRelSegmentableInt.Add(paramObject, iObjectBase, null);
							return new Pair<IObjectBase, IDataAccessor<UInt64>>(paramObject, accUInt64);
						}
					}
				});
		}

		/// <summary>
		/// Provides a property accessor for retrieving the length of a segmentable value.
		/// </summary>
		/// <param name="args">
		/// The array of providing parameters passed by the constructor <see cref="SegmentableStringInt(IInitializationInfo)"/>.
		/// </param>
		/// <returns>Property accessor for getting the <c>Length</c> property.</returns>
		[DataAccessorProvider("Length")]
		public IDataAccessor<UInt64> Length(IList args)
		{
			// Same resolution as Address, using the Length accessors; both properties share one
			// segment child, so whichever is read first creates it.
			Container handle = args.Count > 0 ? (Container)args[0] : new Container("Dummy", "Dummy container to make code more easily");
			var actionProcessor = handle.Get<IFFunctionProcessor>();
			if (actionProcessor == null)
			{
				actionProcessor = new FunctionProcessorStandard2();
			}

			var accString = new ActionProcessorDataAccessorUInt64(iDatKernelLengthString, actionProcessor);
			var accUInt64 = new SimpleDecoratorDataAccessor<UInt64>(iDatKernelLengthInt);
			return new DispatchingReferencingDataAccessor<UInt64>(iObjectBase =>
				{
					var listInt = iRelSegmentableInt.Children(iObjectBase);
					var listString = iRelSegmentableString.Children(iObjectBase);
					if (listInt.Any())
					{
						return new Pair<IObjectBase, IDataAccessor<UInt64>>(listInt.First(), accUInt64);
					}
					else
					{
						if (listString.Any())
						{
							return new Pair<IObjectBase, IDataAccessor<UInt64>>(listString.First(), accString);
						}
						else
						{
							// A new segment is always numeric; a string segment is only used when
							// one already exists.
							var paramObject = iGenSegmentParamInt.Generate();
							iRelSegmentableInt.Add(paramObject, iObjectBase, null);
							return new Pair<IObjectBase, IDataAccessor<UInt64>>(paramObject, accUInt64);
						}
					}
				});
		}
	}
}
