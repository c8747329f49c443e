/*
 * Pumps the current thread's dispatcher queue in a nested frame, returning once items queued above
 * Background priority have been handled.
 */
using System.Windows;
using System.Windows.Threading;
using System.Linq.Expressions;

namespace App
{
    public sealed class DispatcherHelper
    {
        public static void ProcessPendingMessages()
        {
            var context = new FrameContext();
            context.Frame = new DispatcherFrame();
            // Runs after higher-priority pending work; its StopFrame call lets PushFrame return.
            var operation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new CompletionCallback(context.StopFrame));
            Dispatcher.PushFrame(context.Frame);
        }

        private sealed class FrameContext
        {
            public DispatcherFrame Frame;
            
            public void StopFrame()
            {
                Frame.Continue = false;
            }
        }
    }
}
