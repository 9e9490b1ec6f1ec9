using System;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// Implements a simple nfa that is not table-driven.
    /// </summary>
    internal class SUANFA
    {
        /// <summary>
        /// The nfa states.
        /// </summary>
        enum nfa_state : int
        {
            Start = 0,
            Letter = 1,
            Digit = 2,
            Dash = 3,
            Space = 4
        };

        /// <summary>
        /// The current state of the nfa.
        /// </summary>
        nfa_state m_currentState = nfa_state.Start;

        /// <summary>
        /// The type for the previously processed character.
        /// </summary>
        nfa_state m_previousType = nfa_state.Start;

        /// <summary>
        /// Reset the state of the nfa.
        /// </summary>
        public void reset()
        {
            m_currentState = nfa_state.Start;
            m_previousType = nfa_state.Start;
        }


        /// <summary>
        /// Get the next character.
        /// </summary>
        /// <param name="c">The character to process.</param>
        /// <returns>False when a token has been identified, otherwise true.</returns>
        public bool next(char c)
        {
            // A dash never ends a token by itself; whether the token continues is decided by the
            // character after it.
            if (c == '-')
            {
                return processDash();
            }
            else if (Char.IsDigit(c))
            {
                // Digits, whitespace and underscores are tested before the letter fallback, so any
                // other character, including punctuation, counts as a letter.
                return processDigit();
            }
            else if (Char.IsWhiteSpace(c) || c == '_')
            {
                // Whitespace and underscore are separators, matching the characters SUAScanner
                // skips between tokens.
                return processSpace();
            }

            return processLetter();
        }

        /// <summary>
        /// Process a letter character.
        /// </summary>
        /// <returns>True to continue processing, false when the token has been determined.</returns>
        private bool processLetter()
        {
            // Save the old state before overwriting it, because the switch decides on the state
            // the letter follows.
            nfa_state oldState = m_currentState;
            m_currentState = nfa_state.Letter;
            switch (oldState)
            {
                case nfa_state.Start:
                case nfa_state.Letter:
                    return true;
                case nfa_state.Dash:
                    // A dash joins a letter only after digits, so "12-A" stays one token while
                    // "A-B" splits into "A-" and "B".
                    return m_previousType == nfa_state.Digit;
                case nfa_state.Space:
                    // A letter after a digit, or after a separator, starts a new token; "R2508A"
                    // scans as "R2508" then "A".
                    return false;
                case nfa_state.Digit:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Process a space character.
        /// </summary>
        /// <returns>True to continue processing, false when the token has been determined.</returns>
        private bool processSpace()
        {
            // A separator always ends the token and is never appended to it.
            m_currentState = nfa_state.Space;
            return false;
        }

        /// <summary>
        /// Process a digit.
        /// </summary>
        /// <returns>True to continue processing, false when the token has been determined.</returns>
        private bool processDigit()
        {
            // Save the old state before overwriting it, because the switch decides on the state
            // the digit follows.
            nfa_state oldState = m_currentState;
            m_currentState = nfa_state.Digit;
            switch (oldState)
            {
                case nfa_state.Start:
                case nfa_state.Digit:
                    return true;
                case nfa_state.Dash:
                    // A dash joins a digit only after letters, so "R-2508" stays one token while
                    // "12-34" splits into "12-" and "34".
                    return m_previousType == nfa_state.Letter;
                case nfa_state.Space:
                    return false;
                case nfa_state.Letter:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Process a dash.
        /// </summary>
        /// <returns>True to continue processing, false when the token has been determined.</returns>
        private bool processDash()
        {
            // Remember what came before the dash; after a run of dashes this becomes Dash, so
            // neither letters nor digits can follow and the token ends there.
            m_previousType = m_currentState;
            m_currentState = nfa_state.Dash;
            return true;
        }
    }
}
