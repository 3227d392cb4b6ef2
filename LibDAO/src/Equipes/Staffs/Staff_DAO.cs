/*
 * Reads and writes a team's staff row and four kinds of staff member (Scout, EntraineurAdjoint,
 * PreparateurPhysique, Kine), each kind in its own SQLite table. Every method gets the connection
 * from Connexion_Bdd.getCurrentSQLiteConnection and runs one command; inserts run a second command
 * to read the new row id. The connection is closed only when the returned Item2 flag is true, and
 * any exception goes to Monitoring.Exception instead of being thrown. Staff rows store only member
 * ids, and InitialiserObjetStaff turns them into objects through this class's own by-id lookups. A
 * member row whose equipe_id is 0 is what the "Libres" queries return, and the update methods move
 * a member between teams by rewriting that column.
 */
using LibBDD;
using System;
using System.Data.SQLite;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibMETIER.Dates;
using LibMETIER.Humains;
using LibMETIER.Equipes.Staffs;

namespace LibDAO.Equipes.Staffs
{
    /// <summary>
    /// DAO pour les Staffs/Coach/Prep/medecin 
    /// </summary>
    public class Staff_DAO
    {
        /// <summary>
        /// Nom de la classe (Utile pour le monitoring d'erreur)
        /// </summary>
        private const string nomClasse = "Staff_DAO";

        /// <summary>
        /// Initialiser l'objet Staff
        /// </summary>
        /// <param name="staff">Staff</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Le staff avec des objets à la place des ID</returns>
        private static Staff InitialiserObjetStaff(Staff staff, DateTime date_actuelle)
        {
            // Only ids greater than 0 trigger a lookup; an id of 0 or below leaves the property as
            // the Staff(reader) constructor set it. Each lookup runs its own query, so a fully
            // staffed row costs six extra queries after the staff read. Example: IdScout1 = 4 and
            // IdScout2 = 0 load only Scout1, with a single extra query.
            if(staff.IdScout1 > 0) staff.Scout1 = RechercherScoutParId(staff.IdScout1, date_actuelle);
            if (staff.IdScout2 > 0) staff.Scout2 = RechercherScoutParId(staff.IdScout2, date_actuelle);
            if (staff.IdScout3 > 0) staff.Scout3 = RechercherScoutParId(staff.IdScout3, date_actuelle);
            // The assistant coach is stored in the property named Entraineur. If no
            // DYN_coach_adjoint row has that id, RechercherEntraineurAdjointParId returns null and
            // null is assigned, even though the id was positive.
            if (staff.IdEntraineurAdjoint > 0) staff.Entraineur = RechercherEntraineurAdjointParId(staff.IdEntraineurAdjoint, date_actuelle);
            if (staff.IdPreparateur > 0) staff.Preparateur = RechercherPreparateurPhysiqueParId(staff.IdPreparateur, date_actuelle);
            // The kine object goes into KineObjet, while IdKine keeps the raw id. An unknown id
            // assigns null here, as for every other lookup in this method.
            if (staff.IdKine > 0) staff.KineObjet = RechercherKineParId(staff.IdKine, date_actuelle);

            // Returns the same instance it received, now filled in. Callers may use either the
            // argument or the return value, since both refer to the same object.
            return staff;
        }

        /// <summary>
        /// Récupérer le staff par rapport à l'id d'une equipe
        /// </summary>
        /// <param name="id_equipe">Id de l'equipe</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Le staff de l'equipe</returns>
        public static Staff RechercheObjetStaffByIdEquipe(int id_equipe, DateTime date_actuelle)
        {
            // Stays null when no row matches the team or when the query throws, so callers must
            // test for null before using the result.
            Staff staff = null;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // The parameter sits on the left of the comparison. It is the same equality test
                // as id_equipe = @id_equipe, and it matches every row of that team.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_staff WHERE @id_equipe = id_equipe", infos.Item1))
                {
                    cmd.Prepare();
                    // The team id is passed as an Int32 parameter rather than concatenated into
                    // the SQL text.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = id_equipe });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // The loop assigns staff on every row, so if several staff rows share the
                        // team id, the last one read is returned. Every row is still fully
                        // resolved, six lookups at most, before being replaced.
                        while (reader.Read())
                        {
                            // InitialiserObjetStaff runs its lookups while this reader is still
                            // open.
                            staff = InitialiserObjetStaff(new Staff(reader), date_actuelle);
                        }
                        // Closes the reader explicitly before the using block disposes it. The
                        // connection is then handled by the Item2 check below.
                        reader.Close();
                    }
                }
                // The connection is closed only when Item2 is true; otherwise it stays open for
                // later calls that reuse it. Every method of this class follows this same rule
                // after its command finishes.
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch(Exception e)
            {
                // Builds the monitoring context as the class name, " > ", then the text
                // MethodInfoHelper returns for this method name. Monitoring.Exception receives the
                // exception with it, and the method then falls through to return.
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercheObjetStaffByIdEquipe").ToString();
                Monitoring.Exception(e, parametres);
            }

            // Returns the last staff read, or null when there are no rows or an error occurs.
            return staff;
        }

