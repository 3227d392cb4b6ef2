/// <summary>
/// Axis scale chosen automatically or fixed to set bounds.
/// </summary>
public enum AxisScaleType { Auto,
    Fixed
}
