/// <summary>
/// The configuration for bar chart fill type : texture or color
/// </summary>
public enum BarChartTypeFill
{
    /// <summary>
    /// Texture is the zero value, so an unset fill type means Texture.
    /// </summary>
    Texture,
    Color
}
