// Stand-in for the game's modding API, namespace Mafi: only what the mod calls.
using System;

namespace Mafi {
  public static class Log {
    public static void Info(string message) => Console.WriteLine(message);
  }

  public readonly struct Option<T> {
    public T ValueOrNull { get; private init; }
    public static implicit operator Option<T>(T value) => new Option<T> { ValueOrNull = value };
  }

  /// <summary>A fixed-point number with 16 fractional bits.</summary>
  public readonly record struct Fix32(int Raw) {
    public static Fix32 FromInt(int value) => new(value << 16);
    public static Fix32 operator +(Fix32 a, Fix32 b) => new(a.Raw + b.Raw);
    public static Fix32 operator -(Fix32 a, Fix32 b) => new(a.Raw - b.Raw);
    public static bool operator <(Fix32 a, int b) => a.Raw < b << 16;
    public static bool operator >(Fix32 a, int b) => a.Raw > b << 16;
    public override string ToString() => $"{Raw / 65536f:0.##}";
  }

  public static class Fix32Extensions {
    public static Fix32 ToFix32(this float value) => new((int)MathF.Round(value * 65536));
  }

  /// <summary>A percentage where 1.0 is 100%; it may lie outside 0 to 100%.</summary>
  public readonly record struct Percent(float Value) {
    public static readonly Percent Zero = new(0), Fifty = new(0.5f);
    public static Percent FromFloat(float value) => new(value);
    public float ToFloat() => Value;
    public Percent Max(Percent other) => this > other ? this : other;
    public Percent Clamp(Percent min, Percent max) => new(Math.Clamp(Value, min.Value, max.Value));
    public Percent Clamp0To100() => Clamp(Zero, new(1));
    public static Percent operator +(Percent a, Percent b) => new(a.Value + b.Value);
    public static Percent operator -(Percent a, Percent b) => new(a.Value - b.Value);
    public static bool operator <(Percent a, Percent b) => a.Value < b.Value;
    public static bool operator >(Percent a, Percent b) => a.Value > b.Value;
    public override string ToString() => $"{Value:0.#%}";
  }

  public readonly record struct Electricity(int Value) {
    public static readonly Electricity Zero = default;
    public static Electricity FromKw(int kw) => new(kw);
    public Electricity Clamp(Electricity min, Electricity max) => new(Math.Clamp(Value, min.Value, max.Value));
  }

  public readonly record struct Tile3i(int X, int Y, int Z) {
    public Tile3i SetZ(int z) => this with { Z = z };
  }

  public readonly record struct Tile3f(float X, float Y, float Z) {
    public static readonly Tile3f Zero = default;
    public Tile3i Tile3i => new((int)X, (int)Y, (int)Z);
  }

  public readonly record struct Tile2f(float X, float Y) {
    public static readonly Tile2f Zero = default;
  }
}
