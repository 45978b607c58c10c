using System.Threading;
using DCS_100;
using Xunit;

namespace Program.Tests
{
    public class ScanThreaderTests
    {
        private readonly ScanThreader threader = new ScanThreader();
        private readonly SemaphoreSlim raised = new SemaphoreSlim(0);

        public ScanThreaderTests()
        {
            threader.DoSomethingEvent += (sender, e) => raised.Release();
        }

        [Fact]
        public void StartRaisesTheEventOnce()
        {
            threader.Start();
            Assert.True(raised.Wait(5000));
            threader.Start();
            Assert.False(raised.Wait(300));
            threader.Stop();
        }

        [Fact]
        public void PausedRunWaitsForContinue()
        {
            threader.Pause();
            threader.Start();
            Assert.False(raised.Wait(300));
            threader.Continue();
            Assert.True(raised.Wait(5000));
            threader.Stop();
        }
    }
}
