/*
 * Checks runtime helpers: the error log's format and its later appends, substring copying and
 * element conversion at integer limits, console reading through the current IO system, and
 * structured text for lists, arrays and tuples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Impl = PABCSystem_implementation______.PABCSystem_implementation______;

namespace Chess.Tests
{
	public class RuntimeTests
	{
		[Fact]
		public void ErrorLogHasHeaderThenTimeAndMessage()
		{
			File.Delete("Errors.txt");
			new BoardData_implementation______.ErrorLogger(new object[] { "boom", 5 }).WriteErrorLog();
			var lines = File.ReadAllLines("Errors.txt");
			Assert.Equal(2, lines.Length);
			Assert.StartsWith("Started|", lines[0]);
			var entry = lines[1].Split('|');
			Assert.Equal("boom5", entry[1]);
			Assert.True(DateTime.TryParse(entry[0], out _), entry[0]);
			
			// Mono refuses an append while the file is open for reading, so wait on its size alone.
			long size = new FileInfo("Errors.txt").Length + Enumerable.Range(0, 50).Sum(i => ("quick" + i + "\r\n").Length);
			for (int i = 0; i < 50; i++)
				BoardData.BoardData.SaveError("quick", i);
			// Polls up to 100 times at 50 ms, about five seconds. The expected 52 lines are the
			// header, the boom entry and the 50 quick lines.
			for (int wait = 0; wait < 100 && new FileInfo("Errors.txt").Length < size; wait++)
				System.Threading.Thread.Sleep(50);
			Assert.Equal(52, File.ReadAllLines("Errors.txt").Length);
		}
		
		[Fact]
		public void CopyAndConvertElemKeepValuesAtTheIntegerLimits()
		{
			// Start index 2 is one-based, and a count of int.MaxValue is cut to the four
			// characters that remain.
			Assert.Equal("hess", PABCSystem.PABCSystem.Copy("chess", 2, int.MaxValue));
			Assert.Equal(-3000000000L, Impl.convert_elem(-3000000000L));
		}
		
		[Fact]
		public void StandardInputReadsNumbersAndALine()
		{
			Impl.__InitModule();
			var io = PABCSystem.PABCSystem.CurrentIOSystem;
			var old = Console.In;
			Console.SetIn(new StringReader("  12 3.5\nhello world\n"));
			try
			{
				int i = 0; double d = 0; string s = null;
				io.read(ref i);
				io.read(ref d);
				// readln drops the rest of the first line, so the string read gets the whole next
				// line, spaces included. peek then reports end of input as -1.
				io.readln();
				io.read(ref s);
				Assert.Equal(12, i);
				Assert.Equal(3.5, d);
				Assert.Equal("hello world", s);
				Assert.Equal(-1, io.peek());
			}
			finally
			{
				Console.SetIn(old);
			}
		}
		
		[Fact]
		public void StructuredObjectToStringOfListArrayAndTuple()
		{
			Assert.Equal("[1,2]", Impl.StructuredObjectToString(new List<int> { 1, 2 }));
			Assert.Equal("[[1,2],[3,4]]", Impl.StructuredObjectToString(new int[,] { { 1, 2 }, { 3, 4 } }));
			Assert.Equal("(1,a,[2.5])", Impl.StructuredObjectToString(Tuple.Create(1, "a", new[] { 2.5 })));
		}
	}
}
