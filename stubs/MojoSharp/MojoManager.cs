// Stand-in for the MojoSharp scripting library's MojoManager: the exercise's script context, without an interpreter.
using UnityEngine;

namespace MojoSharp
{
    public class MojoManager : MonoBehaviour
    {
        public Context.MojoContext Context { get; } = new Context.MojoContext();
    }
}
