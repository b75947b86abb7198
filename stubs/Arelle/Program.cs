// Stand-in for Arelle's command-line program (arelleCmdLine), the XBRL validator that 014's
// ArelleValidator runs after an XBRL export. It takes the arguments Arelle takes for validating a
// file (--file/-f, --packages, --disclosureSystem, --validate/-v) but validates no XBRL rules: it
// loads the file and, when asked to validate, checks that it is an XML document with an xbrli:xbrl
// root and that the packages named exist. It prints its messages in Arelle's log format,
// "[code] text - file", with an assertion-style "[message:...]" code for each fault, and exits
// with 0 like Arelle does when it has run.
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;

namespace VELMELIN.Stubs.Arelle
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string file = null;
            string packages = null;
            string disclosureSystem = null;
            bool validate = false;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--file":
                    case "-f":
                        file = value;
                        i++;
                        break;
                    case "--packages":
                        packages = value;
                        i++;
                        break;
                    case "--disclosureSystem":
                        disclosureSystem = value;
                        i++;
                        break;
                    case "--validate":
                    case "-v":
                        validate = true;
                        break;
                }
            }

            if (file == null)
            {
                Console.Error.WriteLine("arelleCmdLine stand-in: no --file given.");
                return 2;
            }

            var stopwatch = Stopwatch.StartNew();
            Console.WriteLine($"[info] Arelle stand-in, no XBRL rules are checked (disclosure system: {disclosureSystem ?? "none"}). Arguments: {string.Join(" ", args)} - {file}");
            XElement root = null;
            try
            {
                root = XDocument.Load(file).Root;
            }
            catch (Exception e)
            {
                Console.WriteLine($"[message:standIn.notLoaded] {e.Message} - {file}");
            }
            Console.WriteLine($"[info] loaded in {stopwatch.Elapsed.TotalSeconds:0.00} secs - {file}");

            if (validate)
            {
                stopwatch.Restart();
                // Arelle takes several packages as one argument separated by "|".
                foreach (var package in (packages ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!File.Exists(package))
                        Console.WriteLine($"[message:standIn.packageNotFound] The taxonomy package {package} does not exist. - {file}");
                }
                if (root != null && root.Name != XName.Get("xbrl", "http://www.xbrl.org/2003/instance"))
                    Console.WriteLine($"[message:standIn.notAnInstance] The root element is {root.Name.LocalName}, not xbrli:xbrl. - {file}");
                Console.WriteLine($"[info] validated in {stopwatch.Elapsed.TotalSeconds:0.00} secs - {file}");
            }
            return 0;
        }
    }
}
