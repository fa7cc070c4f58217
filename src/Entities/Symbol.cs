using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Management;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Entity type torneTec_EIF_Symbol
    /// </summary>
    /// <note>
    ///  <para><para>Describes the code and/or data of a variable defined in an
    /// ECU software (application).</para></para>
    ///  <para><para>A SOURCE symbol represents a symbol defined in one of the source fragments of an ECU
    /// software, typically within data or code sections. These symbols may be part of a dedicated
    /// data section. As a rule, all symbols of this type are provided in the debug file as well. A symbol
    /// of type SOURCE always corresponds to three concrete symbol objects: the object original, the
    /// declaration image and the debug image. The attribute flags hold detailed information about an
    /// object original and its connected images.</para></para>
    ///  <para><para>A SOURCELINK symbol represents a symbol that is exclusively defined in a the linker
    /// description but doesn't exist in the sources. As a rule, there's no corresponding debug file image.
    /// SOURCELINK symbols are singular symbols.</para></para>
    ///  <para><para>The standard attributes Name, Address and Length now describe a symbol's null image.
    /// All images will get their null images' address, name and length attributes upon import. They need
    /// to be updated manually after reassignment of symbols (images) to different original objects.</para></para></note>
    [PropertySet("torneTec_EIF_Symbol")]
    public class Symbol
    {
        #region Internal Members

        private TorneTec.Hbc.Data.Access                                              dataKernel;
        private TorneTec.Hbc.Data.Access                                              dataManagement;

        private Container                                                           Handle;

        private IDataAccessor<string>                                               datName;
        private IDataAccessor<ulong>                                                datAddress;
        private IDataAccessor<ulong>                                                datLength;
        private IDataAccessor<IList<byte>>                                          datContent;
        private IDataAccessor<uint>                                                 datFlags;
        private IDataAccessor<Bool3>                                                datIsDeleted;

        private IRelationAccessor                                                   relSymbolInverse;
        private IRelationAccessor                                                   relSymbol;
        private IRelationAccessor                                                   relObjOriginal;
        private IRelationAccessor                                                   relMemory;
        private IRelationAccessor                                                   relSegStringInt;

        private void InitAccessors()
        {
            this.Handle = new Container("torneTec_EIF_Symbol", "Handle handling Symbol entity");
            this.Handle.Add(typeof(Access), this.dataManagement);
            this.Handle.Add("DataKernel", typeof(Access), this.dataKernel);

            this.datName                                                            =                           this.dataManagement.DataAspect.GetDataAccessor<string>("Name");
            this.datAddress                                                         =                           this.dataManagement.DataAspect.GetDataAccessor<ulong>("Address");
            this.datLength                                                          =                           this.dataManagement.DataAspect.GetDataAccessor<ulong>("Length");
            this.datContent                                                         =                           this.dataManagement.DataAspect.GetDataAccessor<IList<byte>>("Content");
            this.datFlags                                                           =                           this.dataManagement.DataAspect.GetDataAccessor<uint>("Flags");
            this.datIsDeleted                                                       =                           this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            this.relObjOriginal                                                     =                           this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Datahandler_Configuration_Object_Original", this.Handle);
            this.relSymbol                                                          =                           this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Symbol", this.Handle);
            this.relSymbolInverse                                                   =                           this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_SymbolInverse");
            this.relMemory                                                          =                           this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Memory", this.Handle);
            this.relSegStringInt                                                    =                           this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Segmentable_StringInt", this.Handle);
        }
        #endregion

        /// <summary>
        /// Initialization call back
        /// </summary>
        /// <param name="initInfo">Access and base access to the underlying data store objects</param>
        public Symbol(IInitializationInfo initInfo)
        {
            dataKernel = initInfo.BaseAccess;
            dataManagement = initInfo.Access;
            InitAccessors();
        }

        /// <summary>
        /// Access data accessor MemoryValue
        /// </summary>
        /// <param name="args">Data accessor parameter</param>
        /// <returns>Data accessor instance</returns>
        [DataAccessorProvider()]
        public IDataAccessor<ulong> MemoryValue(IList args)
        {
            // The value is computed on each read: the symbol is resolved through its inverse, the
            // object original and a symbol of the same name, then read out of the memory block
            // whose range holds its address. Any miss along the way gives 0.
            return new FunctorBasedDataAccessor<ulong>(
                delegate(IObjectBase obj)
                {
                    var symName = datName.GetValue(obj);
                    var symbolInverse = relSymbolInverse.Children(obj).FirstOrDefault();
                    if (symbolInverse != null)
                    {
                        var symOriginal = relObjOriginal.Children(symbolInverse).FirstOrDefault();
                        // Matching is by exact name among the original's symbols, and the first
                        // match wins, so duplicate names resolve to whichever the relation lists
                        // first.
                        var symbol = relSymbol.Children(symOriginal).Where(o => symName == this.datName.GetValue(o)).FirstOrDefault();
                        if (symbol != null)
                        {
                            var adr = datAddress.GetValue(symbol);
                            var len = datLength.GetValue(symbol);
                            var flags = datFlags.GetValue(symbol);


                            foreach (var mem in relMemory.Children(symOriginal))
                            {
                                var startAdr = datAddress.GetValue(mem);
                                var endAdr = startAdr + datLength.GetValue(mem);
                                var content = datContent.GetValue(mem);

                                // The range is half-open: a block starting at 0x1000 with length
                                // 0x10 covers 0x1000 up to 0x100F, and 0x1010 falls in the next
                                // block.
                                if (startAdr <= adr && adr < endAdr)
                                {
                                    // The offset is relative to the block start, e.g. address
                                    // 0x1004 in a block at 0x1000 reads from byte 4 of its
                                    // content. The first block that holds the address decides the
                                    // result.
                                    return GetValue(content, adr - startAdr, len, flags);
                                }
                            }
                        }
                    }

                    return 0;
               }
            );
        }

        /// <summary>
        /// Access data accessor IsDeleted
        /// </summary>
        /// <param name="args">Data accessor parameter</param>
        /// <returns>Data accessor instance</returns>
        [DataAccessorProvider()]
        public IDataAccessor<bool> IsDeleted(IList args)
        {
            // Deletion state is read through the kernel flag and the management flag, with the
            // segmentable string/int relation handled before delete.
            return new DeletePropagationDataAccessor(
                this.datIsDeleted
              , this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted")
            )
            {   PreDelete = this.relSegStringInt
            };
        }

        /// <summary>
        /// Only lengths 1, 2 and 4 are decoded, and only when flag 0x40 or 0x80 is set; every other
        /// length or flag combination yields 0.
        /// </summary>
        private ulong GetValue(IList<byte> content, ulong offset, ulong len, uint flags)
        {
            ulong result = 0;
            // Works on a copy so the stored content list is not changed by the slicing.
            var cl = new List<byte>(content);

            try
            {
                // The casts to int are unchecked here, so an offset or length above int.MaxValue
                // can wrap. When the content holds fewer than len bytes from the offset on, the
                // value is 0.
                cl = cl.Skip((int)offset).ToList();
                cl = cl.Take((int)len).ToList();
                if ((ulong)cl.Count < len)
                {
                    return result;
                }
            }
            catch (Exception)
            {
                return result;
            }

            // 0x40 is tested first, so if both byte-order bits are set the value is read as little
            // endian.
            if ((flags & 0x40) == 0x40)
            {
                // little endian
                switch (len)
                {
                    case 4:
                        // Bytes 01 02 03 04 give 0x04030201.
                        result |= cl[0];
                        result |= (ulong)cl[1]<<8;
                        result |= (ulong)cl[2] << 16;
                        result |= (ulong)cl[3] << 24;
                        break;
                    case 2:
                        result |= cl[0];
                        result |= (ulong)cl[1] << 8;
                        break;
                    case 1:
                        result = cl[0];
                        break;

                }
            }
            else if ((flags & 0x80) == 0x80)
            {
                // big endian
                switch (len)
                {
                    case 4:
                        // Bytes 01 02 03 04 give 0x01020304.
                        result |= cl[3];
                        result |= (ulong)cl[2] << 8;
                        result |= (ulong)cl[1] << 16;
                        result |= (ulong)cl[0] << 24;
                        break;
                    case 2:
                        result |= cl[1];
                        result |= (ulong)cl[0] << 8;
                        break;
                    case 1:
                        result = cl[0];
                        break;

                }
            }

            return result;

        }

    }
}
