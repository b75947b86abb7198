using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace VELMELIN.RTP.WPF.Components.RecentContainers
{
    /// <summary>
    /// The containers opened last, newest first, kept in a JSON file beside the settings so the
    /// File menu can offer them again in the next session.
    /// </summary>
    public class RecentContainerProvider : INotifyPropertyChanged
    {
        private const int MAX_COUNT = 10;

        private readonly string _fileLocation;

        public RecentContainerProvider(string fileLocation)
        {
            _fileLocation = fileLocation;
            RecentContainers = File.Exists(_fileLocation)
                ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(_fileLocation))
                : new List<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IReadOnlyList<string> RecentContainers { get; private set; }

        /// <summary>
        /// Puts the path first; the same path opened before moves up instead of standing twice.
        /// </summary>
        public void AddNewContainer(string filePath)
        {
            RecentContainers = new[] { filePath }
                .Concat(RecentContainers.Where(path => !string.Equals(path, filePath, StringComparison.OrdinalIgnoreCase)))
                .Take(MAX_COUNT)
                .ToList();

            File.WriteAllText(_fileLocation, JsonConvert.SerializeObject(RecentContainers));

            // Raised from the orchestration's thread; WPF passes property changes to the UI thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RecentContainers)));
        }
    }
}
