/*
 * Drives the static cursor-and-Enter controller: Enter selects a piece of the side to move and
 * then plays to the cursor square, writing the move to Log.txt. Highlight colors separate captures
 * from empty squares.
 */
using System;
using System.IO;
using System.Linq;
using BoardData;
using Xunit;
using G = GData_implementation______.GData_implementation______;

namespace Chess.Tests
{
	public class GameTests
	{
		[Fact]
		public void EnterSelectsAPieceThenPlaysAndLogsItsMove()
		{
			BoardData_implementation______.BoardData_implementation______.DeleteLogFiles();
			var b = Board.GetStartBoard();
			G.CursorX = 4; G.CursorY = 1;
			G.OnEnter(b);
			// E7 holds a black pawn while white is to move, so nothing is selected.
			Assert.Equal(-1, G.SelectedX);
			G.CursorY = 6;
			G.OnEnter(b);
			G.CursorY = 4;
			G.OnEnter(b);
			Assert.Equal(BoardData.BoardData.WPawn, b.Pieces[4, 4]);
			Assert.False(b.white_move);
			Assert.Equal(new[] { "E2-E4" }, File.ReadAllLines("Log.txt"));
			
			G.CursorY = 2;
			G.OnEnter(b);
			G.OnEnter(b);
			Assert.False(b.white_move);
		}
		
		[Fact]
		public void CaptureSquaresShowRedAndEmptyOnesGreen()
		{
			var b = Board.GetStartBoard();
			Assert.Equal(ConsoleColor.Red, G.GetColorFromCTId(b, Tuple.Create<int, int, byte>(0, 1, 1)));
			Assert.Equal(ConsoleColor.Green, G.GetColorFromCTId(b, Tuple.Create<int, int, byte>(0, 4, 1)));
		}
	}
}
