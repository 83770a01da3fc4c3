/*
 * Fills and sends the client's requests to claim tasks and to set a nickname, each through
 * NetHelper's Get and Send helpers.
 */
using System.Collections.Generic;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    public static partial class NetHelper
    {
        public static void ClaimTask(uint taskId)
        {
            var m = Get<MSG_Clt_G_TaskClaim>(MSGID.CltGTaskClaim);
            m.mPB.TaskId = taskId;
            Send(m);
        }

        public static void SetNickname(string name, NORSANIX.SetNickNameType type)
        {
            var m = Get<MSG_Clt_G_SetNickname>(MSGID.CltGSetNickname);
            // A null name is sent as an empty string.
            m.mPB.Nickname = name ?? "";
            m.mPB.SceneType = (uint)type;
            Send(m);
        }

        public static void ClaimAllTasks(IEnumerable<uint> taskTypes)
        {
            var m = Get<MSG_Clt_G_TaskClaimAll>(MSGID.CltGTaskClaimAll);
            // The list is cleared first so earlier entries on the wrapper are not sent again;
            // TaskType takes the first entry, so taskTypes must not be empty.
            m.mPB.TaskTypes.Clear();
            m.mPB.TaskTypes.AddRange(taskTypes);
            m.mPB.TaskType = m.mPB.TaskTypes[0];
            Send(m);
        }
    }
}
