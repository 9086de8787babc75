// Stand-in for the AlphaBetter library, which no package registry serves: a small alpha-beta
// search over Position with only the members that Dodge uses.
using System;
using System.Diagnostics;

namespace AlphaBetter
{
    public enum Player { BLACK = -1, EMPTY = 0, WHITE = 1 }

    /// <summary>
    /// A move of a game; the game's own class says what it holds.
    /// </summary>
    public class Move
    {
    }

    /// <summary>
    /// A position of a two player game, with the side to move.
    /// </summary>
    public abstract class Position : ICloneable
    {
        protected internal Player whoMoves;

        // Copy one position in another
        protected internal abstract void CopyFrom(Position p);

        // Value of the position for white: positive when white stands better
        protected internal abstract int Estimate();

        public abstract void NewGame();
        public abstract object Clone();

        // Most moves a position may have, the size of its PositionList
        public abstract int GetMoveCount();

        // Add one position to the list for each move of the side to move
        public abstract void GetMoves(PositionList l);

        public abstract void MakeMove(Move m);

        // EMPTY while the game goes on, otherwise the winner
        public abstract Player Victory();

        protected static Player NextTo(Player p)
        {
            return p == Player.WHITE ? Player.BLACK : Player.WHITE;
        }
    }

    /// <summary>
    /// The positions that follow one position, one for each move.
    /// </summary>
    public class PositionList
    {
        Position source;
        Position[] items = new Position[0];
        internal int count;

        // List the positions after the moves of p, reusing those of an earlier listing
        internal void Fill(Position p)
        {
            source = p;
            count = 0;
            if (items.Length < p.GetMoveCount())
                Array.Resize(ref items, p.GetMoveCount());
            p.GetMoves(this);
        }

        internal Position this[int i] { get { return items[i]; } }

        // A copy of the listed position, which the caller edits into the position after one move
        public Position append()
        {
            if (items[count] == null)
                items[count] = (Position) source.Clone();
            else
                items[count].CopyFrom(source);
            return items[count++];
        }
    }

    /// <summary>
    /// A game of a person, who plays black, against the computer, which plays white.
    /// </summary>
    public class Game
    {
        const int DEPTH = 7; //moves the computer looks ahead
        const int WIN = 1000000; //value of a won position, above any estimate
        const int INFINITY = int.MaxValue;

        Position position;
        PositionList[] lists = new PositionList[DEPTH];

        public Game(Position p)
        {
            position = p;
            position.NewGame();
            for (int i = 0; i < DEPTH; i++)
                lists[i] = new PositionList();
        }

        public Player Victory() { return position.Victory(); }

        public override string ToString() { return position.ToString(); }

        // True when the computer is to move
        public bool MayMove() { return position.whoMoves == Player.WHITE; }

        // Play the computer's best move and return the milliseconds it took
        public long ComputeMove()
        {
            Stopwatch watch = Stopwatch.StartNew();
            PositionList l = lists[0];
            l.Fill(position);
            int alpha = -INFINITY;
            Position best = null;
            for (int i = 0; i < l.count; i++)
            {
                int value = -Search(l[i], 1, -INFINITY, -alpha);
                if (value > alpha)
                {
                    alpha = value;
                    best = l[i];
                }
            }
            position.CopyFrom(best);
            return watch.ElapsedMilliseconds;
        }

        // Value of p for its side to move, searched from the given depth on
        int Search(Position p, int depth, int alpha, int beta)
        {
            Player winner = p.Victory();
            // A quicker win is worth more and a quicker loss less
            if (winner != Player.EMPTY)
                return winner == p.whoMoves ? WIN - depth : depth - WIN;
            if (depth == DEPTH)
                return (int) p.whoMoves * p.Estimate();
            PositionList l = lists[depth];
            l.Fill(p);
            for (int i = 0; i < l.count && alpha < beta; i++)
                alpha = Math.Max(alpha, -Search(l[i], depth + 1, -beta, -alpha));
            return alpha;
        }

        // Play the person's move if it is one of the legal moves
        public bool PlayerMove(Move m)
        {
            Position p = (Position) position.Clone();
            try
            {
                p.MakeMove(m);
            }
            catch (IndexOutOfRangeException)
            {
                return false;
            }
            PositionList l = new PositionList();
            l.Fill(position);
            for (int i = 0; i < l.count; i++)
                if (p.Equals(l[i]))
                {
                    position = p;
                    return true;
                }
            return false;
        }
    }
}
