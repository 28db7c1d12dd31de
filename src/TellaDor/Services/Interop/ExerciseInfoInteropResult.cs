/*
 * Exercise-info result that only forwards its code, message and interrupt flag to InterOpResult,
 * or uses the parameterless base constructor.
 */
namespace TellaDor.Services.Interop
{
    class ExerciseInfoInteropResult : InterOpResult
    {
        public ExerciseInfoInteropResult() : base() { }
        public ExerciseInfoInteropResult(int returnCode, string message, bool hastointerrupt) : base(returnCode, message, hastointerrupt) { }
    }
}
