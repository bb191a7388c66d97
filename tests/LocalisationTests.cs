/*
 * Checks localisation helpers that need no store: how LeaseTimePeriod turns minutes into days,
 * hours and minutes, how LocalisedString fills arguments into a loaded text, and which About class
 * is bound to MmcExtension by attribute.
 */
using System;
using Ironring.Management.MMC;
using Obrotro.PasswordManager.UI;
using Obrotro.PasswordManager.UI.Localisation;
using Xunit;

namespace Tests
{
    public class LocalisationTests
    {
        public LocalisationTests()
        {
            // xUnit constructs the class for each test, so the localised strings are registered
            // before every test.
            LocalisedString.Register();
        }

        [Fact]
        public void PeriodOfDaysHoursAndMinutes()
        {
            // 2 days and 3 hours make 51 hours, and 51 × 60 + 4 gives 3064 minutes.
            LeaseTimePeriod period = new LeaseTimePeriod((2 * 24 + 3) * 60 + 4);
            Assert.Equal("2 days 3 hours 4 minutes", period.ToString().Trim());
            Assert.Equal((2 * 24 + 3) * 60 + 4, period.TotalMinutes);
        }

        [Fact]
        public void PeriodOfMinutesOnly()
        {
            LeaseTimePeriod period = new LeaseTimePeriod(45);
            Assert.Equal("45 minutes", period.ToString().Trim());
            Assert.Equal(45, period.TotalMinutes);
            // Days is decimal, and it is zero when the period is under a day.
            Assert.Equal(0m, period.Days);
        }

        [Fact]
        public void StringLoadsWithItsArgs()
        {
            Assert.Equal("This extension needs version 4.0 of the .NET runtime, but it runs on version 2.0.",
                LocalisedString.Load("PasswordManager_ErrorMessage_", "UnsupportedCLRVersion", "4.0", "2.0"));
        }

        [Fact]
        public void TheAboutMarkedForTheExtensionGivesItsDescriptionAndIcon()
        {
            About about = null;
            // Scans the extension's assembly for a type whose AboutSnapinAttribute names
            // MmcExtension. If none is found, about stays null and the first assertion fails on
            // it; if several are found, the last one wins.
            foreach (Type type in typeof(MmcExtension).Assembly.GetTypes())
            {
                foreach (AboutSnapinAttribute attribute in type.GetCustomAttributes(typeof(AboutSnapinAttribute), false))
                {
                    if (attribute.SnapinType == typeof(MmcExtension))
                    {
                        about = (About)Activator.CreateInstance(type);
                    }
                }
            }
            Assert.Equal(LocalisedString.Load("PasswordManager_Global_", "Description"), about.Description);
            Assert.StartsWith("Manages", about.Description);
            Assert.NotNull(about.LargeImageIco);
        }
    }
}
