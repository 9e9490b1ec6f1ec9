using System;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Event data that carries the IDs of the objects a constraint applies to. The array is stored
    /// and returned by reference.
    /// </summary>
    public class CustomConstraintEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor defining properties for CustomConstraintEventArgs.
        /// </summary>
        public CustomConstraintEventArgs(int[] ID)
        {
            m_intIDs = ID;
        }

        /// <summary>
        /// Gets the id for the constraint object.
        /// </summary>
        public int[] ID
        {
            get { return m_intIDs; }
        }

        private int[] m_intIDs;
    }
}
