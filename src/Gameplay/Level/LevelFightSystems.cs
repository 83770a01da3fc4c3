/*
 * Groups the fight's managers so a level handles them together: Level.Enter calls Create before it
 * makes its units, LevelStateBattle calls LogicUpdate on each battle tick, and Level.Dispose calls
 * Dispose before the unit manager is cleared.
 */
using Gameplay.Effect;
using Gameplay.Emoji;
using Gameplay.Environment;
using Gameplay.Fight.Capture;
using Gameplay.Skill;
using GamePlay.Fight.Debug;

namespace Gameplay.Level
{
    /// <summary>The fight's managers a level starts before its units come in, runs each battle tick, and ends when it is left.</summary>
    internal static class LevelFightSystems
    {
        public static void Create(Level level)
        {
            SkillManager.instance.Init(level);
            // Each CreateInstance comes before its Init, because Init is reached through the
            // instance it makes.
            SkillPauseCacheManager.CreateInstance();
            SkillPauseCacheManager.Ins.Init(level);
            CaptureManager.CreateInstance();
            CaptureManager.instance.Init();
            EnvironmentManager.CreateInstance();
            EnvironmentManager.instance.Init();
            EmojiManager.CreateInstance();
        }

        public static void LogicUpdate(float dt)
        {
            // dt comes from the battle state, whose state machine Level.LogicUpdate runs with time
            // multiplied by the level's speed.
            SkillManager.instance.LogicUpdate(dt);
            CaptureManager.instance?.LogicUpdate(dt);
            EffectManager.instance.LogicUpdate(dt);
        }

        public static void Dispose()
        {
            EnvironmentManager.instance?.Dispose();
            CaptureManager.instance?.Dispose();
            SkillPauseCacheManager.Ins?.Dispose();
            FightSkillPutManager.Instance.ExitSkillPut();
            SkillManager.instance.Dispose();
            EffectManager.instance.Clear();
            FightDebugLog.instance.Clear();
        }
    }
}
