/*
 * Supplies the current UTC time to code written against INowProvider.
 */
using System;

namespace Welrito.Common.NowProvider;

public class DateTimeUtcNowProvider : INowProvider
{
  public DateTime Now() => DateTime.UtcNow;

  public DateTimeOffset NowAsOffset() => DateTimeOffset.UtcNow;
}
