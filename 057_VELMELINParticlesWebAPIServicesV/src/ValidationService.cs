/*
 * Runs report validation over a caller-supplied database and exposes the rules and reference
 * indicators behind it. Each method that uses the database runs on the thread pool and builds its
 * own short-lived Autofac container around that database, which is disposed when the work ends.
 * ValidateReport binds the custom SQL functions first. It then either reads earlier results from a
 * JSON file named after the report's reference indicators, or runs the validator and writes that
 * file. Finally it passes the results through each decorator in turn.
 */
using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;
using VELMELIN.Particles.WebAPI.Services.Helpers;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Implementation.Repositories;
using VELMELIN.RTK.Validation.Implementation.Validators;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IValidationRule = VELMELIN.Particles.WebAPI.Services.Models.IValidationRule;
using IValidationResult = VELMELIN.Particles.WebAPI.Services.Models.IValidationResult;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService
{
    public class ValidationService : IValidationService
    {
        public Task<IEnumerable<IValidationResult>> ValidateReport(IDatabase database, IReport report, string outputPath, bool includePassedEvaluations, params IValidationResultDecorator[] decorators)
            => Task.Run(() =>
            {
                // Bound before the validator is built so that rule queries can call these
                // functions. The other methods skip this step.
                new DatabaseHelper().BindValidationFunctions(database);
                
                using (IContainer container = PrepareContainerBuilder(database).Build())
                {
                    ValidationRulesRepository validationRulesRepository = this.GetValidationRuleRepository(container);

                    // The file name depends on the report's reference indicators, so a changed
                    // indicator points to a different file.
                    string path = new ValidationFileNameHelper(".json").GetOutputPath(outputPath, validationRulesRepository.GetReportValidationReferenceIndicators(report));
                    IEnumerable<IValidationResult> results = null;
                    // An existing file at this path acts as a cache. Its contents are returned
                    // without running the validator, so deleting the file forces a new run.
                    if (File.Exists(path))
                    {
                        var serializer = new JsonSerializer();
                        using (StreamReader sr = new StreamReader(path))
                        using (JsonTextReader reader = new JsonTextReader(sr))
                        {
                            results = serializer.Deserialize<List<ValidationResult>>(reader);
                        }
                    }
                    else
                    {
                        IValidationResultsRepository validationResults = new ReportValidator(report.Module.Code.ConceptCode, report.InstanceID, database).GetValidationResults(validationRulesRepository);

                        IEnumerable<IDDSStructure> iddsStructures = container.Resolve<IDDSStructureFabric>().GetIDDSStructures();

                        var model = new ValidationResultHelper(container.Resolve<IQnameProvider>(new TypedParameter(typeof(IEnumerable<IDDSStructure>), iddsStructures)));
                        // includePassedEvaluations is applied only here, so it also shapes what
                        // the file written below stores.
                        results = model.GetModel(validationResults, includePassedEvaluations);

                        var serializer = new JsonSerializer();
                        using (StreamWriter sw = new StreamWriter(path))
                        using (JsonTextWriter writer = new JsonTextWriter(sw))
                        {
                            serializer.Serialize(writer, results);
                        }
                    }
                    
                    // Decorators run in array order, and each receives the previous decorator's
                    // output and the results file path. With no decorators, the results are
                    // returned as they were read or computed.
                    foreach (var decorator in decorators)
                    {
                        results = decorator.DecorateResult(results, path);
                    }

                    return results;
                }
            });

        /// <summary>
        /// Appends to the whole name, so "out/report.json" becomes "out/report.json.zip".
        /// </summary>
        public string GetCompressedFileName(string originalPath) => $"{originalPath}.zip";

        public Task<IEnumerable<IReportValidationReferenceIndicator>> GetPossibleReferenceIndicators(IDatabase database, IReport report)
            => Task.Run(() =>
            {
                using (IContainer container = PrepareContainerBuilder(database).Build())
                {
                    // ToList runs the query while the container and repository are still alive.
                    // The container is disposed when this block ends.
                    return this.GetValidationRuleRepository(container).GetReportValidationReferenceIndicators(report).ToList().AsEnumerable();
                }
            });

        public Task<IReportValidationReferenceIndicator> GetPossibleReferenceIndicator(IDatabase database, IReport report, int referenceIndicatorID)
            => Task.Run(async () =>
            {
                var possibleIndicators = await GetPossibleReferenceIndicators(database, report);
                // Single throws InvalidOperationException when no indicator, or more than one, has
                // the given ID.
                return possibleIndicators.Single(x => x.ReferenceIndicator.ID == referenceIndicatorID);
            });

        public Task SetReferenceIndicator(IDatabase database, IReportValidationReferenceIndicator referenceIndicator, IReport referencedReport)
            => Task.Run(() =>
            {
                using (IContainer container = PrepareContainerBuilder(database).Build())
                {
                    // ValidateReport names its results file from the reference indicators, so an
                    // update here can change which file it reads or writes.
                    this.GetValidationRuleRepository(container).UpdateReportValidationReferenceIndicator(referenceIndicator, referencedReport);
                }
            });

        public Task<IEnumerable<Models.IValidationRule>> GetValidationRules(IDatabase database)
            => Task.Run<IEnumerable<Models.IValidationRule>>(() =>
            {
                using (var container = PrepareContainerBuilder(database).Build())
                {
                    // Keyed by ValidationCode. Add throws ArgumentException if the view returns
                    // the same code twice.
                    var formulasAndJoins = new Dictionary<string, (string Rule, string Join)>();
                    // Join is quoted because it is an SQL keyword. This query goes to the database
                    // directly, not through the container.
                    using (var reader = database.ExecuteReader("SELECT ValidationCode, Rule, \"Join\" FROM vValidationRuleExpressions;"))
                    {
                        while (reader.Read())
                        {
                            formulasAndJoins.Add(ReadString(reader, 0), (ReadString(reader, 1), ReadString(reader, 2)));
                        }
                    }
                    // Every rule the repository returns must have a row in the view, or the
                    // indexer throws KeyNotFoundException.
                    return this.GetValidationRuleRepository(container)
                        .GetValidationRules()
                        .Select(x => new ValidationRule(x.Code, formulasAndJoins[x.Code].Rule, formulasAndJoins[x.Code].Join, x.ErrorMessage, x.Severity, x.IsEnabled)).ToList();
                }
            });

        private ContainerBuilder PrepareContainerBuilder(IDatabase database)
        {
            ContainerBuilder containerBuilder = new ContainerBuilder();
            // ExternallyOwned stops the container from disposing the caller's database when the
            // container is disposed at the end of each method.
            containerBuilder.RegisterInstance(database).As<IDatabase>().ExternallyOwned();
            ContainerBuilder updatedContainerBuilder = containerBuilder
                .AddDpmDbExtractorIntegration()
                .AddDTOObjectModelIntegration()
                .AddSQLiteReportRepositoryIntegration()
                .AddDDSStructureBuilderIntegration();

            updatedContainerBuilder.RegisterType<QNameProvider>().As<IQnameProvider>();
            updatedContainerBuilder.RegisterType<ValidationRulesRepository>();

            return updatedContainerBuilder;
        }

        private ValidationRulesRepository GetValidationRuleRepository(IContainer container)
        {
            // The named parameters are matched to the repository constructor's parameter names.
            // Renaming either of those parameters breaks resolution at run time.
            return container.Resolve<ValidationRulesRepository>(new NamedParameter("validationRuleDatabaseName", "Validation"), new NamedParameter("isTrial", false));
        }

        /// <summary>
        /// Turns a database NULL into an empty string. A value that is not a string, such as an
        /// integer, becomes null through the as cast.
        /// </summary>
        internal static string ReadString(IDataReader reader, int index)
        {
            object value = reader[index];
            if (value is DBNull)
            {
                return string.Empty;
            }
            return value as string;
        }
    }
}
