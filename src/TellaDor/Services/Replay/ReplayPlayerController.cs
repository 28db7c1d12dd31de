/*
 * Drives the replay of one GameObject. The constructor strips its physics and
 * AttachToVehicleGraphicSync components. It then reads Int16 recorder ids from the reader,
 * building and loading one player per id until END_GAMEOBJECT. After that, FinishInitialization,
 * Play, RewindTo, Pause and Unpause pass each call to every player in load order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayPlayerController
    {
        public GameObject ReplayGo
        {
            get; private set;
        }

        public ReplayPlayerController(GameObject replayGo, DiContainer container, BinaryReader file, int lastIndex)
        {
            this.ReplayGo = replayGo;
            RemovePhysics();
            RemoveNet();
            LoadGameObject(file, container, lastIndex);
        }

        private void RemovePhysics()
        {
            var kept = new List<Component>();
            // Joints are removed before rigidbodies because a ConfigurableJoint needs a Rigidbody
            // on its object. Each result of DestroyComponents is gathered and passed to it once
            // more. Child rigidbodies come only from active children, while child colliders
            // include inactive ones.
            kept.AddRange(ReplayUtils.DestroyComponents(ReplayGo.GetComponents<ConfigurableJoint>().ToList<Component>()));
            kept.AddRange(ReplayUtils.DestroyComponents(ReplayGo.GetComponents<Rigidbody>().ToList<Component>()));
            kept.AddRange(ReplayUtils.DestroyComponents(ReplayGo.GetComponentsInChildren<Rigidbody>().ToList<Component>()));
            kept.AddRange(ReplayUtils.DestroyComponents(ReplayGo.GetComponents<Collider>().ToList<Component>()));
            kept.AddRange(ReplayUtils.DestroyComponents(ReplayGo.GetComponentsInChildren<Collider>(true).ToList<Component>()));

            ReplayUtils.DestroyComponents(kept);
        }

        private void RemoveNet()
        {
            var kept = new List<Component>();
            kept.AddRange(ReplayUtils.DestroyComponents(ReplayGo.GetComponents<AttachToVehicleGraphicSync>().ToList<Component>()));
            ReplayUtils.DestroyComponents(kept);
        }

        private void LoadGameObject(BinaryReader file, DiContainer container, int lastIndex)
        {
            // The reader must sit at this object's recorder list. Each player's LoadData has to
            // consume exactly its own bytes so that the next Int16 read is the next id.
            var id = (RecorderID)file.ReadInt16();
            for (; id != RecorderID.END_GAMEOBJECT; id = (RecorderID)file.ReadInt16())
            {
                var player = ReplayResolver.PlayerResolve(ReplayGo, id, container);
                player.InitPlayer();
                player.LoadData(file, lastIndex);
                // The field initializer creates players before the constructor body runs, so the
                // list is ready here.
                players.Add(player);
            }
        }

        public void FinishInitialization()
        {
            foreach (var player in players)
            {
                player.FinishInitialization();
            }
        }

        public void Play(int index)
        {
            foreach (var player in players)
            {
                player.Play(index);
            }
        }

        public void RewindTo(int index)
        {
            foreach (var player in players)
            {
                player.RewindTo(index);
            }
        }

        public void Pause()
        {
            foreach (var player in players)
            {
                player.Pause();
            }
        }

        public void Unpause()
        {
            foreach (var player in players)
            {
                player.Unpause();
            }
        }

        /// <summary>
        /// Only drops the list; the players get no call, and any later method call on this
        /// controller throws NullReferenceException.
        /// </summary>
        public void Destroy()
        {
            players.Clear();
            players = null;
        }

        private List<IReplayPlayer> players = new List<IReplayPlayer>();

    }
}
