/*
 * Fills a team tooltip from a team id. SetEquipe looks up the team and sets the name, sex icon and
 * logo, then hands off to a club or national-team filler that sets the subtitle, flag, short name,
 * coach line and competition list. Both fillers use the stored _equipe field as well as their
 * argument, so SetEquipe must assign it before calling them. When the id is not positive, or the
 * team is missing or inactive, the tooltip is hidden through GameController. Each method catches
 * its exceptions and reports them to Monitoring.
 */
using LibLOCA;
using LibMEMOIRE;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Amicaux;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Coachs;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamTooltipController : MonoBehaviour
{ 
    public ExtendedTextController label_championnat_principal;

    public ExtendedTextController textBlock1; //NOM EQUIPE
    public ExtendedTextController label_espoir;// espoir

    public ExtendedImageController img_sexe;
    public ExtendedImageController logo_equipe;

    public ExtendedImageController pays1;///drapeau
    public ExtendedTextController label_ville;///nom equipe court


    public ExtendedTextController label_coach;

    public Assets.Scripts.UIElements.ExtendedGrid ContentGrid;

    /// <summary>
    /// Holds the last team loaded by SetEquipe. The Remplir methods query competitions and
    /// situations with this field, not with their parameter.
    /// </summary>
    private Equipe _equipe;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// An id of zero or less counts as no team and hides the tooltip without any lookup.
    /// </summary>
    public void SetEquipe(int id_equipe)
    {
        try
        {
            if (id_equipe > 0)
            {
                _equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe);
                if (_equipe != null && _equipe.IsEquipeActive)
                {
                    //NOM EQUIPE
                    textBlock1.SetText(_equipe.NomEquipe);

                    //Sexe
                    img_sexe.SetDefaultSizeLogo(Styles.LogoSize.Normal); 
                    img_sexe.SetPath(Joueurs_SVC.RechercherLienSexe(_equipe.Sexe));


                    string chemin = LibSVC.Equipes.Equipes_SVC.GetLinkLogo(_equipe);
                    // The logo is shown only when its file exists on disk. Otherwise the logo
                    // object is hidden, so the previous team's image does not stay on screen.
                    if (System.IO.File.Exists(chemin))
                    {
                        logo_equipe.SetPath(chemin); 
                        logo_equipe.gameObject.SetActive(true);
                    }   
                    else
                    {
                        logo_equipe.gameObject.SetActive(false);
                    }



                    // A team that is neither club nor national keeps the name, sex and logo set
                    // above. Its other fields keep whatever the previous call left.
                    if (_equipe is EquipeClub)
                    {
                        RemplirEquipeClub((EquipeClub)_equipe);
                    }
                    else if (_equipe is EquipeNationale)
                    {
                        RemplirEquipeNationale((EquipeNationale)_equipe);
                    }

                }
                else
                {
                    GameController.This.CacherBulleAideEquipe();
                }
            }
            else
            {
                GameController.This.CacherBulleAideEquipe();
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// For a national team, the subtitle and flag end up hidden, and the short-name label is shown
    /// with empty text.
    /// </summary>
    private void RemplirEquipeNationale(EquipeNationale equipeNationale)
    {
        try
        {
            label_espoir.gameObject.SetActive(false); 
            label_espoir.Text = Localisation.GetStringFromResources("EQUIPE_NATIONALE");
             
            pays1.gameObject.SetActive(true);
            label_ville.gameObject.SetActive(true);
            pays1.SetPath(Pays_SVC.GetDrapeauLink(equipeNationale.PaysId));
            pays1.gameObject.SetActive(false);
            label_ville.Text = string.Empty; 


            // A positive CoachId puts the coach's full name in place of #c1 in the localized
            // template. A value of zero or less shows the no-coach string.
            if (equipeNationale.CoachId> 0)
            {  
                label_coach.Text = Localisation.GetStringFromResources("ENTRAINEUR_EQUIPE").Replace("#c1", Coachs_SVC.RechercherCoachParId(equipeNationale.CoachId).NomComplet); 
            }
            else
            {   
                 label_coach.Text = Localisation.GetStringFromResources("EQUIPE_SANS_COACH");
            }


            // Competitions are sorted by Reputation, highest first, and friendly competitions are
            // removed, so the list starts with the most reputed official competition.
            List<Competition> listeCompetitions = LibSVC.Competitions.Competitions_SVC.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(_equipe).OrderByDescending(u=>u.Reputation).ToList();
            listeCompetitions.RemoveAll(u => u is CompetitionAmicale);

            string chaineHtml = string.Empty;
            // Only indexes 0 to 3 are used. With reputations 90, 70, 50, 40 and 20, the first four
            // each give a line made of the abbreviation, a localized colon and the situation text,
            // separated by <BR>; the 20 is ignored. A competition whose situation is null or empty
            // adds nothing.
            for (int i = 0; i < listeCompetitions.Count; i++)
            {
                if (i < 4)
                {
                    TupleSituationTeamInCompetition situation = Equipes_SVC.RechercherLaSituationDUneEquipeDansLaCompetition(_equipe, listeCompetitions[i]);
                    if (situation != null && situation.Item2.Length > 0)
                    {
                       if (i > 0)
                        {
                            chaineHtml = chaineHtml + "<BR>";
                        }
                        chaineHtml = chaineHtml + situation.Item1.AbrevChamp + Localisation.GetColon() + situation.Item2;
                    }
                }
            }
            // The label is shown when at least one non-friendly competition remains, and hidden
            // otherwise.
            if (listeCompetitions.Count > 0)
            {
                label_championnat_principal.GetXamlHyperlink(chaineHtml);
                label_championnat_principal.gameObject.SetActive(true);
            }
            else
            {
                label_championnat_principal.gameObject.SetActive(false);
            }
        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

        private void RemplirEquipeClub(EquipeClub equipeClub)
    {
        try
        {
            // Item1 is the display text template and Item2 an optional related team. When Item2 is
            // present, its short name replaces #t1 in the template. An empty Item1 hides the
            // label.
            Tuple<string, Equipe> typeDEquipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherLeTypeDeLEquipePourLAffichage(equipeClub);
            if (typeDEquipe.Item1.Length > 0)
            {
                label_espoir.gameObject.SetActive(true);
                if (typeDEquipe.Item2 != null)
                {
                    label_espoir.Text = typeDEquipe.Item1.Replace("#t1", typeDEquipe.Item2.NomCourtEquipe);
                }
                else
                {
                    label_espoir.Text =typeDEquipe.Item1; 
                }
            }
            else
            {
                label_espoir.gameObject.SetActive(false);
            }



            // A positive PaysId shows both the flag and the short team name; otherwise both are
            // hidden.
            if (equipeClub.PaysId > 0)
            {
                pays1.gameObject.SetActive(true);
                label_ville.gameObject.SetActive(true);
                label_ville.Text = equipeClub.NomCourtEquipe;
                pays1.SetPath(Pays_SVC.GetDrapeauLink(equipeClub.PaysId));
                pays1.gameObject.SetActive(true);
            }
            else
            {
                pays1.gameObject.SetActive(false);
                label_ville.gameObject.SetActive(false);
            }

            // Unlike the national-team path, this one activates the coach label explicitly in both
            // branches.
            if (equipeClub.CoachId >0)
            {
                label_coach.gameObject.SetActive(true);
                label_coach.Text = Localisation.GetStringFromResources("ENTRAINEUR_EQUIPE").Replace("#c1", Coachs_SVC.RechercherCoachParId(equipeClub.CoachId).NomComplet);
            } else
            {
                label_coach.gameObject.SetActive(true);
                label_coach.Text = Localisation.GetStringFromResources("EQUIPE_SANS_COACH");
            }


            // Uses the same ranking and four-entry limit as RemplirEquipeNationale.
            List<Competition> listeCompetitions = LibSVC.Competitions.Competitions_SVC.RechercherToutesLesCompetitionsDansLesquellesLEquipeEstEngagee(_equipe).OrderByDescending(u => u.Reputation).ToList();
            listeCompetitions.RemoveAll(u => u is CompetitionAmicale); 

            string chaineHtml = string.Empty;
            for(int i=0; i< listeCompetitions.Count; i++)
            {
                if (i < 4)
                {
                    TupleSituationTeamInCompetition situation = Equipes_SVC.RechercherLaSituationDUneEquipeDansLaCompetition(_equipe, listeCompetitions[i]);
                    if (situation != null && situation.Item2.Length > 0)
                    {
                        if (i > 0)
                        {
                            chaineHtml = chaineHtml + "<BR>";
                        }
                        chaineHtml = chaineHtml + situation.Item1.AbrevChamp + Localisation.GetColon() + situation.Item2;

                    }
                }
            } 
            if (listeCompetitions.Count > 0)
            {
                label_championnat_principal.GetXamlHyperlink(chaineHtml);
                label_championnat_principal.gameObject.SetActive(true);
            }
            else
            {
                label_championnat_principal.gameObject.SetActive(false);
            }

        }
        catch (Exception exception)
        {
            Monitoring.Exception(exception, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

}
