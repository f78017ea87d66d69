/*
 * Turns a single-shape SVG XML element into a SkiaSharp path with fill paints. ParseSimpleSvg
 * reads the viewBox size, then walks down a chain of single nested g elements from the root. At
 * each level it merges that element's transform, opacity and fill into an attribute set that is
 * replaced by a new copy rather than changed. It then merges the first path element's attributes,
 * joins the d data of the innermost group's paths into one path, and applies the combined matrix.
 * Last, it builds an antialiased paint and a non-antialiased clone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.SKUtil.Simple;

/// <summary>
/// Holds inherited presentation values: transforms pile up root-first, while Opacity and Fill keep
/// only the nearest non-null value.
/// </summary>
public class SimpleSvgAttributes {
  public string Opacity { get; }
  public string Fill { get; }
  public readonly List<string> Transforms = new List<string>();

  public SimpleSvgAttributes() {
  }

  /// <summary>
  /// Parent a, child b: b's transforms follow a's, and b's values win when set, e.g. a.Fill "#000"
  /// with b.Fill null keeps "#000".
  /// </summary>
  private SimpleSvgAttributes(SimpleSvgAttributes a, SimpleSvgAttributes b) {
    Transforms.AddRange(a.Transforms);
    Transforms.AddRange(b.Transforms);

    Opacity = b.Opacity ?? a.Opacity;
    Fill = b.Fill ?? a.Fill;
  }

  /// <summary>
  /// Copies a, then appends the transform or replaces opacity or fill; a null argument keeps a's
  /// value.
  /// </summary>
  private SimpleSvgAttributes(SimpleSvgAttributes a, string transform = null, string opacity = null, string fill = null) {
    Transforms.AddRange(a.Transforms);
    if (transform != null) {
      Transforms.Add(transform);
    }

    Opacity = opacity ?? a.Opacity;
    Fill = fill ?? a.Fill;
  }

  /// <summary>
  /// Returns null when neither fill nor opacity parses, so callers must check. Opacity alone sets
  /// only the alpha of a default-colored paint; opacity 0.5 gives (byte)127.5 = 127.
  /// </summary>
  public SKPaint ParseSvgStyle() {
    SKPaint paint = null;
    if (!string.IsNullOrWhiteSpace(Fill) && SKColor.TryParse(Fill, out var color)) {
      paint = NewSkPaint();
      paint.Color = color;
      paint.Style = SKPaintStyle.Fill;
    }

    if (!string.IsNullOrWhiteSpace(Opacity) && float.TryParse(Opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out var opacity)) {
      if (paint == null) {
        paint = NewSkPaint();
      }

      paint.Color = paint.Color.WithAlpha((byte) (255*opacity));
    }

    return paint;
  }

  /// <summary>
  /// Matches only matrix(a, b, c, d, e, f) with comma separators and plain decimals, so other
  /// transform functions and exponent forms are skipped.
  /// </summary>
  static readonly Regex matrixRegex = new Regex(@"matrix\((-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?)\)");

  /// <summary>
  /// Returns false and leaves identity when no transform matched.
  /// </summary>
  public bool TryParseSvgTransformMatrix(out SKMatrix matrix) {
    matrix = SKMatrix.Identity;
    var success = false;

    // The stack pops the last added transform first, so the innermost element's matrix ends up
    // rightmost in the concatenation and the root's matrix leftmost.
    var transforms = new Stack<string>(Transforms);
    while (transforms.TryPop(out var transform)) {
      if (string.IsNullOrEmpty(transform)) {
        continue;
      }

      var match = matrixRegex.Match(transform);
      if (!match.Success) {
        continue;
      }

      // SVG's a to f map in order to ScaleX, SkewY, SkewX, ScaleY, TransX, TransY.
      var transformMatrix = new SKMatrix(SKMatrix.Identity.Values);
      var groups = match.Groups;
      transformMatrix.ScaleX = float.Parse(groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      transformMatrix.SkewY = float.Parse(groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      transformMatrix.SkewX = float.Parse(groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      transformMatrix.ScaleY = float.Parse(groups[4].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      transformMatrix.TransX = float.Parse(groups[5].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      transformMatrix.TransY = float.Parse(groups[6].Value, NumberStyles.Float, CultureInfo.InvariantCulture);

      success = true;
      // With a root translate and a child scale, the result is translate·scale, so points are
      // scaled first and then translated.
      matrix = SKMatrix.Concat(transformMatrix, matrix);
    }

    return success;
  }

  public SimpleSvgAttributes Merge(SimpleSvgAttributes attributes) =>
    new SimpleSvgAttributes(this, attributes);

  /// <summary>
  /// Returning the same instance for null keeps a missing attribute from clearing an inherited one.
  /// </summary>
  public SimpleSvgAttributes WithTransform(string transform) =>
    transform == null
      ? this
      : new SimpleSvgAttributes(this, transform);

  public SimpleSvgAttributes WithOpacity(string opacity) =>
    opacity == null
      ? this
      : new SimpleSvgAttributes(this, opacity: opacity);

  public SimpleSvgAttributes WithFill(string fill) =>
    fill == null
      ? this
      : new SimpleSvgAttributes(this, fill: fill);

  internal static SKPaint NewSkPaint() => new SKPaint();
}

public static class SimpleSvgParser {
  public static SimpleSvg ParseSimpleSvg(XElement xml) {
    var viewBoxAttribute = xml.Attribute("viewBox");
    // A missing viewBox falls back to a 0x0 size. Only the width and height entries are used,
    // split on single spaces.
    var viewBoxValues = (viewBoxAttribute != null ? viewBoxAttribute.Value : "0 0 0 0").Split(' ');
    var viewBox = new SKSize(
      float.Parse(viewBoxValues[2], NumberStyles.Float, CultureInfo.InvariantCulture),
      float.Parse(viewBoxValues[3], NumberStyles.Float, CultureInfo.InvariantCulture));

    var attributes = new SimpleSvgAttributes();
    var inner = xml;
    var group = inner;
    // Descends while a level has exactly one g child; SingleOrDefault throws if a level has more
    // than one.
    while (group != null) {
      inner = group;
      attributes = attributes.Merge(ParseAttributesFromXml(inner));
      group = group.Elements().SingleOrDefault(_ => _.Name.LocalName == "g");
    }

    // Only direct path children of the innermost element count, and the first path's attributes
    // style them all.
    var pathElements = inner.Elements().Where(_ => _.Name.LocalName == "path").ToArray();
    attributes = attributes.Merge(ParseAttributesFromXml(pathElements.FirstOrDefault()));
    var pathData = pathElements.Select(_ => _.Attribute("d")?.Value).Where(_ => _ != null).ToArray();
    var paths = pathData.Select(SKPath.ParseSvgPathData).ToArray();
    SKPath path;
    // A single path is used as-is; otherwise the parts are added to a new path, which stays empty
    // when no path has d.
    if (paths.Length == 1) {
      path = paths[0];
    } else {
      path = new SKPath();
      foreach (var part in paths) {
        path.AddPath(part);
      }
    }

    if (attributes.TryParseSvgTransformMatrix(out var matrix)) {
      path.Transform(matrix);
    }
    
    var paint = attributes.ParseSvgStyle();
    if (paint != null) {
      paint.IsAntialias = true;
    }

    // The clone lets the two paints differ only in antialiasing.
    var paintWithoutAntialiasing = paint?.Clone();
    if (paintWithoutAntialiasing != null) {
      paintWithoutAntialiasing.IsAntialias = false;
    }

    return new SimpleSvg(path, viewBox, paint, paintWithoutAntialiasing);
  }

  private static SimpleSvgAttributes ParseAttributesFromXml(XElement xml) {
    if (xml == null) {
      return new SimpleSvgAttributes();
    }

    var attributes = new SimpleSvgAttributes()
        .WithTransform(xml.Attribute("transform")?.Value)
        .WithOpacity(xml.Attribute("opacity")?.Value)
        .WithFill(xml.Attribute("fill")?.Value)
        ;

    var style = xml.Attribute("style")?.Value;
    if (!string.IsNullOrWhiteSpace(style)) {
      // Splits the style into trimmed name:value pairs; ToDictionary throws on a repeated property
      // name.
      var styleProperties = style.Split(';').Where(_ => !string.IsNullOrWhiteSpace(_)).Select(_ => _.Split(':').Select(x => x.Trim()).ToArray())
        .ToDictionary(_ => _[0], _ => _[1]);
      // Style values are applied after the plain attributes, so they override them.
      if (styleProperties.TryGetValue("opacity", out var opacity)) {
        attributes = attributes.WithOpacity(opacity);
      }

      if (styleProperties.TryGetValue("fill", out var fill)) {
        attributes = attributes.WithFill(fill);
      }
    }

    return attributes;
  }
}
