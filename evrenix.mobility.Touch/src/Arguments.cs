using System.Collections.Generic;
using System.Text;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// The arguments of a command line, as an action launching another application gives them:
    /// each "-name" or "--name" (or "-name=value", "-name:value") opens a parameter, and the words
    /// after it are its values.
    /// </summary>
    public class Arguments
    {
        public IDictionary<string, IList<string>> Parameters { get; } = new Dictionary<string, IList<string>>();

        public Arguments(string[] args)
        {
            IList<string> values = null;
            foreach (string arg in args)
            {
                if (arg.Length > 1 && arg[0] == '-')
                {
                    string name = arg.TrimStart('-');
                    string value = null;
                    int separator = name.IndexOfAny(new[] { '=', ':' });
                    if (separator >= 0)
                    {
                        value = name.Substring(separator + 1);
                        name = name.Substring(0, separator);
                    }

                    if (!Parameters.TryGetValue(name, out values))
                    {
                        values = new List<string>();
                        Parameters[name] = values;
                    }
                    if (value != null)
                        values.Add(value);
                }
                else if (values != null)
                {
                    values.Add(arg);
                }
            }
        }

        /// <summary>
        /// Splits a command line on spaces; a part in double quotes stays whole, without its quotes.
        /// </summary>
        public static string[] SplitCommandLine(string commandLine)
        {
            List<string> args = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            bool started = false;
            foreach (char c in commandLine ?? string.Empty)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    started = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (started)
                        args.Add(current.ToString());
                    current.Clear();
                    started = false;
                }
                else
                {
                    current.Append(c);
                    started = true;
                }
            }
            if (started)
                args.Add(current.ToString());

            return args.ToArray();
        }
    }
}
