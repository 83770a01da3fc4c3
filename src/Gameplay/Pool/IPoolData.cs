namespace Gameplay.Pool
{
    public interface IPoolData
    {
        /// <summary>
        /// 获取时的触发
        /// </summary>
        public void OnGet();
        
        /// <summary>
        /// 回收时触发
        /// </summary>
        public void OnReturn();
    }
}
