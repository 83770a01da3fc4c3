using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Emoji
{
    /// <summary>A character's face: the eyes and the eyebrows of its type, in their colours, on a face node of its model.</summary>
    public class UnitEmojiManager
    {
        public readonly Image eyes, eyeBrows;

        public UnitEmojiManager(GameObject model, Color eyesColor, int eyeBrowsType, Color eyeBrowColor)
        {
            var face = new GameObject("Face");
            face.transform.SetParent(model.transform, false);
            eyes = _Part(face, "Eyes", eyesColor);
            eyeBrows = _Part(face, "EyeBrows" + eyeBrowsType, eyeBrowColor);
        }

        static Image _Part(GameObject face, string name, Color color)
        {
            var part = new GameObject(name).AddComponent<Image>();
            part.transform.SetParent(face.transform, false);
            part.color = color;
            return part;
        }
    }
}
