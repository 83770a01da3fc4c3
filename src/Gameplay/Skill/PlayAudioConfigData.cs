/*
 * Config record pairing an id with the path of an audio asset.
 */
namespace Gameplay.Skill
{
    public class PlayAudioConfigData
    {
        public int id;
        public string audioPath;
    }
}
