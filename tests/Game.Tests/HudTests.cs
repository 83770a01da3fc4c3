// Fight HUD widgets: damage numbers.
using Gameplay.Bullet;
using Gameplay.Unit;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class HudTests
    {
        [Fact]
        public void CriticalHitShowsItsNumberInTheCriticalText()
        {
            // Instantiates a copy of the "Damage" view and adds the component under test to it at
            // runtime.
            var widget = Object.Instantiate(Resources.ParseView("Damage", new[] { "Content/TxtDamage: RectTransform" }));
            var damage = widget.AddComponent<UICharacterDamage>();
            // A critical hit of 35 with no second argument.
            damage.Injured(new EventDataGetDamaged { damage = 35, hitType = EBulletHitType.Critical }, null);

            // The number view is Content's second child (index 1).
            var number = widget.transform.Find("Content").GetChild(1);
            var crit = number.Find("TextCritDamage").GetComponent<TMP_Text>();
            // The critical text shows the damage with a minus sign: 35 becomes "-35".
            Assert.Equal("-35", crit.text);
            Assert.True(crit.gameObject.activeInHierarchy);
            // On a critical hit the normal damage text is switched off.
            Assert.False(number.Find("TextDamage").gameObject.activeSelf);
            Object.DestroyImmediate(widget);
        }
    }
}
