namespace Gameplay.Character.Utils
{
    public static class CharacterDataHelper
    {
        /// <summary>Back to the main screen (CommonUtils.HomeToMain).</summary>
        public static void HomeToMain() => CommonUtils.HomeToMain();
    }
}
