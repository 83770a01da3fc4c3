using System.Collections.Generic;
using System.Linq;

namespace RenterelSDK
{
    public enum EAudioType { Bgm, Se, UIAudio, Shi, Wave, Unscaled }

    /// <summary>
    /// Keeps the sounds that are playing, by key and type. There is no sound device: a sound
    /// plays until it is stopped.
    /// </summary>
    public class AudioManager : Singlenton<AudioManager>
    {
        public class Playing { public int ID; public string Key; public EAudioType Type; }
        readonly List<Playing> _playing = new List<Playing>();
        int _nextId;
        public IReadOnlyList<Playing> Sounds => _playing;

        public int PlayAudio(string key, EAudioType type = EAudioType.UIAudio)
        {
            if (string.IsNullOrEmpty(key)) return 0;
            if (type == EAudioType.Bgm) StopAllOfType(EAudioType.Bgm);
            _playing.Add(new Playing { ID = ++_nextId, Key = key, Type = type });
            return _nextId;
        }

        /// <summary>A sound from an object in the scene (no device: where it plays from, looping and priority change nothing).</summary>
        public int PlayAudio(string key, EAudioType type, UnityEngine.GameObject source, bool isLoop = false, int priority = 128, bool isBatched = true) => PlayAudio(key, type);
        public int PlayAudio(string key, EAudioType type, UnityEngine.GameObject source, System.Action onFinish, bool isLoop, int priority, bool isBatched) => PlayAudio(key, type);

        public void StopByKey(string key) => _playing.RemoveAll(p => p.Key == key);
        public void StopByID(int id) => _playing.RemoveAll(p => p.ID == id);
        public void StopAllOfType(EAudioType type) => _playing.RemoveAll(p => p.Type == type);
        public void StopAll() => _playing.Clear();
        public void ReleaseAllAudios() => _playing.Clear();
        /// <summary>The object the sounds play on (this manager: there is no device).</summary>
        public AudioManager AudioMgrObj => this;
        public void StopAllSounds() => StopAll();
    }
}
