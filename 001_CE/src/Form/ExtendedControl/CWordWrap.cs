/*
 * Breaks text into lines that fit a width, measuring with the Graphics and Font passed to the
 * constructor, and reports the resulting box through p_size. WrapText scans one character at a
 * time and builds the current word. At the first character after whitespace, it measures the line
 * plus the pending word with CheckLineLength, then either appends the word or closes the line and
 * carries the word over. With p_bDots set, CheckForDots decides whether another line would
 * overflow the height, and AddDots then truncates the line with "...". CheckForDots overwrites
 * m_size during the scan, and the final CalcSizeOfText sets it again.
 */
using System;
using System.Drawing;
using System.Text;


namespace CE.Form.ExtendedControl
{
    /// <summary>
    /// Summary description for CWordWrap.
    /// </summary>
    public partial class CWordWrap
    {
        protected Graphics m_graphics = null;
        protected Font m_font = null;
        /// <summary>
        /// Height of one line, measured once from "A". All height calculations use it.
        /// </summary>
        protected float m_fCharHeight = 0;
        
        /// <summary>
        /// Size of the most recent wrap result.
        /// </summary>
        private Size    m_size = Size.Empty;

        private string m_sDots = "...";
        private bool m_bDots = false;
        public Size p_size
        {
            get { return m_size; }
        }

        public bool p_bDots
        {
            get { return m_bDots; }
            set { m_bDots = value; }
        }

        /// <summary>
        /// Extra vertical space added in the overflow test of CheckForDots.
        /// </summary>
        private int m_nVSpace = 0;
        public int p_nVSpace
        {
            get { return m_nVSpace; }
            set { m_nVSpace = value; }
        }

        public CWordWrap(Graphics g, Font font)
        {
            m_graphics = g;
            m_font = font;
            Initialize();
        }

        protected void Initialize()
        {
            SizeF sizeFont = new SizeF();
            // Must run before WrapText. The constructor calls it.
            sizeFont = m_graphics.MeasureString("A", m_font);
            m_fCharHeight = sizeFont.Height;
        }

        /// <summary>
        /// Breaks the text at whitespace into lines narrower than size.Width, joined with '\n'.
        /// With p_bDots set, it stops at the line that would overflow size.Height and ends that
        /// line with dots. sText must not be null; empty text returns "" and keeps size as p_size.
        /// </summary>
        public string WrapText(string sText, Size size)
        {
            if (sText.Length == 0)
            {
                m_size = size;
                return "";
            }

            //replaces an escaped "\n" with a line break
            sText = sText.Replace("\\n", "\n");

            StringBuilder sbTotalLines = new StringBuilder(sText.Length);
            StringBuilder sbNextWord = new StringBuilder();

            // nLineCounter counts each emitted line plus each '\n' in the text. It feeds both the
            // dots test and the final height.
            int nTxtIdx = 0;
            bool bEndReached = nTxtIdx >= sText.Length;
            int nLineCounter = 0;
            bool bDotsWritten = false;


            while (!bEndReached
                && !bDotsWritten)
            {
                // Set when the pending word does not fit. That ends the inner loop and leaves the
                // word in sbNextWord for the next line.
                bool bLineLongEnough = false;
                // Set after whitespace, meaning a word boundary has passed. The fit check runs at
                // the next non-whitespace character.
                bool bNewLine = false;
                StringBuilder sbNextLine = new StringBuilder();

                //add letters from next word to next line
                if (sbNextWord.Length > 0)
                {
                    // A word carried over from the previous line starts the new line.
                    sbNextLine.Append(sbNextWord);
                    sbNextWord = new StringBuilder();
                }
                while (!bEndReached
                    && !bLineLongEnough
                    && !bDotsWritten)
                {
                    //checks for return from text
                    if (sText[nTxtIdx] == '\n')
                        nLineCounter++;
                        
                    //checks for whitespace char
                    if (Char.IsWhiteSpace(sText[nTxtIdx]))
                        bNewLine = true;
                    else if (bNewLine)
                    {
                        //checks if next word can be put into line
                        bLineLongEnough = !CheckLineLength(sbNextLine.ToString() + sbNextWord.ToString(), size);

                        // On overflow, nTxtIdx is not advanced, so the current character is
                        // processed again in the next line.
                        if (bLineLongEnough)
                        {
                            if (m_bDots
                                && CheckForDots(nLineCounter + 1, size))
                            {
                                // Truncates the pending word into the current line with "..." and
                                // ends the wrap.
                                AddDots(ref sbNextLine, sbNextWord.ToString(), size.Width);
                                bDotsWritten = true;
                            }
                        }
                        else
                        {
                            // The word fits, together with its trailing whitespace, which is
                            // stored as part of the word.
                            sbNextLine.Append(sbNextWord);
                            sbNextWord = new StringBuilder();
                        }
                        bNewLine = false;
                    }
                    //add letter to next word
                    if (!bLineLongEnough)               
                    {
                        // Whitespace is appended too, so each word carries its trailing spaces or
                        // newlines.
                        sbNextWord.Append(sText[nTxtIdx]);
                        nTxtIdx++;
                    }
                    
                    bEndReached = nTxtIdx >= sText.Length;
                    if (bEndReached)
                    {
                        // At the end of the text the last word is checked. For example, with "aa
                        // bb" where only "aa " fits, this appends '\n' to give "aa \nbb", and
                        // nLineCounter ends at 2.
                        bLineLongEnough = !CheckLineLength(sbNextLine.ToString() + sbNextWord.ToString(), size);
                        if (bLineLongEnough)
                            if (m_bDots
                                && CheckForDots(nLineCounter + 1, size))
                            {
                                AddDots(ref sbNextLine, sbNextWord.ToString(), size.Width);
                                bDotsWritten = true;
                            }
                            else
                            {
                                // The overflowing last word goes onto a new line inside the same
                                // line buffer.
                                sbNextLine.Append('\n');
                                nLineCounter++;
                            }

                        if (!bDotsWritten)
                            sbNextLine.Append(sbNextWord);
                        
                        sbNextWord = new StringBuilder();
                    }
                }

                // Lines are joined with '\n', placed only between them.
                if (sbTotalLines.Length > 0)
                    sbTotalLines.Append('\n');
                sbTotalLines.Append(sbNextLine);
                nLineCounter++;
            }

            // The height comes from the line count, including newlines that were already in the
            // text.
            this.CalcSizeOfText(nLineCounter, size);

            return sbTotalLines.ToString();
        }


