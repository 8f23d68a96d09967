/*
 * Carries a numeric error id and its message text as event data, both set once at construction.
 */
using System;

namespace JTool
{
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(int id, string message)
        {
            Id = id;
            Message = message;
        }
        public int Id { get; protected set; }
        public string Message { get; protected set; }
    }
}
