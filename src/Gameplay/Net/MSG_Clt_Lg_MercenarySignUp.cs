/*
 * Pairs the mercenary sign-up protobuf payload with its message ID so the network layer can export
 * it to bytes or rebuild it from a received slice.
 */
using System;
using Google.Protobuf;
using FENRATIA;
using NORSANIX;

namespace Gameplay.Net
{
	public sealed class MSG_Clt_Lg_MercenarySignUp : IMessage
	{
		override public MSGID ID
		{
			get
			{
				return MSGID.CltLgMercenarySignUp;
			}
		}
		
		Clt_Lg_MercenarySignUp m_PB;
		public Clt_Lg_MercenarySignUp mPB
		{
			get
			{
				if (m_PB == null)
					m_PB = new Clt_Lg_MercenarySignUp();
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
			// Reads the field rather than mPB, so logging an untouched message does not create a
			// payload.
			if (m_PB == null) return String.Format("message {0} is null", this.ID);
			return m_PB.ToString();
		}
		
		override public void Import(byte[] data, int offset, int length)
		{
			m_PB = Clt_Lg_MercenarySignUp.Parser.ParseFrom(data, offset, length);
		}
		
		/// <summary>
		/// Receiving this message triggers no client-side action.
		/// </summary>
		override public void Execute(NetClient client)
		{
		}
	}
}
