/*
 * Collects each log call as a line prefixed with its level in an in-memory list, and locks the
 * list so calls from pool threads add one line at a time.
 */
using System;
using System.Collections.Generic;
using SOLROTIX.Client.Core;

namespace SOLROTIX.Tests
{
    /// <summary>
    /// Keeps what is logged, for the tests to read.
    /// </summary>
    public class TestLogger : ILogger
    {
        public List<string> Lines { get; } = new List<string>();

        public void Debug(string msg)
        {
            lock (Lines) Lines.Add("DEBUG " + msg);
        }

        public void Info(string msg)
        {
            lock (Lines) Lines.Add("INFO " + msg);
        }

        public void Error(string msg, Exception exception = null)
        {
            // A null exception leaves only a trailing space after the message.
            lock (Lines) Lines.Add("ERROR " + msg + " " + exception?.Message);
        }
    }
}
