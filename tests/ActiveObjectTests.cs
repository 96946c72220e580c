using System;
using WinFormsAux;
using Xunit;

namespace BackEnd.Tests
{
    public class ActiveObjectTests
    {
        [Fact]
        public void TaskRunsAndMessagesComeOutInOrder()
        {
            ActiveObject<string> activeObject = new ActiveObject<string>();
            Assert.True(activeObject.PerformTask(() => { activeObject.AddMessage("a"); activeObject.AddMessage("b"); }));
            activeObject.WaitCompletion();
            Assert.True(activeObject.Completed);
            Assert.False(activeObject.CompletedWithError);
            Assert.False(activeObject.CompletedWithCancel);
            Assert.Equal("a", activeObject.GetNextMessage());
            Assert.Equal("b", activeObject.GetNextMessage());
            Assert.False(activeObject.HasMessages);
            Assert.Null(activeObject.GetNextMessage());
        }

        [Fact]
        public void ErrorOfTaskIsKept()
        {
            ActiveObject<object> activeObject = new ActiveObject<object>();
            activeObject.PerformTask(() => { throw new InvalidOperationException("boom"); });
            activeObject.WaitCompletion();
            Assert.True(activeObject.CompletedWithError);
            Assert.Equal("boom", activeObject.Error.Message);
        }

        [Fact]
        public void SecondTaskIsRefusedWhileFirstRunsAndCancelIsAnswered()
        {
            ActiveObject<object> activeObject = new ActiveObject<object>();
            activeObject.PerformTask(() =>
            {
                while (!activeObject.CancelRequested)
                    System.Threading.Thread.Sleep(5);
                activeObject.CancelSucceeded();
            });
            Assert.False(activeObject.PerformTask(() => { }));
            Assert.False(activeObject.Completed);
            activeObject.CancelTask();
            activeObject.WaitCompletion();
            Assert.True(activeObject.CompletedWithCancel);
            Assert.False(activeObject.CompletedWithError);
            Assert.True(activeObject.PerformTask(() => { }));
            activeObject.WaitCompletion();
            Assert.False(activeObject.CompletedWithCancel);
        }
    }
}
