using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.SKUtil.Simple;

public class SimpleSvgAttributes {
  public string Opacity { get; }
  public string Fill { get; }
  public readonly List<string> Transforms = new List<string>();

  public SimpleSvgAttributes() {
  }

  private SimpleSvgAttributes(SimpleSvgAttributes a, SimpleSvgAttributes b) {
    Transforms.AddRange(a.Transforms);
    Transforms.AddRange(b.Transforms);

    // Values from b (the later, inner element) win. Transforms keep outer-to-inner order.
    Opacity = b.Opacity ?? a.Opacity;
    Fill = b.Fill ?? a.Fill;
  }

  private SimpleSvgAttributes(SimpleSvgAttributes a, string transform = null, string opacity = null, string fill = null) {
    Transforms.AddRange(a.Transforms);
    if (transform != null) {
      Transforms.Add(transform);
    }

    Opacity = opacity ?? a.Opacity;
    Fill = fill ?? a.Fill;
  }

  public SKPaint ParseSvgStyle() {
    SKPaint p = null;
    if (!string.IsNullOrWhiteSpace(Fill) && SKColor.TryParse(Fill, out var c)) {
      p = NewSkPaint();
      p.Color = c;
      p.Style = SKPaintStyle.Fill;
    }

    if (!string.IsNullOrWhiteSpace(Opacity) && float.TryParse(Opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out var o)) {
      if (p == null) {
        p = NewSkPaint();
      }

      // Opacity is applied after the fill, so it replaces any alpha from the colour. For example,
      // 0.5 gives alpha 127. With opacity but no usable fill, the default paint colour is kept.
      p.Color = p.Color.WithAlpha((byte) (255*o));
    }

    return p;
  }

  /// <summary>
  /// Only comma-separated matrix(...) with plain decimals is matched. Exponents and other transform
  /// kinds are skipped silently.
  /// </summary>
  static readonly Regex ge = new Regex(@"matrix\((-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?)\)");

  public bool TryParseSvgTransformMatrix(out SKMatrix matrix) {
    matrix = SKMatrix.Identity;
    var success = false;

    // The stack pops the last added transform first, so the innermost element's matrix ends up
    // rightmost in the concatenation and the root's matrix leftmost.
    var s = new Stack<string>(Transforms);
    while (s.TryPop(out var m0)) {
      if (string.IsNullOrEmpty(m0)) {
        continue;
      }

      var m = ge.Match(m0);
      if (!m.Success) {
        continue;
      }

      var m2 = new SKMatrix(SKMatrix.Identity.Values);
      var c = m.Groups;
      m2.ScaleX = float.Parse(c[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      m2.SkewY = float.Parse(c[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      m2.SkewX = float.Parse(c[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      m2.ScaleY = float.Parse(c[4].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      m2.TransX = float.Parse(c[5].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
      m2.TransY = float.Parse(c[6].Value, NumberStyles.Float, CultureInfo.InvariantCulture);

      success = true;
      matrix = SKMatrix.Concat(m2, matrix);
    }

    return success;
  }

  public SimpleSvgAttributes Merge(SimpleSvgAttributes attributes) =>
    new SimpleSvgAttributes(this, attributes);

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
    var v = xml.Attribute("viewBox");
    // With no viewBox the size is 0×0. Values must be separated by single spaces.
    var q = (v != null ? v.Value : "0 0 0 0").Split(' ');
    var viewBox = new SKSize(
      float.Parse(q[2], NumberStyles.Float, CultureInfo.InvariantCulture),
      float.Parse(q[3], NumberStyles.Float, CultureInfo.InvariantCulture));

    var attributes = new SimpleSvgAttributes();
    var inner = xml;
    var g = inner;
    while (g != null) {
      inner = g;
      attributes = attributes.Merge(ParseAttributesFromXml(inner));
      // SingleOrDefault throws if an element has more than one direct g child. Only a single chain
      // of groups is followed.
      g = g.Elements().SingleOrDefault(_ => _.Name.LocalName == "g");
    }

    var es = inner.Elements().Where(_ => _.Name.LocalName == "path").ToArray();
    // Style attributes are taken from the first path only and applied on top of the group chain.
    attributes = attributes.Merge(ParseAttributesFromXml(es.FirstOrDefault()));
    var d = es.Select(_ => _.Attribute("d")?.Value).Where(_ => _ != null).ToArray();
    var ds = d.Select(SKPath.ParseSvgPathData).ToArray();
    SKPath p;
    // A single path is used as parsed. Several are merged into one path.
    if (ds.Length == 1) {
      p = ds[0];
    } else {
      p = new SKPath();
      foreach (var z in ds) {
        p.AddPath(z);
      }
    }

    if (attributes.TryParseSvgTransformMatrix(out var m)) {
      p.Transform(m);
    }
    
    var s = attributes.ParseSvgStyle();
    if (s != null) {
      s.IsAntialias = true;
    }

    // Cloned so that turning antialiasing off does not change the smoothed paint.
    var si = s?.Clone();
    if (si != null) {
      si.IsAntialias = false;
    }

    return new SimpleSvg(p, viewBox, s, si);
  }

  private static SimpleSvgAttributes ParseAttributesFromXml(XElement xml) {
    if (xml == null) {
      return new SimpleSvgAttributes();
    }

    var r = new SimpleSvgAttributes()
        .WithTransform(xml.Attribute("transform")?.Value)
        .WithOpacity(xml.Attribute("opacity")?.Value)
        .WithFill(xml.Attribute("fill")?.Value)
        ;

    var h = xml.Attribute("style")?.Value;
    if (!string.IsNullOrWhiteSpace(h)) {
      // ToDictionary throws on a repeated property, and a declaration without ':' fails at index
      // 1.
      var d = h.Split(';').Where(_ => !string.IsNullOrWhiteSpace(_)).Select(_ => _.Split(':').Select(x => x.Trim()).ToArray())
        .ToDictionary(_ => _[0], _ => _[1]);
      // Style entries override the same-named attributes on this element.
      if (d.TryGetValue("opacity", out var o)) {
        r = r.WithOpacity(o);
      }

      if (d.TryGetValue("fill", out var f)) {
        r = r.WithFill(f);
      }
    }

    return r;
  }
}
