// Stand-in for the MojoSharp scripting library's VirtualMachine: the process-wide flag that the exercise is over.
namespace MojoSharp.Machine
{
    public class VirtualMachine
    {
        public static bool exerciseFinished;
    }
}
