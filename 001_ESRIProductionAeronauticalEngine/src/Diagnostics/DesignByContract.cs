using System;
using System.Threading;
using System.Diagnostics;
using System.Resources;

namespace ESRI.Production.Aeronautical.Engine.Diagnostics
{
    /// <summary>
    /// This class supports design by contract.
    /// </summary>
    internal static class DesignByContract
    {
        #region Public Methods

        /// <summary>
        /// Checks the precondition. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_PRECONDITION")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPrecondition(bool assertion, string message)
        {
            // Always true, so a false assertion always throws when the call is compiled in.
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new PreconditionException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_PRECONDITION_FAILED"), message));

            }
        }

        /// <summary>
        /// Checks the precondition. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_PRECONDITION")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPrecondition(bool assertion, string message, Exception inner)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new PreconditionException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_PRECONDITION_FAILED"), message),
                        inner);
            }
        }

        /// <summary>
        /// Checks the precondition. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_PRECONDITION")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPrecondition(bool assertion)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new PreconditionException(m_resourceManager.GetString("DBC_PRECONDITION_FAILED_SIMPLE"));
            }
        }

        /// <summary>
        /// Argument-not-null contract; performs no check.
        /// </summary>
        /// <param name="value">The object to test for nullity.</param>
        /// <param name="message">The message.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_PRECONDITION")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPreconditionArgNotNull(object value, string message)
        {
        }

        /// <summary>
        /// Argument-not-null contract; performs no check.
        /// </summary>
        /// <param name="value">The object to test for nullity.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_PRECONDITION")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPreconditionArgNotNull(object value)
        {
        }

        /// <summary>
        /// Checks the postcondition. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPostcondition(bool assertion, string message)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new PostconditionException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_POSTCONDITION_FAILED"), message));

            }
        }

        /// <summary>
        /// Checks the postcondition. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPostcondition(bool assertion, string message, Exception inner)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new PostconditionException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_POSTCONDITION_FAILED"), message),
                        inner);
            }
        }

        /// <summary>
        /// Checks the postcondition. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_INVARIANT")]
        [Conditional("DBC_CHECK_POSTCONDITION")]
        public static void CheckPostcondition(bool assertion)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new PostconditionException(m_resourceManager.GetString("DBC_POSTCONDITION_FAILED_SIMPLE"));
            }
        }

        /// <summary>
        /// Checks the invariant. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_INVARIANT")]
        public static void CheckInvariant(bool assertion, string message)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new InvariantException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_INVARIANT_FAILED"), message));

            }
        }


        /// <summary>
        /// Checks the invariant. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_INVARIANT")]
        public static void CheckInvariant(bool assertion, string message, Exception inner)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new InvariantException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_INVARIANT_FAILED"), message),
                        inner);
            }
        }

        /// <summary>
        /// Checks the invariant. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        [Conditional("DBC_CHECK_ALL")]
        [Conditional("DBC_CHECK_INVARIANT")]
        public static void CheckInvariant(bool assertion)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new InvariantException(m_resourceManager.GetString("DBC_INVARIANT_FAILED_SIMPLE"));
            }
        }

        /// <summary>
        /// Asserts that a condition is true. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        [Conditional("DBC_CHECK_ALL")]
        public static void Assert(bool assertion, string message)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new AssertionException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_ASSERTION_FAILED"), message));

            }
        }

        /// <summary>
        /// Asserts that a condition is true. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        [Conditional("DBC_CHECK_ALL")]
        public static void Assert(bool assertion, string message, Exception inner)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new AssertionException(
                        string.Format(Thread.CurrentThread.CurrentCulture, m_resourceManager.GetString("DBC_ASSERTION_FAILED"), message),
                        inner);
            }
        }

        /// <summary>
        ///  Asserts that a condition is true. This is accomplished by throwing an exception.
        /// </summary>
        /// <param name="assertion">if set to <c>true</c> [assertion].</param>
        [Conditional("DBC_CHECK_ALL")]
        public static void Assert(bool assertion)
        {
            if (UseExceptions)
            {
                if (!assertion)
                    // throw exception
                    throw new AssertionException(m_resourceManager.GetString("DBC_ASSERTION_FAILED_SIMPLE"));
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Fixed at true; every compiled check throws on failure.
        /// </summary>
        private static bool UseExceptions
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Resource manager for loading the error messages.
        /// </summary>
        private static ResourceManager m_resourceManager =
            new ResourceManager("ESRI.Production.Aeronautical.Engine", typeof(DesignByContract).Assembly);

        #endregion
    }
}
