using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using torneTec.Common.Foundation.FundamentalTypes;


using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Management;


namespace torneTec.EIF.Datamanager.Application.Entities
{
    /// <summary>
    /// Property class SegmentableInt for the code generation. Introduces the attribute <em>IsDeleted</em> to mark elements as deleted.
    /// </summary>
    [PropertySet("torneTec_EIF_Segmentable_Int")]
    public class SegmentableInt
    {
        #region private object fields
        private Access dataKernel;

        private Access dataManagement;
        #endregion
        #region private data management fields
        private IDataAccessor<Bool3> datIsDeleted;
        #endregion

        /// <summary>
        ///  Initializes the accessors.
        /// </summary>
        private void InitAccessors()
        {
            // The raw flag is read from the kernel layer, while the propagating accessor comes
            // from the management layer.
            this.datIsDeleted = this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentableInt" /> class.
        /// </summary>
        /// <param name="initInfo">The initialization info.</param>
        public SegmentableInt(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;
            this.InitAccessors();
        }

        /// <summary>
        /// Generates a derived data accessor for property <em>IsDeleted</em> that allows to handle deleted objects.
        /// </summary>
        /// <param name="args">
        /// No arguments needed.
        /// </param>
        /// <returns>
        /// An accessor that provides and allows setting the data for an object while propagatig deletion through the object's relation hierarchy to provide.
        /// </returns>
        [DataAccessorProvider]
        public IDataAccessor<bool> IsDeleted(IList args)
        {
            // Arguments are checked only in debug builds; in release builds any arguments are
            // silently ignored.
            Debug.Assert(args.Count == 0, "IsDeleted: args are currently ignored");

            // The stored three-state flag is wrapped so that reads and writes go through the
            // two-valued IsDeleted of the management layer, which carries deletion on to related
            // records.
            return new DeletePropagationDataAccessor(
                this.datIsDeleted,
                this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted"));
        }
    }
}
