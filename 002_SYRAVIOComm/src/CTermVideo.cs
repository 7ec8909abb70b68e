/*
 * Keeps an in-memory character grid of a text terminal (25 rows by 80 columns by default) with a
 * cursor, and applies VT52 and ANSI terminal events from SuperCom to it. Writes go through
 * DoWriteStr, which stores characters from the cursor, wraps at the right edge and either stops or
 * scrolls at the bottom. The line, character and scroll methods shift cells and fill the vacated
 * ones with VideoFillChar. A subclass supplies RefresScreen and RefresCursor, which are called
 * after changes so it can redraw. OnTerminal selects a handler by TermType, and each handler turns
 * the event's one-based ScrPos into the zero-based cursor and stores the resulting position back
 * in the event.
 */
using System;

namespace SYRAVIO.Comm
{
    // ----------------- CTermVideo ------------------
    public abstract class CTermVideo
    {
        // Private veriables
        private int m_ScreenLeft = 0;
        /// <summary>
        /// Right and bottom bounds are inclusive last indexes, so the defaults mean 80 columns and
        /// 25 rows. Left and top stay 0, and the grid is allocated with each bound plus one.
        /// </summary>
        private int m_ScreenRight = 79; // 0 - 79
        private int m_ScreenTop = 0;
        private int m_ScreenBottom = 24; // 0 - 24
        private bool m_LocalEcho = true;
        /// <summary>
        /// Single lock guarding the grid and cursor. C# lock is reentrant for the same thread,
        /// which lets DoWriteStr call DoScroll and FillScreen call RefresScreen while the lock is
        /// already held.
        /// </summary>
        private object m_Lock = new object();
        /// <summary>
        /// Row separator used by ScreenString and counted per row by WherePos; both must see the
        /// same value for WherePos to index into ScreenString.
        /// </summary>
        private string m_VideoNewLine = "\r\n";
        /// <summary>
        /// When false, a write that runs past the last cell of the bottom row stops there. When
        /// true, the rows shift up and writing goes on along the bottom row.
        /// </summary>
        private bool bScroll = false;
        private char m_VideoFillChar = ' ';
        private SuperCom.TTERMTYPE m_TermType = SuperCom.TTERMTYPE.TT_VT52;

        private char[,] m_scr;
        private int m_Line = 0;
        private int m_Col = 0;
        /// <summary>
        /// First and last rows touched: set to the whole screen by init and to the start and end
        /// rows of each DoWriteStr call.
        /// </summary>
        private int chgLineFrom = 0;
        private int chgLineTo = 0;

        // Abstract methods
        public abstract void RefresScreen(); // write event "invalidate" or "Refresh"
        public abstract void RefresCursor(); // write event "invalidate" or "Refresh"

        // Private methods
        private void init()
        {
            chgLineFrom = m_ScreenTop;
            chgLineTo = m_ScreenBottom;
            // Size comes from the current bounds, so the constructors must set them before calling
            // init; every cell starts as the fill character.
            m_scr = new char[m_ScreenBottom + 1, m_ScreenRight + 1];
            FillScreenWithChar(m_VideoFillChar);
        }

        // Construktors
        public CTermVideo()
        {
            init();
        }

        // Construktors
        public CTermVideo(int Lines, int Columns)
        {
            // Lines and Columns are counts, stored as last indexes: (24, 132) gives bottom 23 and
            // right 131. They are not checked against the fixed 25 by 80 limits used by the VT52
            // and ANSI position checks.
            m_ScreenRight = Columns - 1;
            m_ScreenBottom = Lines - 1;
            init();
        }

        // Public properties
        public string VideoNewLine
        {
            get
            {
                return m_VideoNewLine;
            }

            set
            {
                m_VideoNewLine = value;
            }
        }

        public char VideoFillChar
        {
            get
            {
                return m_VideoFillChar;
            }

            set
            {
                m_VideoFillChar = value;
            }
        }

        // Private methods
        private void FillScreenWithChar(char cch)
        {
            for (int y = m_ScreenTop; y <= m_ScreenBottom; y++)
            {
                for (int x = m_ScreenLeft; x <= m_ScreenRight; x++)
                {
                    m_scr[y, x] = cch;
                }
            }
        }

