/*
 * Runs ArelleValidator on files written into a fresh temporary directory and checks its result,
 * its parsed messages and its standard output, where the arguments passed to arelleCmdLine can be
 * read back. Each test instance gets its own directory, which Dispose deletes with its contents.
 */
using VELMELIN.Particles.Arelle.Validator;
using VELMELIN.RTK.ImportExport.Notifications.EventHandlerArguments;
using Xunit;

namespace VELMELIN.Tests.Arelle
{
    /// <summary>
    /// ArelleValidator as 102 uses it: parameterless, so it runs "arelleCmdLine" beside the
    /// application, here the stand-in from stubs/Arelle.
    /// </summary>
    public sealed class ArelleValidatorTests : IDisposable
    {
        private readonly string _directory = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// Writes the content under the test's directory, replacing any earlier file of that name,
        /// and returns its FileInfo.
        /// </summary>
        private FileInfo WriteFile(string name, string content)
        {
            var path = Path.Combine(_directory, name);
            File.WriteAllText(path, content);
            return new FileInfo(path);
        }

        [Fact]
        public void Validate_XbrlInstance_RunsArelleWithPackagesAndDisclosureSystem()
        {
            var report = WriteFile("report.xbrl", "<xbrli:xbrl xmlns:xbrli=\"http://www.xbrl.org/2003/instance\"/>");
            var taxonomies = new[] { WriteFile("a.zip", ""), WriteFile("b.zip", "") };
            var validator = new ArelleValidator();
            var steps = new List<string>();
            validator.OnNextStep += (sender, e) => steps.Add(e.NextStep?.Name);

            var result = validator.Validate(report, taxonomies, validator.GetStaticDisclosureSystems().First());

            Assert.True(result.Result);
            Assert.Equal(0, result.ProcessExitCode);
            Assert.Empty(result.ValidationErrors);
            // The taxonomy packages follow --packages joined by "|", and the first static
            // disclosure system is passed as "eba".
            Assert.Contains($"--file {report.FullName} --packages {taxonomies[0].FullName}|{taxonomies[1].FullName} --disclosureSystem eba --validate", result.StandardOutput);
            // The handler records every announced step name: each step of GetSteps in order, then
            // one last event whose NextStep is null.
            Assert.Equal(validator.GetSteps().Select(step => step.Name).Append(null), steps);
        }

        [Fact]
        public void Validate_ArelleReportsMessage_ResultFailsWithParsedMessage()
        {
            var report = WriteFile("report.xml", "<other/>");

            var result = new ArelleValidator().Validate(report, []);

            Assert.False(result.Result);
            var error = Assert.Single(result.ValidationErrors);
            Assert.Equal("message:standIn.notAnInstance", error.MessageType);
            Assert.StartsWith("The root element is other", error.MessageContent);
            // With no taxonomies given, no --packages argument is passed at all.
            Assert.DoesNotContain("--packages", result.StandardOutput);
        }

        public void Dispose() => Directory.Delete(_directory, true);
    }
}
