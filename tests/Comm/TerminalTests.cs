/*
 * Drives the CTermVideo screen buffer with VT52 and ANSI terminal actions, raised the way the
 * native terminal raises them. Raise writes a cursor position into native memory, calls
 * OnTerminal, copies the handler's answer back and reads the position again. The tests then
 * compare lines of ScreenString and the cursor. Positions in events are 1-based, while WhereX,
 * WhereY and GotoXY are 0-based.
 */
using System;
using System.Runtime.InteropServices;
using SYRAVIO.Comm;
using Xunit;

namespace Tests.Comm
{
    public class TerminalTests
    {
        // The library's caller supplies the repaint hooks, as a terminal window would.
        class Screen : CTermVideo
        {
            /// <summary>
            /// Counts the repaint and cursor hooks, so a test can check that edits called them.
            /// </summary>
            public int Repaints, CursorMoves;
            public Screen() : base(25, 80) { }
            public override void RefresScreen() { Repaints++; }
            public override void RefresCursor() { CursorMoves++; }
            /// <summary>
            /// ScreenString joins rows with CRLF, so splitting on it gives row y by index.
            /// </summary>
            public string Line(int y) { return ScreenString.Split(new[] { "\r\n" }, StringSplitOptions.None)[y]; }
        }

        // Raises one terminal event as the native terminal would, with its cursor position in
        // native memory, and returns the position the handler hands back.
        static SuperCom.TSCRPOS Raise(CTermVideo term, int action, short wParam, short x, short y)
        {
            // Four bytes hold TSCRPOS, whose X and Y are both shorts.
            IntPtr mem = Marshal.AllocHGlobal(4);
            try
            {
                Marshal.StructureToPtr(new SuperCom.TSCRPOS { X = x, Y = y }, mem, false);
                var e = new OnTerminalEventArgs(0, action, wParam, mem);
                term.OnTerminal(e);
                Assert.Equal(0, e.RetCode);
                // The handler's changes are copied back into mem here; without this step the read
                // below would return the position as it was passed in.
                e.ReturnStructureDataBackToSuperCom();
                return (SuperCom.TSCRPOS)Marshal.PtrToStructure(mem, typeof(SuperCom.TSCRPOS));
            }
            finally { Marshal.FreeHGlobal(mem); }
        }

        [Fact]
        public void Vt52_sequences_move_the_cursor_and_clear_the_buffer()
        {
            var t = new Screen();
            Assert.Equal(SuperCom.TTERMTYPE.TT_VT52, t.TermType);
            t.WriteStr("HELLO WORLD");
            // After eleven characters on a fresh screen, the 0-based column is 11.
            Assert.Equal(11, t.WhereX);

            Raise(t, (int)SuperCom.TVT52ACTION.cfVT52GOTOXY, 0, 7, 1);   // ESC Y to column 7, line 1
            Assert.Equal(6, t.WhereX);
            Assert.Equal(0, t.WhereY);
            var pos = Raise(t, (int)SuperCom.TVT52ACTION.cfVT52GETXY, 0, 1, 1);
            // GETXY reports the cursor in 1-based form: (6, 0) comes back as (7, 1).
            Assert.Equal(7, pos.X);
            Assert.Equal(1, pos.Y);

            pos = Raise(t, (int)SuperCom.TVT52ACTION.cfVT52CHECKXY, 0, 99, 0);
            Assert.Equal(80, pos.X);
            Assert.Equal(1, pos.Y);

            Raise(t, (int)SuperCom.TVT52ACTION.cfVT52CLEAREOL, 0, 7, 1);  // ESC K
            // Clearing from column 7 keeps "HELLO " and blanks the rest, including "WORLD".
            Assert.Equal("HELLO", t.Line(0).TrimEnd());

            t.GotoXY(0, 5);
            t.WriteStr("BELOW");
            t.GotoXY(0, 3);
            t.WriteStr("ROW");
            t.GotoXY(1, 3);
            Raise(t, (int)SuperCom.TVT52ACTION.cfVT52CLEAREOS, 0, 1, 1);  // ESC J: cursor to end of screen
            Assert.Equal("HELLO", t.Line(0).TrimEnd());
            Assert.Equal("R", t.Line(3).TrimEnd());
            Assert.Equal("", t.Line(5).Trim());
            Assert.Equal(1, t.WhereX);
            Assert.Equal(3, t.WhereY);
        }

