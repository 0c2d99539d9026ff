using System.Collections.Generic;

namespace BoardData_implementation______
{
	public partial class PawnMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte cm, cn;
	internal BoardData.Board co;
	internal int cp;
	internal BoardData.Move cq;
	internal sbyte bt, bu;
	internal bool bv;
	internal int cg;
	
	public void Initialize()
	{}
	
	public PawnMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Lazy pawn move list; cp records the last step that produced a move, so each call resumes
	/// after it.
	/// </summary>
	public bool MoveNext()
	{
		// Cases 1 to 3 and 5 to 7 give the other three promotion pieces in turn; 4 and 8 end the
		// sequence, so a promoting pawn yields no push or capture.
		switch(cp)
		{
			case 1:
				cq = new Promotion(bu, 7, 9);
				cp = 2;
				return true;
			case 2:
				cq = new Promotion(bu, 7, 8);
				cp = 3;
				return true;
			case 3:
				cq = new Promotion(bu, 7, 7);
				cp = 4;
				return true;
			case 5:
				cq = new Promotion(bu, 0, 3);
				cp = 6;
				return true;
			case 6:
				cq = new Promotion(bu, 0, 2);
				cp = 7;
				return true;
			case 7:
				cq = new Promotion(bu, 0, 1);
				cp = 8;
				return true;
			case 4:
			case 8:
				return false;
		}
		if(cp == 0)
		{
			bt = cn;
			bu = cm;
			bv = co.IsBlack(bu, bt);
			// A black pawn on row 7 or a white pawn on row 0 only promotes; the last argument
			// picks the piece, for example 10 down to 7 for black.
			if(bv && bt == 7)
			{
				cq = new Promotion(bu, 7, 10);
				cp = 1;
				return true;
			}
			if(!bv && bt == 0)
			{
				cq = new Promotion(bu, 0, 4);
				cp = 5;
				return true;
			}
			// White moves toward row 0 and black toward row 7; cg is the row one step ahead, and
			// later steps reuse it for captures.
			cg = !bv ? bt - 1 : bt + 1;
			if(co.Pieces[bu, cg] == -1)
			{
				cq = new SimpleMove(bu, bt, bu, (sbyte)cg);
				cp = 9;
				return true;
			}
		}
		// A double step is tried only after the single step succeeded (cp 9), so a blocked pawn
		// never jumps.
		if(cp == 9 && (!bv ? bt == 6 : bt == 1) && co.Pieces[bu, !bv ? bt - 2 : bt + 2] == -1)
		{
			cq = new SimpleMove(bu, bt, bu, (sbyte)(!bv ? bt - 2 : bt + 2));
			cp = 10;
			return true;
		}
		// A diagonal capture needs an opponent piece on the neighbouring file; bu >= 1 and bu <= 6
		// keep the index on the board.
		if(cp <= 10 && bu >= 1 && co.Pieces[bu - 1, cg] != -1 && bv != co.IsBlack((sbyte)(bu - 1), (sbyte)cg))
		{
			cq = new SimpleMove(bu, bt, (sbyte)(bu - 1), (sbyte)cg);
			cp = 11;
			return true;
		}
		if(cp <= 11 && bu <= 6 && co.Pieces[bu + 1, cg] != -1 && bv != co.IsBlack((sbyte)(bu + 1), (sbyte)cg))
		{
			cq = new SimpleMove(bu, bt, (sbyte)(bu + 1), (sbyte)cg);
			cp = 12;
			return true;
		}
		// En passant needs the pawn on its fifth rank (row 3 for white, row 4 for black) and an en
		// passant file next to it, e.g. file 4 from a pawn on file 3 or 5.
		if(cp <= 12 && (!bv ? bt == 3 : bt == 4) && co.EnPassantFile.HasValue && PABCSystem.PABCSystem.Abs(co.EnPassantFile.Value - bu) == 1)
		{
			cq = new EnPassant(bu, bt, co.EnPassantFile.Value, (sbyte)cg);
			cp = 13;
			return true;
		}
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return cq; }
	}
	
	/// <summary>
	/// A fresh object returns itself; once iteration has begun, a new enumerator gets only the
	/// inputs, so it restarts from step 0.
	/// </summary>
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(cp == 0)
			return this;
		var clone = new PawnMoveEnumerator();
		clone.cm = cm;
		clone.cn = cn;
		clone.co = co;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return cq; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(cp == 0)
			return this;
		var clone = new PawnMoveEnumerator();
		clone.cm = cm;
		clone.cn = cn;
		clone.co = co;
		return clone;
	}
	
	public void Dispose()
	{}
	}
	
	public partial class RookMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte dh, di;
	internal BoardData.Board dj;
	internal int dk;
	internal BoardData.Move dl;
	internal sbyte cs, ct;
	internal bool cu;
	internal int cv;
	internal bool cw;
	internal int cy;
	internal bool cz;
	internal int db;
	internal bool dc;
	internal int de;
	internal bool df;
	
	public void Initialize()
	{}
	
	public RookMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Walks four rays in order: down ct, up ct, down cs, up cs. dk is the ray that produced the
	/// last move, and a flag records whether that ray hit a piece.
	/// </summary>
	public bool MoveNext()
	{
		bool check;
		if(dk == 0)
		{
			cs = di;
			ct = dh;
			cu = dj.IsWhite(ct, cs);
			cv = ct - 1;
			check = true;
		}
		else if(dk == 1)
		{
			// Continues along the ray only if the last square was empty; a capture ends the ray.
			check = !cw;
			if(check)
				cv--;
		}
		else
			check = false;
		if(check && cv >= 0)
		{
			cw = dj.Pieces[cv, cs] != -1;
			// An occupied square is yielded only when it holds an opponent piece, since the
			// mover's colour is compared with the occupant's.
			if(!cw || cu == dj.IsBlack((sbyte)cv, cs))
			{
				dl = new SimpleMove(ct, cs, (sbyte)cv, cs);
				dk = 1;
				return true;
			}
		}
		if(dk <= 1)
		{
			cy = ct + 1;
			check = true;
		}
		else if(dk == 2)
		{
			check = !cz;
			if(check)
				cy++;
		}
		else
			check = false;
		if(check && cy <= 7)
		{
			cz = dj.Pieces[cy, cs] != -1;
			if(!cz || cu == dj.IsBlack((sbyte)cy, cs))
			{
				dl = new SimpleMove(ct, cs, (sbyte)cy, cs);
				dk = 2;
				return true;
			}
		}
		if(dk <= 2)
		{
			db = cs - 1;
			check = true;
		}
		else if(dk == 3)
		{
			check = !dc;
			if(check)
				db--;
		}
		else
			check = false;
		if(check && db >= 0)
		{
			dc = dj.Pieces[ct, db] != -1;
			if(!dc || cu == dj.IsBlack(ct, (sbyte)db))
			{
				dl = new SimpleMove(ct, cs, ct, (sbyte)db);
				dk = 3;
				return true;
			}
		}
		// Here dk can only be 3 or 4, so the final else continues the last ray.
		if(dk <= 3)
		{
			de = cs + 1;
			check = true;
		}
		else
		{
			check = !df;
			if(check)
				de++;
		}
		if(check && de <= 7)
		{
			df = dj.Pieces[ct, de] != -1;
			if(!df || cu == dj.IsBlack(ct, (sbyte)de))
			{
				dl = new SimpleMove(ct, cs, ct, (sbyte)de);
				dk = 4;
				return true;
			}
		}
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return dl; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(dk == 0)
			return this;
		var clone = new RookMoveEnumerator();
		clone.dh = dh;
		clone.di = di;
		clone.dj = dj;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return dl; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(dk == 0)
			return this;
		var clone = new RookMoveEnumerator();
		clone.dh = dh;
		clone.di = di;
		clone.dj = dj;
		return clone;
	}
	
	public void Dispose()
	{}
	}
	
	public partial class KnightMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte dz, ea;
	internal BoardData.Board eb;
	internal int ec;
	internal BoardData.Move ed;
	internal sbyte dn, dp;
	internal bool dq;
	
	public void Initialize()
	{}
	
	public KnightMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Tries eight knight jumps in a fixed order; ec is the last jump made, and each range check
	/// keeps the two offsets on the board, for example dn &lt;= 5 allows dn + 2.
	/// </summary>
	public bool MoveNext()
	{
		if(ec == 0)
		{
			dn = ea;
			dp = dz;
			dq = eb.IsWhite(dp, dn);
			// A target qualifies when it is empty or holds an opponent piece.
			if(dp <= 6 && dn <= 5 && (eb.Pieces[dp + 1, dn + 2] == -1 || dq == eb.IsBlack((sbyte)(dp + 1), (sbyte)(dn + 2))))
			{
				ed = new SimpleMove(dp, dn, (sbyte)(dp + 1), (sbyte)(dn + 2));
				ec = 1;
				return true;
			}
		}
		if(ec <= 1 && dp <= 6 && dn >= 2 && (eb.Pieces[dp + 1, dn - 2] == -1 || dq == eb.IsBlack((sbyte)(dp + 1), (sbyte)(dn - 2))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp + 1), (sbyte)(dn - 2));
			ec = 2;
			return true;
		}
		if(ec <= 2 && dp >= 1 && dn >= 2 && (eb.Pieces[dp - 1, dn - 2] == -1 || dq == eb.IsBlack((sbyte)(dp - 1), (sbyte)(dn - 2))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp - 1), (sbyte)(dn - 2));
			ec = 3;
			return true;
		}
		if(ec <= 3 && dp >= 1 && dn <= 5 && (eb.Pieces[dp - 1, dn + 2] == -1 || dq == eb.IsBlack((sbyte)(dp - 1), (sbyte)(dn + 2))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp - 1), (sbyte)(dn + 2));
			ec = 4;
			return true;
		}
		if(ec <= 4 && dp <= 5 && dn <= 6 && (eb.Pieces[dp + 2, dn + 1] == -1 || dq == eb.IsBlack((sbyte)(dp + 2), (sbyte)(dn + 1))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp + 2), (sbyte)(dn + 1));
			ec = 5;
			return true;
		}
		if(ec <= 5 && dp <= 5 && dn >= 1 && (eb.Pieces[dp + 2, dn - 1] == -1 || dq == eb.IsBlack((sbyte)(dp + 2), (sbyte)(dn - 1))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp + 2), (sbyte)(dn - 1));
			ec = 6;
			return true;
		}
		if(ec <= 6 && dp >= 2 && dn >= 1 && (eb.Pieces[dp - 2, dn - 1] == -1 || dq == eb.IsBlack((sbyte)(dp - 2), (sbyte)(dn - 1))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp - 2), (sbyte)(dn - 1));
			ec = 7;
			return true;
		}
		if(ec <= 7 && dp >= 2 && dn <= 6 && (eb.Pieces[dp - 2, dn + 1] == -1 || dq == eb.IsBlack((sbyte)(dp - 2), (sbyte)(dn + 1))))
		{
			ed = new SimpleMove(dp, dn, (sbyte)(dp - 2), (sbyte)(dn + 1));
			ec = 8;
			return true;
		}
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return ed; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(ec == 0)
			return this;
		var clone = new KnightMoveEnumerator();
		clone.dz = dz;
		clone.ea = ea;
		clone.eb = eb;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return ed; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(ec == 0)
			return this;
		var clone = new KnightMoveEnumerator();
		clone.dz = dz;
		clone.ea = ea;
		clone.eb = eb;
		return clone;
	}
	
	public void Dispose()
	{}
	}
	
	public partial class BishopMoveEnumerator : System.Collections.Generic.IEnumerable<BoardData.Move>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<BoardData.Move>
	{
	internal sbyte et, eu;
	internal BoardData.Board ev;
	internal int ew;
	internal BoardData.Move ex;
	internal sbyte ef, eg;
	internal bool eh;
	internal sbyte ei, ej;
	internal bool ek, em, eo, er;
	
	public void Initialize()
	{}
	
	public BishopMoveEnumerator()
	{
		Initialize();
	}
	
	public void Reset()
	{}
	
	/// <summary>
	/// Four diagonals, each starting from the origin square; ew records the diagonal that produced
	/// the last move, and a flag stops the walk after a capture.
	/// </summary>
	public bool MoveNext()
	{
		bool check;
		if(ew == 0)
		{
			ef = eu;
			eg = et;
			eh = ev.IsWhite(eg, ef);
			ei = eg;
			ej = ef;
			check = true;
		}
		else
			check = ew == 1 && !ek;
		if(check)
		{
			ei++;
			ej++;
			if(ei <= 7 && ej <= 7)
			{
				ek = ev.Pieces[ei, ej] != -1;
				if(!ek || eh == ev.IsBlack(ei, ej))
				{
					ex = new SimpleMove(eg, ef, ei, ej);
					ew = 1;
					return true;
				}
			}
		}
		if(ew <= 1)
		{
			ei = eg;
			ej = ef;
			check = true;
		}
		else
			check = ew == 2 && !em;
		if(check)
		{
			ei++;
			ej--;
			if(ei <= 7 && ej >= 0)
			{
				em = ev.Pieces[ei, ej] != -1;
				if(!em || eh == ev.IsBlack(ei, ej))
				{
					ex = new SimpleMove(eg, ef, ei, ej);
					ew = 2;
					return true;
				}
			}
		}
		if(ew <= 2)
		{
			ei = eg;
			ej = ef;
			check = true;
		}
		else
			check = ew == 3 && !eo;
		if(check)
		{
			ei--;
			ej--;
			if(ei >= 0 && ej >= 0)
			{
				eo = ev.Pieces[ei, ej] != -1;
				if(!eo || eh == ev.IsBlack(ei, ej))
				{
					ex = new SimpleMove(eg, ef, ei, ej);
					ew = 3;
					return true;
				}
			}
		}
		if(ew <= 3)
		{
			ei = eg;
			ej = ef;
			check = true;
		}
		else
			check = !er;
		if(check)
		{
			ei--;
			ej++;
			if(ei >= 0 && ej <= 7)
			{
				er = ev.Pieces[ei, ej] != -1;
				if(!er || eh == ev.IsBlack(ei, ej))
				{
					ex = new SimpleMove(eg, ef, ei, ej);
					ew = 4;
					return true;
				}
			}
		}
		return false;
	}
	
	object System.Collections.IEnumerator.Current
	{
		get { return ex; }
	}
	
	public System.Collections.IEnumerator GetEnumerator()
	{
		if(ew == 0)
			return this;
		var clone = new BishopMoveEnumerator();
		clone.et = et;
		clone.eu = eu;
		clone.ev = ev;
		return clone;
	}
	
	public BoardData.Move Current
	{
		get { return ex; }
	}
	
	System.Collections.Generic.IEnumerator<BoardData.Move> System.Collections.Generic.IEnumerable<BoardData.Move>.GetEnumerator()
	{
		if(ew == 0)
			return this;
		var clone = new BishopMoveEnumerator();
		clone.et = et;
		clone.eu = eu;
		clone.ev = ev;
		return clone;
	}
	
	public void Dispose()
	{}
	}
}
