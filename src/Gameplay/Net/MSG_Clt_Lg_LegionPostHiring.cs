/*
 * Wraps the legion post-hiring protobuf payload as a network message, creating it on first access,
 * serializing it for sending and replacing it from received bytes.
 */
using System;
using Google.Protobuf;
using FENRATIA;
using NORSANIX;

namespace Gameplay.Net
{
	public sealed class MSG_Clt_Lg_LegionPostHiring : IMessage
	{
		override public MSGID ID
		{
			get
			{
				return MSGID.CltLgLegionPostHiring;
			}
		}
		
		Clt_Lg_LegionPostHiring m_PB;
		public Clt_Lg_LegionPostHiring mPB
		{
			get
			{
				if (m_PB == null)
					m_PB = new Clt_Lg_LegionPostHiring();
				return m_PB;
			}
		}
		
		override public byte[] Export()
		{
			// CalculateSize gives the exact encoded length, so WriteTo fills the array with no
			// slack.
			byte[] bytes = new byte[mPB.CalculateSize()];
			mPB.WriteTo(new CodedOutputStream(bytes));
			return bytes;
		}
		
		override public string ToString()
		{
			if (m_PB == null) return String.Format("message {0} is null", this.ID);
			return m_PB.ToString();
		}
		
		override public void Import(byte[] data, int offset, int length)
		{
			// If parsing throws, the assignment never runs and the earlier payload stays.
			m_PB = Clt_Lg_LegionPostHiring.Parser.ParseFrom(data, offset, length);
		}
		
		override public void Execute(NetClient client)
		{
		}
	}
}
