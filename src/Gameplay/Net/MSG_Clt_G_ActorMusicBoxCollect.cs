/*
 * Wraps the NORSANIX.Clt_G_ActorMusicBoxCollect protobuf message under its MSGID. It converts the
 * message to and from bytes, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_G_ActorMusicBoxCollect : IMessage
{
    /// <summary>
    /// Remains null until mPB is first read or Import runs.
    /// </summary>
    private NORSANIX.Clt_G_ActorMusicBoxCollect m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGActorMusicBoxCollect;

    public NORSANIX.Clt_G_ActorMusicBoxCollect mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_G_ActorMusicBoxCollect();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Array length comes from CalculateSize, so no bytes are left unused.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        // Replaces the previous message with the parsed slice.
        m_PB = NORSANIX.Clt_G_ActorMusicBoxCollect.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
