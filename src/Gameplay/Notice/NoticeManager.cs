using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The notice board: the notices of the Notice table by id, and a red point per notice (while
    /// unread) and per notice type (the sum of its notices). Reading is remembered on the device.
    /// </summary>
    public class NoticeManager : Singlenton<NoticeManager>
    {
        public Dictionary<int, NoticeDataForDisplay> AllNoticeData { get; } = new Dictionary<int, NoticeDataForDisplay>();
        public Dictionary<E_NoticeType, RedPointNode> RedPointNodeNoticeTypes { get; } = new Dictionary<E_NoticeType, RedPointNode>();

        NoticeManager()
        {
            foreach (var type in new[] { E_NoticeType.System, E_NoticeType.Activity })
                RedPointNodeNoticeTypes[type] = new RedPointNode(RedPointNodeNotice.TypeNodeId(type));
            foreach (var notice in TableManager.Instance.Tables.Notice.DataList)
            {
                notice.RedPointNodeNotice = new RedPointNodeNotice(notice.NoticeID);
                notice.RedPointNodeNotice.SetParent(RedPointNodeNoticeTypes[notice.Type]);
                AllNoticeData[notice.NoticeID] = notice;
            }
        }

        public NoticeDataForDisplay GetNoticeDataForDisplay(int id) => AllNoticeData.TryGetValue(id, out var data) ? data : null;

        /// <summary>The notice was read: its red point goes out.</summary>
        public void CloseRedNode(int noticeId)
        {
            PlayerPrefs.SetInt(RedPointNodeNotice.ReadKey(noticeId), 1);
            GetNoticeDataForDisplay(noticeId)?.RedPointNodeNotice.Refresh();
        }
    }

    /// <summary>One notice's red point: one while the notice is unread.</summary>
    public class RedPointNodeNotice : RedPointNode
    {
        readonly int _noticeId;
        public RedPointNodeNotice(int noticeId) : base(20000 + noticeId) => _noticeId = noticeId;

        internal static int TypeNodeId(E_NoticeType type) => 10000 + (int)type;
        internal static string ReadKey(int noticeId) => "notice_read_" + noticeId;
        protected override int GetCount() => PlayerPrefs.GetInt(ReadKey(_noticeId)) == 1 ? 0 : 1;
    }
}
