using Gameplay.Unit;
using RenterelSDK;
using UnityEngine;

namespace GamePlay.Fight.Audio
{
    /// <summary>The battle's sounds, played through the AudioManager.</summary>
    public class FightAudioWrapper
    {
        public static readonly FightAudioWrapper instance = new FightAudioWrapper();

        /// <summary>A one-shot sound of a unit at a place.</summary>
        public int PlayOtherAudio(string audioId, GameUnit unit, Vector3 pos) => AudioManager.Instance.PlayAudio(audioId, EAudioType.Se, unit?.Node.GameObject);
    }
}