        /// <summary>
        /// Public variant of the fill that also takes the lock and raises a full screen refresh;
        /// the cursor stays where it was.
        /// </summary>
        public void FillScreen(char cch)
        {
            lock (m_Lock)
            {
                FillScreenWithChar(cch);
                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        /// <summary>
        /// Rows are joined by VideoNewLine with none after the last row, so the default 25 by 80
        /// screen with "\r\n" gives 25*80 + 24*2 = 2048 characters.
        /// </summary>
        public string ScreenString
        {
            get
            { 
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                
                lock (m_Lock)
                {
                    int Y, X;
                    
                    for (Y = m_ScreenTop; Y <= m_ScreenBottom; Y++)
                    {
                        for (X = m_ScreenLeft; X <= m_ScreenRight; X++)
                        {
                            sb.Append(m_scr[Y, X]);
                        }

                        if (Y < m_ScreenBottom)
                            sb.Append(m_VideoNewLine);
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Offset of the cursor within ScreenString: each full row above it counts its width plus
        /// the separator length, and then the column is added. With the cursor at row 2, column 5
        /// on an 80-column screen with "\r\n", the result is 2*(80+2)+5 = 169.
        /// </summary>
        public int WherePos
        {
            get
            {
                int result = 0;
                 
                lock (m_Lock)
                {
                    for (int i = m_ScreenTop; i < m_Line; i++)
                        result += m_ScreenRight + 1 + m_VideoNewLine.Length;
                    
                    result += m_Col;
                }

                return result;
            }
        }

        /// <summary>
        /// Zero-based coordinates. Each axis is checked on its own, so an out-of-range value leaves
        /// that axis unchanged while the other still moves. For example, GotoXY(100, 3) on an
        /// 80-column screen changes only the row. The cursor refresh is raised even if nothing
        /// moved.
        /// </summary>
        public void GotoXY(int x, int y)
        {
            lock (m_Lock)
            {
                if (x >= m_ScreenLeft && x <= m_ScreenRight)
                    m_Col = x;

                if (y >= m_ScreenTop && y <= m_ScreenBottom)
                    m_Line = y;

                RefresCursor(); // write event "invalidate" or "Refresh"
            }
        }

        public int WhereX
        {
            get
            {
                return m_Col;
            }

        }

        public int WhereY
        {
            get
            {
                return m_Line;
            }
        }

        public SuperCom.TTERMTYPE TermType
        {
            get
            {
                return m_TermType;
            }

            set
            {
                m_TermType = value;
            }
        }
        
        public bool LocalEcho
        {
            get
            {
                return m_LocalEcho;
            }

            set
            {
                m_LocalEcho = value;
            }
        }

        public int ScreenLeft
        {
            get
            {
                return m_ScreenLeft;
            }
        }

        public int ScreenRight
        {
            get
            {
                return m_ScreenRight;
            }
        }

        public int ScreenTop
        {
            get
            {
                return m_ScreenTop;
            }
        }

        public int ScreenBottom
        {
            get
            {
                return m_ScreenBottom;
            }
        }

        // Private methods
        private int DoWriteStr(string sText)
        {
            char ch;
            int i = 0;
            int len = sText.Length;
            // Works on local copies of the cursor and writes them back once at the end.
            int nY = chgLineFrom = m_Line;
            int nX = m_Col;

            lock (m_Lock)
            {
                while (i < len)
                {
                    ch = sText[i++];
                    m_scr[nY, nX] = ch;
                    nX++;

                    if (nX > m_ScreenRight)
                    {
                        nX = m_ScreenLeft;
                        nY++;
                    }

                    // Past the bottom the position is pinned to the bottom row's left edge; the
                    // character that triggered this was already stored in the last cell.
                    if (nY > m_ScreenBottom)
                    {
                        nY = m_ScreenBottom;
                        nX = m_ScreenLeft;

                        // With scrolling off the loop ends here, and i already counts the
                        // character just stored, so the remaining characters are dropped.
                        if (!bScroll) break;

                        // DoScroll shifts the rows up and leaves the bottom row's old cells in
                        // place for the following characters to overwrite.
                        DoScroll();
                    }
                }

                chgLineTo = m_Line = nY;
                m_Col = nX;
            }

            return i;
        }

        /// <summary>
        /// After the write the cursor goes to the left edge of the next row through GotoXY. On the
        /// bottom row that row is rejected, so only the column resets and nothing scrolls.
        /// </summary>
        public int WriteLnStr(string sText)
        {
            int result = DoWriteStr(sText);
            GotoXY(m_ScreenLeft, m_Line + 1);
            RefresScreen(); // write event "invalidate" or "Refresh"
            return result;
        }
        
        public int WriteStr(string sText)
        {
            int result = DoWriteStr(sText);
            RefresScreen(); // write event "invalidate" or "Refresh"
            return result;
        }

        public int WriteChar(char cch)
        {
            return WriteStr(Convert.ToString(cch));
        }

        public int WriteLnChar(char cch)
        {
            return WriteLnStr(Convert.ToString(cch));
        }

        /// <summary>
        /// Rows below the cursor move up one, the cursor row is lost and the bottom row is filled;
        /// the cursor does not move.
        /// </summary>
        public void LineDelete()
        {
            int Y, X, dX;

            lock (m_Lock)
            {
                for (Y = m_Line; Y < m_ScreenBottom; Y++)
                    for (dX = 0; dX <= m_ScreenRight; dX++)
                        m_scr[Y, dX] = m_scr[Y + 1, dX];

                for (X = 0; X <= m_ScreenRight; X++)
                    m_scr[m_ScreenBottom, X] = m_VideoFillChar;

                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        public void LineInsert()
        {
            int Y, X, dX;

            lock (m_Lock)
            {
                // Copies from the bottom upward so each row is read before it is overwritten; the
                // old bottom row is discarded.
                for (Y = m_ScreenBottom - 1; Y >= m_Line; Y--)
                    for (dX = 0; dX <= m_ScreenRight; dX++)
                        m_scr[Y + 1, dX] = m_scr[Y, dX];

                for (X = 0; X <= m_ScreenRight; X++)
                    m_scr[m_Line, X] = m_VideoFillChar;

                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        /// <summary>
        /// Same shift as LineDelete but starting from the top row, so the top row is lost whatever
        /// the cursor row is.
        /// </summary>
        public void ScrollUp()
        {
            int Y, X, dX;

            lock (m_Lock)
            {
                for (Y = m_ScreenTop; Y < m_ScreenBottom; Y++)
                    for (dX = 0; dX <= m_ScreenRight; dX++)
                        m_scr[Y, dX] = m_scr[Y + 1, dX];

                for (X = 0; X <= m_ScreenRight; X++)
                    m_scr[m_ScreenBottom, X] = m_VideoFillChar;

                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        public void ScrollDown()
        {
            int Y, X, dX;

            lock (m_Lock)
            {
                // Bottom-up copy as in LineInsert; the old bottom row is discarded and the top row
                // is blanked.
                for (Y = m_ScreenBottom - 1; Y >= m_ScreenTop; Y--)
                    for (dX = 0; dX <= m_ScreenRight; dX++)
                        m_scr[Y + 1, dX] = m_scr[Y, dX];

                for (X = 0; X <= m_ScreenRight; X++)
                    m_scr[m_ScreenTop, X] = m_VideoFillChar;

                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        public void CharInsert()
        {
            int X;

            lock (m_Lock)
            {
                // Walks right to left so each cell is copied before it is overwritten. The
                // character in the rightmost column falls off, and the cursor column becomes the
                // fill character.
                for (X = m_ScreenRight - 1; X >= m_Col; X--)
                    m_scr[m_Line, X + 1] = m_scr[m_Line, X];

                m_scr[m_Line, m_Col] = m_VideoFillChar;
                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        /// <summary>
        /// Shifts the rest of the row left over the cursor column and fills the rightmost cell;
        /// other rows and the cursor stay put.
        /// </summary>
        public void CharDelete()
        {
            int X;

            lock (m_Lock)
            {
                for (X = m_Col; X < m_ScreenRight; X++)
                    m_scr[m_Line, X] = m_scr[m_Line, X + 1];

                m_scr[m_Line, m_ScreenRight] = m_VideoFillChar;
                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        public void ClrScr()
        {
            FillScreen(m_VideoFillChar);
        }

        /// <summary>
        /// Clears from the cursor column through the right edge, including the cursor cell, without
        /// moving the cursor.
        /// </summary>
        public void ClrEol()
        {
            int Y, X;

            lock (m_Lock)
            {
                Y = m_Line;
                for (X = m_Col; X <= m_ScreenRight; X++)
                    m_scr[Y, X] = m_VideoFillChar;

                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        public bool Scroll
        {
            get
            {
                return bScroll;
            }
            set
            {
                bScroll = value;
            }
        }

        /// <summary>
        /// Moves every row up by one without clearing the bottom row, then refreshes; DoWriteStr
        /// calls it while already holding the lock.
        /// </summary>
        private void DoScroll()
        {
            int Y, X;

            lock (m_Lock)
            {
                for (Y = m_ScreenTop; Y < m_ScreenBottom; Y++)
                {
                    for (X = m_ScreenLeft; X <= m_ScreenRight; X++)
                    {
                        m_scr[Y, X] = m_scr[Y + 1, X];
                    }
                }

                RefresScreen(); // write event "invalidate" or "Refresh"
            }
        }

        // VT52 terminal
        private void VT52_Clear(bool bClearAll)
        {
            // true clears to the end of the screen, false only to the end of the cursor row.
            if (bClearAll)
            {
                int X, Y;

                // Clears from the cursor to the end of the screen; the cursor is saved and
                // restored because clearing the lines below moves it.
                Y = WhereY;
                X = WhereX;
                ClrEol();
                // Rows below the cursor are cleared from their left edge.
                for (int i = Y + 1; i <= m_ScreenBottom; i++)
                {
                    GotoXY(m_ScreenLeft, i);
                    ClrEol();
                }
                GotoXY(X, Y);
            }
            else
            {
                ClrEol();
            }
        }

        /// <summary>
        /// Clamps the one-based position to rows 1..25 and columns 1..80. These limits are fixed
        /// and do not follow the screen size. For example, X 0 and Y 30 become X 1 and Y 25.
        /// </summary>
        private void VT52_CheckXY(ref SuperCom.TSCRPOS ScrPos)
        {
            if (ScrPos.Y > 25) ScrPos.Y = 25;
            if (ScrPos.X > 80) ScrPos.X = 80;

            if (ScrPos.Y < 1) ScrPos.Y = 1;
            if (ScrPos.X < 1) ScrPos.X = 1;
        }

        private void VT52_GotoXY(ref SuperCom.TSCRPOS ScrPos)
        {
            // Event positions are one-based and the grid is zero-based, so (1,1) is the top-left
            // cell; an axis out of range is left unchanged by GotoXY.
            GotoXY(ScrPos.X - 1, ScrPos.Y - 1);
        }

        private void VT52_GetXY(ref SuperCom.TSCRPOS ScrPos)
        {
            ScrPos.X = (short)(WhereX + 1);
            ScrPos.Y = (short)(WhereY + 1);
        }

        private void VT52_UserFunction(int Com, byte[] VT52Msg)
        {
            // The first message byte selects the action, so an empty array throws
            // IndexOutOfRangeException.
            char cmdChar = Convert.ToChar(VT52Msg[0]);

            switch (cmdChar)
            {
                case 'Z': // Identify
                    // Identify is answered by sending ESC, '/', 'Z' to port Com.
                    SuperCom.ComWrite(Com, (byte)27);
                    SuperCom.ComWrite(Com, (byte)'/');
                    SuperCom.ComWrite(Com, (byte)'Z');
                    break;

                case '<': // Switch mode to ANSI
                    break;

                case 'P': // L1 key
                    break;

                case 'Q': // L2 key
                    break;

                case 'R': // L3 key
                    break;

                case 'S': // L4 key
                    break;
            }
        }

        public int HandleTerminalVT52(OnTerminalEventArgs e)
        {
            // EventCode is read as a VT52 action, and codes not listed are ignored. ScrPos is
            // copied into a local so the helpers can take it by ref, then written back to e, which
            // is how GETXY and CHECKXY return a position.
            SuperCom.TVT52ACTION VT52Action = (SuperCom.TVT52ACTION) e.EventCode;
            SuperCom.TSCRPOS ScrPos = e.ScrPos;

            switch (VT52Action)
            {
                case SuperCom.TVT52ACTION.cfVT52GETXY:
                    VT52_GetXY(ref ScrPos);
                    break;
                
                case SuperCom.TVT52ACTION.cfVT52GOTOXY:
                    VT52_GotoXY(ref ScrPos);
                    break;

                case SuperCom.TVT52ACTION.cfVT52CHECKXY:
                    VT52_CheckXY(ref ScrPos);
                    break;
                
                case SuperCom.TVT52ACTION.cfVT52CLEAREOS:
                    VT52_Clear(true);
                    break;
                
                case SuperCom.TVT52ACTION.cfVT52CLEAREOL:
                    VT52_Clear(false);
                    break;
                
                case SuperCom.TVT52ACTION.cfVT52USER:
                    VT52_UserFunction(e.ComId, e.Msg);
                    break;
            }

            e.ScrPos = ScrPos;
            return 0;
        }

        // ANSI terminal
        private void ANSI_ClearScr(ref SuperCom.TSCRPOS ScrPos, short nClearCode)
        {
            int i;

            switch (nClearCode)
            {
                case 0:
                    ClrEol();

                    for (i = ScrPos.Y + 1; i <= 25; i++)
                    {
                        GotoXY(ScreenLeft, i);
                        ClrEol();
                    }

                    GotoXY(ScrPos.X + 1, ScrPos.Y + 1);
                    break;

                case 1:
                    for (i = 1; i < ScrPos.Y; i++)
                    {
                        GotoXY(ScreenLeft, i);
                        ClrEol();
                    }

                    GotoXY(ScreenLeft, ScrPos.Y + 1);

                    // Each space goes through WriteChar, so it advances the cursor and raises a
                    // screen refresh per character.
                    for (i = 1; i <= ScrPos.X; i++)
                        WriteChar(' ');

                    GotoXY(ScrPos.X + 1, ScrPos.Y + 1);
                    break;

                case 2:
                    ClrScr();
                    ScrPos.X = 1;
                    ScrPos.Y = 1;
                    break;
            } // switch
        }

        /// <summary>
        /// Code 0 clears from the cursor to the end of the row. Code 1 blanks ScrPos.X cells from
        /// the left edge, and code 2 blanks 80 cells, the default row width. Codes 1 and 2 write
        /// spaces and then reposition the cursor; other codes do nothing.
        /// </summary>
        private void ANSI_ClearEol(ref SuperCom.TSCRPOS ScrPos, short nClearCode)
        {
            int i, EndX;

            switch (nClearCode)
            {
                case 0:
                    ClrEol();
                    break;

                case 1:
                case 2:
                    if (nClearCode == 1)
                        EndX = ScrPos.X;
                    else
                        EndX = 80;

                    GotoXY(ScreenLeft, ScrPos.Y + 1);

                    for (i = 1; i <= EndX; i++)
                        WriteChar(' ');

                    GotoXY(ScrPos.X + 1, ScrPos.Y + 1);
                    break;
            }
        }
        
        /// <summary>
        /// Moves the cursor, then deletes nCount characters one at a time; a count of zero or less
        /// only moves the cursor.
        /// </summary>
        private void ANSI_DeleteChar(ref SuperCom.TSCRPOS ScrPos, short nCount)
        {
            GotoXY(ScrPos.X + 1, ScrPos.Y + 1);

            for (int i = 0; i < nCount; i++)
                CharDelete();
        }

        private void ANSI_DeleteLine(ref SuperCom.TSCRPOS ScrPos, short nCount)
        {
            GotoXY(ScrPos.X + 1, ScrPos.Y + 1);

            for (int i = 0; i < nCount; i++)
                LineDelete();
        }

        /// <summary>
        /// Inserts nCount blanks at the moved cursor, each shifting the row right by one.
        /// </summary>
        private void ANSI_InsertChar(ref SuperCom.TSCRPOS ScrPos, short nCount)
        {
            GotoXY(ScrPos.X + 1, ScrPos.Y + 1);

            for (int i = 0; i < nCount; i++)
                CharInsert();
        }

        private void ANSI_InsertLine(ref SuperCom.TSCRPOS ScrPos, short nCount)
        {
            GotoXY(ScrPos.X + 1, ScrPos.Y + 1);

            for (int i = 0; i < nCount; i++)
                LineInsert();
        }

        /// <summary>
        /// Scrolls the whole screen up nCount times, one refresh each; ScrPos is passed through
        /// unchanged.
        /// </summary>
        private void ANSI_ScrollUp(ref SuperCom.TSCRPOS ScrPos, short nCount)
        {
            for (int i = 0; i < nCount; i++)
                ScrollUp();
        }

        private void ANSI_ScrollDown(ref SuperCom.TSCRPOS ScrPos, short nCount)
        {
            for (int i = 0; i < nCount; i++)
                ScrollDown();
        }

        private void ANSI_SetVideo(short VideoAction)
        {
            switch(VideoAction)
            {
                case 0: // Normal mode (all attributes off)
                    break;

                case 30:
                    break;

                case 40:
                    break;
            }
        }

        /// <summary>
        /// Same fixed 1..25 and 1..80 clamp as the VT52 check.
        /// </summary>
        private void ANSI_CheckXY(ref SuperCom.TSCRPOS ScrPos)
        {
            if (ScrPos.Y > 25) ScrPos.Y = 25;
            if (ScrPos.X > 80) ScrPos.X = 80;

            if (ScrPos.Y < 1) ScrPos.Y = 1;
            if (ScrPos.X < 1) ScrPos.X = 1;
        }

        private void ANSI_GotoXY(ref SuperCom.TSCRPOS ScrPos)
        {
            GotoXY(ScrPos.X - 1, ScrPos.Y - 1);
        }

        private void ANSI_GetXY(ref SuperCom.TSCRPOS ScrPos)
        {
            ScrPos.X = (short)(WhereX + 1);
            ScrPos.Y = (short)(WhereY + 1);
        }

        private void ANSI_UserFunction(int Com, byte[] ANSIMsg)
        {
        }

        public int HandleTerminalANSI(OnTerminalEventArgs e)
        {
            // wParam carries the clear code for the clear actions and the repeat count for delete,
            // insert and scroll. ScrPos is copied and written back as in the VT52 handler.
            SuperCom.TANSIACTION AnsiAction = (SuperCom.TANSIACTION)e.EventCode;
            SuperCom.TSCRPOS ScrPos = e.ScrPos;

            switch (AnsiAction)
            {
                case SuperCom.TANSIACTION.cfANSIGETXY:
                    ANSI_GetXY(ref ScrPos);
                    break;
                
                case SuperCom.TANSIACTION.cfANSIGOTOXY:
                    ANSI_GotoXY(ref ScrPos);
                    break;

                case SuperCom.TANSIACTION.cfANSICHECKXY:
                    ANSI_CheckXY(ref ScrPos);
                    break;

                case SuperCom.TANSIACTION.cfANSICLEARSCR:
                    ANSI_ClearScr(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfANSICLEAREOL:
                    ANSI_ClearEol(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfANSIDELCHAR:
                    ANSI_DeleteChar(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfANSIDELLINE:
                    ANSI_DeleteLine(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfANSIINSCHAR:
                    ANSI_InsertChar(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfANSIINSLINE:
                    ANSI_InsertLine(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfSCROLLDOWN:
                    ANSI_ScrollDown(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfSCROLLUP:
                    ANSI_ScrollUp(ref ScrPos, e.wParam);
                    break;

                case SuperCom.TANSIACTION.cfANSIUSER:
                    ANSI_UserFunction(e.ComId, e.Msg);
                    break;
            }

            e.ScrPos = ScrPos;
            return 0;
        }

        public void OnTerminal(OnTerminalEventArgs e)
        {
            // Stays -1 when TermType is neither VT52 nor ANSI; otherwise it becomes the handler's
            // 0.
            e.RetCode = -1;

            if (TermType == SuperCom.TTERMTYPE.TT_VT52)
            {
                e.RetCode = HandleTerminalVT52(e);
            }
            else if (TermType == SuperCom.TTERMTYPE.TT_ANSI)
            {
                e.RetCode = HandleTerminalANSI(e);
            }
        }
    } // Class

} // namespace
