/*
 * Base for device emulators: it holds the local IPv4 address as a number and the port, both
 * captured at construction. It also holds the state, event list and answer callback that
 * subclasses share.
 */
using System;
using System.Linq;
using System.Net;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
	public abstract class BaseEmulator
	{
		protected long m_lAddress;
		protected int m_iPort;
		private int m_iState;
		private System.Collections.ArrayList m_Events;
		protected sendDARespone sendAnswer;

		public abstract string GetSerialNumber();
		public abstract string GetIdentify();
		public abstract string GetAnswer(string strCommand);
		public abstract string GetAnswerEx(string strCommand);
		public abstract bool UseAnswerPrefix();

		public int Port
		{
			get { return m_iPort; }
		}

		public int State
		{
			get { return m_iState; }
			set { m_iState = value; }
		}
		public System.Collections.ArrayList Events
		{
			get { return m_Events; }
			set { m_Events = value; }
		}

		public BaseEmulator(int port)
		{
			IPAddress address = IPAddress.Parse( VirtualDevicePlugin.LocalIPAddress() );
			byte[] bytes = address.GetAddressBytes();
			// Reversing makes ToUInt32 on a little-endian machine read the first octet as the most
			// significant byte.
			Array.Reverse( bytes ); // flip big-endian(network order) to little-endian
			m_lAddress = BitConverter.ToUInt32( bytes, 0 );
			m_iPort = port;
		}

		public void setCallback(sendDARespone callback)
		{
			sendAnswer = callback;
		}

		public virtual bool IsSubDevice()
		{
			return false;
		}
	};
}
