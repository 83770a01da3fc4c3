using Cysharp.Threading.Tasks;

namespace Gameplay.Level
{
    public partial class LevelManager
    {
        /// <summary>Shows a unit's poster and skills (the unit id is the window's data).</summary>
        public void SkillInfoOpen(uint unitId, UIPosterAndSkillInfoController.OpenType type) =>
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UIPosterAndSkillInfo, unitId).Forget();

        public void SkillInfoClose(bool destroy = true) => UIManager.Instance.CloseWindow(UINameConst.UIPosterAndSkillInfo, destroy);
    }
}
