/*
 * Bridges a .NET event to a COM connection point. The first handler added looks up the connection
 * point on the container object. Each handler gets its own sink helper, registered with Advise,
 * and the returned cookie is kept for Unadvise. Removing a handler unadvises the first sink
 * holding an equal delegate, and removing the last one releases the connection point so the next
 * add looks it up again. Add and remove both run under a lock on this instance.
 */
namespace ESRI.Production.Nautical
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    sealed internal partial class IRelationshipEvents_EventProvider : IRelationshipEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak, so the provider does not keep the container alive; Init reads Target and needs the
        /// container still reachable then.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            #region Query for interface IConnectionPoint
            
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Interface identifier passed to FindConnectionPoint to pick which event source to
            // attach to.
            System.Guid iidInterface = new System.Guid(new byte[] { 0xb7, 0xcd, 0x7f, 0x13, 0x79, 0xf8, 0, 70, 0x81, 0xe3, 0xf3, 0xa6, 0xf0, 170, 0xe6, 0x89 });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iidInterface, out pCP);
            this.m_ConnectionPoint = pCP;

			m_aEventSinkHelpers = new ArrayList();
            #endregion
        }

        public event IRelationshipEvents_RefreshEventHandler Refresh { add
        {
            IRelationshipEvents_RefreshEventHandler handler = value;
            lock(this)
            {
                // A null connection point means either the first subscription or that the last
                // handler was removed.
                if (this.m_ConnectionPoint == null) this.Init();
                IRelationshipEvents_SinkHelper pSinkHelper = new IRelationshipEvents_SinkHelper();
                int pCookie = 0;

                m_ConnectionPoint.Advise(pSinkHelper, out pCookie);
                // The cookie is needed later by remove to Unadvise this exact sink.
                pSinkHelper.m_dwCookie = pCookie;
                pSinkHelper.m_RefreshDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
            }
        }

        remove
        {
            IRelationshipEvents_RefreshEventHandler handler = value;
            lock(this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < cnt; ++index)
                    {
                        IRelationshipEvents_SinkHelper pSinkHelper = (IRelationshipEvents_SinkHelper) m_aEventSinkHelpers[index];
                        // Only the first matching sink is removed, so a handler added twice must
                        // be removed twice.
                        if (pSinkHelper.m_RefreshDelegate != null && pSinkHelper.m_RefreshDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(pSinkHelper.m_dwCookie);
                            // cnt is the count before RemoveAt, so 1 means the list is now empty;
                            // for example, one handler added and then removed gives cnt 1.
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        } }

        public IRelationshipEvents_EventProvider(Object MappingContainerObject)
        {
            // The cast throws InvalidCastException if the object is not a connection point
            // container.
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) MappingContainerObject, false);
        }

        public void Dispose()
        {
            // Only suppresses finalization; sinks are unadvised only through the remove accessor.
            GC.SuppressFinalize(this);
        }
    }
}
