using Cysharp.Threading.Tasks;

namespace Gameplay.PopUp
{
    /// <summary>
    /// 弹窗接口
    /// 所有需要按顺序弹窗的内容都需要实现该接口
    /// </summary>
    public interface IPopUp
    {
        /// <summary>
        /// 弹窗类型
        /// </summary>
        public E_PopUpType PopUpType { get; }

        /// <summary>
        /// 弹窗的UI名称 如果不是UI类型则无需处理
        /// </summary>
        public string PopUpUIName { get; }
        
        /// <summary>
        /// 触发弹窗的UI名称集合
        /// </summary>
        string[] TriggerUINames { get; }

        /// <summary>
        /// 弹出优先级
        /// </summary>
        public int Priority { get; }

        /// <summary>
        /// 是否可以同时进行弹窗
        /// </summary>
        public bool IsSameTimePopUp { get; }

        /// <summary>
        /// 是否满足弹窗条件
        /// 检查弹窗内容是否已完成  比如说再次进入弹窗缓存 如果已弹则无需再次弹窗
        /// </summary>
        public bool IsCanPopUp { get; }

        /// <summary>
        /// 具体的弹窗内容调用
        /// </summary>
        public UniTask<bool> PopUp();
    }
}
