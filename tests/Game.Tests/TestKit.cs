// What several test classes do alike: feed a server message to its wrapper, read the request the
// client put in the pool, tap a window's button.
using FENRATIA;
using Google.Protobuf;
using Gameplay.Net;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    static class TestKit
    {
        /// <summary>The server's message, handled as if it came over the wire.</summary>
        public static void Feed(Gameplay.Net.IMessage wrapper, Google.Protobuf.IMessage pb)
        {
            var bytes = pb.ToByteArray();
            wrapper.Import(bytes, 0, bytes.Length);
            wrapper.Execute(null);
        }

        public static void Feed(MSGID id, Google.Protobuf.IMessage pb) => Feed(NetManager.Instance.GetMessage(id), pb);

        /// <summary>The pooled wrapper of a request: the last one the client sent.</summary>
        public static T Sent<T>(MSGID id) => (T)(object)NetManager.Instance.GetMessage(id);

        public static void Tap(UIWindow window, string path) => window.GetComponent<Button>(path).OnPointerClick(new PointerEventData());
    }
}
