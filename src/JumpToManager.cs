using System;
using cfg;
using Cysharp.Threading.Tasks;

namespace Gameplay
{
    /// <summary>
    /// Jumps from an item, an unlock banner or a guide step to the screen that serves it: a
    /// level's pre-battle screen, a shop, the diamond or energy shop. The callback runs once the
    /// screen is open.
    /// </summary>
    public static class JumpToManager
    {
        public static void JumpFunc(JumpFuncType type) => JumpFuncAsync(type, 0).Forget();

        public static void JumpFunc(JumpFuncType type, int param, Action callback) => JumpFuncAsync(type, param, callback).Forget();

        public static void JumpFunc<TParam, TCallback>(JumpFuncType type, TParam param, TCallback callback) where TCallback : Delegate =>
            JumpFuncAsync(type, Convert.ToInt32(param), () => callback?.DynamicInvoke()).Forget();

        public static async UniTask<UIWindow> JumpFuncAsync(JumpFuncType type, int param, Action callback = null)
        {
            UIWindow window = null;
            switch (type)
            {
                case JumpFuncType.StageId:
                case JumpFuncType.FightLevel2:
                    window = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_BeforeFight, param);
                    break;
                case JumpFuncType.ShopIndex:
                    window = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Shop, param);
                    break;
                case JumpFuncType.BuyDiamond:
                    window = await UI_BuyDiamondController.Open();
                    break;
                case JumpFuncType.BuyEnergy:
                    window = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_BuyEnergy, param);
                    break;
                default:
                    DebugUtil.LogWarning("JumpToManager: no jump for {0}", type);
                    return null;
            }
            if (window != null) callback?.Invoke();
            return window;
        }
    }
}