        [Fact]
        public void Ansi_sequences_insert_scroll_and_clear_the_buffer()
        {
            var t = new Screen { TermType = SuperCom.TTERMTYPE.TT_ANSI };
            t.WriteLnStr("one");
            t.WriteLnStr("two");
            t.WriteStr("three");

            Raise(t, (int)SuperCom.TANSIACTION.cfANSIGOTOXY, 0, 1, 2);    // ESC [2;1H
            Assert.Equal(0, t.WhereX);
            Assert.Equal(1, t.WhereY);

            Raise(t, (int)SuperCom.TANSIACTION.cfANSIINSLINE, 1, -1, 0);  // ESC [L on line 1
            Assert.Equal("one", t.Line(0).TrimEnd());
            Assert.Equal("", t.Line(1).Trim());
            Assert.Equal("two", t.Line(2).TrimEnd());
            Assert.Equal("three", t.Line(3).TrimEnd());

            Raise(t, (int)SuperCom.TANSIACTION.cfANSIINSCHAR, 2, -1, 2);  // ESC [2@ at line 3
            // Two blanks are inserted in front of "three", shifting it right by two; ESC [2P then
            // removes them.
            Assert.Equal("  three", t.Line(3).TrimEnd());
            Raise(t, (int)SuperCom.TANSIACTION.cfANSIDELCHAR, 2, -1, 2);  // ESC [2P
            Assert.Equal("three", t.Line(3).TrimEnd());

            Raise(t, (int)SuperCom.TANSIACTION.cfSCROLLUP, 1, 1, 1);
            Assert.Equal("", t.Line(0).Trim());
            Assert.Equal("two", t.Line(1).TrimEnd());
            Raise(t, (int)SuperCom.TANSIACTION.cfSCROLLDOWN, 2, 1, 1);
            Assert.Equal("two", t.Line(3).TrimEnd());

            var pos = Raise(t, (int)SuperCom.TANSIACTION.cfANSICLEARSCR, 2, 5, 5); // ESC [2J
            // Clearing the whole screen homes the cursor to 1-based (1, 1), whatever position was
            // passed in.
            Assert.Equal(1, pos.X);
            Assert.Equal(1, pos.Y);
            Assert.Equal("", t.ScreenString.Replace("\r\n", "").Trim());
            Assert.True(t.Repaints > 0 && t.CursorMoves > 0);
        }

        [Fact]
        public void Writing_past_the_bottom_stops_unless_the_screen_scrolls()
        {
            var t = new Screen();
            t.GotoXY(78, 24);
            // From column 78 on the last of 25 lines, only two of the four characters fit, and
            // WriteStr returns 2.
            Assert.Equal(2, t.WriteStr("ABCD"));
            Assert.Equal("AB", t.Line(24).Trim());

            t = new Screen { Scroll = true };
            t.WriteStr("TOP");
            t.GotoXY(78, 24);
            Assert.Equal(4, t.WriteStr("ABCD"));
            Assert.Equal("", t.Line(0).Trim());
            Assert.Equal("AB", t.Line(23).Trim());
            Assert.StartsWith("CD ", t.Line(24));

            // A null pointer is enough here, because a TT_TTY terminal does not handle the action
            // and answers with RetCode -1.
            var e = new OnTerminalEventArgs(0, 1, 0, IntPtr.Zero);
            t.TermType = SuperCom.TTERMTYPE.TT_TTY;
            t.OnTerminal(e);
            Assert.Equal(-1, e.RetCode);
        }
    }
}
