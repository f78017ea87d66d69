/*
 * Decides which exceptions Sentry drops. It drops OperationCanceledException, and any
 * AggregateException whose inner exceptions are all droppable. Each dropped exception is reported
 * through the callback with a message and details, and Filter returns true. Any other exception
 * returns false and is sent as usual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Sentry;
using Sentry.Extensibility;
using Sentry.NLog;
using Welrito.Common;

namespace Welrito.Mobile.SentryFacade;

public class TaltatraSentryExceptionFilter : IExceptionFilter
{
    private readonly Action<string, IDictionary<string, string>?> _suppressionCallback;

    public TaltatraSentryExceptionFilter(Action<string, IDictionary<string, string>?> suppressionCallback)
    {
        _suppressionCallback = NotNullUtil.CheckNonNull(suppressionCallback);
    }

    public bool Filter(Exception ex)
    {
        var result = FilterWithAggregationSupport(ex);
        if (!result.HasValue)
        {
            return false;
        }

        _suppressionCallback(result.Value.message, result.Value.data);
        return true;
    }

    private (string message, IDictionary<string, string>? data)? FilterWithAggregationSupport(Exception ex, int maxRecursionDepth = 5)
    {
        switch (ex)
        {
            case OperationCanceledException operationCanceledException:
                // Derived cancellation types match too, and runtimeType records the concrete type.
                return (message: "suppressed", data: new Dictionary<string, string>
                {
                    { "message", operationCanceledException.Message },
                    { "stacktrace", operationCanceledException.StackTrace! },
                    { "staticType", typeof(OperationCanceledException).FullName! },
                    { "runtimeType", operationCanceledException.GetType().FullName! },
                });
                
            case AggregateException aggregateException:
                // An empty aggregate is passed through to Sentry.
                if (!aggregateException.InnerExceptions.Any())
                {
                    return null;
                }

                // Depth drops by one per nested aggregate, so an aggregate six levels deep reaches
                // 0. It is not dropped, though the callback still notes that the limit was hit.
                if (maxRecursionDepth <= 0)
                {
                    _suppressionCallback.Invoke("maxRecursionDepth exceeded", new Dictionary<string, string>());
                    return null;
                }

                var filterResults = aggregateException.InnerExceptions
                    .Select(innerException => FilterWithAggregationSupport(innerException, maxRecursionDepth - 1))
                    .ToList();

                // One inner exception that cannot be dropped keeps the whole aggregate. Otherwise
                // the result of the last inner exception supplies the breadcrumb.
                if (filterResults.Any(m => !m.HasValue))
                {
                    return null;
                }

                return filterResults.Last();
        }

        return null;
    }
}
