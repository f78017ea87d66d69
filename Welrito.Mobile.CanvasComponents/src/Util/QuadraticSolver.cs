/*
 * Finds the real roots of a·x² + b·x + c = 0, returning an empty list when none are found.
 */
namespace Welrito.Mobile.CanvasComponents.Util;

#region Usings

using System.Collections.Generic;
using System;

#endregion

public class QuadraticSolver
{
    private const float Epsilon = 0.0001f;

    private readonly float a;
    private readonly float b;
    private readonly float c;

    public QuadraticSolver(float a, float b, float c)
    {
        this.a = a;
        this.b = b;
        this.c = c;
    }

    public List<float> Solve()
    {
        var result = new List<float>();

        // Coefficient a under 0.0001 in magnitude counts as zero, leaving b·x + c = 0; an infinite
        // quotient yields no roots.
        if (MathF.Abs(this.a) < Epsilon)
        {
            float x = -this.c / this.b;
            if (float.IsInfinity(x))
            {
                return new List<float>();
            }

            result.Add(x);
            return result;
        }

        var dis = MathF.Pow(this.b, 2) - (4 * this.a * this.c);

        if (dis < 0)
        {
            return new List<float>();
        }

        float x1 = (-this.b + MathF.Sqrt(dis)) / (2 * this.a);
        float x2 = (-this.b - MathF.Sqrt(dis)) / (2 * this.a);

        result.Add(x1);
        // A double root is listed once: for 1, -2, 1 both x1 and x2 are 1, so the list holds one
        // value.
        if (x1 != x2)
        {
            result.Add(x2);
        }

        return result;
    }
}
