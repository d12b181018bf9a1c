/*
 * Exposes the fields of a PelteTra.ConnectionInfo as read-only properties for the connection
 * table; each getter reads from whatever info SetConnectionInfo last stored.
 */
using System;

namespace SmartX.Controls.TableControl
{
	internal class ConnectionInfoWrapper
	{
		public DateTime ServerTime { get { return connectionInfo.server_time; } }
		public UInt64 BytesExpanded { get { return connectionInfo.bytes_expanded; } }
		public UInt64 BytesReceived { get { return connectionInfo.bytes_received; } }
		public UInt64 BytesSent { get { return connectionInfo.bytes_sent; } }
		public Double PingMs { get { return connectionInfo.ping_ms; } }

		public void SetConnectionInfo(PelteTra.ConnectionInfo info)
		{
			connectionInfo = info;
		}

		private PelteTra.ConnectionInfo connectionInfo;
	}
}
