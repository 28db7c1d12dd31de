/*
 * Holds integer values in five fixed channels with 10, 26, 12, 100 and 6 slots, addressed by a
 * channel index and a value index. Values start at zero and are read or written directly.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehiclePhysics
{
    /// <summary>
    /// DataBus provides a multi-channel management of integer values. "RPM", "Gear", "Speed", "Horn" and similar values.
    /// </summary>
    /// <remarks>
    /// Use DataBus if you want to quickly retrieve vehicle information without dealing specific APIs of different vehicles.
    /// </remarks>
    public class DataBus
    {
        int[][] m_data;

        /// <summary>
        /// Create an empty DataBus.
        /// </summary>
        public DataBus()
        {
            // Sizes are fixed here. Get and Set do no range checks of their own, so an index
            // outside a channel throws IndexOutOfRangeException.
            m_data = new int[5][];

            m_data[0] = new int[10];
            m_data[1] = new int[26];
            m_data[2] = new int[12];
            m_data[3] = new int[100];
            m_data[4] = new int[6];
        }

        /// <summary>
        /// Get a value.
        /// </summary>
        /// <param name="idChannel">Id of the data channel.</param>
        /// <param name="idValue">Id of the value.</param>
        /// <returns>The value retrieved.</returns>
        public int Get(int idChannel, int idValue)
        {
            // For example, Get(1, 25) returns the last slot of channel 1, while Get(1, 26) throws.
            return m_data[idChannel][idValue];
        }

        /// <summary>
        /// Set a value.
        /// </summary>
        /// <param name="idChannel">Id of the data channel.</param>
        /// <param name="idValue">Id of the value.</param>
        /// <param name="value">Value to set.</param>
        public void Set(int idChannel, int idValue, int value)
        {
            m_data[idChannel][idValue] = value;
        }

        /// <summary>
        /// Get a data channel.
        /// </summary>
        /// <param name="idChannel">Id of the data channel.</param>
        /// <returns>Array containing the complete set of data channel.</returns>
        /// <remarks>
        /// Direct access to a channel is more efficient when we want to retrieve several values from the same channel. In that case
        /// this method is more suitable.
        /// </remarks>
        public int[] Get(int idChannel)
        {
            // Returns the live array, so writes through it are seen by Get and Set.
            return m_data[idChannel];
        }

        /// <summary>
        /// Raw DataBus setup as int[][].
        /// </summary>
        public int[][] bus
        {
            // Exposes the same shared arrays, not a copy.
            get { return m_data; }
        }
    }
}
