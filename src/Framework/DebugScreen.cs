/*
 * A debug helper that adds or removes a DebugScreenMono component on the normal UI root according
 * to IsShowSafeArea, and draws the screen safe area as an IMGUI box.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using SRF;
using PhxhSDK;

namespace Framework
{
    public class DebugScreen : Singlenton<DebugScreen>
    {
        public bool IsUseOldHpBar => GameSettingManager.Instance.SettingData.hpBarStyle == 2;
        public bool IsShowSafeArea = false;

        private GameObject _goSafeArea;
        
        private DebugScreenMono _debugScreenMono;
        private async void _ShowSafeArea()
        {
            // Unity's object null check also treats a destroyed component as missing, and the
            // guard keeps a repeated show from adding a second component.
            if (!_debugScreenMono)
            {
                _debugScreenMono = SingletonMono<UIRoot>.Instance.UINormalRoot.AddComponent<DebugScreenMono>();
            }
        }

        void _DestroySafeArea()
        {
            SingletonMono<UIRoot>.Instance.UINormalRoot.RemoveComponentIfExists<DebugScreenMono>();
            _debugScreenMono = null;
        }
        public void DrawSafeAreaRect()
        {
            Rect safeArea = Screen.safeArea;
            // Screen.safeArea counts y from the bottom and GUI counts it from the top. With screen
            // height 2000, y 100 and height 1800, the box starts at y 1900 and extends 1800
            // upward.
            safeArea.height = -safeArea.height;
            safeArea.y = Screen.height - safeArea.y;

            GUI.Box(safeArea, "");
        }
        /// <summary>
        /// Set IsShowSafeArea before calling, because this method only acts on the flag's current
        /// value.
        /// </summary>
        public void DebugChangeShowAreaState()
        {
            if (IsShowSafeArea)
            {
                _ShowSafeArea();
            }
            else _DestroySafeArea(); 
        }
    }
}
