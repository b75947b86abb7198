/*
 * Keeps identifier/scheme pairs in a JSON file, reading the whole file on each query and rewriting
 * the whole file on each change. Add, remove and replace read the current list, test membership by
 * EntityIdentifier value equality, and hand a new sequence to SaveEntityIdentifiers, which drops
 * duplicates before writing. A missing file reads as empty, so the first save creates it.
 */
using VELMELIN.RTP.Settings.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core;
using System.IO;
using System.Linq;

namespace VELMELIN.RTP.Settings
{
    public class EntityIdentifierHelper
    {
        private const string STORAGE_PATH = "entityidentifiers.json";

        private readonly string _fileLocation;

        public EntityIdentifierHelper(string fileLocation = STORAGE_PATH)
        {
            _fileLocation = fileLocation;
        }

        public IEnumerable<IEntityIdentifier> GetEntityIdentifiers()
        {
            if (File.Exists(_fileLocation))
            {
                return JsonConvert.DeserializeObject<List<EntityIdentifier>>(File.ReadAllText(_fileLocation)).Select(x => (IEntityIdentifier)x);
            }
            else
            {
                return Enumerable.Empty<IEntityIdentifier>();
            }
        }

        public bool AddEntityIdentifier(IEntityIdentifier entityIdentifier)
        {
            if (GetEntityIdentifiers().Contains(entityIdentifier))
            {
                return false;
            }

            // The file is read again here, and Concat appends the new entry after the stored ones,
            // so their order is kept.
            SaveEntityIdentifiers(GetEntityIdentifiers().Concat(new[] { entityIdentifier }));

            return true;
        }

        public void RemoveEntityIdentifier(IEntityIdentifier entityIdentifier)
        {
            var entityIdentifiers = GetEntityIdentifiers();
            if (entityIdentifiers.Contains(entityIdentifier))
            {
                SaveEntityIdentifiers(entityIdentifiers.Where(x => !x.Equals(entityIdentifier)));
                return;
            }

            // When no stored entry matches, this throws the Entity Framework
            // ObjectNotFoundException and leaves the file untouched.
            throw new ObjectNotFoundException();
        }

        public void ReplaceEntityIdentifier(IEntityIdentifier entityIdentifier, IEntityIdentifier newEntityIdentifier)
        {
            if (GetEntityIdentifiers().Contains(entityIdentifier))
            {
                // Every matching entry is swapped. If the new value already exists elsewhere, for
                // example replacing A with B in [A, B], the save collapses [B, B] to [B].
                SaveEntityIdentifiers(GetEntityIdentifiers().Select(x => x.Equals(entityIdentifier) ? newEntityIdentifier : x));
                return;
            }
            throw new ObjectNotFoundException();
        }

        public void AddEntityIdentifier(string identifier, string scheme)
        {
            AddEntityIdentifier(new EntityIdentifier(identifier, scheme));
        }

        public void SaveEntityIdentifiers(IEnumerable<IEntityIdentifier> entityIdentifiers)
        {
            // Each item is copied into an EntityIdentifier so the JSON holds only Identifier and
            // Scheme, whatever its runtime type.
            File.WriteAllText(_fileLocation, JsonConvert.SerializeObject(entityIdentifiers.Distinct().Select(x => new EntityIdentifier(x.Identifier, x.Scheme))));
        }
    }
}
