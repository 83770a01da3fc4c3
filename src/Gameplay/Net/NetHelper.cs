/*
 * Each request fetches the message wrapper for its id from NetManager, casts it to the wrapper
 * type, fills its protobuf fields and hands it back to NetManager to send.
 */
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    /// <summary>One method per request the game sends: each fills its pooled wrapper and sends it.</summary>
    public static partial class NetHelper
    {
        /// <summary>
        /// The cast throws InvalidCastException if the wrapper NetManager returns for the id is not
        /// of type T, so each id must be paired with its wrapper type.
        /// </summary>
        static T Get<T>(MSGID id) where T : IMessage => (T)NetManager.Instance.GetMessage(id);
        static void Send(IMessage message) => NetManager.Instance.SendMessage(message);

        public static void SaveGuideProgress(LogicID id, int value)
        {
            var m = Get<MSG_Clt_G_NewGuideProgress>(MSGID.CltGNewGuideProgress);
            m.mPB.Id = (uint)id;
            // The cast wraps a negative value in unchecked code, so -1 goes out as 4294967295.
            m.mPB.Value = (uint)value;
            Send(m);
        }

        public static void GiftCode(string code)
        {
            var m = Get<MSG_Clt_G_GiftCode>(MSGID.CltGGiftCode);
            // Protobuf string setters throw on null, so a null code is sent as an empty string;
            // content below is handled the same way.
            m.mPB.Code = code ?? "";
            Send(m);
        }

        public static void CheckString(string content)
        {
            var m = Get<MSG_Clt_G_StringCheck>(MSGID.CltGStringCheck);
            m.mPB.Content = content ?? "";
            Send(m);
        }

        public static void SetPlayeAvatar(int heroId)
        {
            var m = Get<MSG_Clt_G_SetAvatar>(MSGID.CltGSetAvatar);
            m.mPB.Id = (uint)heroId;
            Send(m);
        }

        public static void PatioExchange(uint gachaId, uint index)
        {
            var m = Get<MSG_Clt_G_PatioExchange>(MSGID.CltGPatioExchange);
            m.mPB.GachaId = gachaId;
            m.mPB.Index = index;
            Send(m);
        }

        /// <summary>needLoading: the caller wants a wait mask while the request runs (none exists here).</summary>
        public static void UseItem(uint id, int count, int param, bool needLoading = false)
        {
            var m = Get<MSG_Clt_G_UseItem>(MSGID.CltGUseItem);
            m.mPB.Id = id;
            // Count and param are cast to uint the same way, so negative values wrap.
            m.mPB.Count = (uint)count;
            m.mPB.Param = (uint)param;
            Send(m);
        }

        /// <summary>Exchanges count of an item for the target (e.g. a skin's item for the skin).</summary>
        public static void ConvertResources(uint itemId, uint count, uint targetId)
        {
            var m = Get<MSG_Clt_G_ExchangeItem>(MSGID.CltGExchangeItem);
            m.mPB.Id = itemId;
            m.mPB.Count = count;
            m.mPB.TargetId = targetId;
            Send(m);
        }

        /// <summary>
        /// The sign-in request sets no fields and is sent as fetched.
        /// </summary>
        public static void ReqAccumulateSignUp() => Send(Get<MSG_Clt_G_Sign>(MSGID.CltGSign));
    }
}
