/*
 * Maps held keyboard and mouse keys to in-game actions. LoadShortcutsFromUserSettings must run
 * first: it builds the static shortcut list from saved custom keys, or from a default key per
 * action. HandleKeysDown then polls every KeyCode and collects the keys held at that moment. It
 * fires each shortcut whose key set is exactly that set, unless the only key held is a lone Shift,
 * Alt or Control. GetShortcutKey and GetStringShortcut read the same list so key labels can be
 * shown.
 */
using LibBDD;
using LibCONSTANTES.IHM;
using LibMEMOIRE.Options;
using LibMETIER.IHM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// GESTION DU CLAVIER ET DES RACCOURCIS
public class Keys_Services
{
    /// <summary>
    /// Null until LoadShortcutsFromUserSettings runs; HandleKeysDown and GetShortcutKey read it
    /// without a null check.
    /// </summary>
    private static List<Shortcut> shortcuts;        // RACCOURCIS 
    /// <summary>
    /// Every KeyCode value, read once so that each poll does not have to enumerate the enum again.
    /// </summary>
    private static Array keys = Enum.GetValues(typeof(KeyCode));

    public Keys_Services() { }

    public static void HandleKeysDown()
    {
        // While the selected UI object holds an InputField, keystrokes are typing, so no shortcut
        // is fired.
        var focusInput = GameController.This.EventSystem.currentSelectedGameObject?.GetComponentInChildren<UnityEngine.UI.InputField>();
        if (focusInput != null)
            return;

        // detecte la combinaison des touches ctrl / alt / shift ... etc
        List<KeyCode> keysPressed = new List<KeyCode>();
        // Input.GetKey is true for as long as a key stays down, so a held combination matches
        // again on every call.
        foreach (KeyCode keyCode in keys)
        {
            if (UnityEngine.Input.GetKey(keyCode))
            {
                keysPressed.Add(keyCode);
            }
        }

        // supprime les combinaison non souhaitées : que des touches ctrl / alt / shift sont appuyés
        if (keysPressed.Count > 1 ||
           (keysPressed.Count == 1 && keysPressed[0] != KeyCode.RightShift &&
           keysPressed[0] != KeyCode.LeftShift &&
           keysPressed[0] != KeyCode.LeftAlt &&
           keysPressed[0] != KeyCode.RightAlt &&
           keysPressed[0] != KeyCode.RightControl &&
           keysPressed[0] != KeyCode.LeftControl))
        {
            // Matching uses set equality, so key order does not matter but extra keys do. For
            // example, {LeftControl, S} fires for Ctrl+S, but not for Ctrl+Shift+S.
            List<Shortcut> shortcutCandidats = shortcuts.Where(u => u.codes.SetEquals(keysPressed)).ToList();
            foreach (var item in shortcutCandidats)
            {
                if (item.codes.SetEquals(keysPressed))
                {
                    // Actions are called with null for the RectTransform, controller and tag
                    // arguments.
                    item.eventAssociated?.Invoke(null, null, null);
                }
            }
        }
    }

    public static void LoadShortcutsFromUserSettings()
    {
        // The list is rebuilt from scratch, so calling this again picks up changed custom
        // settings.
        shortcuts = new List<Shortcut>();

        // The back and forward pages default to the extra mouse buttons Mouse3 and Mouse4.
        shortcuts.Add(new Shortcut(ShortcutType.PreviousPage, FindShortCurt(ShortcutType.PreviousPage, KeyCode.Mouse3), new ClickEventHyperlink(GameController.This.header.Page_retour)));
        shortcuts.Add(new Shortcut(ShortcutType.NextPage, FindShortCurt(ShortcutType.NextPage, KeyCode.Mouse4), new ClickEventHyperlink(GameController.This.header.Page_suivant)));
        // Stop simulation calls a local handler here rather than a UI method.
        shortcuts.Add(new Shortcut(ShortcutType.StopSimulation, FindShortCurt(ShortcutType.StopSimulation, KeyCode.Space), stopSimulationWanted));
        shortcuts.Add(new Shortcut(ShortcutType.PauseGame, FindShortCurt(ShortcutType.PauseGame, KeyCode.P), new ClickEventHyperlink(GameController.This.InGameUI.PauseGame)));
        shortcuts.Add(new Shortcut(ShortcutType.GameSpeed1, FindShortCurt(ShortcutType.GameSpeed1, KeyCode.Alpha1), new ClickEventHyperlink(GameController.This.InGameUI.Speed1)));
        shortcuts.Add(new Shortcut(ShortcutType.GameSpeed2, FindShortCurt(ShortcutType.GameSpeed2, KeyCode.Alpha2), new ClickEventHyperlink(GameController.This.InGameUI.Speed2)));
        shortcuts.Add(new Shortcut(ShortcutType.GameSpeed4, FindShortCurt(ShortcutType.GameSpeed4, KeyCode.Alpha4), new ClickEventHyperlink(GameController.This.InGameUI.Speed4)));
    }

    // Customisation des raccourcis 
    private static HashSet<KeyCode> FindShortCurt(ShortcutType itemType, KeyCode defaultCode)
    {
        // The first saved entry of this type wins. Its HashSet is returned as the same instance,
        // so the shortcut shares it with the options.
        var saveShortcut = Options_Memoire.Params.CustomShorcuts.Where(u => u.Item1 == itemType).FirstOrDefault();
        if (saveShortcut != null)
            return saveShortcut.Item2;
        
        // With no custom entry, the shortcut is the single default key.
        return new HashSet<KeyCode> { defaultCode };
    }

    // accesseurs 
    public static HashSet<KeyCode> GetShortcutKey(ShortcutType type)
    {
        // Returns null when the type is not registered or its key set is null or empty.
        var shortcutCurr = shortcuts.Where(u => u.type == type).FirstOrDefault();
        if (shortcutCurr != null && shortcutCurr.codes != null && shortcutCurr.codes.Count > 0)
            return shortcutCurr.codes;
        return null;
    }

    public static string GetStringShortcut(HashSet<KeyCode> codes)
    {
        if (codes == null || codes.Count == 0)
            return string.Empty;

        StringBuilder builder = new StringBuilder();
        int count = 0;
        foreach (var item in codes)
        {
            // Keys are joined with " + " in HashSet enumeration order; for example {LeftControl,
            // S} gives "LeftControl + S".
            builder.Append((count > 0 ? " + " : string.Empty) + item.ToString());
            count++;
        }
        return builder.ToString();
    }


    /// <summary>
    /// Has the ClickEventHyperlink shape so it can be stored in a Shortcut. It ignores all three
    /// arguments and only raises the global stop flag.
    /// </summary>
    private static void stopSimulationWanted(RectTransform rectTransform, object controller, object tag)
    {
        // passe les options d'arrêt de simulation à TRUE 
        LibMEMOIRE.Partie.Partie_Memoire.StopSimulation = true;
    }
}
