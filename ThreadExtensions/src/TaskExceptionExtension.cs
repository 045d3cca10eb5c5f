/*
 * Runs a delegate and rethrows the first inner exception of any AggregateException it throws,
 * keeping its stack trace through ExceptionDispatchInfo. Other exceptions are rethrown the same
 * way. The Action overload wraps its delegate in a Func that returns true, which it discards.
 */
using System;
using System.Runtime.ExceptionServices;

namespace ThreadExtensions;

public static class TaskExceptionExtension
{
    public static void ConvertAggregateException(Action action)
    {
        ConvertAggregateException(() =>
        {
            action();
            return true;
        });
    }
    
    public static TReturn ConvertAggregateException<TReturn>(Func<TReturn> func)
    {
        try
        {
            return func();
        }
        catch (AggregateException aggregateException)
        {
            // Rethrow the first inner exception, if there is one
            if (aggregateException.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(aggregateException.InnerException).Throw();
            }
            
            // Otherwise rethrow the AggregateException itself
            ExceptionDispatchInfo.Capture(aggregateException).Throw();
            // Unreachable because Throw never returns; it lets the catch block end with a throw.
            throw;
        }
        catch (Exception ex)
        {
            ExceptionDispatchInfo.Capture(ex).Throw();
            throw;
        }
    }
}