        /// <summary>
        /// Récupérer la liste des staffs
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>La liste de staffs </returns>
        public static List<Staff> RechercherTousLesObjetsStaffs(DateTime date_actuelle)
        {
            // The list is created before the try, so a failing query still returns a list, holding
            // the staffs added before the error, rather than null.
            List<Staff> staffs = new List<Staff>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // No WHERE clause: every staff row in DYN_staff is read and resolved. N rows can
                // cost up to 6N extra lookup queries.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_staff ", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row becomes a Staff whose member ids are turned into objects
                            // before it is added. Rows keep the order the query returns them in.
                            staffs.Add(InitialiserObjetStaff(new Staff(reader), date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesObjetsStaffs").ToString();
                Monitoring.Exception(e, parametres);
            }

            // May be empty when the table has no rows or when the query failed before the first
            // row.
            return staffs;
        }


        /// <summary>
        /// Recherche tous les staffs avec leurs id_equipe en clé
        /// </summary>
        /// <param name="date_actuelle"></param>
        /// <returns>Le dico avec les staffs</returns>
        public static Dictionary<int, Staff> RechercherTousLesObjetsStaffsParEquipe(DateTime date_actuelle)
        {
            // The dictionary is keyed by Id_equipe. It is created before the try, so an error
            // returns whatever entries were added before it.
            Dictionary<int, Staff> staffs = new Dictionary<int, Staff>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Same unfiltered read as RechercherTousLesObjetsStaffs, grouped by team instead
                // of listed.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_staff ", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row is fully resolved, including the six possible member
                            // lookups, before the team key is checked.
                            Staff staff = InitialiserObjetStaff(new Staff(reader), date_actuelle);
                            // A team id seen again overwrites its earlier entry, so the last row
                            // per team wins. Example: two rows with id_equipe 3 leave one entry
                            // for 3, holding the second row.
                            if (staffs.ContainsKey(staff.Id_equipe))
                                staffs[staff.Id_equipe] = staff;
                            else
                                staffs.Add(staff.Id_equipe, staff);
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesObjetsStaffsParEquipe").ToString();
                Monitoring.Exception(e, parametres);
            }

            // Contains one Staff per distinct team id among the rows read.
            return staffs;
        }

