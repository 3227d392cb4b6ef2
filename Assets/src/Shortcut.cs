/*
 * Binds a shortcut kind to the exact set of keys that triggers it and to the action Keys_Services
 * invokes on a match.
 */
using LibMETIER.IHM;
using System.Collections.Generic;
using UnityEngine;

public class Shortcut
{
    public ShortcutType type;
    public HashSet<KeyCode> codes;
    public ClickEventHyperlink eventAssociated;

    public Shortcut(ShortcutType _type, HashSet<KeyCode> _codes, ClickEventHyperlink _clickEvent)
    {
        type = _type;
        codes = _codes;
        eventAssociated = _clickEvent;
    }

}
