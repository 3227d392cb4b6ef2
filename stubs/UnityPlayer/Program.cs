// Stand-in for the Unity player: boots the game's GameController, runs the player loop, and takes the user's input
// as typed commands on standard input (see Help below).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    const string Help = "commands: list | click <name> | type <name> <text> | send <name> <method> [arg] | press <grid> <row> <column> [text] | wire <name> <event> <name> <method> | frames <N> | quit";
    static readonly List<GameObject> hovered = new List<GameObject>();

    static int Main()
    {
        System.Type boot = null;
        try { boot = Assembly.Load("Assets").GetType("GameController"); } catch (System.IO.FileNotFoundException) { }
        if (boot == null) { Console.Error.WriteLine("GameController is missing: the Assets assembly defines no such class."); return 2; }
        PlayerLoop.Boot(boot);
        PlayerLoop.Frame();
        Console.WriteLine(Help);
        for (string line; !Application.QuitRequested && (line = Console.ReadLine()) != null;)
        {
            List<Match> ms = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().ToList();
            List<string> a = ms.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            if (a.Count == 0) continue;
            // The text after the second word as given, unquoted if it is one quoted piece.
            string rest = a.Count > 2 ? (a.Count == 3 && ms[2].Groups[1].Success ? a[2] : line.Substring(ms[2].Index).Trim()) : "";
            try
            {
                switch (a[0])
                {
                    case "list": foreach (GameObject g in PlayerLoop.Roots) List(g.transform); break;
                    case "click" when a.Count > 1: Click(string.Join(" ", a.Skip(1))); break;
                    case "type" when a.Count > 1: Type(a[1], rest); break;
                    case "send" when a.Count > 2: Send(a[1], a[2], a.Count > 3 ? string.Join(" ", a.Skip(3)) : null); break;
                    case "press" when a.Count > 3: Press(a[1], int.Parse(a[2]), int.Parse(a[3]), a.Count > 4 ? string.Join(" ", a.Skip(4)) : null); break;
                    case "wire" when a.Count > 4: Wire(a[1], a[2], a[3], a[4]); break;
                    case "frames" when a.Count > 1 && int.TryParse(a[1], out int n): for (int i = 0; i < n && !Application.QuitRequested; i++) { PlayerLoop.Frame(); Thread.Sleep(10); } break;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine(Help); break;
                }
            }
            catch (Exception e) { Console.Error.WriteLine("exception: " + (e is TargetInvocationException ? e.InnerException : e)); }
            if (!Application.QuitRequested) PlayerLoop.Frame();
        }
        // The player ends the process as the engine's does, whatever threads the game still runs (a live match's timer).
        Environment.Exit(0);
        return 0;
    }

    static IEnumerable<GameObject> Active(Transform t) =>
        t.gameObject.activeInHierarchy ? new[] { t.gameObject }.Concat(PlayerLoop.Children(t).SelectMany(Active)) : Enumerable.Empty<GameObject>();

    static string Label(GameObject g)
    {
        var text = g.GetComponents<Component>().Select(c => c is Text x ? x.text : c is TMP_Text y ? y.text : c is InputField f ? f.text
            : c is ZenFulcrum.EmbeddedBrowser.Browser b ? b.Url : c is Toggle o ? (o.isOn ? "[x]" : "[ ]") : c is Slider s ? s.value.ToString() : null).Where(s => !string.IsNullOrEmpty(s));
        return string.Join(" ", text.Select(s => "\"" + Regex.Replace(s, "<[^>]*>", "").Replace("\n", " ") + "\""));
    }

    // Active objects that show a text or take clicks (marked *), by path.
    static void List(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string label = Label(t.gameObject);
        bool clickable = t.GetComponents<IPointerClickHandler>().Length + t.GetComponents<InputField>().Length > 0;
        Datagrid[] grids = t.GetComponents<Datagrid>();
        if (label.Length > 0 || clickable || grids.Length > 0) Console.WriteLine(Path(t.gameObject) + (clickable ? " *" : "") + (label.Length > 0 ? " " + label : ""));
        // A grid's rows from its own row data, numbered as its SelectRow takes them (the grid is not laid out here).
        foreach (Datagrid d in grids)
            for (int i = 0; i < d.Rows.Count; i++)
                Console.WriteLine("  row " + i + (d.Rows[i].IsSelected ? " (selected)" : "") + ": " + string.Join(" | ", d.Rows[i].Cells.Select(CellText)));
        foreach (Transform c in PlayerLoop.Children(t)) List(c);
    }

    static string CellText(CellData c) =>
        c.gameObjectAssociated != null ? string.Join(" ", Active(c.gameObjectAssociated.transform).Select(Label).Where(s => s.Length > 0))
        : c is CellDataText x ? x.Value : c is CellDataButton b ? b.content : c is CellDataHyperlink h ? h.filteringValue ?? h.bindedObject?.ToString()
        : c is CellDataCheckbox k ? (k.IsChecked ? "[x] " : "[ ] ") + k.content : c is CellDataMultipleButtons m ? string.Join(" ", m.Buttons.Where(u => u.IsVisible).Select(u => "[" + Name(u) + "]"))
        : c is CellDataCombobox o ? o.Items?.FirstOrDefault(i => i.isSelected)?.text ?? o.SortValue?.ToString() : c is CellDataSlider l ? l.value.ToString() : "";

    // By name, by path ending, or by the text it shows; objects that take clicks first.
    static GameObject Find(string name, GameObject within = null)
    {
        var all = (within == null ? PlayerLoop.Roots.SelectMany(r => Active(r.transform)) : Active(within.transform)).ToList();
        var found = all.Where(g => g.name == name || ("/" + Path(g)).EndsWith("/" + name)).ToList();
        if (found.Count == 0) found = all.Where(g => Regex.Replace(Label(g), "<[^>]*>|\"", "").Trim() == name).ToList();
        // A name given in part: each of its words found in the object's name, in order (a name that data fills in later).
        if (found.Count == 0) found = all.Where(g => name.Split(' ').Aggregate(0, (at, w) => at < 0 ? at : g.name.IndexOf(w, at) is int i && i >= 0 ? i + w.Length : -1) >= 0).OrderBy(g => g.name.Length).ToList();
        return found.OrderBy(g => Up<IPointerClickHandler>(g).Length == 0).FirstOrDefault();
    }

    static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    // As the event system: every handler of the first object, from the one hit up through its parents, that has any.
    static T[] Up<T>(GameObject g) where T : class { for (Transform t = g.transform; t != null; t = t.parent) if (t.GetComponents<T>() is T[] h && h.Length > 0) return h; return new T[0]; }

    static void Click(string name, GameObject within = null)
    {
        GameObject g = Find(name, within);
        Vector3 point;
        TMP_Text[] texts = g?.GetComponentsInChildren<TMP_Text>();
        // A text that is one link as a whole is clicked on its link, as a user would, rather than at its rect's centre.
        if (texts?.Length == 1 && texts[0].textInfo.linkCount == 1 && texts[0].textInfo.linkInfo[0].GetLinkText().Trim() == Regex.Replace(texts[0].text, "<[^>]*>", "").Trim())
            point = LinkPoint(texts[0], texts[0].textInfo.linkInfo[0]);
        else if (g != null) point = g.transform.TransformPoint(((RectTransform)g.transform).rect.center);
        else
        {
            var hit = (within == null ? PlayerLoop.Roots.SelectMany(r => Active(r.transform)) : Active(within.transform)).SelectMany(o => o.GetComponents<TMP_Text>())
                .SelectMany(x => x.textInfo.linkInfo.Where(l => l.linkTextLength > 0 && l.GetLinkText().Trim() == name).Select(l => new { x, l })).FirstOrDefault();
            if (hit == null) { Console.WriteLine("no active object, text or link named " + name); return; }
            g = hit.x.gameObject;
            point = LinkPoint(hit.x, hit.l);
        }
        Input.mousePosition = point;
        var e = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = point, pressPosition = point };
        foreach (GameObject old in hovered.Where(o => o != null && !o.transform.IsChildOf(g.transform)).ToList())
            foreach (var h in old.GetComponents<IPointerExitHandler>()) h.OnPointerExit(e);
        hovered.Clear();
        for (Transform t = g.transform; t != null; t = t.parent) { hovered.Add(t.gameObject); foreach (var h in t.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(e); }
        foreach (var h in Up<IPointerDownHandler>(g)) h.OnPointerDown(e);
        foreach (var h in Up<IPointerUpHandler>(g)) h.OnPointerUp(e);
        foreach (var h in Up<IPointerClickHandler>(g)) h.OnPointerClick(e);
    }

    static string Name(CellDataMultipleButtons.ButtonInformations u) => string.IsNullOrEmpty(u.content) ? u.tooltip?.ToString() : u.content;

    static Vector3 LinkPoint(TMP_Text x, TMP_LinkInfo l)
    {
        TMP_CharacterInfo c = x.textInfo.characterInfo[l.linkTextfirstCharacterIndex];
        return x.transform.TransformPoint((c.bottomLeft + c.topRight) / 2);
    }

    // A button or link of a grid's cell, through the cell's own handler: the cell is drawn from its data as the grid's layout
    // would, then clicked on the given text, or on its first part that takes clicks.
    static void Press(string grid, int row, int column, string text)
    {
        Datagrid d = Find(grid)?.GetComponents<Datagrid>().FirstOrDefault();
        CellData c = d != null && row >= 0 && row < d.Rows.Count && column >= 0 && column < d.Rows[row].Cells.Count ? d.Rows[row].Cells[column] : null;
        if (c == null) { Console.WriteLine("no cell " + row + " " + column + " in a grid named " + grid); return; }
        if (c.gameObjectAssociated == null) c.CreateAssociatedGameObject(d);
        GameObject cell = c.gameObjectAssociated.gameObject;
        if (cell.transform.parent == null) cell.transform.SetParent(d.CellsFree.transform, false);
        PlayerLoop.Frame();
        // A button of a cell whose pool of buttons is blank prefab data (none drawn): its handler, called as the drawn button calls it.
        var button = (c as CellDataMultipleButtons)?.Buttons.FirstOrDefault(u => u.IsVisible && Name(u) == text);
        if (button != null && Find(text, cell) == null) { button.onClick?.Invoke((RectTransform)cell.transform, c.gameObjectAssociated, button); return; }
        Click(text ?? Path(Active(cell.transform).Skip(1).FirstOrDefault(g => g.GetComponents<IPointerClickHandler>().Length > 0) ?? cell), cell);
    }

    static void Type(string name, string text)
    {
        GameObject g = Find(name);
        InputField f = g?.GetComponentsInChildren<InputField>().FirstOrDefault();
        if (f == null) { Console.WriteLine("no active input field named " + name); return; }
        EventSystem.current?.SetSelectedGameObject(f.gameObject);
        f.text = text;
        // The edit ends as with the Enter key.
        Input.buttonDown = "Submit";
        try { f.onEndEdit.Invoke(f.text); } finally { Input.buttonDown = null; }
    }

    // As an event wired in the Inspector: the event (field or property) of one object's component gets a public method of another's as listener.
    static void Wire(string source, string field, string name, string method)
    {
        var ev = Find(source)?.GetComponents<MonoBehaviour>().Select(c => c.GetType().GetField(field)?.GetValue(c)
            ?? c.GetType().GetProperties().FirstOrDefault(p => p.Name == field && p.GetIndexParameters().Length == 0)?.GetValue(c)).FirstOrDefault(v => v != null);
        MethodInfo add = ev?.GetType().GetMethod("AddListener");
        // Of overloaded methods, the one whose parameters are the event's.
        System.Type[] types = add?.GetParameters()[0].ParameterType.GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
        var target = types == null ? null : Find(name)?.GetComponents<MonoBehaviour>().Select(c => new { c, m = c.GetType().GetMethod(method, types) }).FirstOrDefault(t => t.m != null);
        if (add == null || target == null) { Console.WriteLine("no event " + field + " on " + source + " or no method " + method + " on " + name); return; }
        add.Invoke(ev, new object[] { Delegate.CreateDelegate(add.GetParameters()[0].ParameterType, target.c, target.m) });
    }

    // As a button wired in the Inspector: a public method of one of the object's components, or of the object, called by name.
    static void Send(string name, string method, string arg)
    {
        // The Inspector wires any object of the scene, shown or hidden, and the GameObject's own methods (SetActive) too.
        GameObject g = Find(name) ?? PlayerLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).FirstOrDefault(o => ("/" + Path(o)).EndsWith("/" + name));
        int n = arg == null ? 0 : 1;
        var target = g?.GetComponents<MonoBehaviour>().Cast<object>().Append(g).SelectMany(c => c.GetType().GetMethods().Select(m => new { c, m, p = m.GetParameters() }))
            .Where(t => t.m.Name == method && t.p.Count(p => !p.IsOptional) <= n && n <= t.p.Length).OrderBy(t => n > 0 && t.p[0].ParameterType == typeof(object)).FirstOrDefault();
        if (target == null) { Console.WriteLine("no public method " + method + " on an object named " + name); return; }
        // Later optional parameters take their defaults.
        target.m.Invoke(target.c, target.p.Select((p, i) => i < n ? Convert.ChangeType(arg, p.ParameterType) : p.DefaultValue).ToArray());
    }
}
