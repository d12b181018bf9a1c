/*
 * Logging contract with one method for each severity plus one that takes an Exception directly.
 */
namespace PelraTro.LogSevice;

using System;

public interface ILogService
{
    void Trace(string message);
    void Info(string message);
    void Warn(string message);
    void Debug(string message);
    void Error(string message);
    void Exception(Exception exception);
    void Fatal(string message);
}
