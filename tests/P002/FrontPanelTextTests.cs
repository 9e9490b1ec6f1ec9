using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aviation.WelreTo.FrontPanelUpdate;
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
