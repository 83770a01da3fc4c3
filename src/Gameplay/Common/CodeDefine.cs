namespace Gameplay.Common
{
    /// <summary>Switches of the code: Fight.DEBUG_MODE makes the fight read its environment from EnvironmentWrapper.DEBUG.</summary>
    public static class CodeDefine
    {
        public static class Fight
        {
            public static bool DEBUG_MODE;
        }
    }
}
