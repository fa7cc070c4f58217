/*
 * Exposes Address, Length and IsDeleted accessors for segmentable string entities, each built over
 * kernel-side accessors resolved once in InitAccessors after the constructor stores both Access
 * handles. Address and Length are decorators marked writable; IsDeleted pairs the kernel Bool3
 * flag with the management Boolean flag in a delete-propagation accessor.
 */
using System;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Management;
using System.Collections;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    [PropertySet("torneTec_EIF_Segmentable_String")]
    public class SegmentableString
    {
        Access dataKernel;
        Access dataManagement;

        IDataAccessor<Bool3> datIsDeleted;
        IDataAccessor<string> datAddress;
        IDataAccessor<string> datLength;

        void InitAccessors()
        {
            datIsDeleted = dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            datAddress = dataKernel.DataAspect.GetDataAccessor<string>("Address");
            datLength = dataKernel.DataAspect.GetDataAccessor<string>("Length");
        }

        public SegmentableString(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            InitAccessors();
        }

        [DataAccessorProviderAttribute]
        public IDataAccessor<string> Address(IList args)
        {
            // Wraps the kernel string accessor so values pass through unchanged while
            // SettableFunction marks it writable; args is not used.
            SimpleDecoratorDataAccessor<string> dat = new SimpleDecoratorDataAccessor<string>(datAddress);
            dat.SettableFunction = TorneTec.Hbc.Data.Helpers.Function.SettableFunctions.Writable;
            return dat;
        }

        [DataAccessorProviderAttribute]
        public IDataAccessor<string> Length(IList args)
        {
            SimpleDecoratorDataAccessor<string> dat = new SimpleDecoratorDataAccessor<string>(datLength);
            dat.SettableFunction = TorneTec.Hbc.Data.Helpers.Function.SettableFunctions.Writable;
            return dat;
        }

        [DataAccessorProviderAttribute]
        public IDataAccessor<Boolean> IsDeleted(IList args)
        {
            // The management-side IsDeleted accessor is looked up on each call, unlike the kernel
            // one, which is cached.
            return new DeletePropagationDataAccessor(datIsDeleted, dataManagement.DataAspect.GetDataAccessor<Boolean>("IsDeleted"));
        }
    }
}
