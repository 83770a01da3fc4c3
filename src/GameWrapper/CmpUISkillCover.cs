using UnityEngine;
using UnityEngine.UI;

namespace GameWrapper
{
    /// <summary>The fight screen's skill cover: a full-screen image that dims the battle while a skill is aimed (made on first use).</summary>
    public class CmpUISkillCover : MonoBehaviour
    {
        static RawImage _rawImage;
        public static RawImage rawImage => _rawImage != null ? _rawImage : _rawImage = new GameObject("UISkillCover").AddComponent<CmpUISkillCover>().gameObject.AddComponent<RawImage>();
    }
}
