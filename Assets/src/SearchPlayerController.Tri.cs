/*
 * Orders the rows of the player search grid by one column and direction, then limits how many rows
 * are returned. SortList starts with the Nom column in ascending order. When remplirBack is false,
 * it replaces that default with the saves_sorts tuple, or with the sortDescriptions field as a
 * fallback; when remplirBack is true, it uses the StateDatagridUC instead; in every case the saved
 * column must be visible in dataGridView1. A switch then maps the column index to a LINQ key
 * selector on ListPlayerSearch. The query is turned into a list of at most 10000 rows, the
 * too-many-results banner is shown or hidden, and the column and direction are written back to the
 * grid through SetSorting. Any exception is logged and the list is returned in whatever state it
 * had reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Equipes;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibSVC;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.Events;

    public partial class SearchPlayerController : MonoBehaviour, IPageBPM, IDisposable
    {
        /// <summary>
        /// Tri la liste des résultats
        /// </summary>
        /// <param name="mj">List<ListPlayerSearch> : Liste des joueurs</param>
        /// <param name="remplirBack">Boolean : Utilisation du BackStack (Vrai) ou non (Faux)</param>
        /// <param name="saves_sorts">Tuple<int, SortType?, float> : Informations de tri sauvegardées</param>
        /// <param name="stateBefore">StateDatagridUC : Informations du BackStack</param>
        private List<ListPlayerSearch> SortList(List<ListPlayerSearch> mj, bool remplirBack, Tuple<int, SortType?, float> saves_sorts, StateDatagridUC stateBefore)
        {
            // The whole body runs inside this try, so any failure ends in the catch below instead
            // of reaching the caller: an out-of-range column index, or a null property met inside
            // a key selector when the sorted query is enumerated. The method then returns mj in
            // whatever state it had reached.
            try
            {
                // These defaults apply whenever no saved state qualifies. For example, with
                // remplirBack false, saves_sorts.Item1 equal to -1 and sortDescriptions null, the
                // list is sorted by NomComplet ascending, and that is the sort SetSorting records.
                int colonne = (int)EColumnIndexSearchPlayerController.NOM;
                SortType direction = SortType.Ascending;
                // remplirBack picks where the saved sort comes from. When it is false, the
                // saves_sorts tuple wins and sortDescriptions is only a fallback. When it is true,
                // only stateBefore is consulted and neither saves_sorts nor sortDescriptions is
                // read.
                if (!remplirBack)
                {
                    // Utilisation de la sauvegarde de la page précédente (ex BackStack) se trouvant dans l'objet de sauvegarde
                    if (saves_sorts.Item1 > -1 && saves_sorts.Item2 != null && dataGridView1.Columns[saves_sorts.Item1].IsVisible)
                    {
                        // The whole tuple, including its float third item that this method never
                        // reads, is passed to RestoreStateDatagrid. The column and direction taken
                        // from it just below are then used for both the LINQ ordering and the
                        // final SetSorting call.
                        dataGridView1.RestoreStateDatagrid(saves_sorts);
                        // Item1 becomes the switch value directly, so it must equal one of the
                        // EColumnIndexSearchPlayerController values for a case below to apply.
                        colonne = saves_sorts.Item1;
                        direction = (saves_sorts.Item2.HasValue) ? saves_sorts.Item2.Value : SortType.Ascending;
                    }
                    // Utilisation des informations de sauvagardes des tri généralisé
                    else
                    {
                        // When sortDescriptions is used, the grid, the column and the direction
                        // are all updated, so the list below is ordered by the saved column in the
                        // saved direction.
                        if (sortDescriptions != null && dataGridView1.Columns[sortDescriptions.Item1].IsVisible)
                        {
                            // Unlike the stateBefore branch, this branch sorts dataGridView1
                            // itself with the saved column and direction before the list is
                            // ordered.
                            dataGridView1.Sort(sortDescriptions.Item1, sortDescriptions.Item2.Value);
                            // The same index drives the switch below, so the grid and the returned
                            // list are ordered by the same column.
                            colonne = sortDescriptions.Item1;
                            direction = sortDescriptions.Item2.Value;
                        }
                    }
                }
                else
                // Utilisation de la sauvegarde de la page précédente (ex BackStack) se trouvant dans l'objet StateDatagridUC
                {
                    // The && chain short-circuits. stateBefore is dereferenced only when it is not
                    // null, and Columns is indexed only when ColumnIndex is 0 or more. A null
                    // state, an index of -1 or a hidden column all leave the Nom ascending default
                    // in place.
                    if (stateBefore != null && stateBefore.ColumnIndex > -1 && dataGridView1.Columns[stateBefore.ColumnIndex].IsVisible)
                    {
                        // Only the locals change here; the grid receives this column and direction
                        // through SetSorting after the list is built.
                        colonne = stateBefore.ColumnIndex;
                        // A saved state with no direction sorts its column ascending. For example,
                        // a ColumnIndex pointing at the Âge column with Direction null puts the
                        // lowest Age first.
                        direction = stateBefore.Direction.HasValue ? stateBefore.Direction.Value : SortType.Ascending;
                    }
                }

                #region Tris

                // This stays null until a case assigns it. If colonne matches no case, it remains
                // null, so the Take or ToList call below throws. The catch then logs the
                // exception, mj comes back in its input order, and SetSorting is skipped.
                IOrderedEnumerable<ListPlayerSearch> listeTriee = null;

                // Every case follows the same pattern: Ascending uses OrderBy, and any other
                // direction value uses OrderByDescending. The queries are deferred, so no key is
                // read and nothing is compared until Take or ToList enumerates the result below. A
                // new column needs its own case here with a key selector; otherwise it falls to
                // the default.
                switch (colonne)
                {
                    // Nom
                    case (int)EColumnIndexSearchPlayerController.NOM:
                        if (direction == SortType.Ascending)
                        {
                            // Enumerable.OrderBy is a stable sort, so players with the same
                            // NomComplet keep the order they had in mj. The same holds for ties in
                            // every other column.
                            listeTriee = mj.OrderBy(u => u.Joueur.EtatCivil.NomComplet);
                        }
                        else
                        {
                            // OrderByDescending is also stable. Tied players are not reversed:
                            // they keep their mj order even when the column is sorted descending.
                            listeTriee = mj.OrderByDescending(u => u.Joueur.EtatCivil.NomComplet);
                        }
                        break;
                    // Âge
                    case (int)EColumnIndexSearchPlayerController.AGE:
                        if (direction == SortType.Ascending)
                        {
                            // The key is read through Joueur.EtatCivil. A row whose Joueur or
                            // EtatCivil is null throws only when the query is enumerated below,
                            // which is still inside the try.
                            listeTriee = mj.OrderBy(u => u.Joueur.EtatCivil.Age);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.EtatCivil.Age);
                        }
                        break;

                    // Pays
                    case (int)EColumnIndexSearchPlayerController.PAYS:
                        if (direction == SortType.Ascending)
                        {
                            // Unlike the name and age cases, this key comes from the row's own
                            // PaysObjet rather than from Joueur. A null PaysObjet on any row makes
                            // the whole enumeration fail.
                            listeTriee = mj.OrderBy(u => u.PaysObjet.NomPays);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.PaysObjet.NomPays);
                        }
                        break;

                    // Aptitude
                    case (int)EColumnIndexSearchPlayerController.APTITUDE:
                        if (direction == SortType.Ascending)
                        {
                            // Aptitudes.AptitudePrincipale is one level below Joueur, so a null
                            // Aptitudes on any row stops the whole sort when it is enumerated. The
                            // catch then returns mj unsorted.
                            listeTriee = mj.OrderBy(u => u.Joueur.Aptitudes.AptitudePrincipale);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Aptitudes.AptitudePrincipale);
                        }
                        break;

                    // Taille
                    case (int)EColumnIndexSearchPlayerController.TAILLE:
                        if (direction == SortType.Ascending)
                        {
                            // Taille is read through EtatCivil like Âge, so it depends on the same
                            // two objects being present for each row.
                            listeTriee = mj.OrderBy(u => u.Joueur.EtatCivil.Taille);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.EtatCivil.Taille);
                        }
                        break;

                    // Equipe
                    case (int)EColumnIndexSearchPlayerController.EQUIPE:
                        if (direction == SortType.Ascending)
                        {
                            // Equipe is read from the row itself. OrderBy compares it with the
                            // default comparer for its type, so that type must be orderable;
                            // otherwise enumeration throws and the catch returns mj unsorted.
                            listeTriee = mj.OrderBy(u => u.Equipe);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Equipe);
                        }
                        break;

                    // Niveau
                    case (int)EColumnIndexSearchPlayerController.NIVEAU:
                        if (direction == SortType.Ascending)
                        {
                            // Level is read from the row rather than from Joueur. So are
                            // Potential, Frequence, YearsInNBA, InteretRenommee and InteretVille
                            // in the cases that follow.
                            listeTriee = mj.OrderBy(u => u.Level);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Level);
                        }
                        break;

                    // Potentiel
                    case (int)EColumnIndexSearchPlayerController.POTENTIEL:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Potential);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Potential);
                        }
                        break;

                    // Fréquence
                    case (int)EColumnIndexSearchPlayerController.FREQUENCE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Frequence);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Frequence);
                        }
                        break;

                    // Valeur
                    case (int)EColumnIndexSearchPlayerController.VALEUR:
                        if (direction == SortType.Ascending)
                        {
                            // The value column is ordered by ValeurAffichage as exposed on Joueur,
                            // not by any other figure on the row.
                            listeTriee = mj.OrderBy(u => u.Joueur.ValeurAffichage);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.ValeurAffichage);
                        }
                        break;

                    // Years in NBA
                    case (int)EColumnIndexSearchPlayerController.YEARSINNBA:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.YearsInNBA);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.YearsInNBA);
                        }
                        break;

                    // Recognition
                    case (int)EColumnIndexSearchPlayerController.INTERETRENOMMEE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.InteretRenommee);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.InteretRenommee);
                        }
                        break;

                    // Career appeal
                    case (int)EColumnIndexSearchPlayerController.INTERETVILLE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.InteretVille);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.InteretVille);
                        }
                        break;

                    // 3Pts
                    case (int)EColumnIndexSearchPlayerController.TROISPTS:
                        if (direction == SortType.Ascending)
                        {
                            // Each attribute column from here through Régularité reads one
                            // property directly on Joueur. These cases only need Joueur to be
                            // non-null, not EtatCivil or Aptitudes.
                            listeTriee = mj.OrderBy(u => u.Joueur.TroisPts);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.TroisPts);
                        }
                        break;

                    // 2Pts
                    case (int)EColumnIndexSearchPlayerController.DEUXPTS:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.DeuxPts);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.DeuxPts);
                        }
                        break;

                    // LF
                    case (int)EColumnIndexSearchPlayerController.LF:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.LF);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.LF);
                        }
                        break;

                    // DI
                    case (int)EColumnIndexSearchPlayerController.DI:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.DefenseInt);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.DefenseInt);
                        }
                        break;

                    // DE
                    case (int)EColumnIndexSearchPlayerController.DE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.DefenseExt);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.DefenseExt);
                        }
                        break;

                    // INT
                    case (int)EColumnIndexSearchPlayerController.INT:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Interception);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Interception);
                        }
                        break;

                    // RD
                    case (int)EColumnIndexSearchPlayerController.RD:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.RebondDef);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.RebondDef);
                        }
                        break;

                    // RO
                    case (int)EColumnIndexSearchPlayerController.RO:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.RebondOff);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.RebondOff);
                        }
                        break;

                    // DRI
                    case (int)EColumnIndexSearchPlayerController.DRI:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Dribble);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Dribble);
                        }
                        break;

                    // PAS
                    case (int)EColumnIndexSearchPlayerController.PAS:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Passe);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Passe);
                        }
                        break;

                    // PEN
                    case (int)EColumnIndexSearchPlayerController.PEN:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Penetration);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Penetration);
                        }
                        break;

                    // CON
                    case (int)EColumnIndexSearchPlayerController.CON:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Contre);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Contre);
                        }
                        break;

                    // TIR
                    case (int)EColumnIndexSearchPlayerController.TIR:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.TirInterieur);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.TirInterieur);
                        }
                        break;

                    // COLLECTIF
                    case (int)EColumnIndexSearchPlayerController.COLLECTIF:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Collectif);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Collectif);
                        }
                        break;

                    // SANG FROID
                    case (int)EColumnIndexSearchPlayerController.SANGFROID:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.SangFroid);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.SangFroid);
                        }
                        break;

                    // PLACEMENT
                    case (int)EColumnIndexSearchPlayerController.PLACEMENT:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Placement);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Placement);
                        }
                        break;

                    // Influence
                    case (int)EColumnIndexSearchPlayerController.INFLUENCE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Influence);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Influence);
                        }
                        break;

                    // VIT
                    case (int)EColumnIndexSearchPlayerController.VIT:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Vitesse);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Vitesse);
                        }
                        break;

                    // ENE
                    case (int)EColumnIndexSearchPlayerController.ENE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Endurance);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Endurance);
                        }
                        break;

                    // DET
                    case (int)EColumnIndexSearchPlayerController.DET:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Detente);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Detente);
                        }
                        break;

                    // PUI
                    case (int)EColumnIndexSearchPlayerController.PUI:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Puissance);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Puissance);
                        }
                        break;

                    // Experience
                    case (int)EColumnIndexSearchPlayerController.EXPERIENCE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Experience);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Experience);
                        }
                        break;
                    
                    // Créativité
                    case (int)EColumnIndexSearchPlayerController.CREATION:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Creation);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Creation);
                        }
                        break;
                    // Explosivité
                    case (int)EColumnIndexSearchPlayerController.EXPLOSIVITE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Explosivite);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Explosivite);
                        }
                        break;
                    
                    // ACC
                    case (int)EColumnIndexSearchPlayerController.ACC:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Acc);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Acc);
                        }
                        break;
                    // Régularité
                    case (int)EColumnIndexSearchPlayerController.REGULARITE:
                        if (direction == SortType.Ascending)
                        {
                            listeTriee = mj.OrderBy(u => u.Joueur.Regularite);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Joueur.Regularite);
                        }
                        break;
                    
                    // CURSUS
                    case (int)EColumnIndexSearchPlayerController.CURSUS:
                        if (direction == SortType.Ascending)
                        {
                            // Cursus, like Equipe and Level, is read from the row itself. It is
                            // the last column with a case in this switch.
                            listeTriee = mj.OrderBy(u => u.Cursus);
                        }
                        else
                        {
                            listeTriee = mj.OrderByDescending(u => u.Cursus);
                        }
                        break;

                    // Any other index reaches this point with listeTriee still null. That includes
                    // a visible column that has no case above.
                    default:
                        break;
                }

                #endregion

                // The cap is applied after sorting, so which rows survive depends on the chosen
                // column and direction. For example, 12000 matches sorted by Âge descending keep
                // the 10000 highest ages and drop the 2000 lowest. Exactly 10000 matches are all
                // kept, and no banner appears.
                if (mj.Count > 10000)
                {
                    // "#nb" in the localised DATAGRID_MAX_RESULTS text is replaced with 10000, so
                    // the banner states the same limit as the Take below. Changing the cap means
                    // changing this number, the Take count and the comparison together.
                    textblock_too_many_results.SetText(Localisation.GetStringFromResources("DATAGRID_MAX_RESULTS").Replace("#nb", 10000.ToString()), true, true);
                    textblock_too_many_results.gameObject.SetActive(true);
                    // Take keeps the first 10000 rows of the ordered sequence. This enumeration is
                    // also where the key selectors actually run over every row.
                    mj = listeTriee.Take(10000).ToList();
                }
                else
                {
                    // The banner is hidden explicitly so that one shown by an earlier call with
                    // more than 10000 rows does not stay visible over a smaller result.
                    textblock_too_many_results.gameObject.SetActive(false);
                    // ToList builds a new list, so the list passed in as mj is never reordered or
                    // truncated; only the returned list is.
                    mj = listeTriee.ToList();
                }

                // Enregistre les paramètres de tris
                dataGridView1.SetSorting(colonne, direction);
            }
            catch (Exception ex)
            {
                // The exception goes to Monitoring together with a context string built from the
                // runtime type and MethodInfoHelper.GetCurrentMethod("SortList"). It is not
                // rethrown, so the caller always receives a list.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("SortList"));
            }

            // On success this is the new sorted and capped list. If the failure came before mj was
            // reassigned, it is the caller's own list in its input order. If only SetSorting
            // failed, it is already the sorted, capped list.
            return mj;
        }
    }
