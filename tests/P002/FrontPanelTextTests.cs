using System;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Commands;
using ESRI.Production.Aviation.WelreTo.FrontPanelUpdate;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// The front panel text update (J2.16) writes effective dates, the day of year and the
    /// stock number barcode from the front panel record.
    /// </summary>
    public class FrontPanelTextTests
    {
        [Fact]
        public void EffectiveDateIsDayMonthYearAndJulianDateIsYearAndDayOfYear()
        {
            EffectiveDate date = new EffectiveDate(new DateTime(2024, 2, 1));
            Assert.Equal("1 FEB 2024", date.GetDateString());
            Assert.Equal("24032", date.GetJulianDate());
        }

        [Fact]
        public void ThePanelIsUpdatedAgainAfterItGotThisYearsJulianDate()
        {
            // The front panel record of the chart's product (class ENR, series Low, map sheet L-1).
            IFeatureWorkspace store = LayoutElementJobTests.ChartStore(Path.Combine(TestStore.NewDirectory(), "charts.gdb"),
                "FrontPanelInformation:table:PRODUCT,SERIES,MAPSHEET,NSN,ECN_EFFECTIVE=t,EFFECTIVE_FROM=t,EFFECTIVE_TO=t");
            ICodedValueDomain domain = new CodedValueDomainClass();
            domain.AddCode("N", "None");
            IFieldEdit distribution = new FieldClass();
            distribution.Name_2 = "DistributionType";
            distribution.Type_2 = esriFieldType.esriFieldTypeString;
            distribution.Domain_2 = (IDomain)domain;
            store.OpenTable("FrontPanelInformation").AddField(distribution);
            TestStore.Add(store, "FrontPanelInformation", null, "PRODUCT", "ENR", "SERIES", "Low", "MAPSHEET", "L-1", "NSN", "7641014011061",
                "EFFECTIVE_FROM", new DateTime(2026, 2, 26), "EFFECTIVE_TO", new DateTime(2026, 3, 26), "DistributionType", "N");
            ApplicationClass app = LayoutElementJobTests.Start(store);
            LayoutElementJobTests.OpenChart("L-1A");
            // The panel's texts: two effective dates, the stock number, its barcode and two julian dates of 2019.
            IGraphicsContainer layout = (IGraphicsContainer)((IMxDocument)app.Document).PageLayout;
            ITextElement[] texts = new[] { "<FNT>1 NOV 2019</FNT>", "<FNT>28 NOV 2019</FNT>", "7641014011061", "*7641014011061*", "19305", "<BOL>19305</BOL>" }
                .Select(text => (ITextElement)new TextElementClass { Text = text }).ToArray();
            foreach (ITextElement text in texts)
                layout.AddElement((IElement)text, 0);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            // Updated twice, as the user does with each new record: the second update finds the julian date the first wrote.
            FrontPanelElementUpdateCommand command = new FrontPanelElementUpdateCommand();
            command.OnCreate(app);
            Assert.Empty(StoreAndDialogTestSupport.RunDialogs(() => { command.OnClick(); command.OnClick(); }, form => false));

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { "<FNT>26 FEB 2026</FNT>", "<FNT>26 MAR 2026</FNT>", "7641014011061", "*7641014011061*", "26057", "<BOL>26057</BOL>" },
                texts.Select(text => text.Text));
        }

        [Fact]
        public void ElectronicCycleIsAppendedUnlessNone()
        {
            // The electronic cycle texts come from the coded value domain of the front panel field.
            ICodedValueDomain domain = new CodedValueDomainClass();
            domain.AddCode("E", "ELEC 28");
            IFieldEdit field = new FieldClass();
            field.Name_2 = "ElectronicOnly";
            field.Domain_2 = (IDomain)domain;
            Assert.Equal("", FrontPanelElectronicOptions.Initialize(field));

            NSNumber electronic = new NSNumber("H1", "7641014011061", new FrontPanelElectronic("E"));
            NSNumber none = new NSNumber("H1", "7641014011061", new FrontPanelElectronic("None"));
            Assert.Equal("5 MAR 2024 ELEC 28", new EffectiveDate(new DateTime(2024, 3, 5), electronic).GetDateString());
            Assert.Equal("5 MAR 2024", new EffectiveDate(new DateTime(2024, 3, 5), none).GetDateString());
            Assert.Equal("*7641014011061*", electronic.GetBarcode());
        }
    }
}
