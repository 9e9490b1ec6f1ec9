/*
 * Keeps BSB note links on the page layout in step with their notes. When a deleted item is an
 * element that IsBSBNote reports as a note, every layout element that GetAssociatedLinks returns
 * for the note's GUID is deleted too. The constructor attaches the document and active-view
 * handlers. A new or opened document detaches and reattaches the active-view handlers, and Dispose
 * detaches both sets.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Nautical.Common.Utilities;
using System;
using System.Linq;

namespace ESRI.Production.Nautical.BSB
{
    internal partial class BSBManager : IDisposable
    {
        public IApplication Application
        {
            get ;
            private set ;
        }

        public BSBManager(IApplication application)
        {
            Application = application;
            AttachToDocumentEvents();
            AttachToActiveViewEvents();
        }

        private void OnNewDocument()
        {
            ReatachToActiveViewEvents();
        }

        private void OnOpenDocument()
        {
            ReatachToActiveViewEvents();
        }

        /// <summary>
        /// Detaching first keeps the handlers from being attached twice when a document replaces
        /// the previous one.
        /// </summary>
        private void ReatachToActiveViewEvents()
        {
            DetachFromActiveViewEvents();
            AttachToActiveViewEvents();
        }

        private void OnItemDeleted(object obj)
        {
            if (obj is IElement && ((IElement)obj).IsBSBNote())
                DeleteAssociatedLinks((IElement)obj);
        }

        private void DeleteAssociatedLinks(IElement element)
        {
            string noteGuid = element.GetBSBNoteGUID();

            IPageLayout pl = ((IMxDocument)Application.Document).PageLayout;
            // The links are materialized first, as deleting them while the layout's elements are
            // enumerated would skip some.
            IElement[] links = pl.GetAssociatedLinks(noteGuid).ToArray();

            if (links.Length > 0)
            {
                // Active-view handlers stay off while the links are deleted and are restored
                // afterwards; when there are no links, nothing is detached.
                DetachFromActiveViewEvents();

                foreach (IElement link in links)
                    ((IGraphicsContainer)pl).DeleteElement(link);

                AttachToActiveViewEvents();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            DetachFromDocumentEvents();
            DetachFromActiveViewEvents();
        }
        #endregion
    }
}
