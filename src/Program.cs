using System;
using AlphaBetter;

namespace Dodge
{

    /// <summary>
    /// A move is a source cell and a destination cell; a destination of SIZE or more in either
    /// coordinate means the piece leaves the board.
    /// </summary>
    public class DodgeMove : Move
    {
        public int srcX,srcY; //defines source of movement
        public int destX,destY; //defines destination of movement
    }

    /// <summary>
    /// Board position for the search. The first index is the row and the second the column, so
    /// white advances by increasing the first index and black by increasing the second.
    /// </summary>
    public class DodgePosition : Position
    {
        public const int SIZE = 5; //The game is only defined for 5x5 playing field, therefore no need to specify NxN field
	protected const int EST_VICTORY = 1000; //we have to define how good for a player is not having any nonblocked pieces, having that on the next move
	protected const int EST_DIB = 10; //distance from initial position which is multiplied by EST_DIB estimates
	protected const int EST_ALL_BLOCKED = 9; //how good it is when all of my pieces are blocked (enemy on the next move wins)
	protected const int EST_BLOCK = 9; //how good it is that i'm able to block some enemy piece for the next move
	protected const int EST_CAN_BLOCK = 6; //how good it is that I'll be able to block some enemy piece on his move
	protected const int EST_FREE = 3; //how good it is to have some piece with a free way (not blocked by enemy)

        // The 5x5 board to play a game 
        // white starts on the first row and moves down
        // black starts in the first column and moves right
        // 1 - white
        // -1 - black
        // 0 - empty
	Player[,] board;

        // Construct blank base game position
	public DodgePosition()
        {
		board = new Player[SIZE,SIZE];
	}

        // Construct a copy of a position
	protected DodgePosition(DodgePosition that)
        {
		// Clone of a rectangular array copies every cell, so changes to the copy leave the source
		// board untouched.
		board = (Player[,]) that.board.Clone();
		whoMoves = that.whoMoves;
	}

        // Copy one position in another;
	protected override void CopyFrom(Position p)
        {
		DodgePosition that = (DodgePosition) p;
		board = (Player[,]) that.board.Clone();
		whoMoves = that.whoMoves;
	}

	public override void NewGame()
        {
		// Black gets column 0 of rows 1..4 and white gets row 0 of columns 1..4, so corner (0,0)
		// stays empty and each side has SIZE-1 pieces.
		for(int i=0; i<SIZE; i++)
			for(int j=0; j<SIZE; j++){
				if (i != 0){
					if (j == 0)
						board[i,j] = Player.BLACK;
				}else{
					if (j != 0)
						board[i,j] = Player.WHITE;
				}
			}
		// Black always makes the first move of a new game.
		whoMoves = Player.BLACK;
	}

	public override object Clone(){ return new DodgePosition(this); }

	/// <summary>
	/// Two positions are equal when their text forms match, and that text includes the side to
	/// move.
	/// </summary>
	public override bool Equals(object o){ return (o is DodgePosition && ToString().Equals(o.ToString())); }

	/// <summary>
	/// With SIZE 5 this gives 12, i.e. 3 moves for each of the 4 pieces.
	/// </summary>
	public override int GetMoveCount(){
		//at most 3 moves for each of the SIZE-1 pieces
		return 3 * SIZE - 3;
	}

