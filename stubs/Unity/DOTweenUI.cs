// Stand-in for DOTween's UI shortcuts (DG.Tweening) as the client calls them: DOColor on a
// Graphic (TMP_Text and the UI texts and images are Graphics here). Runs like the tweens in DOTween.cs.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            Tweener.To(g, () => g.color, c => g.color = c, endValue, duration, Color.Lerp);
    }
}
