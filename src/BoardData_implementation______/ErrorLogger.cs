/*
 * Beeps and appends one error line to Errors.txt, made of a timestamp, a '|' separator and the
 * objects handed to the constructor; when the file is absent it is first started with a header
 * line.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PABCSystem;
using BoardData;

namespace BoardData_implementation______
{
	public class ErrorLogger
	{
		public Object[] obj;
		
		public void Initialize()
		{
		}
		
		public ErrorLogger(object[] _obj)
		{
			Initialize();
			this.obj = _obj;
		}
		
		protected internal ErrorLogger()
		{
			Initialize();
		}
		
		public void PlayErrorBeep()
		{
			Console.Beep(1000, 1000);
		}
		
		public void WriteErrorLog()
		{
			// The beep runs on its own thread because Console.Beep blocks for its whole one-second
			// length.
			new Thread(() => Console.Beep(1000, 1000)).Start();
			
			if (!File.Exists("Errors.txt"))
				BoardData.BoardData.WriteToFile("Errors.txt", "Started|", BoardData_implementation______.StartTime);
			
			// Tries the write up to ten times; the last failure reaches the caller.
			int attempts = 0;
			while (true)
			{
				try
				{
					BoardData.BoardData.WriteToFile("Errors.txt", new object[] { DateTime.Now, '|' }.Concat(obj).ToArray());
					break;
				}
				catch (Exception) when (++attempts < 10)
				{
				}
			}
		}
	}
}
