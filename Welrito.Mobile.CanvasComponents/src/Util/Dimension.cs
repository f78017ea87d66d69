/*
 * Holds a width and an optional height. A null height marks a size whose vertical extent is left
 * open, and equality compares both parts.
 */
namespace Welrito.Mobile.CanvasComponents.Util;

#region Usings

using System;

#endregion

public struct Dimension : IEquatable<Dimension>
{
    private readonly float width;
    private readonly float? height;

    public Dimension(float width, float height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Width-only form: HasHeight is false afterwards.
    /// </summary>
    public Dimension(float width)
    {
        this.width = width;
        height = null;
    }

    public readonly float Width => width;

    public readonly float? Height => height;

    public bool HasHeight => Height is not null;

    public bool Equals(Dimension other)
    {
        // Nullable.Equals treats two null heights as equal, so Dimension(5) equals another
        // Dimension(5) but not Dimension(5, 0).
        return Width.Equals(other.Width) && Nullable.Equals(Height, other.Height);
    }

    public override bool Equals(object? obj)
    {
        return obj is Dimension c && Equals(c);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (Width.GetHashCode() * 397) ^ Height.GetHashCode();
        }
    }

    public override string ToString()
    {
        return $"{nameof(Width)}: {Width}, {nameof(Height)}: {Height}";
    }
}
