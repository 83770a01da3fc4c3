            /*
             * Carries one PVP information message from the server as a protobuf payload. Import
             * parses raw bytes into the wrapped message, Execute hands that message to the actor's
             * PVP component, and Export writes the same message back to bytes. The message lives
             * in one field that mPB fills lazily with an empty instance and that Import replaces.
             */
            using Framework;
            using RenterelSDK;
            using PVP;

 namespace Gameplay.Net
        {
            public sealed class MSG_G_Clt_PvpInformation:IMessage
            {

                private NORSANIX.G_Clt_PvpInformation m_PB;
                public override FENRATIA.MSGID ID
                {
                    get { return FENRATIA.MSGID.GCltPvpInformation; }
                }
                /// <summary>
                /// Lazy getter that creates an empty message on first read, so Export on a fresh
                /// instance writes an empty message instead of failing.
                /// </summary>
                public NORSANIX.G_Clt_PvpInformation mPB
                {
                    get
                    {
                        if (m_PB == null)
                            m_PB = new NORSANIX.G_Clt_PvpInformation();
                        return m_PB;
                    }
                }
                public override byte[] Export()
                {
                    // The buffer is sized with CalculateSize, so it holds the serialized message
                    // exactly.
                    byte[] data = new byte[mPB.CalculateSize()];
                    mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
                    return data;
                }

                public override string ToString()
                {
                    if (m_PB == null)
                        return string.Format("message {0} is null", ID);
                     return m_PB.ToString();
                }
                public override void Import(byte[] data, int offset, int length)
                {
                    m_PB = NORSANIX.G_Clt_PvpInformation.Parser.ParseFrom (data, offset, length);
                }

                /// <summary>
                /// Passes m_PB, not mPB, so the handler receives null if Import has not run first.
                /// </summary>
                public override void Execute(NetClient client)
                {
                    Actor.Instance.Pvp.OnPvpInformation(m_PB);
                }
            }
        }
