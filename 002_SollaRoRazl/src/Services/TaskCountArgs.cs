/*
 * Carries the current busy-task count to TaskCountChange handlers.
 */
using System;

namespace SollaRo.Razl.Services
{
    public class TaskCountArgs : EventArgs
    {
        public int Count { get; set; }
    }
}
