/// <summary>
/// Width configuration.
/// </summary>
public enum ControlWidth
{
    /// <summary>
    /// Default members pick a width per control kind, some with Small variants.
    /// </summary>
    DefaultButton,
    DefaultComboBox,
    DefaultComboBoxSmall,
    DefaultTextbox,
    DefaultTextboxSmall,
    Auto,
    Custom,
    Unconstrained,
    SetInInspector

}
