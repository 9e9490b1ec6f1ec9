/*
 * Builds BSB links on the page layout. Each link is a marker element whose custom-property XML
 * carries a NoteGUID, and the note is a text element whose XML carries that same GUID as ELM_ID.
 * The toggle command is run on these links to hide them and show them again, and it is also run on
 * a layout without links to get its message. The last test adds the nautical solution extension,
 * deletes the note, and walks the layout to see which markers remain.
 */
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class BsbLinksTests
    {
        // J3.24: the BSB link markers on the layout are hidden (made transparent) and shown again; the note they link to stays.
        [Fact]
        public void LinkMarkersAreHiddenAndShownAgain()
        {
            // The LIGHTS point class only serves to give the application a store.
            var app = NauticalStore.Application(NauticalStore.Create("LIGHTS:point:"));
            IGraphicsContainer layout = (IGraphicsContainer)((IMxDocument)app.Document).PageLayout;
            string guid = Guid.NewGuid().ToString("B");
            ITextElement note = Note(layout, guid);
            IMarkerElement link = Link(layout, guid, 2, 3);
            BSBToggleLinksVisibilityCommand command = new BSBToggleLinksVisibilityCommand();
            command.OnCreate(app);

            // Run returns the messages shown, so an empty result means that no message appeared.
            // An IColor transparency of 0 means fully transparent, so the first click hides the
            // link.
            Assert.Empty(NauticalStore.Run(command.OnClick));
            Assert.Equal(0, link.Symbol.Color.Transparency);
            Assert.Equal("Note", note.Text);
            // The second click restores a transparency of 255, which is opaque.
            NauticalStore.Run(command.OnClick);
            Assert.Equal(255, link.Symbol.Color.Transparency);
        }

        // J3.24: a layout without links says so.
        [Fact]
        public void ALayoutWithoutLinksIsReported()
        {
            var app = NauticalStore.Application(NauticalStore.Create("LIGHTS:point:"));
            Note((IGraphicsContainer)((IMxDocument)app.Document).PageLayout, Guid.NewGuid().ToString("B"));
            BSBToggleLinksVisibilityCommand command = new BSBToggleLinksVisibilityCommand();
            command.OnCreate(app);
            // Without any marker carrying a NoteGUID, the command's one message is the no-links
            // caption.
            Assert.Equal(new[] { ESRI.Production.Nautical.Properties.Resources.ErrorNoBSBLinksInMapDocumentCaption }, NauticalStore.Run(command.OnClick));
        }

        // The BSB manager, started with the nautical solution's extension, deletes a note's links together with the note,
        // and no other links.
        [Fact]
        public void DeletingANoteDeletesItsLinks()
        {
            var app = NauticalStore.Application(NauticalStore.Create("LIGHTS:point:"));
            IGraphicsContainer layout = (IGraphicsContainer)((IMxDocument)app.Document).PageLayout;
            // Two links carry the note's GUID, and the kept link carries a different GUID.
            string guid = Guid.NewGuid().ToString("B"), other = Guid.NewGuid().ToString("B");
            ITextElement note = Note(layout, guid);
            Link(layout, guid, 1, 1);
            Link(layout, guid, 2, 2);
            IMarkerElement kept = Link(layout, other, 3, 3);
            // The extension is added before the delete so that its BSB manager is running when the
            // note is removed.
            app.AddExtension(new NauticalSolutionExtension());
            layout.DeleteElement((IElement)note);

            // Reset followed by Next walks every layout element. The one marker left must be the
            // same object as kept, not just an equal one.
            layout.Reset();
            int count = 0;
            for (IElement e = layout.Next(); e != null; e = layout.Next())
                if (e is IMarkerElement)
                {
                    count++;
                    Assert.Same(kept, e);
                }
            Assert.Equal(1, count);
        }

        private static ITextElement Note(IGraphicsContainer layout, string guid)
        {
            TextElementClass note = new TextElementClass { Text = "Note" };
            ((IElement)note).Geometry = NauticalStore.Point(5, 5);
            ((IElementProperties)note).CustomProperty = "<ELM_METADATA><ElementProperties><RT>NOTE</RT><ELM_ID>" + guid + "</ELM_ID></ElementProperties></ELM_METADATA>";
            layout.AddElement(note, 0);
            return note;
        }

        private static IMarkerElement Link(IGraphicsContainer layout, string guid, double x, double y)
        {
            MarkerElementClass link = new MarkerElementClass();
            ((IElement)link).Geometry = NauticalStore.Point(x, y);
            ((IElementProperties)link).CustomProperty = "<LINK_METADATA><LinkProperties><NoteGUID>" + guid + "</NoteGUID></LinkProperties></LINK_METADATA>";
            layout.AddElement(link, 0);
            return link;
        }
    }
}
