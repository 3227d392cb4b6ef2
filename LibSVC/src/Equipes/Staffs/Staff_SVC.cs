/*
 * Manages the staff attached to each team: an Entraineur, a Preparateur, a KineObjet and up to
 * three scouts, all held on the team's Staff object and persisted through Staff_DAO. Members
 * without a team sit in the free pools of Staffs_Memoire. GenererHumainsPourLeStaff fills those
 * pools at setup, CreerLeStaffDUneEquipe spends a share of a club's MasseSalariale to draw members
 * from them, and the release methods send members back with EquipeId and SalaireMensuel reset to
 * zero. Slot changes are written to the database and then mirrored on the in-memory team through
 * UpdateObjetStaff or InsererObjetStaff. Dates come from Partie_Memoire.DateActuelle and draws
 * from Partie_Memoire.random, while pool shuffles order by Guid.NewGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Equipes.Staffs;
using LibDAO.Humains;
using LibMEMOIRE.Partie;
using LibLOCA;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Humains;
using LibMETIER.Geographie;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Equipes;
using LibSVC.Equipes.Clubs;
using LibMEMOIRE.Equipes;
using LibCONSTANTES.Humains;

namespace LibSVC.Equipes.Staffs
{
    /// <summary>
    /// Stateless service: every member is static, and all state lives in Partie_Memoire,
    /// Staffs_Memoire, the team objects and the database.
    /// </summary>
    public class Staff_SVC
    {
        /// <summary>
        /// Prefix of the context string given to Monitoring.Exception, which gives "Staff_SVC &gt;
        /// " followed by the method name.
        /// </summary>
        private const string nomClasse = "Staff_SVC";
        #region Variables

        /// <summary>
        /// Annual price per level for a KineObjet recruit, indexed by level 0 to 5, where level 0
        /// costs nothing. CreerLeStaffDUneEquipe sums these prices against its budget and divides
        /// the chosen entry by 12 to set SalaireMensuel. Each table has six entries, so a level
        /// index must stay at or below 5.
        /// </summary>
        private static int[] PrixKine = new int[] { 0, 30000, 50000, 75000, 100000, 140000 };
        /// <summary>
        /// Annual price per level for a Preparateur recruit, read the same way as PrixKine: the
        /// index is the level and the entry divided by 12 becomes the monthly salary.
        /// </summary>
        private static int[] PrixPreparateurPhysique = new int[] { 0, 30000, 60000, 90000, 120000, 150000 };
        /// <summary>
        /// Annual price per level for a scout recruit. Only Scout1 is ever filled from this table
        /// by CreerLeStaffDUneEquipe.
        /// </summary>
        private static int[] PrixScouts = new int[] { 0, 30000, 55000, 90000, 120000, 150000 };
        /// <summary>
        /// Annual price per level for a medical role, with the same six-level layout as the other
        /// tables.
        /// </summary>
        private static int[] PrixMedecin = new int[] { 0, 30000, 75000, 100000, 170000, 250000 };
        /// <summary>
        /// Annual price per level for an Entraineur recruit. Its level 1 price of 24,000 is the
        /// cheapest first step of all the tables the recruitment loop reads.
        /// </summary>
        private static int[] PrixEntraineurAdjoint = new int[] { 0, 24000, 50000, 100000, 150000, 200000 };
        #endregion Variables

        #region Etat
        /// <summary>
        /// Avoir le salaire annuel total du staff
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static double RechercherSalaireAnnuelDuStaff(Equipe equipe, bool ajouter_banque = false)
        {
            // Sums the SalaireMensuel of every filled slot and only then multiplies by 12. With
            // ajouter_banque true, it also books one negative transaction per present member,
            // tagged with that slot's transaction type and the member's Id.
            double total = 0;
            // If equipe.StaffObjet is null, the method returns 0 and books nothing.
            Staff staff = equipe.StaffObjet;
            if (staff != null)
            {

                if (staff.Entraineur != null)
                {
                    total += staff.Entraineur.SalaireMensuel;
                    // A payment is booked for every member present, but only when ajouter_banque is
                    // true. Each such call books one more month of wages for the whole staff.
                    if (ajouter_banque)
                        Banque_SVC.addTransaction(equipe.IdEquipe, (byte)Banque_CONSTANTES.TypeTransactions.PaiementStaffEntraineur, Partie_Memoire.DateActuelle, -staff.Entraineur.SalaireMensuel, true, staff.Entraineur.Id);
                }
                if (staff.Preparateur != null)
                {
                    total += staff.Preparateur.SalaireMensuel;
                    if (ajouter_banque)
                        Banque_SVC.addTransaction(equipe.IdEquipe, (byte)Banque_CONSTANTES.TypeTransactions.PaiementStaffPreparateurPhysique, Partie_Memoire.DateActuelle, -staff.Preparateur.SalaireMensuel, true, staff.Preparateur.Id);
                }
                if (staff.KineObjet != null)
                {
                    total += staff.KineObjet.SalaireMensuel;
                    if (ajouter_banque)
                        Banque_SVC.addTransaction(equipe.IdEquipe, (byte)Banque_CONSTANTES.TypeTransactions.PaiementStaffKine, Partie_Memoire.DateActuelle, -staff.KineObjet.SalaireMensuel, true, staff.KineObjet.Id);
                }
                if (staff.Scout1 != null)
                {
                    total += staff.Scout1.SalaireMensuel;
                    if (ajouter_banque)
                        Banque_SVC.addTransaction(equipe.IdEquipe, (byte)Banque_CONSTANTES.TypeTransactions.PaiementStaffScout1, Partie_Memoire.DateActuelle, -staff.Scout1.SalaireMensuel, true, staff.Scout1.Id);
                }
                if (staff.Scout2 != null)
                {
                    total += staff.Scout2.SalaireMensuel;
                    if (ajouter_banque)
                        Banque_SVC.addTransaction(equipe.IdEquipe, (byte)Banque_CONSTANTES.TypeTransactions.PaiementStaffScout2, Partie_Memoire.DateActuelle, -staff.Scout2.SalaireMensuel, true, staff.Scout2.Id);
                }
                if (staff.Scout3 != null)
                {
                    total += staff.Scout3.SalaireMensuel;
                    if (ajouter_banque)
                        Banque_SVC.addTransaction(equipe.IdEquipe, (byte)Banque_CONSTANTES.TypeTransactions.PaiementStaffScout3, Partie_Memoire.DateActuelle, -staff.Scout3.SalaireMensuel, true, staff.Scout3.Id);
                }                
            }

            // Example: an Entraineur at 2,000, a Preparateur at 2,500 and a Scout1 at 4,583 sum to
            // 9,083 per month, which gives 108,996 per year.
            total *= 12;
            return total;
        }
        #endregion Etat

        /// <summary>
        /// Draws at random one free Entraineur whose renown lies within 10 of the wanted value, and
        /// takes it out of the free pool so no later draw can return it again.
        /// </summary>
        public static EntraineurAdjoint RechercherEntraineurAdjointLibreEnFonctionDeLaRenommeePourRecrutement(Byte renommee_souhaitee)
        {
            // The byte is promoted to int before the subtraction, so a wish of 5 gives the window
            // -5 to 15 with no wrap-around. Ordering by a fresh Guid per element shuffles the
            // matches, and FirstOrDefault takes one of them or null.
            EntraineurAdjoint entraineur_trouve = Staffs_Memoire.ListeEntraineursAdjointsLibres.Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

            // When no free Entraineur fits the window, the result is null and the pool is left
            // unchanged.
            if (entraineur_trouve != null)
                Staffs_Memoire.RetirerEntraineurAdjointLibre(entraineur_trouve);

            return entraineur_trouve;
        }

        #region Method Public
        /// <summary>
        /// Reads a team's staff from the database as of the current game date. Equipe.StaffObjet is
        /// not touched.
        /// </summary>
        public static Staff RechercherLeStaffDUneEquipe(int id_equipe)
        {
            return Staff_DAO.RechercheObjetStaffByIdEquipe(id_equipe, Partie_Memoire.DateActuelle);
        }
        /// <summary>
        /// Loads every team's staff from the database as of the current game date. The in-memory
        /// teams are not touched.
        /// </summary>
        public static List<Staff> RechercherTousLesObjetsStaffs()
        {
            return Staff_DAO.RechercherTousLesObjetsStaffs(Partie_Memoire.DateActuelle);
        }
        /// <summary>
        /// Maps the type code to the matching DAO lookup: 1 for Entraineur, 2 for Preparateur, 3
        /// for KineObjet, and 4, 10, 11 or 12 for a scout.
        /// </summary>
        public static MembreStaffEquipe RechercherMembreStaffParId(int id_staff, Byte type_staff)
        {
            MembreStaffEquipe membre = null;

            // A code outside those listed matches no case, so the method returns null.
            switch (type_staff)
            {
                case 1:
                    membre = Staff_DAO.RechercherEntraineurAdjointParId(id_staff, Partie_Memoire.DateActuelle);
                    break;
                case 3:
                    membre = Staff_DAO.RechercherKineParId(id_staff, Partie_Memoire.DateActuelle);
                    break;
                case 2:
                    membre = Staff_DAO.RechercherPreparateurPhysiqueParId(id_staff, Partie_Memoire.DateActuelle);
                    break;
                case 4:
                case 10:
                case 11:
                case 12:
                    membre = Staff_DAO.RechercherScoutParId(id_staff, Partie_Memoire.DateActuelle);
                    break;
            }

            return membre;
        }
        /// <summary>
        /// Builds a resource key from a role title followed by the member's sex suffix, then
        /// returns the localized text for that key. All scout codes share one title.
        /// </summary>
        public static string RechercherLaFonctionDUnMembreDuStaff(MembreStaffEquipe membre)
        {
            // The suffix from Design_SVC is appended to the title, so each title needs one
            // resource entry per suffix value.
            string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(membre.Sexe);
            string titre = string.Empty;
            switch (membre.TypeStaff)
            {
                case 1:
                    titre = "STAFF_ENTRAINEUR";
                    break;
                case 3:
                    titre = "STAFF_KINE";
                    break;
                case 2:
                    titre = "STAFF_PREPARATEUR";
                    break;
                case 4:

                case 10:
                case 11:
                case 12:
                    titre = "TITRE_SCOUT";
                    break;
            }

            return Localisation.GetStringFromResources($"{titre}{sexe}");
        }
        /// <summary>
        /// Moves scouts toward the lower slots, writes the staff to the database, then puts the
        /// same instance on the in-memory team.
        /// </summary>
        public static void UpdateObjetStaff(Staff staff)
        {
            // The two checks run once each, in this order. With only Scout2 filled, it moves to
            // Scout1. With only Scout3 filled, the first check fails because Scout2 is empty,
            // Scout3 moves to Scout2, and Scout1 stays empty.
            if (staff.Scout1 == null && staff.Scout2 != null)
            {
                staff.Scout1 = staff.Scout2;
                staff.Scout2 = null;
            }
            if (staff.Scout2 == null && staff.Scout3 != null)
            {
                staff.Scout2 = staff.Scout3;
                staff.Scout3 = null;
            }

            // The write happens after the slot moves, so the database receives the moved slots.
            Staff_DAO.UpdateObjetStaff(staff);

            // Maj mémoire
            Equipe equipe = Equipes_SVC.RechercherEquipeParId(staff.Id_equipe);
            // This method has no try/catch, so if the team lookup returns null, the assignment
            // throws to the caller.
            equipe.StaffObjet = staff;
        }

        /// <summary>
        /// Builds or tops up a club's staff. A budget is taken from MasseSalariale, a level is
        /// chosen for each empty role by climbing the price tables in turn, members of matching
        /// renown are drawn from the free pools, and the staff is then inserted or updated.
        /// </summary>
        public static void CreerLeStaffDUneEquipe(EquipeClub equipeClub)
        {
            try
            {
                int id_equipe = equipeClub.IdEquipe;
                bool creation = false;

                // The creation flag records whether a new Staff had to be made here, which selects
                // insert rather than update at the end.
                if (equipeClub.StaffObjet == null)
                {
                    creation = true;
                    equipeClub.StaffObjet = new Staff(equipeClub.IdEquipe);
                }
                // emp set to 1 ends the loop. examen_niveau cycles through the roles: 1 is
                // Entraineur, 2 is Preparateur, 3 is KineObjet and 4 is the scout.
                int emp = 0;
                int examen_niveau = 1;

                // Note : masse salariale du staff environ entre 10% et 14% de la masse salariale avant opening
                // opening tous les 3 ans; donc tous les 3 ans le montants passe en une fois

                double salaire_staff_possible = (12 + Partie_Memoire.random.Next(-2, 2)) * equipeClub.MasseSalariale / 100;

                // The draw Next(-2, 2) returns -2 to 1, so the share is 10 to 13 percent. For
                // example, a MasseSalariale of 1,000,000 with a draw of 0 gives a budget of
                // 120,000. For any non-zero CategorieAgeCalendrier, the whole MasseSalariale
                // becomes the budget instead.
                if (equipeClub.CategorieAgeCalendrier != 0)
                {
                    salaire_staff_possible = equipeClub.MasseSalariale;

                }
                // The budget is rounded to a whole number so it can be compared with the integer
                // sums of table prices.
                Int64 salaire_staff_possible_long = Convert.ToInt64(Math.Round(salaire_staff_possible, 0));

                // One level per role, where 0 means no recruit for that role. Each level is also
                // the index into that role's price table.
                int index_scout = 0;
                int index_entraineur = 0;
                int index_prepa_physique = 0;
                int index_kine = 0;

                // A running total of annual prices committed across all roles, so all four roles
                // draw on one shared budget.
                int prix_a_depenser = 0;
                int nombre_test = 0;
                // Trace with a budget of 120,000: the first round takes 24,000, then 30,000, then
                // 30,000, then 30,000, for a total of 114,000. In the second round, no next price
                // fits, and the scout step sets emp, so each role ends at level 1. The 20-step cap
                // ends the loop after five full rounds at most.
                while (emp == 0 && nombre_test < 20)
                {
                    // Only the value 5 can arrive here, because examen_niveau is raised by one
                    // after each step, and 5 % 4 brings it back to role 1.
                    if (examen_niveau > 4)
                    {
                        examen_niveau = examen_niveau % 4;
                    }

                    switch (examen_niveau)
                    {
                        case 1:

                            // A role is raised only if its slot has no id yet, its level is below
                            // 5, and the next level's price still fits. Each raise adds that
                            // level's full price on top of the lower level's already counted
                            // price, so reaching level 2 uses 24,000 + 50,000 = 74,000 of the
                            // budget.
                            if (equipeClub.StaffObjet.IdEntraineurAdjoint == 0 && index_entraineur < 5 && PrixEntraineurAdjoint[index_entraineur + 1] + prix_a_depenser <= salaire_staff_possible_long)
                            {
                                index_entraineur++;
                                prix_a_depenser += PrixEntraineurAdjoint[index_entraineur];
                            }
                            break;
                        case 2:
                            // Same rule for the Preparateur: skipped when IdPreparateur is set,
                            // the table has no higher level, or the next price would exceed the
                            // budget.
                            if (equipeClub.StaffObjet.IdPreparateur == 0 && index_prepa_physique < 5 && PrixPreparateurPhysique[index_prepa_physique + 1] + prix_a_depenser <= salaire_staff_possible_long)
                            {
                                index_prepa_physique++;
                                prix_a_depenser += PrixPreparateurPhysique[index_prepa_physique];
                            }
                            break;
                        case 3:
                            // Same rule for the KineObjet: skipped when IdKine is set, the table
                            // has no higher level, or the next price would exceed the budget.
                            if (equipeClub.StaffObjet.IdKine == 0 && index_kine < 5 && PrixKine[index_kine + 1] + prix_a_depenser <= salaire_staff_possible_long)
                            {
                                index_kine++;
                                prix_a_depenser += PrixKine[index_kine];
                            }
                            break;
                        case 4:
                            // The scout step is the last in each round. If it cannot raise its
                            // level, whether because IdScout1 is set, level 5 is reached or the
                            // price does not fit, it sets emp and ends the whole loop, even if an
                            // earlier role could still rise.
                            if (equipeClub.StaffObjet.IdScout1 == 0 && index_scout < 5 && PrixScouts[index_scout + 1] + prix_a_depenser <= salaire_staff_possible_long)
                            {
                                index_scout++;
                                prix_a_depenser += PrixScouts[index_scout];
                            }
                            else
                            {
                                emp = 1;
                            }
                            break;
                    }
                    // Moves to the next role. The wrap at the top of the loop turns 5 back into 1.
                    examen_niveau++;

                    // Counts steps, not rounds, so the cap of 20 is five passes over the four
                    // roles.
                    nombre_test++;
                }

                // Only roles with a level above 0 are recruited, in this order: scout, Entraineur,
                // Preparateur, KineObjet.
                if (index_scout > 0)
                {
                    // The level is turned into a target renown by
                    // Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau, and the pool search
                    // accepts renown within 10 of it. The recruit goes into Scout1 only.
                    equipeClub.StaffObjet.Scout1 = RechercherScoutLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(index_scout));
                    // The search returns null when no free scout fits. The slot then stays null
                    // and no scout row is written, while the budget spent in the loop is not given
                    // back to other roles.
                    if (equipeClub.StaffObjet.Scout1 != null)
                    {
                        equipeClub.StaffObjet.Scout1.EquipeId = equipeClub.IdEquipe;
                        // Next(1, 3) returns 1 or 2, so the contract runs one or two years from
                        // the current game date.
                        equipeClub.StaffObjet.Scout1.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));

                        // Integer division gives the monthly salary, dropping the remainder: for
                        // example, 55,000 / 12 = 4,583.
                        equipeClub.StaffObjet.Scout1.SalaireMensuel = PrixScouts[index_scout] / 12;

                        // The member's own row gets its team and contract before the Staff row is
                        // inserted or updated below.
                        Staff_DAO.UpdateScoutEquipe(equipeClub.StaffObjet.Scout1);
                    }

                }

                if (index_entraineur > 0)
                {
                    // Same recruitment as the scout, drawn from the Entraineur pool with the
                    // renown matched to index_entraineur.
                    equipeClub.StaffObjet.Entraineur = RechercherEntraineurAdjointLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(index_entraineur));
                    if (equipeClub.StaffObjet.Entraineur != null)
                    {
                        equipeClub.StaffObjet.Entraineur.EquipeId = equipeClub.IdEquipe;
                        // One or two years of contract, as for the scout.
                        equipeClub.StaffObjet.Entraineur.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));

                        // For example, level 1 gives 24,000 / 12 = 2,000 per month.
                        equipeClub.StaffObjet.Entraineur.SalaireMensuel = PrixEntraineurAdjoint[index_entraineur] / 12;

                        Staff_DAO.UpdateEntraineurAdjointEquipe(equipeClub.StaffObjet.Entraineur);
                    }
                }

                if (index_prepa_physique > 0)
                {
                    // Same recruitment, drawn from the Preparateur pool with the renown matched to
                    // index_prepa_physique.
                    equipeClub.StaffObjet.Preparateur = RechercherPreparateurPhysiqueLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(index_prepa_physique));
                    if (equipeClub.StaffObjet.Preparateur != null)
                    {
                        equipeClub.StaffObjet.Preparateur.EquipeId = equipeClub.IdEquipe;
                        equipeClub.StaffObjet.Preparateur.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));

                        // For example, level 2 gives 60,000 / 12 = 5,000 per month.
                        equipeClub.StaffObjet.Preparateur.SalaireMensuel = PrixPreparateurPhysique[index_prepa_physique] / 12;

                        Staff_DAO.UpdatePreparateurPhysiqueEquipe(equipeClub.StaffObjet.Preparateur);
                    }
                }

                if (index_kine > 0)
                {
                    // Same recruitment, drawn from the KineObjet pool with the renown matched to
                    // index_kine.
                    equipeClub.StaffObjet.KineObjet = RechercherKineLibreEnFonctionDeLaRenommeePourRecrutement(Staff_CONSTANTES.RechercherRenomeeEnFonctionNiveau(index_kine));
                    if (equipeClub.StaffObjet.KineObjet != null)
                    {
                        equipeClub.StaffObjet.KineObjet.EquipeId = equipeClub.IdEquipe;
                        equipeClub.StaffObjet.KineObjet.DateFinContrat = Partie_Memoire.DateActuelle.AddYears(Partie_Memoire.random.Next(1, 3));

                        // For example, level 3 gives 75,000 / 12 = 6,250 per month.
                        equipeClub.StaffObjet.KineObjet.SalaireMensuel = PrixKine[index_kine] / 12;

                        Staff_DAO.UpdateKineEquipe(equipeClub.StaffObjet.KineObjet);
                    }
                }

                // A new staff is inserted. An existing one goes through UpdateObjetStaff, which
                // also moves scouts down before saving. Both paths put the staff back on the
                // in-memory team.
                if (creation)
                    InsererObjetStaff(equipeClub.StaffObjet);
                else
                    UpdateObjetStaff(equipeClub.StaffObjet);
            }
            catch (Exception exc)
            {
                // Any failure is logged and swallowed, so members already drawn and written above
                // stay as they are.
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerLeStaffDUneEquipe"));
            }
        }
        /// <summary>
        /// Inserts a new staff row and then puts the same instance on the in-memory team, as
        /// UpdateObjetStaff does for updates.
        /// </summary>
        static private void InsererObjetStaff(Staff staff)
        {
            Staff_DAO.InsererObjetStaff(staff);

            // Maj mémoire
            Equipe equipe = Equipes_SVC.RechercherEquipeParId(staff.Id_equipe);
            equipe.StaffObjet = staff;
        }

        /// <summary>
        /// Extends by one year the contract of every staff member of every club returned by
        /// EquipesClubs_SVC, except the team whose id is Partie_Memoire.Equipe_id.
        /// </summary>
        public static void RenouvelerStaff()
        {
            Random ran = Partie_Memoire.random;
            try
            {

                List<EquipeClub> tousclub = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);
                // The team with id Partie_Memoire.Equipe_id is removed from the list, so its
                // contracts are never extended here.
                tousclub.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);

                // Each club is handled by its own try/catch inside
                // RenouvelerTousLesMembresDuStaff, so one failing club does not stop the others.
                for (int i = 0; i < tousclub.Count; i++)
                {
                    RenouvelerTousLesMembresDuStaff(tousclub[i]);
                }

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RenouvelerStaff"));
            }


        }

        /// <summary>
        /// Sends one message to the team listing every member whose contract ends within
        /// nombre_jours days. No message is sent when none qualifies.
        /// </summary>
        public static void EnvoyerUnMessagePourLesMembresDuStaffQuiArriventEnFinDeContrat(Staff staff, int nombre_jours)
        {
            try
            {
                // A null staff sends nothing.
                if (staff != null)
                {
                    string contenu = string.Empty;
                    int nombre_membres = 0;
                    double nb = 0;
                    // nb is assigned inside the condition, and && short-circuits, so nb is only
                    // computed for a present member. The window is strictly above 0 and at most
                    // nombre_jours: with 30 days, 29.5 days left qualifies, while a contract
                    // ending now or earlier does not.
                    if (staff.Entraineur != null && (nb = (staff.Entraineur.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays) <= nombre_jours && nb > 0)
                    {
                        // Each entry is the member's id, a dash and its TypeStaff, with ";" before
                        // every entry after the first. For example: "12-1;40-10".
                        contenu += $"{(nombre_membres > 0 ? ";" : "")}{staff.Entraineur.IdCoach}-{staff.Entraineur.TypeStaff}";
                        nombre_membres++;
                    }
                    if (staff.Preparateur != null && (nb = (staff.Preparateur.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays) <= nombre_jours && nb > 0)
                    {
                        // The Preparateur entry uses IdPreparateur, not Id, as its identifier.
                        contenu += $"{(nombre_membres > 0 ? ";" : "")}{staff.Preparateur.IdPreparateur}-{staff.Preparateur.TypeStaff}";
                        nombre_membres++;
                    }
                    if (staff.KineObjet != null && (nb = (staff.KineObjet.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays) <= nombre_jours && nb > 0)
                    {
                        contenu += $"{(nombre_membres > 0 ? ";" : "")}{staff.KineObjet.IdKine}-{staff.KineObjet.TypeStaff}";
                        nombre_membres++;
                    }
                    if (staff.Scout1 != null && (nb = (staff.Scout1.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays) <= nombre_jours && nb > 0)
                    {
                        // Scout entries use IdScout, and their TypeStaff tells the slots apart in
                        // the list.
                        contenu += $"{(nombre_membres > 0 ? ";" : "")}{staff.Scout1.IdScout}-{staff.Scout1.TypeStaff}";
                        nombre_membres++;
                    }
                    if (staff.Scout2 != null && (nb = (staff.Scout2.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays) <= nombre_jours && nb > 0)
                    {
                        contenu += $"{(nombre_membres > 0 ? ";" : "")}{staff.Scout2.IdScout}-{staff.Scout2.TypeStaff}";
                        nombre_membres++;
                    }
                    if (staff.Scout3 != null && (nb = (staff.Scout3.DateFinContrat - Partie_Memoire.DateActuelle).TotalDays) <= nombre_jours && nb > 0)
                    {
                        contenu += $"{(nombre_membres > 0 ? ";" : "")}{staff.Scout3.IdScout}-{staff.Scout3.TypeStaff}";
                        nombre_membres++;
                    }

                    // nombre_membres doubles as the test that at least one entry was written into
                    // contenu.
                    if (nombre_membres > 0)
                    {
                        // Message 5017 carries the joined list, the team id and the day window.
                        LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("SUJET_MESSAGE_5017"), 5017, contenu, staff.Id_equipe, nombre_jours);
                    }
                }


            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerUnMessagePourLesMembresDuStaffQuiArriventEnFinDeContrat"));
            }
        }

        /// <summary>
        /// Adds one year to each present member's contract end date and writes each member through
        /// the DAO pass-through methods. The objects are changed in place, so the in-memory staff
        /// sees the new dates.
        /// </summary>
        static private void RenouvelerTousLesMembresDuStaff(EquipeClub equipe)
        {
            try
            {
                // A team without a Staff object is skipped.
                if (equipe.StaffObjet != null)
                {
                    if (equipe.StaffObjet.Entraineur != null)
                    {
                        // The year is added to the existing end date, not to today: a contract
                        // ending in 10 days then ends one year and 10 days from now.
                        equipe.StaffObjet.Entraineur.DateFinContrat = equipe.StaffObjet.Entraineur.DateFinContrat.AddYears(1);
                        UpdateEntraineurAdjointEquipe(equipe.StaffObjet.Entraineur);
                    }
                    if (equipe.StaffObjet.Preparateur != null)
                    {
                        equipe.StaffObjet.Preparateur.DateFinContrat = equipe.StaffObjet.Preparateur.DateFinContrat.AddYears(1);
                        UpdatePreparateurPhysiqueEquipe(equipe.StaffObjet.Preparateur);
                    }
                    if (equipe.StaffObjet.KineObjet != null)
                    {
                        equipe.StaffObjet.KineObjet.DateFinContrat = equipe.StaffObjet.KineObjet.DateFinContrat.AddYears(1);
                        UpdateKineEquipe(equipe.StaffObjet.KineObjet);
                    }
                    if (equipe.StaffObjet.Scout1 != null)
                    {
                        equipe.StaffObjet.Scout1.DateFinContrat = equipe.StaffObjet.Scout1.DateFinContrat.AddYears(1);
                        // All three scout slots are written through the same UpdateScoutEquipe
                        // call.
                        UpdateScoutEquipe(equipe.StaffObjet.Scout1);
                    }
                    if (equipe.StaffObjet.Scout2 != null)
                    {
                        equipe.StaffObjet.Scout2.DateFinContrat = equipe.StaffObjet.Scout2.DateFinContrat.AddYears(1);
                        UpdateScoutEquipe(equipe.StaffObjet.Scout2);
                    }
                    if (equipe.StaffObjet.Scout3 != null)
                    {
                        equipe.StaffObjet.Scout3.DateFinContrat = equipe.StaffObjet.Scout3.DateFinContrat.AddYears(1);
                        UpdateScoutEquipe(equipe.StaffObjet.Scout3);
                    }
                }


            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RenouvelerTousLesMembresDuStaff"));
            }
        }

        /// <summary>
        /// Puts a member into the slot chosen by type_staff on its team, writes the member, then
        /// saves the staff through UpdateObjetStaff.
        /// </summary>
        public static void FaireSignerUnMembreDuStaff(MembreStaffEquipe membreStaffEquipe, Byte type_staff)
        {
            try
            {
                // The team is found from the member's EquipeId, so the caller must set EquipeId to
                // the signing team before calling.
                Equipe tmp_equipe = Equipes_SVC.RechercherEquipeParId(membreStaffEquipe.EquipeId);

                // Scout codes 10, 11 and 12 pick an exact slot. Code 4, used elsewhere for scouts,
                // matches no case here, so only the staff save below runs.
                switch (type_staff)
                {
                    case 1:
                        // The cast throws InvalidCastException if the object is not of the type
                        // named by type_staff. The catch below logs it, and the staff is not
                        // saved.
                        tmp_equipe.StaffObjet.Entraineur = (EntraineurAdjoint)membreStaffEquipe;
                        Staff_DAO.UpdateEntraineurAdjointEquipe((EntraineurAdjoint)membreStaffEquipe);
                        break;
                    case 3:
                        tmp_equipe.StaffObjet.KineObjet = (Kine)membreStaffEquipe;
                        Staff_DAO.UpdateKineEquipe((Kine)membreStaffEquipe);
                        break;
                    case 2:
                        tmp_equipe.StaffObjet.Preparateur = (PreparateurPhysique)membreStaffEquipe;
                        Staff_DAO.UpdatePreparateurPhysiqueEquipe((PreparateurPhysique)membreStaffEquipe);
                        break;
                    case 10:
                        // A scout put into a higher slot may be moved down by UpdateObjetStaff if
                        // the lower slot is empty.
                        tmp_equipe.StaffObjet.Scout1 = (Scout)membreStaffEquipe;
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaffEquipe);
                        break;
                    case 11:
                        tmp_equipe.StaffObjet.Scout2 = (Scout)membreStaffEquipe;
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaffEquipe);
                        break;
                    case 12:
                        tmp_equipe.StaffObjet.Scout3 = (Scout)membreStaffEquipe;
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaffEquipe);
                        break;
                }

                // Saves the whole staff and puts it back on the team, after any scout slot moves.
                UpdateObjetStaff(tmp_equipe.StaffObjet);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireSignerUnMembreDuStaff"));
            }
        }

        /// <summary>
        /// Releases every member whose contract end date is today or earlier, empties their slots,
        /// and saves the staff once if any slot changed.
        /// </summary>
        public static void VerifierLaFinDeContratDesMembresDuStaff(Equipe equipe)
        {
            try
            {
                if (equipe.StaffObjet != null)
                {
                    int nb = 0;

                    // <= includes a contract that ends on the current game date itself.
                    if (equipe.StaffObjet.Entraineur != null && equipe.StaffObjet.Entraineur.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        // The member is released before the slot is emptied. The release clears
                        // its EquipeId and salary, returns it to the free pool and, when the team
                        // matches, sends an end-of-contract message.
                        LibererMembreDuStaff(equipe.StaffObjet.Entraineur);
                        equipe.StaffObjet.Entraineur = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Preparateur != null && equipe.StaffObjet.Preparateur.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Preparateur);
                        equipe.StaffObjet.Preparateur = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.KineObjet != null && equipe.StaffObjet.KineObjet.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.KineObjet);
                        equipe.StaffObjet.KineObjet = null;
                        nb++;
                    }
                    // Releasing a scout also ends its scouting work inside LibererMembreDuStaff.
                    if (equipe.StaffObjet.Scout1 != null && equipe.StaffObjet.Scout1.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout1);
                        equipe.StaffObjet.Scout1 = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Scout2 != null && equipe.StaffObjet.Scout2.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout2);
                        equipe.StaffObjet.Scout2 = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Scout3 != null && equipe.StaffObjet.Scout3.DateFinContrat <= Partie_Memoire.DateActuelle)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout3);
                        equipe.StaffObjet.Scout3 = null;
                        nb++;
                    }

                    // The staff row is written only when at least one slot was emptied.
                    if (nb > 0)
                    {
                        UpdateObjetStaff(equipe.StaffObjet);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("VerifierLaFinDeContratDesMembresDuStaff"));
            }
        }
        /// <summary>
        /// Detaches a member from its team: EquipeId and SalaireMensuel become 0, the member's row
        /// is written, and it is returned to its free pool. With is_fin_contrat true, the team can
        /// also get a message.
        /// </summary>
        public static void LibererMembreDuStaff(MembreStaffEquipe membreStaff, bool is_fin_contrat = true)
        {
            try
            {
                // The team id is read before it is cleared, because the message check below needs
                // the old team.
                int id_equipe = membreStaff.EquipeId;
                membreStaff.EquipeId = 0;
                membreStaff.SalaireMensuel = 0;

                // The branch uses the member's own TypeStaff, unlike FaireSignerUnMembreDuStaff,
                // which takes a separate code.
                switch (membreStaff.TypeStaff)
                {
                    case 1:
                        Staff_DAO.UpdateEntraineurAdjointEquipe((EntraineurAdjoint)membreStaff);

                        // Ajout des staffs libres en memoire
                        Staffs_Memoire.AjouterEntraineurAdjointLibre((EntraineurAdjoint)membreStaff);
                        break;
                    case 3:
                        Staff_DAO.UpdateKineEquipe((Kine)membreStaff);

                        // Ajout des staffs libres en memoire
                        Staffs_Memoire.AjouterKineLibre((Kine)membreStaff);
                        break;
                    case 2:
                        Staff_DAO.UpdatePreparateurPhysiqueEquipe((PreparateurPhysique)membreStaff);

                        // Ajout des staffs libres en memoire
                        Staffs_Memoire.AjouterPreparateurPhysiqueLibre((PreparateurPhysique)membreStaff);
                        break;
                    // Every scout code goes through the same path, whatever slot the scout held.
                    case 4:
                    case 11:
                    case 12:
                    case 10:
                        Staff_DAO.UpdateScoutEquipe((Scout)membreStaff);

                        // Ajout des staffs libres en memoire
                        Staffs_Memoire.AjouterScoutLibre((Scout)membreStaff);

                        // Fin du travail physique du scout
                        LibSVC.Scouting.Scouting_SVC.TerminerLesTravauxDUnScout((Scout)membreStaff);
                        break;
                }


                // A message is sent only for an end of contract on the team whose id is
                // Partie_Memoire.Equipe_id or Partie_Memoire.EquipeNationaleId. Other teams'
                // releases are silent.
                if (is_fin_contrat && (id_equipe == Partie_Memoire.Equipe_id || id_equipe == Partie_Memoire.EquipeNationaleId))
                {
                    string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(membreStaff.Sexe);
                    // The title key is TITRE_MESSAGE_5016 followed by the sex suffix, with "#s1"
                    // replaced by the member's full name. The member's Id and TypeStaff go with
                    // message 5016.
                    LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_5016" + sexe).Replace("#s1", membreStaff.NomComplet), 5016, 0, membreStaff.Id, membreStaff.TypeStaff);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LibererMembreDuStaff"));
            }
        }

        /// <summary>
        /// Releases every present member, whatever its contract date, and saves the staff once if
        /// anything was released.
        /// </summary>
        public static void LibererTousLesMembresDuStaff(Equipe equipe)
        {
            try
            {
                if (equipe.StaffObjet != null)
                {
                    int nb = 0;

                    if (equipe.StaffObjet.Entraineur != null)
                    {
                        // The default is_fin_contrat of true is used, so releasing a member of the
                        // team whose id is Partie_Memoire.Equipe_id or
                        // Partie_Memoire.EquipeNationaleId sends a message for each member
                        // released.
                        LibererMembreDuStaff(equipe.StaffObjet.Entraineur);
                        equipe.StaffObjet.Entraineur = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Preparateur != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Preparateur);
                        equipe.StaffObjet.Preparateur = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.KineObjet != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.KineObjet);
                        equipe.StaffObjet.KineObjet = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Scout1 != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout1);
                        equipe.StaffObjet.Scout1 = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Scout2 != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout2);
                        equipe.StaffObjet.Scout2 = null;
                        nb++;
                    }
                    if (equipe.StaffObjet.Scout3 != null)
                    {
                        LibererMembreDuStaff(equipe.StaffObjet.Scout3);
                        equipe.StaffObjet.Scout3 = null;
                        nb++;
                    }

                    // nb only serves to skip the database write when the staff was already empty.
                    if (nb > 0)
                    {
                        UpdateObjetStaff(equipe.StaffObjet);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LibererTousLesMembresDuStaff"));
            }
        }

        /// <summary>
        /// Returns a multiplier of 1.0 or more, chosen from the renown of the Entraineur, KineObjet
        /// or Preparateur picked by typeStaff.
        /// </summary>
        public static float EvaluerNiveauEfficaciteStaff(int typeStaff, Staff staff)
        {
            float niveau_renommee = 0;
            // 1.0 is the neutral result. It stays when the member is missing or when typeStaff is
            // not 1, 2 or 3, which includes all scout codes.
            float efficacite_staff = 1.0f;

            switch (typeStaff)
            {
                case 1:
                    // A missing member counts as renown 0, which the test below turns into 1.0.
                    niveau_renommee = staff.Entraineur == null ? 0 : staff.Entraineur.Renommee;
                    break;
                case 3:
                    niveau_renommee = staff.KineObjet == null ? 0 : staff.KineObjet.Renommee;
                    break;
                case 2:
                    niveau_renommee = staff.Preparateur == null ? 0 : staff.Preparateur.Renommee;
                    break;
                default:
                    break;
            }

            // Renown is drawn from 1 to 100 at generation, so it is read in the five bands of 20
            // that RenommeeString shows: renown 20 or less gives 1.02, above 80 gives 1.15.
            if (niveau_renommee > 0)
            {
                // For example, renown 45 falls in the 41 to 60 band and gives 1.08.
                if (niveau_renommee <= 20)
                    efficacite_staff = 1.02f;
                else if (niveau_renommee <= 40)
                    efficacite_staff = 1.05f;
                else if (niveau_renommee <= 60)
                    efficacite_staff = 1.08f;
                else if (niveau_renommee <= 80)
                    efficacite_staff = 1.11f;
                else
                    efficacite_staff = 1.15f;
            }

            return efficacite_staff;
        }
        #endregion Method Public

        #region Scouts
        /// <summary>
        /// Returns the scout free pool from Staffs_Memoire. The recruitment and release methods
        /// shrink and grow it.
        /// </summary>
        public static List<Scout> RechercherTousLesScoutsLibres()
        {
            return Staffs_Memoire.ListeScoutsLibres;
        }

        /// <summary>
        /// Draws at random one free scout with renown within 10 of the wish and takes it out of the
        /// pool. It returns null when none fits.
        /// </summary>
        public static Scout RechercherScoutLibreEnFonctionDeLaRenommeePourRecrutement(Byte renommee_souhaitee)
        {
            // The byte is promoted to int, so the ±10 window cannot wrap. Ordering by a new Guid
            // per element shuffles the matches before one is taken.
            Scout scout_trouve = Staffs_Memoire.ListeScoutsLibres.Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

            // Removing the scout before returning keeps it from being drawn twice.
            if (scout_trouve != null)
                Staffs_Memoire.RetirerScoutLibre(scout_trouve);

            return scout_trouve;
        }

        /// <summary>
        /// Reads one scout from the database as of the current game date.
        /// </summary>
        public static Scout RechercherScoutParId(int id_scout)
        {
            return Staff_DAO.RechercherScoutParId(id_scout, Partie_Memoire.DateActuelle);
        }

        /// <summary>
        /// Writes the scout row only. The in-memory staff is not updated here.
        /// </summary>
        public static void UpdateScoutEquipe(Scout scout)
        {
            Staff_DAO.UpdateScoutEquipe(scout);
        }
        #endregion Scouts

        #region Entraineurs
        /// <summary>
        /// Returns the Entraineur free pool held by Staffs_Memoire.
        /// </summary>
        public static List<EntraineurAdjoint> RechercherTousLesEntraineursAdjointsLibres()
        {
            return Staffs_Memoire.ListeEntraineursAdjointsLibres;
        }

        /// <summary>
        /// Writes the Entraineur row only. The in-memory staff is not updated here.
        /// </summary>
        public static void UpdateEntraineurAdjointEquipe(EntraineurAdjoint entraineurAdjoint)
        {
            Staff_DAO.UpdateEntraineurAdjointEquipe(entraineurAdjoint);
        }
        #endregion Entraineurs

        #region Kines

        /// <summary>
        /// Same ±10 renown draw as for scouts, over the KineObjet free pool. The member found is
        /// taken out of the pool.
        /// </summary>
        public static Kine RechercherKineLibreEnFonctionDeLaRenommeePourRecrutement(Byte renommee_souhaitee)
        {
            // Renown is compared as int, so a wish of 95 accepts renown from 85 to 105.
            Kine kine_trouve = Staffs_Memoire.ListeKinesLibres.Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

            if (kine_trouve != null)
                Staffs_Memoire.RetirerKineLibre(kine_trouve);

            return kine_trouve;
        }

        /// <summary>
        /// Returns the KineObjet free pool held by Staffs_Memoire.
        /// </summary>
        public static List<Kine> RechercherTousLesKinesLibres()
        {
            return Staffs_Memoire.ListeKinesLibres;
        }

        /// <summary>
        /// Writes the KineObjet row only. The in-memory staff is not updated here.
        /// </summary>
        public static void UpdateKineEquipe(Kine kine)
        {
            Staff_DAO.UpdateKineEquipe(kine);
        }

        /// <summary>
        /// Returns a factor below 1 when a KineObjet is present, and 1.0 when the staff or the
        /// KineObjet is null. Higher renown gives a smaller factor.
        /// </summary>
        internal static float RechercherInfluenceDuKineSurLesBlessures(Staff staff)
        {
            float res = 1.0f;
            if (staff != null && staff.KineObjet != null)
            {
                // Bands of 20: renown 55 falls in the 41 to 60 band and gives 0.90. Renown above
                // 100 matches no band and keeps 1.0.
                if (staff.KineObjet.Renommee <= 20)
                    res = 0.97f;
                else if (staff.KineObjet.Renommee <= 40)
                    res = 0.94f;
                else if (staff.KineObjet.Renommee <= 60)
                    res = 0.90f;
                else if (staff.KineObjet.Renommee <= 80)
                    res = 0.87f;
                else if (staff.KineObjet.Renommee <= 100)
                    res = 0.84f;
            }

            return res;
        }
        #endregion Kines

        #region Preparateurs Physiques
        /// <summary>
        /// Returns the Preparateur free pool held by Staffs_Memoire.
        /// </summary>
        public static List<PreparateurPhysique> RechercherTousLesPreparateursPhysiquesLibres()
        {
            return Staffs_Memoire.ListePreparateursPhysiqueLibres;
        }

        /// <summary>
        /// Same ±10 renown draw over the Preparateur free pool. The member found is taken out of
        /// the pool, and null is returned when none fits.
        /// </summary>
        public static PreparateurPhysique RechercherPreparateurPhysiqueLibreEnFonctionDeLaRenommeePourRecrutement(Byte renommee_souhaitee)
        {
            PreparateurPhysique preparateur_trouve = Staffs_Memoire.ListePreparateursPhysiqueLibres.Where(u => u.Renommee >= renommee_souhaitee - 10 && u.Renommee <= renommee_souhaitee + 10).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

            if (preparateur_trouve != null)
                Staffs_Memoire.RetirerPreparateurPhysiqueLibre(preparateur_trouve);

            return preparateur_trouve;
        }

        /// <summary>
        /// Writes the Preparateur row only. The in-memory staff is not updated here.
        /// </summary>
        public static void UpdatePreparateurPhysiqueEquipe(PreparateurPhysique preparateurPhysique)
        {
            Staff_DAO.UpdatePreparateurPhysiqueEquipe(preparateurPhysique);
        }
        #endregion Preparateurs Physiques

        #region Generation
        /// <summary>
        /// Fills the free pools at setup. For each country with a league, it generates scouts,
        /// Entraineurs, Preparateurs and KineObjets in proportion to the number of teams in that
        /// country's competitions.
        /// </summary>
        public static void GenererHumainsPourLeStaff()
        {
            try
            {
                // The stopwatch only feeds the timing line written to the console at the end.
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();

                // Competitions with ChampionnatPays above 0 are grouped by country. Each group
                // yields the country found by Pays_SVC and the sum of its competitions' team
                // counts.
                List<bb<Pays, int>> paysOrderBy = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false).Where(u => u.ChampionnatPays > 0)
                    .GroupBy(u => u.ChampionnatPays).Select(u => new bb<Pays, int>(Geographie.Pays_SVC.RechercherPaysParId(u.Key), u.Sum(v => v.ListEquipes.Count))).ToList();

                // Hairstyles are loaded once and shared by all four generators.
                List<Coiffure> _coiffures = Coiffures_DAO.RechercherToutesLesCoiffures();

                int nb_scouts = 0;
                int nb_entraineurs = 0;
                int nb_preparateurs = 0;
                int nb_kines = 0;

                for (int i = 0; i < paysOrderBy.Count; i++)
                {
                    // Names come from the first entry of PaysQuiComposent, with sex 0 and 1
                    // fetched separately.
                    List<string> noms_masc = LibDAO.Joueurs.Joueurs_DAO.rechercherListeNomAuHasard(paysOrderBy[i].PaysObjet.PaysQuiComposent[0], (byte)0);
                    List<string> prenoms_masc = LibDAO.Joueurs.Joueurs_DAO.rechercherListePrenomAuHasard(paysOrderBy[i].PaysObjet.PaysQuiComposent[0], (byte)0);
                    List<string> noms_fem = LibDAO.Joueurs.Joueurs_DAO.rechercherListeNomAuHasard(paysOrderBy[i].PaysObjet.PaysQuiComposent[0], (byte)1);
                    List<string> prenoms_fem = LibDAO.Joueurs.Joueurs_DAO.rechercherListePrenomAuHasard(paysOrderBy[i].PaysObjet.PaysQuiComposent[0], (byte)1);

                    // A country with no male names or male first names is skipped entirely. Female
                    // lists may be empty, because the generators only choose sex 1 when both are
                    // filled.
                    if (noms_masc.Count > 0 && prenoms_masc.Count > 0)
                    {
                        // Scouts are asked for at twice the team count. Each generator loops from
                        // 0 to its count inclusive, so 10 teams give 21 scouts and 11 of each
                        // other role.
                        GenererScouts(2 * paysOrderBy[i].NombreEquipes, noms_masc, prenoms_masc, noms_fem, prenoms_fem, paysOrderBy[i].PaysObjet, _coiffures);
                        // These tallies are used only in the timing line below.
                        nb_scouts += 3 * paysOrderBy[i].NombreEquipes;
                        GenererEntraineursAdjoints(paysOrderBy[i].NombreEquipes, noms_masc, prenoms_masc, noms_fem, prenoms_fem, paysOrderBy[i].PaysObjet, _coiffures);
                        nb_entraineurs += 2 * paysOrderBy[i].NombreEquipes;
                        GenererPreparateursPhysique(paysOrderBy[i].NombreEquipes, noms_masc, prenoms_masc, noms_fem, prenoms_fem, paysOrderBy[i].PaysObjet, _coiffures);
                        nb_preparateurs += 2 * paysOrderBy[i].NombreEquipes;
                        GenererKines(paysOrderBy[i].NombreEquipes, noms_masc, prenoms_masc, noms_fem, prenoms_fem, paysOrderBy[i].PaysObjet, _coiffures);
                        nb_kines += 2 * paysOrderBy[i].NombreEquipes;
                    }
                }

                stopwatch.Stop();
                // Writes the elapsed time and the tallies to the console.
                Console.WriteLine("Staff generation time :" + stopwatch.Elapsed.TotalMilliseconds + " ms (" + nb_scouts + " scouts, " + nb_entraineurs + " entraineurs adjoints, " + nb_preparateurs + " préparateurs physiques, " + nb_kines + " kines)");

            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererHumainsPourLeStaff"));
            }
        }

        /// <summary>
        /// Creates nb_scouts_par_pays + 1 free scouts for one country. Each is written to the
        /// database and then added to the scout free pool.
        /// </summary>
        private static void GenererScouts(int nb_scouts_par_pays, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                // The bound is <=, so a count of 0 still creates one scout.
                for (int i = 0; i <= nb_scouts_par_pays; i++)
                {
                    Byte sexe = 0;
                    // Next(0, 10) < 2 holds for 2 of the 10 values, a 20 percent chance of sex 1,
                    // but only when female names and first names both exist.
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                        sexe = 1;

                    // A random hairstyle of the chosen sex. Its lists decide the hair and skin
                    // colours drawn below.
                    Coiffure coiffure_tmp = _coiffures.Where(u => u.Sexe == sexe).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

                    string nom = string.Empty;
                    string prenom = string.Empty;

                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }

                    // Hair and skin colours are picked from the chosen hairstyle's own lists, so
                    // they always belong to that hairstyle.
                    Byte couleur_cheveux = coiffure_tmp.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursCheveuxPossibles.Count)];
                    Byte couleur_peau = coiffure_tmp.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursPeauPossibles.Count)];
                    // Sex 1 always gets beard type 0. Sex 0 gets a random beard from
                    // Coiffures_CONSTANTES.
                    Byte type_barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);
                    // The first argument is drawn from 1 to 100, the next two bytes from 1 to 28
                    // and from 1 to 12, and the year lies 30 to 44 years before the current game
                    // year.
                    Scout scout_temporaire = new Scout((byte)Partie_Memoire.random.Next(1, 101), 0, 0, DateTime.Now.AddYears(-30), nom, prenom, (byte)Partie_Memoire.random.Next(1, 29), (byte)Partie_Memoire.random.Next(1, 13), (short)(Partie_Memoire.DateActuelle.Year - Partie_Memoire.random.Next(30, 45)), 0, pays.Id, 0, sexe, coiffure_tmp.TypeCoiffure, couleur_cheveux, couleur_peau, type_barbe);

                    // The row is inserted before the object goes into the free pool, so the pool
                    // only holds members that were written.
                    Staff_DAO.InsererScout(scout_temporaire);

                    // Ajout des staffs libres en memoire
                    Staffs_Memoire.AjouterScoutLibre(scout_temporaire);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererScouts"));
            }
        }
        /// <summary>
        /// Creates nb_entraineurs + 1 free Entraineurs for one country. It follows the same steps
        /// as GenererScouts: sex, hairstyle, name, colours, beard, then insert and add to the pool.
        /// </summary>
        private static void GenererEntraineursAdjoints(int nb_entraineurs, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                for (int i = 0; i <= nb_entraineurs; i++)
                {
                    Byte sexe = 0;
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                        sexe = 1;

                    Coiffure coiffure_tmp = _coiffures.Where(u => u.Sexe == sexe).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

                    string nom = string.Empty;
                    string prenom = string.Empty;

                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }

                    Byte couleur_cheveux = coiffure_tmp.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursCheveuxPossibles.Count)];
                    Byte couleur_peau = coiffure_tmp.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursPeauPossibles.Count)];
                    Byte type_barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);
                    // Same argument ranges as for scouts: 1 to 100, 1 to 28, 1 to 12, and a year
                    // 30 to 44 years back.
                    EntraineurAdjoint entraineur_temporaire = new EntraineurAdjoint((byte)Partie_Memoire.random.Next(1, 101), 0, 0, DateTime.Now.AddYears(-30), nom, prenom, (byte)Partie_Memoire.random.Next(1, 29), (byte)Partie_Memoire.random.Next(1, 13), (short)(Partie_Memoire.DateActuelle.Year - Partie_Memoire.random.Next(30, 45)), 0, pays.Id, 0, sexe, coiffure_tmp.TypeCoiffure, couleur_cheveux, couleur_peau, type_barbe);

                    Staff_DAO.InsererEntraineurAdjoint(entraineur_temporaire);

                    // Ajout des staffs libres en memoire
                    Staffs_Memoire.AjouterEntraineurAdjointLibre(entraineur_temporaire);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererEntraineursAdjoints"));
            }
        }
        /// <summary>
        /// Creates nb_preparateurs + 1 free Preparateurs for one country, with the same steps and
        /// ranges as GenererScouts.
        /// </summary>
        private static void GenererPreparateursPhysique(int nb_preparateurs, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                for (int i = 0; i <= nb_preparateurs; i++)
                {
                    Byte sexe = 0;
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                        sexe = 1;

                    Coiffure coiffure_tmp = _coiffures.Where(u => u.Sexe == sexe).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

                    string nom = string.Empty;
                    string prenom = string.Empty;

                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }

                    Byte couleur_cheveux = coiffure_tmp.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursCheveuxPossibles.Count)];
                    Byte couleur_peau = coiffure_tmp.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursPeauPossibles.Count)];
                    Byte type_barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);
                    PreparateurPhysique pp_temporaire = new PreparateurPhysique((byte)Partie_Memoire.random.Next(1, 101), 0, 0, DateTime.Now.AddYears(-30), nom, prenom, (byte)Partie_Memoire.random.Next(1, 29), (byte)Partie_Memoire.random.Next(1, 13), (short)(Partie_Memoire.DateActuelle.Year - Partie_Memoire.random.Next(30, 45)), 0, pays.Id, 0, sexe, coiffure_tmp.TypeCoiffure, couleur_cheveux, couleur_peau, type_barbe);

                    // The insert comes before the pool addition, as in the other generators.
                    Staff_DAO.InsererPreparateurPhysique(pp_temporaire);

                    // Ajout des staffs libres en memoire
                    Staffs_Memoire.AjouterPreparateurPhysiqueLibre(pp_temporaire);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererPreparateursPhysique"));
            }
        }
        /// <summary>
        /// Creates nb_kines + 1 free KineObjets for one country, with the same steps and ranges as
        /// GenererScouts.
        /// </summary>
        private static void GenererKines(int nb_kines, List<string> noms_masc, List<string> prenoms_masc, List<string> noms_fem, List<string> prenoms_fem, Pays pays, List<Coiffure> _coiffures)
        {
            try
            {
                for (int i = 0; i <= nb_kines; i++)
                {
                    Byte sexe = 0;
                    if (Partie_Memoire.random.Next(0, 10) < 2 && prenoms_fem.Count > 0 && noms_fem.Count > 0)
                        sexe = 1;

                    Coiffure coiffure_tmp = _coiffures.Where(u => u.Sexe == sexe).OrderBy(u => Guid.NewGuid()).FirstOrDefault();

                    string nom = string.Empty;
                    string prenom = string.Empty;

                    if (sexe == 0)
                    {
                        nom = noms_masc[Partie_Memoire.random.Next(0, noms_masc.Count)];
                        prenom = prenoms_masc[Partie_Memoire.random.Next(0, prenoms_masc.Count)];
                    }
                    else
                    {
                        nom = noms_fem[Partie_Memoire.random.Next(0, noms_fem.Count)];
                        prenom = prenoms_fem[Partie_Memoire.random.Next(0, prenoms_fem.Count)];
                    }

                    Byte couleur_cheveux = coiffure_tmp.ListeCouleursCheveuxPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursCheveuxPossibles.Count)];
                    Byte couleur_peau = coiffure_tmp.ListeCouleursPeauPossibles[Partie_Memoire.random.Next(0, coiffure_tmp.ListeCouleursPeauPossibles.Count)];
                    Byte type_barbe = sexe == 1 ? (byte)0 : Coiffures_CONSTANTES.RechercherBarbeAuHasard(Partie_Memoire.random);
                    Kine kine_temporaire = new Kine((byte)Partie_Memoire.random.Next(1, 101), 0, 0, DateTime.Now.AddYears(-30), nom, prenom, (byte)Partie_Memoire.random.Next(1, 29), (byte)Partie_Memoire.random.Next(1, 13), (short)(Partie_Memoire.DateActuelle.Year - Partie_Memoire.random.Next(30, 45)), 0, pays.Id, 0, sexe, coiffure_tmp.TypeCoiffure, couleur_cheveux, couleur_peau, type_barbe);

                    // The insert comes before the pool addition. A failure stops this country's
                    // loop, is logged, and the calling loop goes on with the next generator.
                    Staff_DAO.InsererKine(kine_temporaire);

                    // Ajout des staffs libres en memoire
                    Staffs_Memoire.AjouterKineLibre(kine_temporaire);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererKines"));
            }
        }
        #endregion Generation
    }
}
