/*
 * Serves team lookups, display labels and edits from in-memory team lists held by memoire_service.
 * In those lists, each club or national team has a slot, and a dictionary maps its id to that
 * slot's index. Most reads resolve that index through RechercherEquipeParId or
 * RechercherEquipeClubParId. The association methods walk chains of TypeAssociation 2 links, or
 * check TypeAssociation 1 links, by repeated id lookups. Persist writes through the DAO layer and
 * SupprimerEquipeClub runs SQL directly; each updates the cache where it adds or removes a team,
 * keeping every dictionary value equal to its team's list position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.SQLite;
using System.Linq;
using System.IO;
using System.Reflection;
using LibDAO.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using LibDAO.Equipes.Nationales;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes;
using LibSVC.Equipes;
using LibCONSTANTES.Competitions.Clubs;

namespace DataEditor.SVC.Equipes
{
    class Equipes_SVC
    {
        /// <summary>
        /// Méthode pour retrouver l'équipe première associée à l'équipe réserve
        /// </summary>
        /// <param name="equipe_reserve">Equipe réserve</param>
        /// <returns>Equipe Première, null dans le cas contraire</returns>
        public static EquipeClub RechercherLEquipePremiere(EquipeClub equipe_reserve)
        {
            // An IdEquipeAssociee of zero or less means there is no link to follow, so null is
            // returned without any lookup.
            if (equipe_reserve.IdEquipeAssociee > 0)
            {
                EquipeClub eq = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipe_reserve.IdEquipeAssociee);
                // Keeps climbing while the current team is itself linked with TypeAssociation 2.
                // For example, with C linked to B and B linked to A by type 2, and A unlinked,
                // starting from C returns A. A link of another type stops the climb at the current
                // team.
                while (eq.IdEquipeAssociee > 0 && eq.TypeAssociation == 2)
                {
                    // Uses the local RechercherEquipeParId, which returns the base Equipe, hence
                    // the cast to EquipeClub.
                    eq = (LibMETIER.Equipes.Clubs.EquipeClub)RechercherEquipeParId(eq.IdEquipeAssociee);
                }
                return eq;
            }
            else
                return null;
        }

        public static List<EquipeClub> RechercherToutesLesEquipesAssociees(Equipe equipe)
        {
            List<EquipeClub> liste = new List<EquipeClub>();
            // Builds a flat list from the team's EquipesAssociees entries in their stored order.
            // For each type-2 entry whose team has its own type-2 link, the teams further down
            // that chain are appended first, then the entry's team. For example, entry B of type
            // 2, with B linked to C and C linked to D by type 2, gives C, D, B.
            for (int i = 0; i < equipe.EquipesAssociees.Count; i++)
            {
                EquipeClub eq = (EquipeClub)RechercherEquipeParId(equipe.EquipesAssociees[i].IdEquipe);
                if (equipe.EquipesAssociees[i].TypeAssociation == 2 && eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                {
                    // Only the first type-2 link of a team is followed, through FirstOrDefault.
                    EquipeClub eq_r = (EquipeClub)RechercherEquipeParId(eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                    liste.Add(eq_r);
                    // Continues down the chain until it reaches a team with no type-2 link, and
                    // that team is included.
                    while (eq_r.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                    {
                        eq_r = (EquipeClub)RechercherEquipeParId(eq_r.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                        liste.Add(eq_r);
                    }
                }
                // Added after its chain, so deeper teams come before the directly associated one.
                liste.Add(eq);
            }
            return liste;
        }

        public static string RechercherLeTypeDeLEquipePourLAffichage(EquipeClub equipe_premiere, EquipeClub equipe)
        {
            // The label comes from resource strings read through MainWindow.RM. Any exception is
            // logged and the label built so far, usually empty, is returned.
            string type = string.Empty;
            EquipeAssociee ea;
            try
            {
                // Looks only at a direct link from the first team to this team; ea is null when
                // the two are not directly linked.
                ea = equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault();
                // Savoir si c'est une équipe espoir ou pas, seulement si l'équipe est associée à une autre équipe
                if (ea != null && ea.TypeAssociation == 1)
                {
                    // An AgeMax of zero selects the generic label. Otherwise #age in the template
                    // is replaced by the limit, so AgeMax 21 puts 21 into the label.
                    if (equipe.AgeMax != 0)
                        type = MainWindow.RM.GetString("EQUIPE_ESPOIR_AGE").Replace("#age", equipe.AgeMax.ToString());
                    else
                        type = MainWindow.RM.GetString("EQUIPE_JEUNE");
                }
                // Vérifier nombre d'équipe pour savoir si c'est une équipe réserve de première ou B ou C
                else if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe.IdEquipe).Count() == 1
                    && equipe.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                    type = MainWindow.RM.GetString("EQUIPE_RESERVE");
                else
                {
                    // Counts hops down the type-2 chain starting from the first team, and pos
                    // keeps the depth at which the team is met. For example, P linked to R1 and R1
                    // to R2 gives 1 for R1 and 2 for R2; pos stays 0 if the team is never reached.
                    int pos = 0, i = 0;
                    EquipeClub e = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(equipe_premiere.IdEquipe);
                    while (e.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                    {
                        i++;
                        // The walk goes on after a match until the chain ends, so only the chain's
                        // length bounds the loop.
                        e = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(e.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                        if (e != null && e.IdEquipe == equipe.IdEquipe)
                        {
                            pos = i;
                        }
                    }
                    // #nb in the template receives pos.
                    type = MainWindow.RM.GetString("EQUIPE_RESERVE_X").Replace("#nb", pos.ToString());
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, "Editeur/Equipes_SVC > " + MethodInfoHelper.GetCurrentMethod("RechercherLeTypeDeLEquipePourLAffichage"));
            }
            return type;
        }

        /// <summary>
        /// Méthode pour récuperer l'équipe nationale de la nation pour le sexe donné
        /// </summary>
        /// <param name="id_pays"></param>
        /// <param name="sexe"></param>
        /// <returns></returns>
        public static EquipeNationale RechercherEquipeNationaleParPays(int id_pays, byte sexe)
        {
            EquipeNationale eq = null;
            int i = 0;
            // Linear scan that stops at the first team matching both the country id and sexe. Null
            // slots are skipped, and null is returned when nothing matches.
            while (i < memoire_service.ListeEquipeNationale.Count && eq == null)
            {
                if (memoire_service.ListeEquipeNationale[i] != null && memoire_service.ListeEquipeNationale[i].PaysId == id_pays && memoire_service.ListeEquipeNationale[i].Sexe == sexe)
                {
                    eq = memoire_service.ListeEquipeNationale[i];
                }
                i++;
            }
            return eq;
        }

        public static List<EquipeClub> RechercherToutesLesEquipeClub()
        {
            List<EquipeClub> Liste = new List<EquipeClub>();
            // The count is read again on each pass. Null entries and entries with an IdEquipe of
            // zero or less are left out.
            for (int i = 0; i < RechercherCountEquipeClub(); i++)
            {
                if (memoire_service.ListeEquipeClub[i] != null && memoire_service.ListeEquipeClub[i].IdEquipe > 0)
                {
                    Liste.Add(memoire_service.ListeEquipeClub[i]);
                }
            }
            return Liste;
        }

        /// <summary>
        /// Méthode pour recherche toutes les équipes nationales
        /// </summary>
        /// <returns></returns>
        public static List<EquipeNationale> RechercherToutesLesEquipesNationales()
        {
            List<EquipeNationale> Liste = new List<EquipeNationale>();
            for (int i = 0; i < memoire_service.ListeEquipeNationale.Count; i++)
            {
                // Same filter as for clubs: null slots and non-positive ids are skipped.
                if (memoire_service.ListeEquipeNationale[i] != null && memoire_service.ListeEquipeNationale[i].IdEquipe > 0)
                {
                    Liste.Add(memoire_service.ListeEquipeNationale[i]);
                }
            }
            return Liste;
        }

        public static EquipeClub RechercherEquipeClubParId(int idt)
        {
            try
            {
                // A positive id is resolved through CorrespondanceIdEquipeClub, and an unknown id
                // returns null without logging. Zero or a negative id returns the first list
                // entry.
                if (idt > 0)
                {
                    try
                    {
                        if (memoire_service.CorrespondanceIdEquipeClub.ContainsKey(idt))
                            return memoire_service.ListeEquipeClub[(int)memoire_service.CorrespondanceIdEquipeClub[idt]];
                        else
                            return null;
                    }
                    catch { return null; }
                }
                else
                    return memoire_service.ListeEquipeClub[0];
            }
            catch (Exception e)
            {
                // Reached when the list itself cannot be indexed, for example when it is empty for
                // a zero id. The message goes to calculs.Erreur and null is returned.
                calculs.Erreur("Pb ici pour chercher une équipe," + e.Message);
                return null;
            }
        }

        /// <summary>
        /// methode permettant de récupérer un équipe par son id
        /// </summary>
        /// <param name="idt">id de l'équipe dont on souhaite la récupération</param>
        /// <returns>Equipe</returns>
        public static Equipe RechercherEquipeParId(int idt)
        {
            try
            {
                if (idt > 0)
                {
                    // Ids under 50000 are looked up as club teams and the rest as national teams,
                    // each through its own id-to-index dictionary. For example, 120 goes to the
                    // club list and 50003 to the national list.
                    if (idt < 50000)
                        return memoire_service.ListeEquipeClub[(int)memoire_service.CorrespondanceIdEquipeClub[idt]];
                    else
                        return memoire_service.ListeEquipeNationale[(int)memoire_service.CorrespondanceIdEquipeNationale[idt]];
                }
                else
                    return memoire_service.ListeEquipeClub[0];
            }
            catch (Exception e)
            {
                // An id missing from the chosen dictionary throws KeyNotFoundException, which
                // lands here and yields null after logging.
                calculs.Erreur("Pb ici pour chercher une équipe," + e.Message);
                return null;
            }
        }

        public static double RechercherMoyenneEquipeClub(int idt)
        {
            double _moyenne = 0;
            // Sums Aptitudes.Moyenne over the roster's player ids, then divides by the roster
            // size; players at 70, 80 and 90 give 80. The team is looked up again on each access,
            // so an unknown id makes those accesses throw. An empty roster gives 0/0, which is NaN
            // for a double.
            for (int i = 0; i < RechercherEquipeClubParId(idt).ListeJoueurs.Count; i++)
            {
                _moyenne += Joueurs.Joueurs_SVC.RechercherJoueurParId(RechercherEquipeClubParId(idt).ListeJoueurs[i]).Aptitudes.Moyenne;
            }

            _moyenne = _moyenne / RechercherEquipeClubParId(idt).ListeJoueurs.Count;
            return _moyenne;
        }

        /// <summary>
        /// Méthode renvoyant si l'équipe appartient au championnat NBA
        /// </summary>
        /// <param name="id_eq">Equipe en question</param>
        /// <returns>True si équipe appartient à la NBA, false sinon</returns>
        public static bool EquipeAppartenantAuChampNBA(int id_eq)
        {
            // True only when the id appears in NBA_CONSTANTES.IDT_EQUIPES; no cache lookup is
            // made.
            return NBA_CONSTANTES.IDT_EQUIPES.Contains(id_eq);
        }

        public static EquipeClub RechercherEquipeClubParCoach(int idc)
        {
            EquipeClub equipe = null;
            // A coach with an EquipeId of zero or less has no club, so null is returned. The coach
            // is fetched a second time to read the id.
            if (Coachs.Coachs_SVC.RechercherCoachParId(idc).EquipeId > 0)
            {
                equipe = RechercherEquipeClubParId(Coachs.Coachs_SVC.RechercherCoachParId(idc).EquipeId);
            }
            return equipe;
        }

        public static int RechercherCountEquipeClub()
        {
            return memoire_service.ListeEquipeClub.Count;
        }

        public static List<EquipeClub> RechercherEquipeClubParChampionnat(int idc)
        {
            List<EquipeClub> Liste = new List<EquipeClub>();
            for (int i = 0; i < RechercherCountEquipeClub(); i++)
            {
                // Null slots are skipped, and teams come back in list order.
                if (memoire_service.ListeEquipeClub[i] != null && memoire_service.ListeEquipeClub[i].ChampionnatId == idc)
                {
                    Liste.Add(memoire_service.ListeEquipeClub[i]);
                }
            }
            return Liste;
        }

        public static int RechercherNbJoueursDansEquipeClub(int idt)
        {
            // Unlike RechercherEquipeClubParId, this indexes the dictionary directly, so an
            // unknown id throws KeyNotFoundException to the caller.
            return memoire_service.ListeEquipeClub[(int)memoire_service.CorrespondanceIdEquipeClub[idt]].ListeJoueurs.Count;
        }

        public static string RechercherNomCourtEquipeClub(int idt)
        {
            // An unknown id yields an empty string rather than null.
            EquipeClub eq = RechercherEquipeClubParId(idt);
            if (eq != null)
                return eq.NomCourtEquipe;
            else
                return string.Empty;
        }

        public static void Persist(EquipeClub equipe, SQLiteConnection connev)
        {
            try
            {
                // An IdEquipe of zero marks a team not yet stored. It is inserted through the DAO
                // and then registered in the cache, so the cache key is whatever IdEquipe holds
                // after the insert.
                if (equipe.IdEquipe == 0)
                {
                    EquipeClub_DAO.AjouterEquipeClub(equipe);
                    AjouterEquipeClub(equipe);
                }
                else
                {
                    // The update command is built by the DAO and handed to
                    // calculs.EnvoyerInfosLog. A failure there is shown in a message box and does
                    // not stop the budget update.
                    using (SQLiteCommand aCommande = EquipeClub_DAO.UpdateEquipeEditeur(equipe))
                    {
                        try
                        {
                            calculs.EnvoyerInfosLog(aCommande);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("pb pour envoyer au log nom complet d'une équipe," + e.Message);
                        }
                    }
                    // Update de la table budget
                    Budget bdg = LibDAO.Equipes.Clubs.Budget_DAO.RechercheObjetBudgetByIdEquipe(equipe.IdEquipe);
                    // Budget and payroll are copied into the separate budget record only when one
                    // exists for the team; otherwise nothing is written there.
                    if (bdg != null)
                    {
                        bdg.Budget_actuel = equipe.Budget;
                        bdg.Masse_salariale = equipe.MasseSalariale;
                        LibDAO.Equipes.Clubs.Budget_DAO.UpdateUnObjectBudget(bdg);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged and swallowed, so callers get no error signal.
                Monitoring.Exception(ex, "Equipes_SVC > " + MethodInfoHelper.GetCurrentMethod("Persist"));
            }
        }

        /// <summary>
        /// méthode executant la requete dans la base de donnnée
        /// </summary>
        /// <param name="_mc"></param>
        /// <param name="connev"></param>
        public static void SupprimerEquipeClub(EquipeClub _mc, SQLiteConnection connev)
        {
            try
            {
                // Three separate commands on connev run in this order: they delete the team row,
                // delete its contracts, and set its players' team_id to 0. The players themselves
                // are kept.
                using (SQLiteCommand aCommande = new SQLiteCommand("DELETE FROM DYN_equipe WHERE id_equipe=@id", connev))
                {
                    aCommande.Parameters.AddWithValue("@id", _mc.IdEquipe);
                    aCommande.ExecuteNonQuery();
                }

                using (SQLiteCommand aCommande = new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_equipe=@id", connev))
                {
                    aCommande.Parameters.AddWithValue("@id", _mc.IdEquipe);
                    aCommande.ExecuteNonQuery();
                }

                using (SQLiteCommand aCommande = new SQLiteCommand("UPDATE DYN_joueur SET team_id=0 WHERE team_id=@id", connev))
                {
                    aCommande.Parameters.AddWithValue("@id", _mc.IdEquipe);
                    aCommande.ExecuteNonQuery();
                }

                //supression da la liste de l'équipe
                int index = memoire_service.ListeEquipeClub.IndexOf(_mc);
                // index was taken before the removal because it marks where the later teams start
                // to shift down; -1 means the team was not in the list.
                memoire_service.CorrespondanceIdEquipeClub.Remove(_mc.IdEquipe);
                memoire_service.ListeEquipeClub.Remove(_mc);
                // Les équipes suivantes sont décalées d'une position dans la liste
                for (int i = Math.Max(index, 0); index >= 0 && i < memoire_service.ListeEquipeClub.Count; i++)
                {
                    // Each team from the removed slot onward is pointed to its new position, so
                    // after removing index 5 a team at 6 maps to 5. The loop runs only when index
                    // is 0 or more.
                    EquipeClub eq = memoire_service.ListeEquipeClub[i];
                    if (eq != null && memoire_service.CorrespondanceIdEquipeClub.ContainsKey(eq.IdEquipe))
                        memoire_service.CorrespondanceIdEquipeClub[eq.IdEquipe] = i;
                }
            }
            catch (Exception ex)
            {
                // Errors from any step are logged and swallowed, and steps already done stay done.
                Monitoring.Exception(ex, "SupprimerCoach");
            }
        }

        public static void AjouterEquipeClub(EquipeClub aEquipeClub)
        {
            // The new team's index is the list count before the add, so its mapping equals its
            // future position. A duplicate id makes Dictionary.Add throw before the list is
            // changed.
            memoire_service.CorrespondanceIdEquipeClub.Add(aEquipeClub.IdEquipe, memoire_service.ListeEquipeClub.Count);
            memoire_service.ListeEquipeClub.Add(aEquipeClub);
        }

        public static string GetLinkLogo(string abrev_logo)
        {
            // The path is the running assembly's folder, then images\logos\Clubs\, then the
            // abbreviation with .png. An empty string is returned when no such file exists.
            string pathlogo = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\images\logos\Clubs\" + abrev_logo + ".png";
            if (File.Exists(pathlogo))
            {
                return pathlogo;
            }
            else
            {
                return "";
            }
        }
    }
}
