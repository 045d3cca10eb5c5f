/*
 * Runs the actions in parallel, rethrowing the first inner failure rather than the
 * AggregateException.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;

namespace ThreadExtensions;

public static class ParallelInvokeExtensions
{
    public static void Invoke(params Action[] actions)
    {
        TaskExceptionExtension.ConvertAggregateException(() => Parallel.Invoke(actions));
    }
}
