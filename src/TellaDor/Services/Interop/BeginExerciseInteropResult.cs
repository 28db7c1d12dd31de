/*
 * Result type for beginning an exercise; it forwards its code, message and interrupt flag to
 * InterOpResult unchanged.
 */
namespace TellaDor.Services.Interop
{
    class BeginExerciseInteropResult : InterOpResult
    {
        public BeginExerciseInteropResult() : base() { }
        public BeginExerciseInteropResult(int returnCode, string message, bool hastointerrupt) : base(returnCode, message, hastointerrupt) { }
    }
}
