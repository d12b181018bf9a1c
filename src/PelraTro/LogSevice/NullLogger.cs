/*
 * Implements ILogService so that every logging call does nothing, while keeping the name it was
 * constructed with. Code that needs a logger can use it to discard all output.
 */
namespace PelraTro.LogSevice;

using System;

/// <summary>
/// A logger that drops every message.
/// </summary>
public class NullLogger : ILogService
{
    public NullLogger(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public void Trace(string message) { }
    public void Info(string message) { }
    public void Warn(string message) { }
    public void Debug(string message) { }
    public void Error(string message) { }
    public void Exception(Exception exception) { }
    public void Fatal(string message) { }
}
