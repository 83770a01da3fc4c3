/*
 * Config record pairing an id with the path of an effect asset.
 */
namespace Gameplay.Skill
{
    public class PlayEffectConfigData
    {
        public int id;

        public string effectPath;
    }
}
