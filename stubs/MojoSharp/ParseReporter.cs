// Stand-in for the MojoSharp scripting library's ParseReporter: no language parser; it reports unbalanced brackets and unclosed strings, the errors any script text can show.
using System.Collections.Generic;

namespace MojoSharp.Parseator.Report
{
    public class ParseReporter
    {
        private readonly List<ParseError> errors = new List<ParseError>();

        public static ParseReporter Report(string text)
        {
            var report = new ParseReporter();
            var open = new Stack<(char symbol, int line)>();
            int line = 1;
            bool inString = false;
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\n') line++;
                if (c == '"') inString = !inString;
                if (inString) continue;
                if (c == '(' || c == '{' || c == '[') open.Push((c, line));
                else if (c == ')' || c == '}' || c == ']')
                {
                    char expected = c == ')' ? '(' : c == '}' ? '{' : '[';
                    if (open.Count == 0 || open.Peek().symbol != expected) report.errors.Add(new ParseError(line, "Unexpected '" + c + "'"));
                    else open.Pop();
                }
            }
            if (inString) report.errors.Add(new ParseError(line, "Unclosed string"));
            foreach (var (symbol, at) in open) report.errors.Add(new ParseError(at, "Unclosed '" + symbol + "'"));
            return report;
        }

        public List<ParseError> GetAllErrors() => errors;
    }
}
