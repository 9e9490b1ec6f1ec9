/*
 * Runs the two labelling commands on point layers and reads back the annotation classes each one
 * leaves on its layer. Sounding labels are split by depth or drying height and by accuracy. Bottom
 * characteristics take their one class from an expression file that the test writes beside the
 * test host and removes afterwards.
 */
using System;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class LabelTests
    {
        /// <summary>
        /// Gives back every annotation class of the layer in collection order. QueryItem also
        /// yields the placed and unplaced element collections, which are not used here.
        /// </summary>
        private static IAnnotateLayerProperties[] Classes(IGeoFeatureLayer layer)
        {
            IAnnotateLayerPropertiesCollection all = layer.AnnotationProperties;
            IAnnotateLayerProperties[] classes = new IAnnotateLayerProperties[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                IElementCollection placed, unplaced;
                all.QueryItem(i, out classes[i], out placed, out unplaced);
            }
            return classes;
        }

        // J3.19: soundings are labelled in four classes (depth or drying height, accurate or not) and drawn as red
        // crosses; bottom characteristics get the one class of the installed label expression.
        [Fact]
        public void SoundingsGetFourLabelClassesAndBottomCharacteristicsTheirExpression()
        {
            // HDP and HDH hold the two kinds of height value, and SND and ACC are the integer
            // fields the label classes filter on.
            var ws = NauticalStore.Create("SoundP:point:HDP=d,HDH=d,SND=i,ACC=i", "BotcharP:point:NATSUR");
            var app = NauticalStore.Application(ws);
            IGeoFeatureLayer soundings = (IGeoFeatureLayer)NauticalStore.Layer(app, "SoundP");
            IGeoFeatureLayer botchars = (IGeoFeatureLayer)NauticalStore.Layer(app, "BotcharP");

            LabelSoundPCommand sound = new LabelSoundPCommand();
            sound.OnCreate(app);
            // The list Run returns is expected to be empty when labelling the soundings.
            Assert.Empty(NauticalStore.Run(sound.OnClick));

            IAnnotateLayerProperties[] classes = Classes(soundings);
            Assert.Equal(new[] { "Depth - Accurate", "Depth - Approx/Doubtful", "Drying Height - Accurate", "Drying Height - Approx/Doubtful" },
                classes.Select(c => c.Class).ToArray());
            // The fourth class covers soundings where SND is 1 and ACC is anything other than 1,
            // which is the approximate or doubtful drying heights.
            Assert.Equal("SND = 1 and ACC <> 1", classes[3].WhereClause);
            LabelEngineLayerPropertiesClass drying = (LabelEngineLayerPropertiesClass)classes[3];
            // The class labels HDH to one decimal place. Its font is expected to be both italic
            // and underlined.
            Assert.Equal("FormatNumber([HDH],1)", drying.Expression);
            Assert.True(drying.Symbol.Font.Italic && drying.Symbol.Font.Underline);
            Assert.True(soundings.DisplayAnnotation);
            Assert.Equal(esriSimpleMarkerStyle.esriSMSCross, ((ISimpleMarkerSymbol)((ISimpleRenderer)soundings.Renderer).Symbol).Style);

            // The command is expected to read its label expression from this path under the host's
            // base directory, so the test writes a FindLabel script there first.
            string expressionFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DNC", "Cartography", "Symbology", "HAC-BotcharP.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(expressionFile));
            File.WriteAllText(expressionFile, "Function FindLabel ( [NATSUR] )\r\n  FindLabel = [NATSUR]\r\nEnd Function");
            try
            {
                LabelBotcharPCommand botchar = new LabelBotcharPCommand();
                botchar.OnCreate(app);
                Assert.Empty(NauticalStore.Run(botchar.OnClick));
            }
            finally
            {
                // The file is deleted even when the command fails, so no later test finds the
                // expression.
                File.Delete(expressionFile);
            }
            LabelEngineLayerPropertiesClass botcharClass = (LabelEngineLayerPropertiesClass)Classes(botchars).Single();
            // A function script is not a simple expression. An empty where clause means the single
            // class labels every feature.
            Assert.False(botcharClass.IsExpressionSimple);
            Assert.StartsWith("Function FindLabel", botcharClass.Expression);
            Assert.Equal("", ((IAnnotateLayerProperties)botcharClass).WhereClause);
        }
    }
}
