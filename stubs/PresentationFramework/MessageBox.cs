// Stands in for WPF's message box in tests under Mono, which has no WPF. Only the test project
// references it; the program itself uses the real PresentationFramework.
using System;

namespace System.Windows
{
    public enum MessageBoxResult
    {
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
