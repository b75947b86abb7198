using VELMELIN.DAL.Connector;

namespace Autofac
{
    /// <summary>
    /// All extension and helper methods to be used when using the V2 VELMELIN API in any C# project that uses Autofac for dependency injection.
    /// </summary>
    public static class DatabaseAutofacIntegration
    {
        /// <summary>
        /// Adds the instance of VELMELIN database needed for all <see cref="ICashflow"/>s, <see cref="IAsset"/>s, <see cref="ICategory"/>s, 
        /// and <see cref="ITransactionPattern"/>s to the Autofac container.
        /// </summary>
        /// <param name="containerBuilder">The container builder to add the database to.</param>
        /// <param name="database">The instance of VELMELIN that the rest of the application is using.</param>
        /// <returns>The populated container builder with VELMELIN added.</returns>
        public static ContainerBuilder AddDatabaseIntegration(this ContainerBuilder containerBuilder, IDatabase database)
        {
            // RegisterInstance makes every resolution of IDatabase return this same object, and
            // Autofac will dispose it with the container unless registration opts out;
            // As<IDatabase> exposes it only under the interface, not its concrete type.
            containerBuilder.RegisterInstance(database).As<IDatabase>();

            // Returning the builder lets registrations be chained.
            return containerBuilder;
        }
    }
}
