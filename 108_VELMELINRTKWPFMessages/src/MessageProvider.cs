/*
 * Loads a JSON file that maps keys to message definitions once, in the constructor, and returns
 * them by key. An unknown key makes the dictionary indexer throw.
 */
using Newtonsoft.Json;
using System.IO;
using System.Collections.Generic;

namespace VELMELIN.RTK.WPF.Messages
{
    public class MessageProvider
    {
        private readonly IReadOnlyDictionary<string, MessageStructure> _messages; 
        public MessageProvider(string filePath = "messages.en.json")
        {
            var allText = File.ReadAllText(filePath);
            _messages = JsonConvert.DeserializeObject<Dictionary<string, MessageStructure>>(allText);
        }

        public MessageStructure GetMessageStructure(string key) => _messages[key];
    }
}
