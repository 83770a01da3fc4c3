using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;

namespace Gameplay.PopUp
{
    /// <summary>
    /// Pops queued popups in order when a window that triggers them opens: the ones that can pop,
    /// highest priority first; one that may not pop with others waits for the next trigger. A
    /// popup pops once and leaves the queue.
    /// </summary>
    public class PopUpManager : Singlenton<PopUpManager>
    {
        readonly List<IPopUp> _popUps = new List<IPopUp>();

        PopUpManager() => EventManager.Instance.Register<string>(EventManager.EventName.UIWindowOpen, OnWindowOpen);

        public void AddPopUp(IPopUp popUp) { if (!_popUps.Contains(popUp)) _popUps.Add(popUp); }
        public void RemovePopUp(IPopUp popUp) => _popUps.Remove(popUp);

        void OnWindowOpen(string windowName)
        {
            var due = _popUps.Where(p => p.TriggerUINames.Contains(windowName) && p.IsCanPopUp)
                .OrderByDescending(p => p.Priority).ToList();
            for (int i = 0; i < due.Count; i++)
            {
                if (i > 0 && !due[i].IsSameTimePopUp) break;
                _popUps.Remove(due[i]);
                due[i].PopUp().Forget();
            }
        }
    }

    /// <summary>The daily sign-in popup: the daily bonus, when the main screen opens and a sign-in is due.</summary>
    public class SignUp_PopUp : IPopUp
    {
        public E_PopUpType PopUpType => E_PopUpType.UI;
        public string PopUpUIName => UINameConst.UI_DailyBonus;
        public string[] TriggerUINames => new[] { UINameConst.UI_MainPanel };
        public int Priority => 100;
        public bool IsSameTimePopUp => false;
        public bool IsCanPopUp => SignUpManager.Instance.IsShowSignUp();
        public UniTask<bool> PopUp() => SignUpManager.Instance.CheckShowSignUp();
    }
}
