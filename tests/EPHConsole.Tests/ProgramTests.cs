/*
 * Runs the console program in-process and checks what it writes to standard output. Each test
 * writes ballots to a temporary file, passes the path as the only argument, and compares the
 * captured text line by line or by its opening message.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace EPHConsole.Tests
{
    public class ProgramTests
    {
        static string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            // An empty reader makes any console read see end of input at once instead of waiting.
            Console.SetIn(new StringReader(""));
            Console.SetOut(output);
            // The entry point is found through the assembly holding Ballot and is invoked with the
            // arguments array as its single parameter.
            typeof(Ballot).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        static string WriteBallots(string ballots)
        {
            // A fresh temporary subdirectory per call keeps the ballot files of different tests
            // apart.
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "ballots.txt");
            File.WriteAllText(path, ballots);
            return path;
        }

        [Fact]
        public void CountEliminatesByNominationsThenPointsThenTiesAndKeepsFive()
        {
            string[] lines = Run(WriteBallots("1\n1\n2\n2\n3\n3\n4\n4\n5\n5\n6\n6\n10\n2 3 9\n4 5 9\n8\n4 8\n7\n5 7\n"))
                .Split(Environment.NewLine);

            Assert.Equal(new[] { "Round 1", "Eliminating 10.", "Round 2", "Eliminating 9.",
                    "Round 3", "Eliminating 8.", "Eliminating 7.", "Round 4" },
                lines.Where(l => l.StartsWith("Round") || l.StartsWith("Eliminating")));
            // The trailing empty string is the piece after the final newline when the output is
            // split.
            Assert.Equal(new[] { "1 2/2", "6 2/2", "2 2.5/3", "3 2.5/3", "4 3.5/4", "5 3.5/4", "" },
                lines.SkipWhile(l => l != "Final Results:").Skip(1));
        }

        [Fact]
        public void MistakesPrintTheirMessages()
        {
            Assert.StartsWith("Usage: EPHConsole <ballot file>", Run());
            // The path points into a subdirectory that is never created, so the file cannot be
            // opened.
            Assert.StartsWith("Couldn't open ballot file.", Run(Path.Combine(Path.GetTempPath(), "missing", "ballots.txt")));
            Assert.StartsWith("Bad data in ballot file.", Run(WriteBallots("1 2 3\n1 x 3\n")));
        }
    }
}
