using System;
using System.Text;
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// A lexer class (tokenizer) for SUA names.
    /// </summary>
    public class SUAScanner
    {

        #region Private Members

        /// <summary>
        /// The SUA to analyze.
        /// </summary>
        string m_source = "";

        /// <summary>
        /// The current position within the source.
        /// </summary>
        int m_position = 0;

        /// <summary>
        /// The nfa used to identify tokens.
        /// </summary>
        readonly SUANFA m_suaNfa;

        #endregion   
        #region Public Methods

        #region Constructor

        /// <summary>
        /// Constructor that takes a new SUA String to scan.
        /// </summary>
        /// <param name="source">The string to scan</param>
        public SUAScanner(String source)
        {
            // reset is called before the automaton is built, which works because reset only
            // touches the source and position.
            this.reset(source);
            m_suaNfa = new SUANFA();
        }
        #endregion
        
        /// <summary>
        /// Get the next token.
        /// </summary>
        /// <returns>The next token if any remain, otherwise empty string.</returns>
        public string next()
        {
            while(m_position < this.m_source.Length)
            {
                // Skip the same separators that SUANFA treats as token ends, so each token starts
                // on a non-separator character.
                if(Char.IsWhiteSpace(m_source[m_position]) || m_source[m_position] == '_')
                {
                    m_position++;
                }
                else
                {
                    // createToken always consumes at least one character here, since the automaton
                    // accepts any first non-separator character from Start.
                    return createToken();
                }
            }
            // An empty string marks the end of input; callers loop until they get it, so no token
            // can be empty.
            return "";
        }

        /// <summary>
        /// Return all the Tokens within the source.
        /// </summary>
        /// <returns>The list of tokens.</returns>
        public List<string> all()
        {
            List<string> tokens = new List<string>();
            // Rewind so all() returns every token even after next() has been called; passing the
            // current source keeps it unchanged.
            this.reset(m_source);
            if (!String.IsNullOrEmpty(m_source))
            {
                string temp = "";
                while (!String.IsNullOrEmpty(temp = next()))
                {
                    tokens.Add(temp);
                }
            }
            return tokens;
        }

        /// <summary>
        /// Reset the scanner state to a specified source string.
        /// </summary>
        /// <param name="source">The string to scan. If none is supplied, reset the scanner to scan whatever was previously processed.</param>
        public void reset(String source = "")
        {
            // An empty or null source keeps the previous one, so reset() with no argument only
            // rewinds.
            if (!String.IsNullOrEmpty(source))
                this.m_source = source;
            this.m_position = 0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create a token from the characters that start at the current position.
        /// </summary>
        /// <returns>A string token.</returns>
        String createToken()
        {
            StringBuilder builder = new StringBuilder();

            // Each token starts the automaton afresh; left-over state would change how the first
            // character is judged.
            this.m_suaNfa.reset();
            // The character that stops the automaton is not consumed; it stays at m_position and
            // starts the next token.
            while (this.m_position < m_source.Length && m_suaNfa.next(m_source[m_position]))
            {
                builder.Append(m_source[m_position]);
                m_position++;
            }

            return builder.ToString();
        }
        #endregion
    }
}
