/*
 * Abstract base for exceptions that carry only a message and no inner exception.
 */
using System;

namespace Welrito.Common;

public abstract class MessageOnlyException : Exception
{
  protected MessageOnlyException(string message)
    : base(message)
  {
  }
}
