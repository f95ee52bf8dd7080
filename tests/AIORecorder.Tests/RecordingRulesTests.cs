using AIORecorder.Enums;
using AIORecorder.Helpers;
using Xunit;

namespace AIORecorder.Tests
{
    [Collection("device")]
    public class RecordingRulesTests
    {
        public RecordingRulesTests() { TestDevice.New(); }

        [Fact]
        public void Should_Record_Only_Under_The_All_Calls_Filter()
        {
            // The answer depends on the contact-type setting only; a null name and a named caller
            // get the same result.
            clsSettings.CALL_RECORD_CONTACT_TYPE = (int)enRecordContactTypes.Auto_Record_All_Calls;
            Assert.True(clsFrequent.Should_Record(null));
            Assert.True(clsFrequent.Should_Record("Alice"));

            clsSettings.CALL_RECORD_CONTACT_TYPE = (int)enRecordContactTypes.Manually_Record_On_Call;
            Assert.False(clsFrequent.Should_Record(null));
            Assert.False(clsFrequent.Should_Record("Alice"));
        }
    }
}
