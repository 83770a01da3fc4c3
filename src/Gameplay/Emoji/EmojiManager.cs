/*
 * Keeps one shared manager that builds an emoji controller for each character from the character's
 * scene object and its configured eye color, eyebrow type and eyebrow color.
 */
using System;
using Gameplay.Character;
using PhxhSDK;
using UnityEngine;
using Object = UnityEngine.Object; 


namespace Gameplay.Emoji
{
    public class EmojiManager
    {
        private static EmojiManager _instance;
        /// <summary>
        /// Returns null until CreateInstance has run; later CreateInstance calls keep the first
        /// instance.
        /// </summary>
        public static EmojiManager inst { get { return _instance; } }
        public static void CreateInstance()
        {
            if (_instance != null)
                return;
            _instance = new EmojiManager();
        }

        public void Dispose()
        {
        }
        public UnitEmojiManager InitCharacter(UnitCharacter c)
        {
            var gobj = c.Node.GameObject;
            return new UnitEmojiManager(gobj, c.runtimeData.configData.eyesColor, c.runtimeData.configData.eyeBrowsType, c.runtimeData.configData.eyeBrowColor);
        }
        
    }
}
