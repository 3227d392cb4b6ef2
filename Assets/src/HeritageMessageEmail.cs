using LibMETIER.Messagerie;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parent de toutes les classes Emails
/// </summary>
public class HeritageMessageEmail : MessageEmail
{
    /// <summary>
    /// Wraps an existing MessageEmail so a specific email type can supply its own display content.
    /// </summary>
    public HeritageMessageEmail(MessageEmail mess) : base(mess) { }

    /// <summary>
    /// Types without their own override show an empty text block with no links. Unknown message
    /// types go through this path.
    /// </summary>
    public virtual GameObject GetContenuEmail(MessagingScript control) 
    { 
        // A new empty list is passed on every call, so no link banner is shared between emails.
        return GetDefaultTextBlock(string.Empty, new List<AffichageDesHyperlinks>());
    }

    /// <summary>
    /// Renvoie le block de texte par défaut.
    /// <para>En cas de modification de la police, taille, couleur du texte du block par défaut, veuillez modifier la méthode.</para>
    /// </summary>
    /// <param name="txt">Texte du block par défaut.</param>
    /// <param name="links">Liste des messages à afficher dans un éventuel bandeau</param>
    /// <param name="alignment">Alignement de texte du block créé</param>
    /// <returns></returns>
    protected GameObject GetDefaultTextBlock(string txt, List<AffichageDesHyperlinks> links, TextAlignmentOptions alignment = TextAlignmentOptions.MidlineLeft)
    {
        // The block comes from an object pool and may be a recycled object. That is why alignment,
        // margin, text and size fitter are all set again below instead of relying on the prefab
        // defaults.
        GameObject obj = GameController.This.Prefabs.GetPooledObject(ObjectPoolItem.PoolObjectType.ExtendedText);
        ExtendedTextController t = obj.GetComponent<ExtendedTextController>();

        //Alignement du texte
        t.TextMeshPro.alignment = alignment;

        //Padding 3 pixels par côté
        t.TextMeshPro.margin = new Vector4(3, 3, 3, 3);

        // The text and links are applied before the fitter is enabled below, so the preferred
        // height is worked out from the final text.
        t.GetXamlHyperlink(txt, links);

        // The email type in the name tells pooled blocks apart in the scene hierarchy.
        obj.name = $"Content Email ({TypeEmail})";

        // The object must carry a ContentSizeFitter, or the next line throws.
        ContentSizeFitter fitter = obj.GetComponent<ContentSizeFitter>();
        fitter.enabled = true;
        fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        // Only the height follows the text. The width is left to the parent layout, so long text
        // wraps instead of stretching the block.
        fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        return obj;
    }
}
