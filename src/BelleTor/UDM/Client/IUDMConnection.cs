/*
 * Declares a worker reconnection callback and a disposable connection that sends messages,
 * receives them within a timeout, and reconnects.
 */
using System;


namespace BelleTor.UDM.Client
{
	internal delegate void ReconnectedEventHandler(ApplicationSpace.Contract.IActiveWorker worker);
}

namespace BelleTor.UDM.Client.Contract
{
	internal interface IUDMConnection : IDisposable
	{
		bool Disconnected { get; }
		void reconnect();
		
		void sendMessage(string message);
		bool receiveMessage(out string message, int timeout);
	}
}