        /// <summary>
        /// Sets m_size to the box width and the height of nLines lines.
        /// </summary>
        private void CalcSizeOfText(int nLines, Size size)
        {
            // For example, 3 lines with a line height of 13.2 give Ceiling(39.6) = 40.
            m_size = new Size(size.Width, (int)Math.Ceiling(nLines * m_fCharHeight));
        }

        private bool CheckLineLength(string sLine, Size size)
        {
            bool bValid = false;
            try
            {
                SizeF sizeFont = new SizeF();
                sizeFont = m_graphics.MeasureString(sLine, m_font);
                // The width must be strictly less than the box width. A failed measurement counts
                // as not fitting.
                bValid = sizeFont.Width < size.Width;
            }
            catch
            {
            }
            return bValid;
        }

        private bool CheckForDots(int nLines, Size size)
        {
            
            bool bValid = false;
            this.CalcSizeOfText(nLines, size);
            // True when there is no room for one more line. For example, a line height of 14 with
            // 3 lines gives 42, and 42 + 2 + 14 = 58, which exceeds a box height of 50.
            if (m_size.Height + m_nVSpace + m_fCharHeight > size.Height)
                bValid = true;
            return bValid;
        }

        private void AddDots(ref StringBuilder sNextLine, string sNextWord, int nWidth)
        {
            bool bEndReached = false;
            int nCounter = 0;

            SizeF sizeFont = new SizeF();
            float fWidthDots = 0;
            sizeFont = m_graphics.MeasureString(m_sDots, m_font);
            fWidthDots = sizeFont.Width;

            // Adds characters of the word while the line plus that character plus the dots still
            // fits, then appends the dots.
            while (!bEndReached && nCounter < sNextWord.Length)
            {
                sizeFont = new SizeF();
                sizeFont = m_graphics.MeasureString(sNextLine.ToString() + sNextWord[nCounter], m_font);
                bEndReached = sizeFont.Width + fWidthDots > nWidth;
                if (!bEndReached)
                {
                    sNextLine.Append(sNextWord[nCounter]);
                    nCounter++;
                }
            }
            sNextLine.Append(m_sDots);
        }
    }
}
