/*
 * Defines seams for JSON remote calls: a transport that returns a response string for each
 * request, and a logger taking both strings.
 */
using System.IO.Pipes;
using System.Runtime.ConstrainedExecution;
using System.Security.Principal;
using ALIpcClient_2026.JaldaRaXP.DB.Query;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace ALIpcClient_2026
{
	public interface IRpcTransport
	{
		string Call(string requestJson);
	}

	public interface IRpcLogger
	{
		void Log(string requestJson, string responseJson);
	}
}
