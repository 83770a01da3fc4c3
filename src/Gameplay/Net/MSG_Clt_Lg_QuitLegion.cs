/*
 * Carries the quit-legion protobuf payload under its message ID; mPB creates the payload on first
 * use, Export encodes it and Import overwrites it.
 */
using System;
using Google.Protobuf;
using FENRATIA;
using NORSANIX;

namespace Gameplay.Net
{
	public sealed class MSG_Clt_Lg_QuitLegion : IMessage
	{
		override public MSGID ID
		{
			get
			{
				return MSGID.CltLgQuitLegion;
			}
		}
		
		Clt_Lg_QuitLegion m_PB;
		public Clt_Lg_QuitLegion mPB
		{
			get
			{
				// Later reads return this same instance, so callers set fields on it before
				// calling Export.
				if (m_PB == null)
					m_PB = new Clt_Lg_QuitLegion();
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
			m_PB = Clt_Lg_QuitLegion.Parser.ParseFrom(data, offset, length);
		}
		
		override public void Execute(NetClient client)
		{
		}
	}
}
