using System.Collections.Generic;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Factory;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;

namespace VELMELIN.RTK.ImportExport.XBRL.Exporter
{
    /// <summary>
    /// helper class for performing Export ETL operations.
    /// Retrieves contexts and facts from Factories and Providers after executing ETL steps outlined by an instance of <see cref="IExportEtl"/>.
    /// </summary>
    internal class EtlHelper
    {
        /// <summary>
        /// Performs the ETL process defined by the <see cref="IExportEtl"/> instance, populating and returning instances of
        /// <see cref="IContextProvider"/> and <see cref="IFactProvider"/>.
        /// </summary>
        /// <param name="etl">
        /// An instance of <see cref="IExportEtl"/>, specifying how to perform the ETL operation.
        /// </param>
        /// <param name="contextFactory">
        /// Creates instances of <see cref="IContext"/>, storing them in an internal <see cref="IContextProvider"/> instance.
        /// </param>
        /// <param name="factFactory">
        /// Creates instances of <see cref="IFact"/>, storing them in an internal <see cref="IFactProvider"/> instance.
        /// </param>
        /// <param name="repositories">
        /// A <see cref="IReadOnlyDictionary{TKey, TValue}"/> object mapping DDS structures to data repositories.
        /// </param>
        /// <returns>
        /// Returns an instance of <see cref="EtlResult"/>, which contains populated instances of <see cref="IContextProvider"/> and <see cref="IFactProvider"/>.
        /// </returns>
        public EtlResult PerformEtl(IExportEtl etl, IContextFactory contextFactory, IFactFactory factFactory, IReadOnlyDictionary<IDDSStructure, IDDSRepository> repositories)
        {
            // The ETL step must run first, because it fills the providers owned by the factories.
            // Reading them before this call would hand back providers that the ETL has not yet
            // populated.
            etl.PerformExportEtl(contextFactory, factFactory, repositories);

            // The result holds the factories' own provider instances rather than snapshots, so
            // anything the factories add later also shows up through this result.
            return new EtlResult(contextFactory.ContextProvider, factFactory.FactProvider);
        }

        /// <summary>
        /// Container class for returning both the <see cref="IContextProvider"/> and <see cref="IFactProvider"/> instances.
        /// </summary>
        internal class EtlResult
        {
            /// <summary>
            /// Both providers are stored as given, with no null check here, so a null provider
            /// passes straight through to the caller.
            /// </summary>
            public EtlResult(IContextProvider contextProvider, IFactProvider factProvider)
            {
                ContextProvider = contextProvider;
                FactProvider = factProvider;
            }
            /// <summary>
            /// The configured <see cref="IContextProvider"/> for this instance.
            /// </summary>
            public IContextProvider ContextProvider { get; }
            /// <summary>
            /// The configured <see cref="IFactProvider"/> for this instance.
            /// </summary>
            public IFactProvider FactProvider { get; }
        }
    }
}
