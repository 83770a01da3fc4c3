/*
 * Holds the legion-update protobuf payload, built on first access, turned into an exact-length
 * byte array for sending, or parsed from part of a larger buffer on receipt.
 */
using System;
using Google.Protobuf;
using FENRATIA;
using NORSANIX;

namespace Gameplay.Net
{
	public sealed class MSG_Clt_Lg_UpdateLegion : IMessage
	{
		override public MSGID ID
		{
			get
			{
				return MSGID.CltLgUpdateLegion;
			}
		}
		
		Clt_Lg_UpdateLegion m_PB;
		public Clt_Lg_UpdateLegion mPB
		{
			get
			{
				if (m_PB == null)
					m_PB = new Clt_Lg_UpdateLegion();
				return m_PB;
			}
		}
		
		override public byte[] Export()
		{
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
			// Only the length bytes starting at offset are parsed, so data may hold other content
			// around this message.
			m_PB = Clt_Lg_UpdateLegion.Parser.ParseFrom(data, offset, length);
		}
		
		override public void Execute(NetClient client)
		{
		}
	}
}
