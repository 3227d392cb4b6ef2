/*
 * Wraps one player's individual training for one row of a training list. The constructor loads or
 * creates the player's EntrainementIndividuel, works out display texts and colours for morale,
 * fatigue, fitness, injury state and training satisfaction, and builds the secondary positions the
 * player can work on. The UI reads these values through properties and gets combo-box options from
 * InitialiserContextMenuPriority, ListeIntensite and ListeSecondPostes. Changes flow the other
 * way: the setters of EstEnRepos, Intensite, SecondPoste and AUnEntrainementIndividuel, and a
 * click in the priority menu, write into the same EntrainementIndividuel and pass it to
 * Entrainement_SVC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using LibMETIER.Joueurs;
using LibMETIER.Entrainements;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Joueurs;
using LibSVC;
using LibSVC.Entrainements;
using LibSVC.Joueurs;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibMETIER.Equipes;

public class ListeEntrainementIndividuelJoueur
{
    private Joueur joueur;
    private EntrainementIndividuel entrainement;
    private Equipe equipe;

    private double fatigue;
    private Color fatigueColor;
    private double forme;
    private Color formeColor;
    private string moral;
    private double _valeurMoral;
    private Color _colorMoral;
    private string poste;
    private string etat;
    private Color etatColor;
    private string satisfactionEntrainement;
    private Color satisfactionColor;
    private bool aUnEntrainementIndividuel;
    private bool estEnRepos;
    /// <summary>
    /// Index into the five levels returned by ListeIntensite, 0 being the lowest; ListeIntensite
    /// marks as selected the entry whose position equals this value.
    /// </summary>
    private byte intensite;
    /// <summary>
    /// An index into listeSecondPostes, not a position constant; the matching constant sits at the
    /// same index in listeSecondPostesCorrespondanceConstantes.
    /// </summary>
    private byte secondPoste;
    private string prioriteTexte;

    /// <summary>
    /// Labels and position constants are two parallel lists of equal length, so entry i of one
    /// matches entry i of the other; index 0 is always the "none" choice with constant 0.
    /// </summary>
    private List<string> listeSecondPostes;
    private List<byte> listeSecondPostesCorrespondanceConstantes;

    private Texture2D _sourceImageMoral;

    /// <summary>
    /// Becomes true only when the constructor reaches its end without an exception; the persisting
    /// setters check it, so after a failed setup they change only the in-memory values.
    /// </summary>
    private bool isSetUpDone;
    private int _tagHyperlinkJoueur;

    /// <summary>
    /// Any exception inside is logged through Monitoring and swallowed, leaving the fields set
    /// before the failure and isSetUpDone false.
    /// </summary>
    public ListeEntrainementIndividuelJoueur(Joueur joueur, List<ProfilJoueur> profils, Equipe equipe, EntrainementIndividuel entrainementIndividuel)
    {
        try
        {
            // sexe is appended as a suffix to several resource keys below, so the gendered form of
            // those texts is looked up.
            var sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            StringBuilder postes = new StringBuilder();

            this.joueur = joueur;
            this.equipe = equipe;

            entrainement = entrainementIndividuel;
            // With no existing training, a new one is built for this player and team and
            // registered with Entrainement_SVC straight away, before any option is read from it.
            if (entrainement == null)
            {
                entrainement = new EntrainementIndividuel(this.joueur, this.equipe);
                Entrainement_SVC.AjouterEntrainementIndividuel(entrainement);
            }

            moral = EtatJoueurs_SVC.RechercherLeMoralDuJoueurSousFormeDeTexte(joueur);
            _sourceImageMoral = EtatJoueurs_SVC.RechercherLIMageDuMoralDuJoueur(joueur);
            _valeurMoral = EtatJoueurs_SVC.GetMoralJoueur(joueur);
            // Colours are chosen from a fraction between 0 and 1, so the percentage values are
            // divided by 100; a morale of 45 gives 0.45.
            _colorMoral = Couleurs.RechercherCouleurDepuisPourcentage(_valeurMoral / 100);
            // The bar shows energy left rather than fatigue: a fatigue of 30 gives 70, and the
            // colour is looked up for 0.7.
            fatigue = 100f - joueur.EtatDuJoueur.Fatigue;
            fatigueColor = Couleurs.RechercherCouleurDepuisPourcentage(fatigue / 100);
            forme = joueur.EtatDuJoueur.Forme;
            formeColor = Couleurs.RechercherCouleurDepuisPourcentage(forme / 100);

            if (entrainement != null)
            {
                aUnEntrainementIndividuel = true;
                entrainement.Joueur = joueur;
            }
            else
            {
                entrainement = new EntrainementIndividuel(joueur, equipe);
                aUnEntrainementIndividuel = false;
            }
            // The local copies of rest and intensity start from the training, so the properties
            // first show what is stored.
            estEnRepos = entrainement.EstEnRepos;
            intensite = entrainement.Intensite;

            postes.Append(Joueurs_SVC.GetPosteString(joueur.Aptitudes));
            poste = postes.ToString();

            listeSecondPostes = new List<string>();
            listeSecondPostesCorrespondanceConstantes = new List<byte>();
            // valeurCombo ends as the index of the entry that matches the training's saved
            // secondary position, or stays 0 ("none") when that position is not offered.
            byte valeurCombo = 0;
            listeSecondPostes.Add(Localisation.GetStringFromResources("ENTRAINEMENT_AUCUN"));
            listeSecondPostesCorrespondanceConstantes.Add(0);
            // A position is offered as secondary only when the player's aptitude for it is below
            // 80. Example: meneur 60, arriere 85, ailier 70, interieur and pivot 90, saved
            // position 3 gives labels [none, meneur, ailier], constants [0, 1, 3] and valeurCombo
            // 2.
            if (joueur.Aptitudes.Aptitude_meneur < 80)
            {
                listeSecondPostesCorrespondanceConstantes.Add(1);
                listeSecondPostes.Add(Localisation.GetStringFromResources("ABREV_MENEUR") + " (" + Localisation.GetStringFromResources("POSTE_MENEUR" + sexe) + ")");
                if (entrainement.PosteSecondaireTravaille == 1)
                {
                    // Count - 1 is the index of the entry just added, which is also where its
                    // label sits in listeSecondPostes because both lists grow together.
                    valeurCombo = (byte)(listeSecondPostesCorrespondanceConstantes.Count - 1);
                }
            }
            if (joueur.Aptitudes.Aptitude_arriere < 80)
            {
                listeSecondPostesCorrespondanceConstantes.Add(2);
                listeSecondPostes.Add(Localisation.GetStringFromResources("ABREV_ARRIERE") + " (" + Localisation.GetStringFromResources("POSTE_ARRIERE" + sexe) + ")");
                if (entrainement.PosteSecondaireTravaille == 2)
                {
                    valeurCombo = (byte)(listeSecondPostesCorrespondanceConstantes.Count - 1);
                }
            }
            if (joueur.Aptitudes.Aptitude_ailier < 80)
            {
                listeSecondPostesCorrespondanceConstantes.Add(3);
                listeSecondPostes.Add(Localisation.GetStringFromResources("ABREV_AILIER") + " (" + Localisation.GetStringFromResources("POSTE_AILIER" + sexe) + ")");
                if (entrainement.PosteSecondaireTravaille == 3)
                {
                    valeurCombo = (byte)(listeSecondPostesCorrespondanceConstantes.Count - 1);
                }
            }
            if (joueur.Aptitudes.Aptitude_interieur < 80)
            {
                listeSecondPostesCorrespondanceConstantes.Add(4);
                listeSecondPostes.Add(Localisation.GetStringFromResources("ABREV_INTERIEUR") + " (" + Localisation.GetStringFromResources("POSTE_INTERIEUR" + sexe) + ")");
                if (entrainement.PosteSecondaireTravaille == 4)
                {
                    valeurCombo = (byte)(listeSecondPostesCorrespondanceConstantes.Count - 1);
                }
            }
            if (joueur.Aptitudes.Aptitude_pivot < 80)
            {
                listeSecondPostesCorrespondanceConstantes.Add(5);
                // Unlike the other positions, the pivot abbreviation key also takes the sexe
                // suffix.
                listeSecondPostes.Add(Localisation.GetStringFromResources("ABREV_PIVOT" + sexe) + " (" + Localisation.GetStringFromResources("POSTE_PIVOT" + sexe) + ")");
                if (entrainement.PosteSecondaireTravaille == 5)
                {
                    valeurCombo = (byte)(listeSecondPostesCorrespondanceConstantes.Count - 1);
                }
            }
            secondPoste = valeurCombo;

            // Blesse 2 shows red and 1 shows orange; any other value, 0 included, falls to the
            // default and shows the player as fit in green.
            switch (joueur.Blesse)
            {
                case 2:
                    etat = Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE_IMPORTANT" + sexe);
                    etatColor = GameController.This.StylesResources.ColorRed;
                    break;

                case 1:
                    etat = Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE" + sexe);
                    etatColor = GameController.This.StylesResources.ColorOrange;
                    break;

                default:
                    etat = Localisation.GetStringFromResources("ENTRAINEMENT_EN_FORME" + sexe);
                    etatColor = GameController.This.StylesResources.ColorGreen;
                    break;
            }

            // Constants 1 to 4 map to rising satisfaction with colour fractions 0, 0.26, 0.42 and
            // 0.62; every other value, not only 5, is shown as very satisfied at 0.82.
            switch (EtatJoueurs_SVC.GetConstanteSatisfactionEntrainementJoueur(joueur))
            {
                case 1:
                    satisfactionEntrainement = Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_TRES_INSATISFAIT");
                    satisfactionColor = Couleurs.RechercherCouleurDepuisPourcentage(0);
                    break;

                case 2:
                    satisfactionEntrainement = Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_INSATISFAIT");
                    satisfactionColor = Couleurs.RechercherCouleurDepuisPourcentage(0.26);
                    break;

                case 3:
                    satisfactionEntrainement = Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_NEUTRE");
                    satisfactionColor = Couleurs.RechercherCouleurDepuisPourcentage(0.42);
                    break;

                case 4:
                    satisfactionEntrainement = Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_SATISFAIT");
                    satisfactionColor = Couleurs.RechercherCouleurDepuisPourcentage(0.62);
                    break;

                default:
                    satisfactionEntrainement = Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_TRES_SATISFAIT");
                    satisfactionColor = Couleurs.RechercherCouleurDepuisPourcentage(0.82);
                    break;
            }

            isSetUpDone = true;
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + "<" + MethodInfoHelper.GetCurrentMethod(".ctor"));
        }
    }

    /// <summary>
    /// Builds the priority menu with three top-level entries: a "none" item, a submenu of the given
    /// profiles and a submenu of trainable attributes. Each item's tag is what subItem_Click later
    /// reads: null for none, the ProfilJoueur, or the attribute byte. The item for the current
    /// training is flagged selected by checking the same pairs subItem_Click writes: IDProfil -1
    /// with TypeEntrainementSpecifique 50, a profile id, or -1 with the attribute.
    /// </summary>
    public List<ComboBox.OptionData> InitialiserContextMenuPriority(List<ProfilJoueur> profils)
    {
        List<ComboBox.OptionData> liste = new List<ComboBox.OptionData>();
        var sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

        ComboBox.OptionData subItem;
        // The "none" item is also selected when there is no training object at all.
        liste.Add(subItem = new ComboBox.OptionData(Localisation.GetStringFromResources("ENTRAINEMENT_AUCUNE"), null, null, new ClickEventHyperlink(subItem_Click)) { isSelected = entrainement == null || (entrainement != null && entrainement.IDProfil == -1 && entrainement.TypeEntrainementSpecifique == 50) });

        var subMenu = new ComboBox.OptionData(Localisation.GetStringFromResources("ENTRAINEMENT_PROFIL"));
        foreach (ProfilJoueur profil in profils)
        {
            subMenu.children.Add(subItem = new ComboBox.OptionData(profil.NomProfil(sexe), null, profil, new ClickEventHyperlink(subItem_Click)) { isSelected = entrainement.IDProfil != -1 && entrainement.IDProfil == profil.Id });
        }
        liste.Add(subMenu);

        List<byte> liste_tmp = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer;
        var subMenu2 = new ComboBox.OptionData(Localisation.GetStringFromResources("ENTRAINEMENT_SPECIFIQUE"));
        foreach (byte i in liste_tmp)
        {
            subMenu2.children.Add(subItem = new ComboBox.OptionData(Joueurs_SVC.RechercherLeNomDeLAttribut(i), null, i, new ClickEventHyperlink(subItem_Click)) { isSelected = (entrainement.IDProfil == -1 && entrainement.TypeEntrainementSpecifique == i) });
        }

        liste.Add(subMenu2);

        // Only the three top-level entries are sorted, by their localized text, so their order
        // depends on the language; children keep the order of profils and of
        // ListeDesAttributsAEntrainer.
        liste = liste.OrderBy(u => u.text).ToList();

        return liste;
    }

    /// <summary>
    /// Returns the five intensity levels from lowest to highest; the index of an entry is the value
    /// Intensite takes. Each option carries this wrapper as its tag and has no click handler.
    /// </summary>
    public List<ComboBox.OptionData> ListeIntensite()
    {
        string[] liste = { 
                             LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_TRES_FAIBLE"), 
                             LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_FAIBLE"), 
                             LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_NORMALE"), 
                             LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_ELEVEE"), 
                             LibLOCA.Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_TRES_ELEVEE")};

        List<ComboBox.OptionData> liste_resultat = new List<ComboBox.OptionData>();

        for (int i = 0; i < liste.Length; i++)
        {
            liste_resultat.Add(new ComboBox.OptionData(liste[i], null, this, null) { isSelected = (i == Intensite) });
        }

        return liste_resultat;
    }

    /// <summary>
    /// Mirrors listeSecondPostes one to one, so the index of the chosen option is the value to
    /// assign to SecondPoste.
    /// </summary>
    public List<ComboBox.OptionData> ListeSecondPostes()
    {
        List<ComboBox.OptionData> liste_resultat = new List<ComboBox.OptionData>();

        for (int i = 0; i < listeSecondPostes.Count; i++)
        {
            liste_resultat.Add(new ComboBox.OptionData(listeSecondPostes[i], null, this, null) { isSelected = (i == secondPoste) });
        }

        return liste_resultat;
    }

    /// <summary>
    /// tag is the clicked OptionData itself, and its own Tag tells which kind of item was chosen.
    /// The training is changed in place, then passed to ModifierEntrainementIndividuelJoueur;
    /// failures are logged and swallowed.
    /// </summary>
    private void subItem_Click(RectTransform transform, object controller, object tag)
    {
        try
        {
            ComboBox.OptionData subItem = (ComboBox.OptionData)tag;

            // Choosing a profile resets the specific attribute to 50, and choosing an attribute
            // resets the profile to -1, so only one of the two is active at a time.
            if (subItem.Tag is ProfilJoueur)
            {
                entrainement.IDProfil = ((ProfilJoueur)subItem.Tag).Id;
                entrainement.TypeEntrainementSpecifique = 50;
            }
            else if (subItem.Tag is byte)
            {
                entrainement.IDProfil = -1;
                // Convert.ToByte on a boxed byte returns the attribute constant unchanged.
                entrainement.TypeEntrainementSpecifique = Convert.ToByte(subItem.Tag);
            }
            else
            {
                // Any other tag, such as the null tag of the "none" item, resets both fields.
                entrainement.IDProfil = -1;
                entrainement.TypeEntrainementSpecifique = 50;
            }


            Entrainement_SVC.ModifierEntrainementIndividuelJoueur(entrainement);
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + "<" + MethodInfoHelper.GetCurrentMethod("subItem_Click"));
        }
    }

    public Joueur Joueur
    {
        get
        {
            return joueur;
        }
        set
        {
            joueur = value;
        }
    }

    public EntrainementIndividuel Entrainement
    {
        get
        {
            return entrainement;
        }
        set
        {
            entrainement = value;
        }
    }

    public string Moral
    {
        get
        {
            return moral;
        }
        set
        {
            moral = value;
        }
    }

    public double Fatigue
    {
        get
        {
            return fatigue;
        }
        set
        {
            fatigue = value;
        }
    }

    public double Forme
    {
        get
        {
            return forme;
        }
        set
        {
            forme = value;
        }
    }

    public Texture2D SourceImageMoral
    {
        get
        {
            return _sourceImageMoral;
        }
        set
        {
        }
    }

    public double ValeurMoral
    {
        get
        {
            return _valeurMoral;
        }
    }

    public string SatisfactionEntrainement
    {
        get
        {
            return satisfactionEntrainement;
        }
    }

    public Color SatisfactionColor
    {
        get
        {
            return satisfactionColor;
        }
        set
        {
            satisfactionColor = value;
        }
    }

    public bool AUnEntrainementIndividuel
    {
        get
        {
            return aUnEntrainementIndividuel;
        }
        set
        {
            // Switching on registers the training again with AjouterEntrainementIndividuel;
            // switching off removes it by player id and the training's team id. Before setup
            // completes, only the flag changes.
            aUnEntrainementIndividuel = value;
            if (isSetUpDone)
            {
                if (aUnEntrainementIndividuel)
                {
                    Entrainement_SVC.AjouterEntrainementIndividuel(entrainement);
                }
                else
                {
                    Entrainement_SVC.SupprimerEntrainementIndividuel(joueur.EtatCivil.IdJoueur, entrainement.IDEquipe);
                }
            }
        }
    }

    public string Poste
    {
        get
        {
            return poste;
        }
        set
        {
            poste = value;
        }
    }

    public string Etat
    {
        get
        {
            return etat;
        }
        set
        {
            etat = value;
        }
    }

    public Color EtatColor
    {
        get
        {
            return etatColor;
        }
        set
        {
            etatColor = value;
        }
    }

    public Color ColorMoral
    {
        get
        {
            return _colorMoral;
        }
    }

    /// <summary>
    /// Stored as an int but exposed as a string: setting non-numeric text throws FormatException
    /// from Convert.ToInt32, while null gives 0.
    /// </summary>
    public string TagHyperlinkJoueur
    {
        get
        {
            return _tagHyperlinkJoueur.ToString();
        }
        set
        {
            _tagHyperlinkJoueur = Convert.ToInt32(value);
        }
    }

    public bool EstEnRepos
    {
        get
        {
            return estEnRepos;
        }
        set
        {
            // This setter, and those of Intensite and SecondPoste, keeps the field and the
            // training in step, then saves through the service once setup is done.
            estEnRepos = value;
            entrainement.EstEnRepos = value;
            if (isSetUpDone)
            {
                Entrainement_SVC.ModifierEntrainementIndividuelJoueur(entrainement);
            }
        }
    }

    public byte Intensite
    {
        get
        {
            return intensite;
        }
        set
        {
            intensite = value;
            entrainement.Intensite = intensite;
            if (isSetUpDone)
            {
                Entrainement_SVC.ModifierEntrainementIndividuelJoueur(entrainement);
            }
        }
    }

    public byte SecondPoste
    {
        get
        {
            return secondPoste;
        }
        set
        {
            // value is an index into the combo list and is translated here into a position
            // constant: with constants [0, 1, 3], index 2 stores position 3. An index past the end
            // of the list throws ArgumentOutOfRangeException.
            secondPoste = value;
            entrainement.PosteSecondaireTravaille = listeSecondPostesCorrespondanceConstantes[secondPoste];
            if (isSetUpDone)
            {
                Entrainement_SVC.ModifierEntrainementIndividuelJoueur(entrainement);
            }
        }
    }

    public string PrioriteTexte
    {
        get
        {
            return prioriteTexte;
        }
        set
        {
            prioriteTexte = value;
        }
    }

    public Color FatigueColor
    {
        get
        {
            return fatigueColor;
        }
        set
        {
            fatigueColor = value;
        }
    }

    public Color FormeColor
    {
        get
        {
            return formeColor;
        }
        set
        {
            formeColor = value;
        }
    }
}
