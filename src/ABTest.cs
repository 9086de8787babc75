using System;
using AlphaBetter;

namespace Dodge
{
    class ABTest
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Dodge is played through the AlphaBetter Game wrapper, which searches for the
            // computer's moves.
            Game g = new Game(new DodgePosition());
            Console.WriteLine("Dodge started.");

            while (g.Victory() == Player.EMPTY)
            {
                Console.WriteLine(g);
                // When MayMove is true the computer makes the move; otherwise the person is asked
                // for one.
                if (g.MayMove())
                {
                    Console.WriteLine("Computing...");
                    Console.WriteLine("Thinked {0} milliseconds.", g.ComputeMove());
                }
                else
                {
                    Console.WriteLine("Make your move:");
                    DodgeMove m = new DodgeMove();
                    for (;;)
                    {
                        Console.Write("Source X:");
                        // X is the row and Y the column.
                        string srcX = Console.ReadLine();
                        Console.Write("Source Y:");
                        string srcY = Console.ReadLine();
                        Console.Write("Destination X:");
                        string destX = Console.ReadLine();
                        Console.Write("Destination Y:");
                        string destY = Console.ReadLine();
                        // Once input has ended no move can be typed, and the program ends.
                        if (destY == null) return;
                        // A line that is not a number, or a move that PlayerMove does not accept,
                        // is refused, and the loop then asks for all four coordinates again.
                        if (!int.TryParse(srcX, out m.srcX) || !int.TryParse(srcY, out m.srcY) || !int.TryParse(destX, out m.destX) || !int.TryParse(destY, out m.destY) || !g.PlayerMove(m))
                            Console.WriteLine("Invalid move!");
                        else
                            break;
                    }
                }
            }

            // Once the loop has ended, any result other than BLACK is reported as a white win.
            if (g.Victory() == Player.BLACK) Console.WriteLine("Black player won!");
            else Console.WriteLine("White player won!");
        }
    }
}
