/*
 * Checks that an ActiveObject refuses a second task while its first still runs; the first task
 * loops until cancellation is requested, so it stays busy.
 */
using WinFormsAux;
using Xunit;

namespace BackEnd.Tests
{
    public class ActiveObjectTests
    {
        [Fact]
        public void SecondTaskIsRefusedWhileFirstRuns()
        {
            ActiveObject<object> activeObject = new ActiveObject<object>();
            activeObject.PerformTask(() =>
            {
                while (!activeObject.CancelRequested)
                    System.Threading.Thread.Sleep(5);
                activeObject.CancelSucceeded();
            });
            Assert.False(activeObject.PerformTask(() => { }));
            // Without the cancel the first task never ends and WaitCompletion would not return.
            activeObject.CancelTask();
            activeObject.WaitCompletion();
        }
    }
}
