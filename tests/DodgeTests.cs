using System;
using System.IO;
using AlphaBetter;
using Dodge;
using Xunit;

namespace Dodge.Tests
{
    public class DodgeTests
    {
        // Types the moves of a plain black player: it tries every source cell and the steps right,
        // down and up in turn, so refused moves come before each accepted one. It stops typing
        // after a bound, which ends a game that would never finish.
        class PlainBlackPlayer : TextReader
        {
            int typed;

            public override string ReadLine()
            {
                if (typed == 100000) return null;
                int move = typed / 4 % 75, part = typed++ % 4;
                int i = move / 15, j = move / 3 % 5, step = move % 3;
                int[] numbers = { i, j, step == 0 ? i : step == 1 ? i + 1 : i - 1, step == 0 ? j + 1 : j };
                // Its first two tries hold an empty line and a word where a number goes.
                if (typed == 1) return "";
                if (typed == 6) return "one";
                return numbers[part].ToString();
            }
        }

        // Runs Main with the lines that input types and returns what it printed.
        static string RunMain(TextReader typing)
        {
            StringWriter output = new StringWriter();
            TextReader input = Console.In;
            TextWriter shown = Console.Out;
            Console.SetIn(typing);
            Console.SetOut(output);
            try
            {
                typeof(DodgeMove).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(shown);
            }
            return output.ToString().Replace("\r\n", "\n");
        }

        [Fact]
        public void MainPlaysAWholeGameThatTheComputerWins()
        {
            string text = RunMain(new PlainBlackPlayer());
            Assert.StartsWith("Dodge started.\n" + new Game(new DodgePosition()) + "\nMake your move:", text);
            Assert.Contains("Destination Y:Invalid move!\nSource X:", text);
            Assert.Contains("Computing...\nThinked ", text);
            Assert.EndsWith("White player won!\n", text);
            // Input that ends in the middle of a move ends the program.
            Assert.EndsWith("Destination Y:", RunMain(new StringReader("1\n0\n")));
        }

        // The move of four numbers from index k on, in the order ABTest reads them.
        static DodgeMove MoveAt(int[] numbers, int k)
        {
            return new DodgeMove { srcX = numbers[k], srcY = numbers[k + 1], destX = numbers[k + 2], destY = numbers[k + 3] };
        }

        [Theory]
        // the new game goes on
        [InlineData(Player.EMPTY, new int[0])]
        // white to move, boxed in by black pieces beside and below it
        [InlineData(Player.WHITE, new[] { 1, 0, 0, 2, 0, 1, 5, 5, 2, 0, 1, 3, 0, 3, 0, 3, 3, 0, 1, 4 })]
        // black to move, its only piece boxed in the corner
        [InlineData(Player.BLACK, new[] { 1, 0, 0, 0, 0, 2, 1, 0, 2, 0, 5, 5, 0, 3, 0, 3, 3, 0, 5, 5, 0, 3, 0, 3, 4, 0, 5, 5, 0, 3, 0, 3 })]
        // white to move after black's last piece has left the board
        [InlineData(Player.BLACK, new[] { 1, 0, 5, 5, 0, 1, 1, 1, 2, 0, 5, 5, 0, 2, 1, 2, 3, 0, 5, 5, 0, 3, 1, 3, 4, 0, 5, 5 })]
        // black to move after white's last piece has left the board
        [InlineData(Player.WHITE, new[] { 1, 0, 1, 1, 0, 1, 5, 5, 1, 1, 1, 2, 0, 2, 5, 5, 1, 2, 1, 3, 0, 3, 5, 5, 1, 3, 2, 3, 0, 4, 5, 5 })]
        public void VictoryGoesToTheSideThatCannotMoveOrHasNoPiecesLeft(Player winner, int[] moves)
        {
            DodgePosition p = new DodgePosition();
            p.NewGame();
            for (int k = 0; k < moves.Length; k += 4)
                p.MakeMove(MoveAt(moves, k));
            Assert.Equal(winner, p.Victory());
        }

        [Fact]
        public void PlayerMoveRefusesAMoveThatIsNotLegalAndPlaysOneThatIs()
        {
            Game g = new Game(new DodgePosition());
            string board = g.ToString();
            int[][] refused =
            {
                new[] { 0, 1, 1, 1 }, // white's piece on black's turn
                new[] { 1, 0, 1, 2 }, // two cells at once
                new[] { 1, 0, 1, 5 }, // off the board from the first column
                new[] { 1, 0, 2, 0 }, // onto a black piece
                new[] { 7, 0, 7, 1 }, // from a cell off the board
            };
            foreach (int[] m in refused)
            {
                Assert.False(g.PlayerMove(MoveAt(m, 0)));
                Assert.Equal(board, g.ToString());
            }
            Assert.True(g.PlayerMove(MoveAt(new[] { 1, 0, 0, 0 }, 0)));
            Assert.True(g.MayMove());
            Assert.StartsWith("Player.White ( v ) moves.\n>vvvv\n.....\n", g.ToString());
        }
    }
}
