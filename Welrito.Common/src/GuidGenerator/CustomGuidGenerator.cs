/*
 * Implements IGuidGenerator by handing each NewGuid call to a delegate given at construction.
 */
using System;

namespace Welrito.Common.GuidGenerator
{
    public class CustomGuidGenerator : IGuidGenerator
    {
        private readonly Func<Guid> _guidProvider;
        public CustomGuidGenerator(Func<Guid> guidProvider)
        {
            _guidProvider = NotNullUtil.CheckNonNull(guidProvider, nameof(guidProvider));
        }
        public Guid NewGuid()
        {
            // Calls the delegate again on every call, so repeated or fixed values come only from
            // the delegate.
            return _guidProvider.Invoke();
        }
    }
}