        /// <summary>
        /// Mettre à jour un staff HUMAIN choisit
        /// </summary>
        /// <param name="staff">Staff</param>
        public static void UpdateObjetStaff(Staff staff)
        {
            // Rewrites the member-id columns of every DYN_staff row whose id_equipe equals
            // staff.Id_equipe. If no row matches, nothing is changed and nothing is inserted;
            // InsererObjetStaff is the method that creates the row.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand("UPDATE DYN_staff SET " +
                                                                        " medecin = @med, " +
                                                                        " preparateur_physique =@prepa, " +
                                                                        " entraineur_adjoint =@coach, " +
                                                                        " kine =@kine, " +

                                                                        " scout1 = @s1, " +
                                                                        " scout2 = @s2 , " +
                                                                        " scout3 = @s3 " +

                                                                        " WHERE id_equipe = @id_equipe", infos.Item1))
                {
                    cmd.Prepare();
                    // Id_equipe selects the row in the WHERE clause; the team id itself is not
                    // changed by this update.
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = staff.Id_equipe });
                    // The medecin column is always written as 0; this method reads no doctor value
                    // from the Staff object.
                    cmd.Parameters.Add(new SQLiteParameter("@med", System.Data.DbType.Byte) { Value = 0 });
                    // The ids are written as they are. A 0 stays 0, which InitialiserObjetStaff
                    // treats as no member when the row is read back.
                    cmd.Parameters.Add(new SQLiteParameter("@prepa", System.Data.DbType.Int32) { Value = staff.IdPreparateur });
                    cmd.Parameters.Add(new SQLiteParameter("@coach", System.Data.DbType.Int32) { Value = staff.IdEntraineurAdjoint });
                    cmd.Parameters.Add(new SQLiteParameter("@kine", System.Data.DbType.Int32) { Value = staff.IdKine });

                    // The three scout slots are stored in separate columns, scout1 to scout3, in
                    // the same order as IdScout1 to IdScout3.
                    cmd.Parameters.Add(new SQLiteParameter("@s1", System.Data.DbType.Int32) { Value = staff.IdScout1 });
                    cmd.Parameters.Add(new SQLiteParameter("@s2", System.Data.DbType.Int32) { Value = staff.IdScout2 });
                    cmd.Parameters.Add(new SQLiteParameter("@s3", System.Data.DbType.Int32) { Value = staff.IdScout3 });

                    // The affected-row count returned by ExecuteNonQuery is not used, so an update
                    // that matches no team row goes unreported.
                    cmd.ExecuteNonQuery();
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateObjetStaff").ToString();
                Monitoring.Exception(e, parametres);
            }

        }

        /// <summary>
        /// Insérer un staff dans une equipe
        /// </summary>
        /// <param name="staff">Staff</param>
        public static void InsererObjetStaff(Staff staff)
        {
            // Adds a new DYN_staff row for staff.Id_equipe. No existing row for that team is
            // checked first, and no row id is read back.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Eight columns and eight parameters, listed in the same order. id_equipe is
                // written explicitly here, unlike the member tables, where the row id comes from
                // last_insert_rowid.
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DYN_staff " +
                                                                        " (id_equipe, medecin, preparateur_physique, entraineur_adjoint,  kine, scout1,  scout2,  scout3 ) " +
                                                                        " VALUES " +
                                                                        " (@id_equipe,  @med, @prepa, @coach, @kine,  @s1, @s2, @s3 ) ", infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@id_equipe", System.Data.DbType.Int32) { Value = staff.Id_equipe });
                    // As in UpdateObjetStaff, medecin is always inserted as 0.
                    cmd.Parameters.Add(new SQLiteParameter("@med", System.Data.DbType.Byte) { Value = 0 });
                    cmd.Parameters.Add(new SQLiteParameter("@prepa", System.Data.DbType.Int32) { Value = staff.IdPreparateur });
                    cmd.Parameters.Add(new SQLiteParameter("@coach", System.Data.DbType.Int32) { Value = staff.IdEntraineurAdjoint });
                    cmd.Parameters.Add(new SQLiteParameter("@kine", System.Data.DbType.Int32) { Value = staff.IdKine });

                    cmd.Parameters.Add(new SQLiteParameter("@s1", System.Data.DbType.Int32) { Value = staff.IdScout1 });
                    cmd.Parameters.Add(new SQLiteParameter("@s2", System.Data.DbType.Int32) { Value = staff.IdScout2 });
                    cmd.Parameters.Add(new SQLiteParameter("@s3", System.Data.DbType.Int32) { Value = staff.IdScout3 });

                    // When a team already had a row, the team now has two.
                    // RechercheObjetStaffByIdEquipe then returns the last one read, and
                    // RechercherTousLesObjetsStaffsParEquipe keeps only the last one.
                    cmd.ExecuteNonQuery();
                }
                
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererObjetStaff").ToString();
                Monitoring.Exception(e, parametres);
            }
        }


        /// <summary>
        /// Rechercher tous les stagiaires
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les stagiaires</returns>
        public static List<Scout> RechercherTousLesScouts(DateTime date_actuelle)
        {
            // The list is named stagiaires but holds Scout objects, one per DYN_scout row, with or
            // without a team.
            List<Scout> stagiaires = new List<Scout>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_scout ", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each Scout is built from the current row together with
                            // date_actuelle.
                            stagiaires.Add(new Scout(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesScouts").ToString();
                Monitoring.Exception(e, parametres);
            }

            // Empty when DYN_scout has no rows or the query failed before the first one.
            return stagiaires;
        }

        /// <summary>
        /// Rechercher tous les stagiaires
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les stagiaires</returns>
        public static List<Scout> RechercherTousLesScoutsLibres(DateTime date_actuelle)
        {
            // Same read as RechercherTousLesScouts, restricted to scouts without a team.
            List<Scout> stagiaires = new List<Scout>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // equipe_id = 0 selects the scouts not attached to any team. Giving a scout a team
                // through UpdateScoutEquipe removes it from this result.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_scout WHERE equipe_id=0", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            stagiaires.Add(new Scout(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesScoutsLibres").ToString();
                Monitoring.Exception(e, parametres);
            }

            return stagiaires;
        }

        /// <summary>
        /// Récupérer un stagiaire par l'id
        /// </summary>
        /// <param name="id_scout">Id du stagiaire</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Scout</returns>
        public static Scout RechercherScoutParId(int id_scout, DateTime date_actuelle)
        {
            // Stays null when no scout has the id or the query fails. InitialiserObjetStaff
            // assigns that null directly to Scout1, Scout2 or Scout3.
            Scout stagiaire = null;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_scout WHERE id_scout=@id_scout", infos.Item1))
                {
                    // The id is bound as an Int32 parameter. An id of 0 or below is still queried
                    // here; only InitialiserObjetStaff filters those out.
                    cmd.Parameters.Add(new SQLiteParameter("@id_scout", System.Data.DbType.Int32) { Value = id_scout });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // The reader is read once, not in a loop, so only the first matching row
                        // is used, even if several rows had the same id.
                        if (reader.Read())
                        {
                            stagiaire = new Scout(reader, date_actuelle);
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherScoutParId").ToString();
                Monitoring.Exception(e, parametres);
            }

            return stagiaire;
        }


        /// <summary>
        /// Mettre à jour l'equipe d'un scout
        /// </summary>
        /// <param name="scout">Scout</param>
        public static void UpdateScoutEquipe(Scout scout)
        {
            // Writes four columns of one DYN_scout row (team, contract end, monthly salary,
            // visited country), selected by scout.IdScout. Name, birth and appearance columns are
            // not touched.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_scout SET equipe_id=@equipe_id, " + 
                                                                                    " date_fin_contrat=@date_fin, " +
                                                                                    " salaire_mensuel=@salaire, " +
                                                                                    " id_pays_visite=@id_pays " +
                                                                                    " WHERE id_scout=@id_scout", infos.Item1))
                {
                    // Setting EquipeId to 0 makes the scout show up again in
                    // RechercherTousLesScoutsLibres.
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = scout.EquipeId });
                    // The contract end date is stored as the Int32 returned by
                    // DateMetier.RechercherNombreSecondesDansLaDate. The insert methods convert it
                    // the same way, so the column holds one format.
                    cmd.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(scout.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaire", System.Data.DbType.Int32) { Value = scout.SalaireMensuel });
                    // The visited country is written together with the team change, so the
                    // caller's IdPaysVisite replaces whatever the row held.
                    cmd.Parameters.Add(new SQLiteParameter("@id_pays", System.Data.DbType.Int32) { Value = scout.IdPaysVisite });
                    // IdScout must be the value set by InsererScout or read from the table; an id
                    // with no row updates nothing.
                    cmd.Parameters.Add(new SQLiteParameter("@id_scout", System.Data.DbType.Int32) { Value = scout.IdScout });
                    cmd.ExecuteNonQuery();
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateScoutEquipe").ToString();
                Monitoring.Exception(e, parametres);
            }

        }

        /// <summary>
        /// Mettre à jour l'id_pays de visite, met à -1
        /// </summary>
        /// <param name="idScout">Id du scout</param>
        public static void RetourPaysPourUnScout(int idScout)
        {
            // Resets only the visited-country column of one scout to -1; every other column of
            // that row stays as it was.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // -1 is the value this method writes to id_pays_visite. InsererScout and
                // UpdateScoutEquipe instead write whatever IdPaysVisite holds.
                using (SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_scout SET id_pays_visite = -1 WHERE id_scout = @id_scout", infos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id_scout", System.Data.DbType.Int32) { Value = idScout });
                    cmd.ExecuteNonQuery();
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RetourPaysPourUnScout").ToString();
                Monitoring.Exception(e, parametres);
            }

        }

        /// <summary>
        /// Insérer un stagiaire dans la base
        /// </summary>
        /// <param name="scout">Scout à insérer</param>
        public static void InsererScout(Scout scout)
        {
            // Inserts one DYN_scout row built from every scout property listed, then writes the
            // new row id back into scout.IdScout.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Eighteen columns and eighteen parameters in the same order; id_pays_visite is
                // the one column the other staff tables do not have. The column is spelled renomee
                // while the parameter uses @renommee; both spellings must be kept as they are,
                // since the parameter names only need to match the VALUES list.
                using (SQLiteCommand cmd = new SQLiteCommand(" INSERT INTO DYN_scout " + " (" +
                                                                "nom" + ", prenom" + ", jour_naissance, mois_naissance, annee_naissance, age, nationalite_id, nationalite_bis, " +
                                                                "equipe_id" + ", sexe, renomee, type_coiffure, couleur_cheveux, couleur_peau, type_barbe, date_fin_contrat, salaire_mensuel, id_pays_visite" +
                                                                ")" +  " VALUES" +
                                                            " (" +
                                                                "@nom" + ", @prenom, @jour , @mois , @annee , @age , @nationalite , @nationalite_bis , " +
                                                                "@equipe_id" + ", @sexe, @renommee, @typeCoiffure, @couleurCheveux, @couleurPeau, @typeBarbe, @dateFinContrat, @salaireMensuel, @paysVisite" +
                                                                ")", infos.Item1))
                {
                    cmd.Prepare();
                    // Name and first name are bound as strings. The remaining fields are bound as
                    // numbers of the DbType shown on each line.
                    cmd.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = scout.Nom });
                    cmd.Parameters.Add(new SQLiteParameter("@prenom", System.Data.DbType.String) { Value = scout.Prenom });
                    // Day, month, age and the appearance fields are bound as Byte, and the birth
                    // year as Int16. The same types are used by the three other insert methods.
                    cmd.Parameters.Add(new SQLiteParameter("@jour", System.Data.DbType.Byte) { Value = scout.JourNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", System.Data.DbType.Byte) { Value = scout.MoisNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = scout.AnneeNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@age", System.Data.DbType.Byte) { Value = scout.Age });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite", System.Data.DbType.Int32) { Value = scout.NationaliteId });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite_bis", System.Data.DbType.Int32) { Value = scout.NationaliteBisId });
                    // A new scout inserted with EquipeId 0 starts as a free scout and appears in
                    // RechercherTousLesScoutsLibres.
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = scout.EquipeId });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = scout.Sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@renommee", System.Data.DbType.Byte) { Value = scout.Renommee });
                    cmd.Parameters.Add(new SQLiteParameter("@typeCoiffure", System.Data.DbType.Byte) { Value = scout.TypeCoiffure });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurCheveux", System.Data.DbType.Byte) { Value = scout.CouleurCheveux });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurPeau", System.Data.DbType.Byte) { Value = scout.CouleurDePeau });
                    cmd.Parameters.Add(new SQLiteParameter("@typeBarbe", System.Data.DbType.Byte) { Value = scout.TypeBarbe });
                    // The contract end goes through the same DateMetier conversion as in
                    // UpdateScoutEquipe.
                    cmd.Parameters.Add(new SQLiteParameter("@dateFinContrat", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(scout.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaireMensuel", System.Data.DbType.Int32) { Value = scout.SalaireMensuel });
                    cmd.Parameters.Add(new SQLiteParameter("@paysVisite", System.Data.DbType.Int32) { Value = scout.IdPaysVisite });
                    // Runs the insert before reading the id. SQLite's last_insert_rowid reports
                    // the most recent successful insert on the same connection, so nothing else
                    // may insert on it between the two commands.
                    cmd.ExecuteNonQuery();
                    // Uses infos.Item1, the connection that ran the insert, because
                    // last_insert_rowid is tracked per connection. Example: if the new row
                    // receives rowid 57, scout.IdScout becomes 57.
                    using (SQLiteCommand cmdLastId = new SQLiteCommand("select last_insert_rowid()", infos.Item1))
                    {
                        // Nécessite le using System;
                        scout.IdScout = Convert.ToInt32(cmdLastId.ExecuteScalar());
                    }
                }

                // Closing after reading the id matters: the id query needs the same open
                // connection as the insert.
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                // The method info is joined to the string by concatenation, which calls ToString
                // on it, so the logged text matches the other methods.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererScout"));
            }
        }


        /// <summary>
        /// Rechercher tous les entraineurs adjoints
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les entraineurs adjoints</returns>
        public static List<EntraineurAdjoint> RechercherTousLesEntraineursAdjoints(DateTime date_actuelle)
        {
            // Holds one EntraineurAdjoint per DYN_coach_adjoint row, with or without a team. The
            // list is created before the try, so an error returns the coaches added before it.
            List<EntraineurAdjoint> coachs = new List<EntraineurAdjoint>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_coach_adjoint ", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each coach is built from the current row together with
                            // date_actuelle, as for the other staff types.
                            coachs.Add(new EntraineurAdjoint(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesEntraineursAdjoints").ToString();
                Monitoring.Exception(e, parametres);
            }

            return coachs;
        }

        /// <summary>
        /// Rechercher tous les entraineurs adjoints
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les entraineurs adjoints</returns>
        public static List<EntraineurAdjoint> RechercherTousLesEntraineursAdjointsLibres(DateTime date_actuelle)
        {
            // Same read as RechercherTousLesEntraineursAdjoints, restricted to coaches without a
            // team.
            List<EntraineurAdjoint> coachs = new List<EntraineurAdjoint>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // equipe_id = 0 marks a coach without a team. UpdateEntraineurAdjointEquipe with a
                // non-zero EquipeId takes the coach out of this result.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_coach_adjoint WHERE equipe_id=0", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            coachs.Add(new EntraineurAdjoint(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesEntraineursAdjointsLibres").ToString();
                Monitoring.Exception(e, parametres);
            }

            return coachs;
        }

        /// <summary>
        /// Récupérer un entraineur adjoint par l'id
        /// </summary>
        /// <param name="id_entraineur">Id de l'entraineur</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>EntraineurAdjoint</returns>
        public static EntraineurAdjoint RechercherEntraineurAdjointParId(int id_entraineur, DateTime date_actuelle)
        {
            // Stays null when no coach has the id or the query fails. InitialiserObjetStaff
            // assigns that null to Entraineur.
            EntraineurAdjoint coach = null;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Coach rows are keyed by id_coach; this is the value InsererEntraineurAdjoint
                // writes back into IdCoach.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_coach_adjoint WHERE id_coach=@id_coach", infos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = id_entraineur });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is read; no loop follows.
                        if (reader.Read())
                        {
                            coach = new EntraineurAdjoint(reader, date_actuelle);
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherEntraineurAdjointParId").ToString();
                Monitoring.Exception(e, parametres);
            }

            return coach;
        }

        /// <summary>
        /// Mettre à jour l'equipe d'un entraineur adjoint
        /// </summary>
        /// <param name="coach">EntraineurAdjoint</param>
        public static void UpdateEntraineurAdjointEquipe(EntraineurAdjoint coach)
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Writes three columns (team, contract end, monthly salary), selected by IdCoach.
                // Unlike scouts, coaches have no visited-country column.
                using (SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_coach_adjoint SET equipe_id=@equipe_id, date_fin_contrat=@date_fin, salaire_mensuel=@salaire WHERE id_coach=@id_coach", infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = coach.EquipeId });
                    // The contract end is stored through
                    // DateMetier.RechercherNombreSecondesDansLaDate, matching
                    // InsererEntraineurAdjoint.
                    cmd.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(coach.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaire", System.Data.DbType.Int32) { Value = coach.SalaireMensuel });
                    // An IdCoach with no row makes the update change nothing, and the unused row
                    // count means this is not reported.
                    cmd.Parameters.Add(new SQLiteParameter("@id_coach", System.Data.DbType.Int32) { Value = coach.IdCoach });
                    cmd.ExecuteNonQuery();
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateEntraineurAdjointEquipe").ToString();
                Monitoring.Exception(e, parametres);
            }

        }

        /// <summary>
        /// Insérer un entraineur adjoint dans la base
        /// </summary>
        /// <param name="coach">EntraineurAdjoint à insérer</param>
        public static void InsererEntraineurAdjoint(EntraineurAdjoint coach)
        {
            // Inserts one DYN_coach_adjoint row and writes its new row id into coach.IdCoach.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Seventeen columns and seventeen parameters in the same order: the scout column
                // list without id_pays_visite. The column renomee is bound from @renommee.
                using (SQLiteCommand cmd = new SQLiteCommand(" INSERT INTO DYN_coach_adjoint " + " (" +
                                                                "nom" + ", prenom" + ", jour_naissance, mois_naissance, annee_naissance, age, nationalite_id, nationalite_bis, " +
                                                                "equipe_id" + ", sexe, renomee, type_coiffure, couleur_cheveux, couleur_peau, type_barbe, date_fin_contrat, salaire_mensuel" +
                                                                ")" + " VALUES" +
                                                            " (" +
                                                                "@nom" + ", @prenom, @jour , @mois , @annee , @age , @nationalite , @nationalite_bis , " +
                                                                "@equipe_id" + ", @sexe, @renommee, @typeCoiffure, @couleurCheveux, @couleurPeau, @typeBarbe, @dateFinContrat, @salaireMensuel" +
                                                                ")", infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = coach.Nom });
                    cmd.Parameters.Add(new SQLiteParameter("@prenom", System.Data.DbType.String) { Value = coach.Prenom });
                    cmd.Parameters.Add(new SQLiteParameter("@jour", System.Data.DbType.Byte) { Value = coach.JourNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", System.Data.DbType.Byte) { Value = coach.MoisNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = coach.AnneeNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@age", System.Data.DbType.Byte) { Value = coach.Age });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite", System.Data.DbType.Int32) { Value = coach.NationaliteId });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite_bis", System.Data.DbType.Int32) { Value = coach.NationaliteBisId });
                    // Inserting with EquipeId 0 puts the new coach in the free pool returned by
                    // RechercherTousLesEntraineursAdjointsLibres.
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = coach.EquipeId });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = coach.Sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@renommee", System.Data.DbType.Byte) { Value = coach.Renommee });
                    cmd.Parameters.Add(new SQLiteParameter("@typeCoiffure", System.Data.DbType.Byte) { Value = coach.TypeCoiffure });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurCheveux", System.Data.DbType.Byte) { Value = coach.CouleurCheveux });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurPeau", System.Data.DbType.Byte) { Value = coach.CouleurDePeau });
                    cmd.Parameters.Add(new SQLiteParameter("@typeBarbe", System.Data.DbType.Byte) { Value = coach.TypeBarbe });
                    // The contract end uses the same integer conversion as the update method.
                    cmd.Parameters.Add(new SQLiteParameter("@dateFinContrat", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(coach.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaireMensuel", System.Data.DbType.Int32) { Value = coach.SalaireMensuel });
                    // The insert must succeed before the id query runs; an exception here skips
                    // the id read and leaves IdCoach unchanged.
                    cmd.ExecuteNonQuery();
                    // last_insert_rowid is read on the same connection right after the insert.
                    // Example: if the row gets rowid 12, coach.IdCoach becomes 12.
                    using (SQLiteCommand cmdLastId = new SQLiteCommand("select last_insert_rowid()", infos.Item1))
                    {
                        // Nécessite le using System;
                        coach.IdCoach = Convert.ToInt32(cmdLastId.ExecuteScalar());
                    }
                }

                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                // Logs through Monitoring.Exception, with the method info joined to the string by
                // concatenation.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererEntraineurAdjoint"));
            }
        }



        /// <summary>
        /// Rechercher tous les préparateurs physiques
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les préparateurs physiques</returns>
        public static List<PreparateurPhysique> RechercherTousLesPreparateursPhysique(DateTime date_actuelle)
        {
            // Holds one PreparateurPhysique per DYN_preparateur_physique row. The list is created
            // before the try, so an error returns the entries added before it.
            List<PreparateurPhysique> preparateurs = new List<PreparateurPhysique>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_preparateur_physique ", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each preparateur is built from the current row together with
                            // date_actuelle.
                            preparateurs.Add(new PreparateurPhysique(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesPreparateursPhysique").ToString();
                Monitoring.Exception(e, parametres);
            }

            return preparateurs;
        }


        /// <summary>
        /// Rechercher tous les préparateurs physiques
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les préparateurs physiques</returns>
        public static List<PreparateurPhysique> RechercherTousLesPreparateursPhysiqueLibres(DateTime date_actuelle)
        {
            // Same read as RechercherTousLesPreparateursPhysique, restricted to preparateurs
            // without a team.
            List<PreparateurPhysique> preparateurs = new List<PreparateurPhysique>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // equipe_id = 0 selects preparateurs without a team, the same convention as the
                // other staff tables.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_preparateur_physique WHERE equipe_id=0", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            preparateurs.Add(new PreparateurPhysique(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesPreparateursPhysiqueLibres").ToString();
                Monitoring.Exception(e, parametres);
            }

            return preparateurs;
        }


        /// <summary>
        /// Récupérer un préparateur physique par l'id
        /// </summary>
        /// <param name="id_preparateur">Id du preparateur</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Preparateur physique</returns>
        public static PreparateurPhysique RechercherPreparateurPhysiqueParId(int id_preparateur, DateTime date_actuelle)
        {
            // Stays null when the id is unknown or the query fails. InitialiserObjetStaff assigns
            // that null to Preparateur.
            PreparateurPhysique preparateur = null;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Rows are keyed by id_preparateur, the value InsererPreparateurPhysique writes
                // back into IdPreparateur.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_preparateur_physique WHERE id_preparateur=@id_preparateur", infos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id_preparateur", System.Data.DbType.Int32) { Value = id_preparateur });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is used.
                        if (reader.Read())
                        {
                            preparateur = new PreparateurPhysique(reader, date_actuelle);
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherPreparateurPhysiqueParId").ToString();
                Monitoring.Exception(e, parametres);
            }

            return preparateur;
        }

        /// <summary>
        /// Mettre à jour l'equipe d'un preparateur physique
        /// </summary>
        /// <param name="preparateur">PreparateurPhysique</param>
        public static void UpdatePreparateurPhysiqueEquipe(PreparateurPhysique preparateur)
        {
            // Writes team, contract end and monthly salary of one preparateur, selected by
            // IdPreparateur. This is the same three-column update as for coaches and kines.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_preparateur_physique SET equipe_id=@equipe_id, date_fin_contrat=@date_fin, salaire_mensuel=@salaire WHERE id_preparateur=@id_preparateur", infos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = preparateur.EquipeId });
                    // Contract end stored through the DateMetier integer conversion, matching the
                    // insert.
                    cmd.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(preparateur.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaire", System.Data.DbType.Int32) { Value = preparateur.SalaireMensuel });
                    cmd.Parameters.Add(new SQLiteParameter("@id_preparateur", System.Data.DbType.Int32) { Value = preparateur.IdPreparateur });
                    cmd.ExecuteNonQuery();
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdatePreparateurPhysiqueEquipe").ToString();
                Monitoring.Exception(e, parametres);
            }

        }


        /// <summary>
        /// Insérer un prèparateur physique dans la base
        /// </summary>
        /// <param name="preparateur">Preparateur à insérer</param>
        public static void InsererPreparateurPhysique(PreparateurPhysique preparateur)
        {
            // Inserts one DYN_preparateur_physique row and writes its new row id into
            // preparateur.IdPreparateur.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Seventeen columns and seventeen parameters in the same order, identical to the
                // coach insert apart from the table name.
                using (SQLiteCommand cmd = new SQLiteCommand(" INSERT INTO DYN_preparateur_physique " + " (" +
                                                                "nom" + ", prenom" + ", jour_naissance, mois_naissance, annee_naissance, age, nationalite_id, nationalite_bis, " +
                                                                "equipe_id" + ", sexe, renomee, type_coiffure, couleur_cheveux, couleur_peau, type_barbe, date_fin_contrat, salaire_mensuel" +
                                                                ")" + " VALUES" +
                                                            " (" +
                                                                "@nom" + ", @prenom, @jour , @mois , @annee , @age , @nationalite , @nationalite_bis , " +
                                                                "@equipe_id" + ", @sexe, @renommee, @typeCoiffure, @couleurCheveux, @couleurPeau, @typeBarbe, @dateFinContrat, @salaireMensuel" +
                                                                ")", infos.Item1))
                {
                    cmd.Prepare();
                    cmd.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = preparateur.Nom });
                    cmd.Parameters.Add(new SQLiteParameter("@prenom", System.Data.DbType.String) { Value = preparateur.Prenom });
                    cmd.Parameters.Add(new SQLiteParameter("@jour", System.Data.DbType.Byte) { Value = preparateur.JourNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", System.Data.DbType.Byte) { Value = preparateur.MoisNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = preparateur.AnneeNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@age", System.Data.DbType.Byte) { Value = preparateur.Age });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite", System.Data.DbType.Int32) { Value = preparateur.NationaliteId });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite_bis", System.Data.DbType.Int32) { Value = preparateur.NationaliteBisId });
                    // EquipeId 0 makes the new preparateur free, so it appears in
                    // RechercherTousLesPreparateursPhysiqueLibres.
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = preparateur.EquipeId });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = preparateur.Sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@renommee", System.Data.DbType.Byte) { Value = preparateur.Renommee });
                    cmd.Parameters.Add(new SQLiteParameter("@typeCoiffure", System.Data.DbType.Byte) { Value = preparateur.TypeCoiffure });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurCheveux", System.Data.DbType.Byte) { Value = preparateur.CouleurCheveux });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurPeau", System.Data.DbType.Byte) { Value = preparateur.CouleurDePeau });
                    cmd.Parameters.Add(new SQLiteParameter("@typeBarbe", System.Data.DbType.Byte) { Value = preparateur.TypeBarbe });
                    cmd.Parameters.Add(new SQLiteParameter("@dateFinContrat", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(preparateur.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaireMensuel", System.Data.DbType.Int32) { Value = preparateur.SalaireMensuel });
                    // The id query below depends on this insert having succeeded on the same
                    // connection.
                    cmd.ExecuteNonQuery();
                    // last_insert_rowid is read right after the insert on infos.Item1. Example:
                    // rowid 8 sets IdPreparateur to 8.
                    using (SQLiteCommand cmdLastId = new SQLiteCommand("select last_insert_rowid()", infos.Item1))
                    {
                        // Nécessite le using System;
                        preparateur.IdPreparateur = Convert.ToInt32(cmdLastId.ExecuteScalar());
                    }
                }

                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                // Logs through Monitoring.Exception, with the method info joined to the string by
                // concatenation.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererPreparateurPhysique"));
            }
        }


        /// <summary>
        /// Rechercher tous les kines
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les kines</returns>
        public static List<Kine> RechercherTousLesKines(DateTime date_actuelle)
        {
            // Holds one Kine per DYN_kine row. The list is created before the try, so an error
            // returns the kines added before it.
            List<Kine> kines = new List<Kine>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_kine ", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each kine is built from the current row together with date_actuelle.
                            kines.Add(new Kine(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesKines").ToString();
                Monitoring.Exception(e, parametres);
            }

            return kines;
        }


        /// <summary>
        /// Rechercher tous les kines
        /// </summary>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Les kines</returns>
        public static List<Kine> RechercherTousLesKinesLibres(DateTime date_actuelle)
        {
            // Same read as RechercherTousLesKines, restricted to kines without a team.
            List<Kine> kines = new List<Kine>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // equipe_id = 0 selects kines without a team.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_kine WHERE equipe_id=0", infos.Item1))
                {
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            kines.Add(new Kine(reader, date_actuelle));
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherTousLesKinesLibres").ToString();
                Monitoring.Exception(e, parametres);
            }

            return kines;
        }


        /// <summary>
        /// Récupérer un kine par l'id
        /// </summary>
        /// <param name="id_kine">Id du kine</param>
        /// <param name="date_actuelle">Date actuelle</param>
        /// <returns>Kine</returns>
        public static Kine RechercherKineParId(int id_kine, DateTime date_actuelle)
        {
            // Stays null when the id is unknown or the query fails. InitialiserObjetStaff assigns
            // that null to KineObjet.
            Kine kine = null;
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Kine rows are keyed by id_kine, the value InsererKine writes back into IdKine.
                using (SQLiteCommand cmd = new SQLiteCommand(" SELECT * FROM DYN_kine WHERE id_kine=@id_kine", infos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@id_kine", System.Data.DbType.Int32) { Value = id_kine });
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is read.
                        if (reader.Read())
                        {
                            kine = new Kine(reader, date_actuelle);
                        }
                        reader.Close();
                    }
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherKineParId").ToString();
                Monitoring.Exception(e, parametres);
            }

            return kine;
        }

        /// <summary>
        /// Mettre à jour l'equipe d'un kine
        /// </summary>
        /// <param name="kine">Kine</param>
        public static void UpdateKineEquipe(Kine kine)
        {
            // Writes team, contract end and monthly salary of one kine, selected by IdKine.
            // Setting EquipeId to 0 returns the kine to the free pool.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(" UPDATE DYN_kine SET equipe_id=@equipe_id, date_fin_contrat=@date_fin, salaire_mensuel=@salaire WHERE id_kine=@id_kine", infos.Item1))
                {
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = kine.EquipeId });
                    // Contract end stored as the Int32 from
                    // DateMetier.RechercherNombreSecondesDansLaDate.
                    cmd.Parameters.Add(new SQLiteParameter("@date_fin", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(kine.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaire", System.Data.DbType.Int32) { Value = kine.SalaireMensuel });
                    cmd.Parameters.Add(new SQLiteParameter("@id_kine", System.Data.DbType.Int32) { Value = kine.IdKine });
                    cmd.ExecuteNonQuery();
                }
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                string parametres = nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("UpdateKineEquipe").ToString();
                Monitoring.Exception(e, parametres);
            }

        }


        /// <summary>
        /// Insérer un kine dans la base
        /// </summary>
        /// <param name="kine">Kine à insérer</param>
        public static void InsererKine(Kine kine)
        {
            // Inserts one DYN_kine row and writes its new row id into kine.IdKine.
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                // Seventeen columns and seventeen parameters in the same order, as for coaches and
                // preparateurs. The column renomee is bound from @renommee.
                using (SQLiteCommand cmd = new SQLiteCommand(" INSERT INTO DYN_kine " + " (" +
                                                                "nom" + ", prenom" + ", jour_naissance, mois_naissance, annee_naissance, age, nationalite_id, nationalite_bis, " +
                                                                "equipe_id" + ", sexe, renomee, type_coiffure, couleur_cheveux, couleur_peau, type_barbe, date_fin_contrat, salaire_mensuel" +
                                                                ")" + " VALUES" +
                                                            " (" +
                                                                "@nom" + ", @prenom, @jour , @mois , @annee , @age , @nationalite , @nationalite_bis , " +
                                                                "@equipe_id" + ", @sexe, @renommee, @typeCoiffure, @couleurCheveux, @couleurPeau, @typeBarbe, @dateFinContrat, @salaireMensuel" +
                                                                ")", infos.Item1))
                {
                    // Parameters are bound by name, so their order here does not have to follow
                    // the VALUES list, but every name must appear in it.
                    cmd.Parameters.Add(new SQLiteParameter("@nom", System.Data.DbType.String) { Value = kine.Nom });
                    cmd.Parameters.Add(new SQLiteParameter("@prenom", System.Data.DbType.String) { Value = kine.Prenom });
                    cmd.Parameters.Add(new SQLiteParameter("@jour", System.Data.DbType.Byte) { Value = kine.JourNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@mois", System.Data.DbType.Byte) { Value = kine.MoisNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@annee", System.Data.DbType.Int16) { Value = kine.AnneeNaissance });
                    cmd.Parameters.Add(new SQLiteParameter("@age", System.Data.DbType.Byte) { Value = kine.Age });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite", System.Data.DbType.Int32) { Value = kine.NationaliteId });
                    cmd.Parameters.Add(new SQLiteParameter("@nationalite_bis", System.Data.DbType.Int32) { Value = kine.NationaliteBisId });
                    cmd.Parameters.Add(new SQLiteParameter("@equipe_id", System.Data.DbType.Int32) { Value = kine.EquipeId });
                    cmd.Parameters.Add(new SQLiteParameter("@sexe", System.Data.DbType.Byte) { Value = kine.Sexe });
                    cmd.Parameters.Add(new SQLiteParameter("@renommee", System.Data.DbType.Byte) { Value = kine.Renommee });
                    cmd.Parameters.Add(new SQLiteParameter("@typeCoiffure", System.Data.DbType.Byte) { Value = kine.TypeCoiffure });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurCheveux", System.Data.DbType.Byte) { Value = kine.CouleurCheveux });
                    cmd.Parameters.Add(new SQLiteParameter("@couleurPeau", System.Data.DbType.Byte) { Value = kine.CouleurDePeau });
                    cmd.Parameters.Add(new SQLiteParameter("@typeBarbe", System.Data.DbType.Byte) { Value = kine.TypeBarbe });
                    // Contract end uses the same integer conversion as UpdateKineEquipe.
                    cmd.Parameters.Add(new SQLiteParameter("@dateFinContrat", System.Data.DbType.Int32) { Value = DateMetier.RechercherNombreSecondesDansLaDate(kine.DateFinContrat) });
                    cmd.Parameters.Add(new SQLiteParameter("@salaireMensuel", System.Data.DbType.Int32) { Value = kine.SalaireMensuel });
                    // Runs the insert. If it throws, the catch logs the error, IdKine keeps its
                    // previous value and the connection-closing step is not reached.
                    cmd.ExecuteNonQuery();
                    // last_insert_rowid is read on the insert's own connection. Example: rowid 30
                    // sets kine.IdKine to 30.
                    using (SQLiteCommand cmdLastId = new SQLiteCommand("select last_insert_rowid()", infos.Item1))
                    {
                        // Nécessite le using System;
                        kine.IdKine = Convert.ToInt32(cmdLastId.ExecuteScalar());
                    }
                }

                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception e)
            {
                // Logs through Monitoring.Exception, with the method info joined to the string by
                // concatenation.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InsererKine"));
            }
        }
    }
}
