// Stand-in for the vehicle physics package's Block, the base of the drivetrain blocks: connecting blocks only
// records who drives whom; there is no solver.
using System.Collections.Generic;

namespace VehiclePhysics
{
    public class Block
    {
        public readonly List<Block> inputs = new List<Block>();

        public static void Connect(Block output, Block input) => input.inputs.Add(output);

        public static void Connect(Block output, Block input, int inputSlot) => input.inputs.Add(output);

        public static void Connect(Block output, int outputSlot, Block input, int inputSlot) => input.inputs.Add(output);

        /// <summary>
        /// Chains the blocks, each driving the next.
        /// </summary>
        public static void Connect(Block[] chain)
        {
            for (int i = 1; i < chain.Length; i++) Connect(chain[i - 1], chain[i]);
        }

        /// <summary>
        /// Angular velocity (rad/s) to rpm: the factor.
        /// </summary>
        public const float WToRpm = 30f / UnityEngine.Mathf.PI;
    }
}
