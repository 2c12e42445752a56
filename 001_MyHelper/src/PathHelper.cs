/*
 * Paths beside the running program, and running a command line tool to read what it printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace MyHelper
{
    public class PathHelper
    {
        /// <summary>
        /// The file of that name in the application base directory, where the program lies.
        /// </summary>
        public static string GetBinFileName(string strName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strName);
        }

        /// <summary>
        /// Runs the command with its arguments, each passed on whole, without a window, waits for
        /// it to end and returns what it wrote to standard output and then to standard error. A
        /// command that cannot be started throws.
        /// </summary>
        public static string CallShellCommand(string strCommand, params string[] arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(strCommand, string.Join(" ", Array.ConvertAll(arguments, QuoteArgument)));
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process p = Process.Start(info))
            {
                // Standard error is read on another thread so that neither pipe can fill up and
                // block the command.
                System.Threading.Tasks.Task<string> error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output + error.Result;
            }
        }

        /// <summary>
        /// The argument as the command line's parser reads it back: in double quotes where it is
        /// empty or holds a space, a tab or a quote, with each quote and the backslashes before a
        /// quote escaped.
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            if (argument.Length > 0 && argument.IndexOfAny(new[] { ' ', '\t', '"' }) < 0) return argument;
            string quoted = Regex.Replace(argument, "(\\\\*)\"", "$1$1\\\"");
            return "\"" + Regex.Replace(quoted, "(\\\\+)$", "$1$1") + "\"";
        }
    }
}