        /*Add available moves to a list */
	public override void GetMoves(PositionList l)
        {
            // Each move is built by taking a copy of this position from the list and editing that
            // copy, so this position stays as it was.
            if (whoMoves == Player.WHITE)
            {
                for (int i = 0; i < SIZE; i++)
                {
                    for (int j = 0; j < SIZE; j++)
                    if (board[i, j] == Player.WHITE)
                    {
                        // White on the last row may always step down, which takes the piece off
                        // the board, so no destination cell is written.
                        if (i == SIZE - 1 || board[i + 1, j] == Player.EMPTY)
                        {
                            DodgePosition p = (DodgePosition)l.append();
                            p.whoMoves = Player.BLACK;
                            p.board[i, j]=Player.EMPTY;
                            if (i != SIZE - 1)
                                p.board[i+1, j] = Player.WHITE;
                        }
                        if (j != SIZE - 1 && board[i, j + 1] == Player.EMPTY)
                        {
                            DodgePosition p = (DodgePosition)l.append();
                            p.whoMoves = Player.BLACK;
                            p.board[i, j] = Player.EMPTY;
                            p.board[i, j + 1] = Player.WHITE;
                        }
                        if (j != 0 && board[i, j - 1] == Player.EMPTY)
                        {
                            DodgePosition p = (DodgePosition)l.append();
                            p.whoMoves = Player.BLACK;
                            p.board[i, j] = Player.EMPTY;
                            p.board[i, j - 1] = Player.WHITE;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < SIZE; i++)
                {
                    for (int j = 0; j < SIZE; j++)
                    if (board[i, j] == Player.BLACK)
                    {
                        // Black moves down, right or up. Only a step right from the last column
                        // leaves the board, the mirror of white's step down.
                        if (i != SIZE - 1 && board[i + 1, j] == Player.EMPTY)
                        {
                            
                            DodgePosition p = (DodgePosition)l.append();
                            p.whoMoves = Player.WHITE;
                            p.board[i, j] = Player.EMPTY;
                            p.board[i + 1, j] = Player.BLACK;
                        }
                        if (j == SIZE - 1 || board[i, j + 1] == Player.EMPTY)
                        {
                            DodgePosition p = (DodgePosition)l.append();
                            p.whoMoves = Player.WHITE;
                            p.board[i, j] = Player.EMPTY;
                            if (j < SIZE -1)
                             p.board[i, j + 1] = Player.BLACK;
                        }
                        if (i != 0 && board[i - 1, j] == Player.EMPTY)
                        {
                            DodgePosition p = (DodgePosition)l.append();
                            p.whoMoves = Player.WHITE;
                            p.board[i, j] = Player.EMPTY;
                            p.board[i - 1, j] = Player.BLACK;
                        }
                    }
                }
            }
	}

	/// <summary>
	/// No legality check happens here, the move is applied as given; a destination of SIZE or more
	/// only removes the piece.
	/// </summary>
	public override void MakeMove(Move m){
		DodgeMove dm = (DodgeMove) m;
		
		// Remove chesspiece from source
		board[dm.srcX,dm.srcY] = Player.EMPTY;
		
		// if valid destination place chesspiece the right coordinates
		if (dm.destX < SIZE && dm.destY < SIZE)
			board[dm.destX,dm.destY] = whoMoves;
		
		// Change turn
		whoMoves = NextTo(whoMoves);
	}

	/// <summary>
	/// Positive values favour white and negative values favour black: a white piece further on
	/// costs less and a black piece further on adds less.
	/// </summary>
	protected override int Estimate()
        {
	    int ret = 0; //estimated value of this position
	    bool anyBlack = false; //is any black piece left
	    bool anyWhite = false; //is any white piece left
	    // next and nextN start true and are cleared by any piece that can still advance or slide
	    // sideways; if they are still set after the scan, one side is boxed in.
	    bool next = true; //if the game continues to the next move by the other player who wasn't playing right now
	    bool nextN = true; //if the game continues to the next move by the same player who was playing right now

	    for (int i = 0; i < SIZE; i++)
            {
		for(int j=0; j<SIZE; j++)
                {
            	    if(board[i, j] == Player.WHITE)
                    {
			anyWhite = true;
			// Row 0 gives (5+1-0)*10 = 60 and row 4 gives 20, so a white piece further on costs
			// white less.
			ret -= (SIZE+1-i) * EST_DIB; //I count how far it is from it's start position
			if(whoMoves == Player.WHITE)
                        {
                            if ((j > 0 && board[i, j - 1] == Player.EMPTY) || (j < SIZE - 1 && board[i, j + 1] == Player.EMPTY))
                                nextN = false; //this piece can't block oponents piece
                            if (i == SIZE - 1) //and this piece can't make enemies piece to get into safe position
                                next = nextN = false;
                        }
			if(i<SIZE-1)
				if(board[i+1, j]==Player.BLACK) ret-=EST_ALL_BLOCKED; //if I'm blocked it's the worst thing (I lose my turn if only piece and enemy wins on the next move)
				else if(board[i+1, j]==Player.EMPTY) //if that's empty it means it won't continue to the next move.
                                {
					next=nextN=false;
					ret+=EST_FREE; //doesn't matter for who is on move but having a free way is good, because I know how far it is and that piece got closer from it's start position
					if(j>0 && board[i+1, j-1]==Player.BLACK) //if there is also some black piece to be ale to block mine
						if(whoMoves==Player.WHITE) ret+=EST_CAN_BLOCK; //i'm able to block it (and i'm on move)
						else ret-=EST_CAN_BLOCK;
				}
                    }
		    else if(board[i, j]==Player.BLACK)
                    {
                        anyBlack = true;
                        // Column 0 gives 60 and column 4 gives 20, the same scale as for white.
                        ret += (SIZE + 1 - j) * EST_DIB; //I count how far it is from start position
                        if (whoMoves == Player.BLACK) // if is on the move
                        {
                            if ((i > 0 && board[i - 1, j] == Player.EMPTY) || (i < SIZE - 1 && board[i + 1, j] == Player.EMPTY))
                                nextN = false; //this piece can't block oponents piece
                            if (j == SIZE - 1) //and this piece can't make enemy's piece to get into safe position
                                next = nextN = false;
                        }
			if(j<SIZE-1)
				if(board[i, j+1]==Player.WHITE) ret+=EST_ALL_BLOCKED; //black is blocked
                                else if(board[i, j+1]==Player.EMPTY) //if that's empty it means it won't continue to the next move.
                                {
					next=nextN=false;
					ret-=EST_FREE;  //that piece has a free way
				}
		    }
		}
	    }

	    // A side with no pieces left has taken them all off the board, which counts as its win.
	    if(!anyBlack) ret-=EST_VICTORY; //no black piece left
	    else if(!anyWhite) ret+=EST_VICTORY; //no white piece left

	    // Victory() gives the win to a side to move that has no legal move, so this case is scored
	    // as a win for that side.
	    if(nextN)
		if(whoMoves==Player.WHITE) ret+=EST_VICTORY;
		else ret-=EST_VICTORY;
	    else if(next)
		if(whoMoves==Player.WHITE) ret-=EST_ALL_BLOCKED;
		else ret+=EST_ALL_BLOCKED;

	    return ret;
    }	

	public override string ToString()
        {
            string ret="";
            // The header line shows the side to move, so positions that differ only in turn give
            // different strings for Equals.
            ret += whoMoves == Player.WHITE ? "Player.White ( v ) moves." : "Player.Black ( > ) moves.";
            for(int i=0; i<SIZE; i++)
            {
                ret += "\n";
                for(int j=0; j<SIZE; j++)
                    switch(board[i, j])
                     {
                        case Player.EMPTY: ret += "."; break;
                        case Player.WHITE: ret += "v"; break;
                        case Player.BLACK: ret += ">"; break;
                    }
            }
            return ret;

	}

	/// <summary>
	/// Returns EMPTY while the game goes on. Otherwise it returns the winner: the side to move if
	/// it cannot move, or the side whose pieces have all left the board.
	/// </summary>
	public override Player Victory()
        {
            //intersting states - some player could lose his turn
            bool isWhite = false; //is any white piece still on the board
            bool isBlack = false; //is any black piece still on the board
            bool allBlocked = true; //bool which tells if on the move player can't do anything, no move possible

            for(int i=0; i<SIZE; i++)
            {
                for(int j=0; j<SIZE; j++)
                {
                    if(board[i, j]==Player.WHITE)
                    { 
                        isWhite = true; //I found some piece
                        if (whoMoves == Player.WHITE) //if it's my turn i can play 
                            if ((j > 0 && board[i, j - 1] == Player.EMPTY) || (j < SIZE - 1 && board[i, j + 1] == Player.EMPTY) || (i == SIZE - 1 || board[i + 1, j] == Player.EMPTY))
                                allBlocked = false; //i can block enemy piece or just move
                    }
                    else if (board[i, j] == Player.BLACK)
                    {
                        isBlack = true; //found for enemy i.e. dark piece
                        if (whoMoves == Player.BLACK)
                            if ((i > 0 && board[i - 1, j] == Player.EMPTY) || (i < SIZE - 1 && board[i + 1, j] == Player.EMPTY) || (j == SIZE - 1 || board[i, j + 1] == Player.EMPTY))
                                allBlocked = false;
                    }
                    // Stop early once both colours have been seen and the side to move has a legal
                    // move, since no win can follow.
                    if(isWhite)
                        if(isBlack)
                            if(!allBlocked) return Player.EMPTY;
                }
            }
            // The side to move wins when it has no legal move, and that includes having no pieces
            // left.
            if(allBlocked) return whoMoves; //player on the move can't move, so he wins
            else if (!isBlack) return Player.BLACK;
            else return Player.WHITE;
	}
    }
}
