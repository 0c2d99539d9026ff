using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GData_implementation______
{
	[EntryMarker]
	public class GData_implementation______
	{
		public const ConsoleColor FrameColor = ConsoleColor.DarkGray;
		public const ConsoleColor WhitePieceColor = ConsoleColor.White;
		public const ConsoleColor BlackPieceColor = ConsoleColor.Black;
		public const ConsoleColor CurrsorColor = ConsoleColor.Cyan;
		public const ConsoleColor BackgroundColor = ConsoleColor.Gray;
		
		public static int CursorX = 0, CursorY = 0;
		public static bool last_tick_pressed = false;
		[DllImport("User32.dll")]
		public static extern Byte GetKeyState(Byte nVirtKey);
		
		/// <summary>
		/// Maps a highlight tuple (column, row, kind) to a square colour; a null tuple gives the
		/// plain gray background.
		/// </summary>
		public static ConsoleColor GetColorFromCTId(BoardData.Board b, Tuple<int, int, byte> CTId)
		{
			ConsoleColor result = default(ConsoleColor);
			if(CTId == null)
				result = ConsoleColor.Gray;
			else
				switch(CTId.Item3)
				{
					// Kind 1 shows red when the target square holds a piece (a capture) and green
					// when it is empty, since -1 marks an empty square.
					case 1:
						result = b.Pieces[CTId.Item1, CTId.Item2] != -1?ConsoleColor.Red:ConsoleColor.Green;
						break;
					case 2:
						result = ConsoleColor.Red;
						break;
					case 3:
						result = ConsoleColor.Magenta;
						break;
					case 4:
						result = ConsoleColor.Yellow;
						break;
				}
			// A kind outside 1 to 4 falls through and returns the enum default, the value 0.
			return result;
		}
		
		public static System.Collections.Generic.IEnumerable<Tuple<int, int, byte>> GetColoredTiles(BoardData.Move move)
		{return move.GetAllColoredTiles();}
		
		/// <summary>
		/// Runs forever on its own thread; a key press moves the cursor only once, and the key must
		/// be released before the next step.
		/// </summary>
		public static void CurrsorControl()
		{
			while(true)
			{
				if(last_tick_pressed)
				{
					// GetKeyState sets its high bit while a key is held, so shifting the byte
					// right by 7 gives 1 for "down"; this waits until all eight keys are up.
					last_tick_pressed = (GetKeyState(37) >> 7 == 1 || GetKeyState(38) >> 7 == 1 || GetKeyState(39) >> 7 == 1 || GetKeyState(40) >> 7 == 1 || GetKeyState(65) >> 7 == 1 || GetKeyState(87) >> 7 == 1 || GetKeyState(68) >> 7 == 1 || GetKeyState(83) >> 7 == 1);
					System.Threading.Thread.Sleep(1);
				}
				else
				{
					PABCSystem.PABCSystem.Log(System.Tuple.Create(CursorX, CursorY));
					// Codes 37 to 40 are the arrow keys and 65, 87, 68, 83 are A, W, D, S, so both
					// layouts move the cursor the same way.
					if(GetKeyState(37) >> 7 == 1 || GetKeyState(65) >> 7 == 1) CursorX--;
					if(GetKeyState(38) >> 7 == 1 || GetKeyState(87) >> 7 == 1) CursorY--;
					if(GetKeyState(39) >> 7 == 1 || GetKeyState(68) >> 7 == 1) CursorX++;
					if(GetKeyState(40) >> 7 == 1 || GetKeyState(83) >> 7 == 1) CursorY++;
					// Clamps the cursor to the 8x8 board, so pressing left at column 0 leaves it
					// at 0.
					if(CursorX < 0) CursorX = 0;
					if(CursorY < 0) CursorY = 0;
					if(CursorX > 7) CursorX = 7;
					if(CursorY > 7) CursorY = 7;
					// Remembers whether any key is still down, so holding a key does not repeat
					// the move.
					last_tick_pressed = (GetKeyState(37) >> 7 == 1 || GetKeyState(38) >> 7 == 1 || GetKeyState(39) >> 7 == 1 || GetKeyState(40) >> 7 == 1 || GetKeyState(65) >> 7 == 1 || GetKeyState(87) >> 7 == 1 || GetKeyState(68) >> 7 == 1 || GetKeyState(83) >> 7 == 1);
					System.Threading.Thread.Sleep(1);
				}
			}
		}
		
		public static void InitializeConsole()
		{
			Console.CursorVisible = false;
			// Fourteen columns by ten rows; the buffer must match the window, or resizing throws.
			Console.SetWindowSize(14, 10);
			Console.SetBufferSize(14, 10);
			Console.BackgroundColor = BackgroundColor;
			Console.Clear();
			// The cursor thread starts only after the console is set up; the thread is not a
			// background thread, so it keeps the process alive.
			new System.Threading.Thread(CurrsorControl).Start();
		}
	}
	
	public class EntryMarkerAttribute : System.Attribute {public EntryMarkerAttribute() {}}
}
