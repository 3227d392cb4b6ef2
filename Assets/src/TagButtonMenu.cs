public class TagButtonMenu
{
    /// <summary>
    /// Pairs a label with the click handler and the value passed to it.
    /// </summary>
    public TagButtonMenu(string txt, ClickEventHyperlink function, object value)
    {
        Text = txt;
        Function = function;
        Value = value;
    }
    public string Text { get; set; }
    public ClickEventHyperlink Function { get; set; }
    public object Value { get; set; }

}
