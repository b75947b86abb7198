/*
 * Loads the Visual Excel template stored for a taxonomy through the injected database connection
 * and returns it as an in-memory stream. The connection is used as given; this code neither opens
 * nor closes it.
 */
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using System;
using System.Data;
using System.IO;
using System.Text;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export
{
    public class VisualExcelTemplateResolver : IVisualExcelTemplateResolver
    {
        private readonly IDbConnection _dbConnection;

        public VisualExcelTemplateResolver(IDbConnection dbConnection)
        {
            _dbConnection = dbConnection;
        }

        /// <summary>
        /// Wraps the code and version into a TaxonomyCode with default framework and owner codes.
        /// </summary>
        [Obsolete]
        public Stream ResolveVisualExcelTemplate(string taxCode, string taxVersion)
            => ResolveVisualExcelTemplate(new TaxonomyCode(taxCode, taxVersion, default(FrameworkCode), default(OwnerCode)));

        public Stream ResolveVisualExcelTemplate(TaxonomyCode taxonomyCode)
        {
            using (var command = _dbConnection.CreateCommand())
            {
                // Matches the taxonomy code, then either the taxonomy version or the release code.
                // ifnull turns NULL columns into placeholder text so that they are compared as
                // text. LIMIT 1 with no ORDER BY returns a single matching row without fixing
                // which one.
                command.CommandText = 
@"SELECT t.ExcelTemplate
  FROM mTaxonomy t
       LEFT JOIN
       mConceptToRelease ctr ON t.ConceptID = ctr.ConceptId
       LEFT JOIN
       mRelease r ON ctr.ReleaseId = r.Id
 WHERE t.TaxonomyCode = @taxonomyCode AND 
       (ifnull(t.Version, 'EMPTY_VERSION') = @taxonomyVersion OR 
        ifnull(r.Code, 'EMPTY_RELEASE') = @releaseCode) 
 LIMIT 1;";

                var taxonomyCodeParameter = command.CreateParameter();
                taxonomyCodeParameter.ParameterName = "@taxonomyCode";
                taxonomyCodeParameter.Value = taxonomyCode.BusinessCode;

                var taxonomyVersionParameter = command.CreateParameter();
                taxonomyVersionParameter.ParameterName = "@taxonomyVersion";
                taxonomyVersionParameter.Value = taxonomyCode.Version;

                var releaseCodeParameter = command.CreateParameter();
                releaseCodeParameter.ParameterName = "@releaseCode";
                // Without a release code an empty string is sent, so the match relies on the
                // version.
                releaseCodeParameter.Value = taxonomyCode.ReleaseCode?.BusinessCode ?? string.Empty;

                command.Parameters.Add(taxonomyCodeParameter);
                command.Parameters.Add(taxonomyVersionParameter);
                command.Parameters.Add(releaseCodeParameter);

                using (var reader = command.ExecuteReader())
                {
                    // Only the first row is read. No row at all throws InvalidOperationException.
                    if (reader.Read())
                        return new MemoryStream(GetBytes(reader));
                    throw new InvalidOperationException("Unable to resovle Visual Excel template from the database.");
                }
            }
        }

        /// <summary>
        /// Copies column 0 of the current row in 2048-byte chunks, advancing the offset until
        /// GetBytes returns 0. For example, a 5000-byte template is read as 2048, 2048 and 904
        /// bytes, and then 0 ends the loop.
        /// </summary>
        private byte[] GetBytes(IDataReader reader)
        {
            const int bufferSize = 2048;
            var buffer = new byte[bufferSize];
            long dataIndex = 0;
            long bytesRead;

            using (var stream = new MemoryStream())
            {
                while ((bytesRead = reader.GetBytes(0, dataIndex, buffer, 0, buffer.Length)) > 0)
                {
                    stream.Write(buffer, 0, (int)bytesRead);
                    dataIndex += bytesRead;
                }

                return stream.ToArray();
            }
        }
    }
}
