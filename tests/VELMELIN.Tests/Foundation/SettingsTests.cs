/*
 * Checks two things. SettingsProvider saves its settings to a JSON file and loads them back,
 * except the selected package. EntityIdentifierHelper keeps a list without duplicates in its own
 * file. SettingsProvider is reached through its static Instance, so Load must run before Instance
 * is read, and after a Load, Instance reflects that file.
 */
using System.Data.Entity.Core;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.Settings.Models;
using Xunit;

namespace VELMELIN.Tests.Foundation
{
    public class SettingsTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("velmelin-settings").FullName;

        [Fact]
        public async Task SettingsAreSavedAndLoadedBackButThePackageIsNot()
        {
            var path = Path.Combine(_folder, "settings.json");
            // No file exists yet at this path, so the defaults are expected, including 50 rows to
            // display.
            SettingsProvider.Load(path);
            Assert.Equal(50, SettingsProvider.Instance.NumberOfRowsToDisplay);

            SettingsProvider.Instance.DefaultCurrency = "CZK";
            SettingsProvider.Instance.DownloadDirectory = _folder;
            SettingsProvider.Instance.SelectedPackageGUID = "package";
            await SettingsProvider.Instance.Save();
            SettingsProvider.Load(path);

            Assert.Equal("CZK", SettingsProvider.Instance.DefaultCurrency);
            Assert.Equal(_folder, SettingsProvider.Instance.DownloadDirectory);
            // SelectedPackageGUID was set before saving but comes back null, so it is not
            // persisted.
            Assert.Null(SettingsProvider.Instance.SelectedPackageGUID);
        }

        [Fact]
        public void EntityIdentifiersAreStoredOnceAndUnknownOnesCannotBeRemoved()
        {
            var helper = new EntityIdentifierHelper(Path.Combine(_folder, "entityidentifiers.json"));

            Assert.Empty(helper.GetEntityIdentifiers());
            helper.AddEntityIdentifier("529900T8BM49AURSDO55", "http://standards.iso.org/iso/17442");
            // Adding the same identifier and scheme again returns false and stores no second
            // entry.
            Assert.False(helper.AddEntityIdentifier(new EntityIdentifier("529900T8BM49AURSDO55", "http://standards.iso.org/iso/17442")));
            helper.ReplaceEntityIdentifier(new EntityIdentifier("529900T8BM49AURSDO55", "http://standards.iso.org/iso/17442"), new EntityIdentifier("LEI2", "scheme"));

            // A new helper on the same file sees only the replacement, so the replace was written
            // to disk.
            var stored = Assert.Single(new EntityIdentifierHelper(Path.Combine(_folder, "entityidentifiers.json")).GetEntityIdentifiers());
            Assert.Equal(("LEI2", "scheme"), (stored.Identifier, stored.Scheme));
            // Removing an identifier that was never added is expected to throw
            // ObjectNotFoundException rather than do nothing.
            Assert.Throws<ObjectNotFoundException>(() => helper.RemoveEntityIdentifier(new EntityIdentifier("none", "scheme")));
        }

        public void Dispose() => Directory.Delete(_folder, true);
    }
}
