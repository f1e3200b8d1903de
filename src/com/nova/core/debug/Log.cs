/*
 * Static logging helpers. PrintMsg goes through CommonMsg, which passes the text to the optional
 * sink set by AddLogPrint and then writes it to the console. The Info, Warning and Error helpers
 * write only to the console, in the form "Level: [initiator] : message".
 */
using System;

namespace com.nova.core.debug{

	/// <summary>
	/// Работа с отладочными сообщениями
	/// </summary>
	public class Log{
		private static Action<string> _logPrint = null;

		public Log() {
		}

		public static void AddLogPrint(Action<string> debugLogs) {
			// Replaces any earlier sink; passing null turns forwarding off.
			_logPrint = debugLogs;
		}

		public static void PrintMsg(string message){
			CommonMsg(message);
		}
		
		public static void TestMsg(string initiator, string message){
		}
		
		public static void InformMsg(string initiator, string message){
			Console.WriteLine("Info: [" + initiator + "] : " + message);
		}
		
		public static void WarningMsg(string initiator, string message){
			Console.WriteLine("Warning: [" + initiator + "] : " + message);
		}
		
		public static void ErrorMsg(string initiator, string message){
			Console.WriteLine("Error: [" + initiator + "] : " + message);
		}
		
		private static void CommonMsg(string message){
			if(_logPrint != null) {
				_logPrint(message);
			}

			Console.WriteLine(message);
		}
	}
}
