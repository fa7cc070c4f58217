using System.Linq;

using TorneTec.Hbc.Data;

using Xunit;

namespace Tests
{
    public class GeneratorTests
    {
        private readonly Model model = new Model();

        [Fact]
        public void ApplicationGeneratorGivesFreeNames()
        {
            IObjectBase first = this.model.Make("torneTec_EIF_Application");
            IObjectBase second = this.model.Make("torneTec_EIF_Application");
            this.model.Make("torneTec_EIF_Application", "Pump");
            IObjectBase pump = this.model.Make("torneTec_EIF_Application", "Pump");
            IObjectBase free = this.model.Make("torneTec_EIF_Application", "Free");

            Assert.Equal(
                new[] { "Application_001", "Application_002", "Pump_001", "Free" },
                new[] { first, second, pump, free }.Select(o => this.model.Get<string>("Name", o)));
        }
    }
}
