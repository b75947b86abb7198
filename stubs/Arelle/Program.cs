// Stand-in for Arelle's command-line program (arelleCmdLine), the XBRL validator that 014's
// ArelleValidator runs after an XBRL export. It takes the arguments Arelle takes for validating a
// file (--file/-f, --packages, --disclosureSystem, --validate/-v) but validates no XBRL rules: it
// only checks that the file is an XML document with an xbrli:xbrl root. It prints its messages in
// Arelle's log format, "[code] text - file", with an assertion-style "[message:...]" code when the
// file is no XBRL instance, and exits with 0 like Arelle does when it has run.
using System;
using System.Xml.Linq;

namespace VELMELIN.Stubs.Arelle
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string file = null;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--file" || args[i] == "-f")
                    file = args[i + 1];
            }

            if (file == null)
            {
                Console.Error.WriteLine("arelleCmdLine stand-in: no --file given.");
                return 2;
            }

            Console.WriteLine($"[info] Arelle stand-in, no XBRL rules are checked. Arguments: {string.Join(" ", args)} - {file}");
            try
            {
                var root = XDocument.Load(file).Root;
                if (root.Name != XName.Get("xbrl", "http://www.xbrl.org/2003/instance"))
                    Console.WriteLine($"[message:standIn.notAnInstance] The root element is {root.Name.LocalName}, not xbrli:xbrl. - {file}");
            }
            catch (Exception e)
            {
                Console.WriteLine($"[message:standIn.notLoaded] {e.Message} - {file}");
            }

            Console.WriteLine($"[info] validated in 0.00 secs - {file}");
            return 0;
        }
    }
}
