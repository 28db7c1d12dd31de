// Stand-in for the MojoSharp scripting library's ParseError: the line and message of a script error.
namespace MojoSharp.Parseator.Report
{
    public class ParseError
    {
        public int Line { get; }
        public string Message { get; }

        public ParseError(int line, string message)
        {
            Line = line;
            Message = message;
        }

        public override string ToString() => "Line " + Line + ": " + Message;
    }
}
