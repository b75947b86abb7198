/*
 * Opens a data container file from a path by attaching it, under the schema name Data, to two
 * in-memory connections. One is a DAL SQLiteDatabase; the other is a Microsoft.Data.Sqlite
 * connection prepared with the SQLite3MultipleCiphers adapter. Both connections go on the event
 * output for later steps. The path is saved as the current database file and added to the recent
 * containers. A missing file shows a message and aborts; any exception aborts and rethrows.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.InstanceGenerator;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Components.RecentContainers;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Views;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Utilities;
using log4net;
using Microsoft.Data.Sqlite;
using CommonServiceLocator;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class OpenDatabaseFromFilePathEventHandler : EventHandlerBase,
        IEventHandler<OpenDatabaseFromFilePathEvent>
    {
        private ILog _logger;

        public OpenDatabaseFromFilePathEventHandler(IEventBus eventBus)
            :base(eventBus)
        {
            _logger = LogManager.GetLogger(typeof(OpenDatabaseFromFilePathEventHandler));
        }

        public void Handle(OpenDatabaseFromFilePathEvent _event)
        {
            try
            {
                // It aborts, shows the message and returns, so no output is set on this path.
                if (!File.Exists(_event.EventInput.FilePath))
                {
                    _event.OrchestrationAborter.Abort();
                    new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("OpenDatabaseFromFilePathEventHandler_FileNotFound"), _event.EventInput.FilePath).Show();
                    return;
                }

                // The main database is in memory; the container's tables are reached through the
                // attached Data schema.
                IDatabase database = new SQLiteDatabase("Data Source=:memory:;Version=3;");

                // Semicolons get a backslash and single quotes are doubled. For example,
                // C:\x;y'z.db becomes C:\x\;y''z.db. This escaped path is used for both attaches,
                // but the raw path is what gets saved.
                string filePath = _event.EventInput.FilePath.Replace(";", "\\;").Replace("'", "''");
                Attach(database, filePath, "Data");

                _event.EventOutput.Database = database;

                // The unqualified aContainerInfo name resolves to the attached Data schema because
                // the in-memory main database has no such table. If the file lacks that table, an
                // exception is thrown and the open is aborted.
                LogDatabaseInformation(database);

                // The object initializer sets DatabaseFilePath on the helper's settings provider,
                // and Save then persists it.
                var srlHelper = new ServiceLocatorHelper { SettingsProvider = { DatabaseFilePath = _event.EventInput.FilePath } };
                srlHelper.SettingsProvider.Save();

                srlHelper.GetInstance<RecentContainerProvider>().AddNewContainer(_event.EventInput.FilePath);

                // The adapter setup runs before the connection below is created and opened.
                SQLite3MultipleCiphers.SQLite3MultipleCiphersAdapter.Setup();

                // With pooling off, closing the connection really closes it, including its
                // in-memory database and the attached file, rather than returning it to a pool.
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder()
                {
                    DataSource = ":memory:",
                    Pooling = false
                };

                SqliteConnection connection = new SqliteConnection(builder.ToString());

                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    string query = $"ATTACH DATABASE 'file:{filePath}?cipher=rc4&key={new BaseInfo().GetInformation()}' AS [Data];";

                    command.CommandText = query;

                    command.ExecuteNonQuery();
                }

                // The connection is left open so later steps can use it.
                _event.EventOutput.Net6Database = connection;
            }
            catch (Exception)
            {
                // It aborts first and then rethrows, so the caller still sees the original
                // exception.
                _event.OrchestrationAborter.Abort();

                throw;
            }
        }

        /// <summary>
        /// The path must already be escaped by the caller, because it is placed directly inside the
        /// quoted literal.
        /// </summary>
        private void Attach(IDatabase connection, string path, string @as)
        {
            var key = new BaseInfo().GetInformation();

            string query = $"ATTACH DATABASE '{path}' AS [{@as}] KEY '{key}';";

            connection.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Logs one line per row; if there are no rows, nothing is logged.
        /// </summary>
        private void LogDatabaseInformation(IDatabase database)
        {
            using (IDataReader reader = database.ExecuteReader("SELECT * FROM aContainerInfo"))
            {
                while (reader.Read())
                {
                    string containerName = reader["ContainerName"].ToString();

                    string containerVersion = reader["ContainerVersion"].ToString();

                    _logger.Info("Data container opened: " + containerName + " with version " + containerVersion);
                }
            }
        }
    }
}
