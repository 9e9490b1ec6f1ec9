using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Manages the life time of a dictionary of COM exposed (Reference) objects.
    /// </summary>
    internal class ComObjectLifetimeHelper : IDisposable
    {
        /// <summary>
        /// Collection of Reference objects to manage the lifetime of.
        /// </summary>
        private IDictionary<object, int> m_oObjects = new Dictionary<object, int>();

        /// <summary>
        /// COM helper
        /// </summary>
        public ComObjectLifetimeHelper()
        {
        }

        /// <summary>
        /// Releases all local objects referenced on object death
        /// </summary>
        ~ComObjectLifetimeHelper()
        {

            // Runs only if Dispose was not called, since Dispose suppresses finalization.
            ReleaseAllObjects();

        }

        /// <summary>
        /// Add an instance of a Reference object to the dictionary.
        /// </summary>
        /// <param name="comObject">Reference object.</param>
        public void ManageLifetime(object comObject)
        {

            // Null is ignored. The dictionary keys on object equality, so the same wrapper added
            // twice is counted, not added again.
            if (comObject != null)
            {

                if (m_oObjects.ContainsKey(comObject))
                {

                    // the component already exists, we just
                    // iterate the number of references we have
                    // for that object
                    m_oObjects[comObject]++;

                }

                else
                {

                    // the component hasn't been referenced
                    // yet, so let's add it
                    m_oObjects.Add(comObject, 1);

                }

            }

        }


        /// <summary>
        /// Releases all the objects from the current list.
        /// </summary>
        public void ReleaseAllObjects()
        {

            // Releases each object once per ManageLifetime call, stopping early when the reference
            // count reaches zero. Example: added 3 times with count 2 gives two releases. The
            // dictionary is not cleared, so a second call releases again.
            foreach (KeyValuePair<object, int> oObject in m_oObjects)
                for (int iRemainder = int.MaxValue, iReleased = 0;
                    iReleased < oObject.Value && iRemainder > 0;
                    iReleased++)
                    iRemainder = Marshal.ReleaseComObject(oObject.Key);

        }


        /// <summary>
        /// Performs object cleanup.
        /// </summary>
        public void Dispose()
        {

            ReleaseAllObjects();
            GC.SuppressFinalize(this);

        }

    }
}
