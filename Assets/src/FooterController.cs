/*
 * Shows the unread-message count as a badge that is hidden at zero, and shows the managed team's
 * logo, which is hidden when the team id is not positive.
 */
using System;
using LibSVC.Equipes;
using UnityEngine;

// Pied de page : nombre de messages non lus et logo de l'équipe dirigée.
public class FooterController : MonoBehaviour
{
    public TextController textNbNonLu;
    public ExtendedImageController logo_equipe;

    private int _nbNonLu;

    public void SetNbNonLu(int nbNonLu)
    {
        _nbNonLu = nbNonLu;
        textNbNonLu.Text = nbNonLu.ToString();
        textNbNonLu.gameObject.SetActive(nbNonLu > 0);
    }

    public void SetNbNonLuMoins1()
    {
        // The count is clamped at zero, so a count of 0 stays 0 and the badge stays hidden.
        SetNbNonLu(Math.Max(0, _nbNonLu - 1));
    }

    public void UpdateLogo(int idEquipe)
    {
        // An id of 0 or less hides the logo and skips the logo lookup.
        logo_equipe.gameObject.SetActive(idEquipe > 0);
        if (idEquipe > 0)
        {
            logo_equipe.SetPath(Equipes_SVC.GetLinkLogo(idEquipe));
        }
    }
}
