using System;
using System.Collections.Generic;
using System.IO;

namespace BoardData
{
	/// <summary>
	/// One move of the game: SimpleMove, Castling, Promotion or EnPassant.
	/// </summary>
	public abstract class Move
	{
		internal abstract void UseOn(Board b, bool look_for_GE);
		
		public abstract IEnumerable<Tuple<int, int, byte>> GetAllColoredTiles();
		
		public abstract void Save(BinaryWriter bw);
		
		/// <summary>
		/// Plays the move on a copy and tells whether the mover's own king is left unattacked.
		/// </summary>
		internal bool CompletelyLegal(Board b)
		{
			var copy = b.Copy();
			UseOn(copy, false);
			return !(b.white_move ? copy.WKingUnderAttack() : copy.BKingUnderAttack());
		}
	}
}
