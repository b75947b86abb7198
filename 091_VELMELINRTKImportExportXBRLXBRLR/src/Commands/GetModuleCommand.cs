namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Commands
{
    using System;
    using System.Linq;
    using System.Xml;
    using System.IO;
    using VELMELIN.RTK.DPM.DTO.Repository;
    using VELMELIN.RTK.DPM.DTO.Model;
    using VELMELIN.DAL.Connector;
    using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions;

    /// <summary>
    /// Command which finds schemaRef value and module to it.
    /// </summary>
    internal sealed class GetModuleCommand
    {
        private readonly XmlReader _xmlReader;
        private readonly IModuleRepository _moduleRepository;
        private readonly IDatabase _database;

        public GetModuleCommand(XmlReader xmlReader, IModuleRepository moduleRepository, IDatabase database)
        {
            _xmlReader = xmlReader;
            _moduleRepository = moduleRepository;
            _database = database;
        }

        /// <summary>
        /// First checks if schemaRef element with href attribute exists. If not, throws Exception. Then it executes sql statement to get moduleID from mModule table with that schemaRef.
        /// If no row is returned, it looks in <see cref="IModuleRepository"/> for a module whose code equals the schemaRef file name and takes its DB external code as moduleID.
        /// If neither database or <see cref="IModuleRepository"/> returns module for that schemaRef exception is thrown.
        /// Finally returns <see cref="IModule"/> from <see cref="IModuleRepository"/> with that moduleID, or throws Exception if there is none.
        /// </summary>
        /// <returns></returns>
        public IModule GetModule()
        {
            string schemaRef = GetSchemaRef(_xmlReader);
            int moduleID = GetModuleID(schemaRef, _database);
            return GetModule(moduleID, _moduleRepository);
        }

        private string GetSchemaRef(XmlReader reader)
        {
            if (reader.ReadToFollowing("schemaRef", XmlNamespaces.Linkbase))
            {
                string schemaRef = reader.GetAttribute("href", XmlNamespaces.Xlink);
                if (string.IsNullOrEmpty(schemaRef))
                {
                    throw new AttributeNotFoundException();
                }

                return schemaRef;
            }
            else
            {
                throw new ElementNotFoundException();
            }
        }

        private int GetModuleID(string schemaRef, IDatabase database)
        {
            string escapedSchemaRef = schemaRef.Replace("'", "''");
            using (var dataReader = database.ExecuteReader($"SELECT ModuleID FROM mModule WHERE XBRLSchemaRef = '{escapedSchemaRef}'"))
            {
                if (dataReader.Read())
                {
                    return Convert.ToInt32(dataReader[0]);
                }
            }

            string code = Path.GetFileNameWithoutExtension(schemaRef);
            if (_moduleRepository.GetAll().Any(x => x.Code.ConceptCode == code))
            {
                return Convert.ToInt32(_moduleRepository.GetAll().Single(x => x.Code.ConceptCode == code).ExternalCodes["DB"]);
            }

            throw new ModuleNotFoundException(schemaRef);
        }

        private IModule GetModule(int moduleID, IModuleRepository moduleRepository)
        {
            var modules = moduleRepository.GetAll();

            var module = modules.SingleOrDefault(x => Convert.ToInt32(x.ExternalCodes["DB"]) == moduleID);
            if (module == null)
            {
                throw new ModuleNotFoundException(moduleID);
            }

            return module;
        }
    }
}
