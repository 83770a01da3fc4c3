namespace Framework
{
    public static class ValueValidator
    {
        /// <summary>Unit ids start at 1; 0 is no unit.</summary>
        public static bool IsIdValid(uint id) => id != 0;
    }
}
