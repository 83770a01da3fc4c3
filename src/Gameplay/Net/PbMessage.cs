using Google.Protobuf;

namespace Gameplay.Net
{
    /// <summary>
    /// The shape every message wrapper shares (see NmMessage.cs): a lazily created protobuf object,
    /// Export to bytes, Import replacing it. The wrappers written for the ids that had none derive
    /// from this and add only their ID and, for a server message that carries state, Execute.
    /// </summary>
    public abstract class PbMessage<T> : IMessage where T : class, IMessage<T>, new()
    {
        private T m_PB;
        public T mPB => m_PB ??= new T();
        public override byte[] Export() => mPB.ToByteArray();
        public override void Import(byte[] data, int offset, int length)
        {
            var pb = new T();
            pb.MergeFrom(data, offset, length);
            m_PB = pb;
        }
        public override string ToString() => m_PB == null ? $"message {ID} is null" : m_PB.ToString();
    }
}
