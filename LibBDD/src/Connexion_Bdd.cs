using System;
using System.Data.SQLite;
using System.IO;
using LibCONSTANTES.Achievements;
using LibCONSTANTES.Options;
using LibTRANSVERSE.Helper;

namespace LibBDD
{
    /// <summary>
    /// The game works on a working copy of the chosen .pbmsave; SauvegarderPartie writes it back.
    /// </summary>
    public static class Connexion_Bdd
    {
        public const string NOM_BDD_DEFAULT = "BM_database";
        public const string PREFIX_HISTO = "BM_database_";
        public const string NOM_BDD_SAVE_COMPRESSEE_SUCCESS = "success";
        private const string EXTENSION = ".pbmsave";

        public static string FOLDER_LOCAL_DATABASE => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database");
        public static string DossierSauvegarde => Path.Combine(Options_CONSTANTES.dossierMesDocuments, Options_CONSTANTES.nameFolderSaves);

        private static string cheminPartie;
        private static string cheminTravail;
        // Une connexion par thread (rouverte quand la copie de travail change) : aucun thread ne ferme celle d'un autre ;
        // chacune attend (BusyTimeout, en ms) que la transaction d'un autre thread finisse au lieu d'échouer, "database is locked"
        [ThreadStatic] private static SQLiteConnection connexion;
        /// <summary>
        /// Working copy this thread's connection was opened on. A mismatch makes
        /// getCurrentSQLiteConnection drop the connection and open a new one.
        /// </summary>
        [ThreadStatic] private static string cheminConnexion;
        private static SQLiteConnection connexionAchievement;
        private static bool? baseOuverteCryptee;

        /// <summary>
        /// Item2 is true only when this call opened the connection. Callers close or reset it only
        /// then, so a connection already open for an enclosing caller stays open.
        /// </summary>
        private static DatabaseInfos Ouvrir(ref SQLiteConnection conn, string chemin)
        {
            if (conn == null) conn = new SQLiteConnection("Data Source=" + chemin + ";Version=3;FailIfMissing=True;BusyTimeout=30000");
            if (conn.State == System.Data.ConnectionState.Open) return new DatabaseInfos(conn, false);
            conn.Open();
            return new DatabaseInfos(conn, true);
        }

        /// <summary>
        /// No BusyTimeout here. The caller owns the returned open connection and must dispose it.
        /// </summary>
        private static SQLiteConnection OuvrirFichier(string chemin)
        {
            var conn = new SQLiteConnection("Data Source=" + chemin + ";Version=3;FailIfMissing=True");
            conn.Open();
            return conn;
        }

        public static DatabaseInfos getCurrentSQLiteConnection()
        {
            // Throws until MettreString or MettreStringFullpath has set a working copy.
            if (cheminTravail == null) throw new InvalidOperationException("Aucune partie chargée");
            if (cheminConnexion != cheminTravail) resetCurrentSQLiteConnection();
            cheminConnexion = cheminTravail;
            return Ouvrir(ref connexion, cheminTravail);
        }

        public static void resetCurrentSQLiteConnection()
        {
            if (connexion != null) connexion.Dispose();
            connexion = null;
        }

        public static DatabaseInfos getCurrentSQLiteConnectionAchievement()
        {
            return Ouvrir(ref connexionAchievement, Achievements_CONSTANTES.GetLienAchievements());
        }

        public static SQLiteTransaction CommencerTransaction()
        {
            return getCurrentSQLiteConnection().Item1.BeginTransaction();
        }

        public static void CommiterTransaction(SQLiteTransaction transaction)
        {
            transaction.Commit();
        }

        public static SQLiteConnection Provisoire(string nomBase)
        {
            return OuvrirFichier(Path.Combine(FOLDER_LOCAL_DATABASE, nomBase + EXTENSION));
        }

        public static SQLiteConnection ProvisoireDocument(string nomPartie)
        {
            return OuvrirFichier(Path.Combine(DossierSauvegarde, nomPartie + EXTENSION));
        }

        public static void MettreString(string nomPartie)
        {
            MettreStringFullpath(Path.Combine(DossierSauvegarde, nomPartie + EXTENSION));
        }

        public static void MettreStringFullpath(string chemin)
        {
            // The previous game is dropped without saving, and its working copy is deleted before
            // the new copy is made.
            quitterLaPartie(false);
            // GetTempFileName already creates an empty file, hence the overwrite flag on the copy.
            string travail = Path.GetTempFileName();
            File.Copy(chemin, travail, true);
            cheminTravail = travail;
            cheminPartie = chemin;
        }

        public static bool IsPartieLoaded()
        {
            return cheminPartie != null;
        }

        public static void SauvegarderPartie()
        {
            if (!IsPartieLoaded()) return;
            DatabaseInfos dbi = getCurrentSQLiteConnection();
            // No FailIfMissing here, so the save file is created if it isn't there.
            using (SQLiteConnection destination = new SQLiteConnection("Data Source=" + cheminPartie + ";Version=3"))
            {
                destination.Open();
                // A page count of -1 copies the whole working copy in one step.
                dbi.Item1.BackupDatabase(destination, "main", "main", -1, null, 0);
            }
            // Only a connection this call opened is released. One opened by an enclosing caller
            // stays usable.
            if (dbi.Item2) resetCurrentSQLiteConnection();
        }

        public static void quitterLaPartie(bool sauvegarder)
        {
            if (sauvegarder) SauvegarderPartie();
            // Released before the delete so that this thread doesn't hold the working copy open.
            resetCurrentSQLiteConnection();
            if (cheminTravail != null) File.Delete(cheminTravail);
            cheminTravail = cheminPartie = null;
            baseOuverteCryptee = null;
        }

        public static bool IsOpenDatabaseCrypted
        {
            get
            {
                // Checked once per loaded game; quitterLaPartie clears the cached answer.
                if (baseOuverteCryptee == null)
                {
                    DatabaseInfos dbi = getCurrentSQLiteConnection();
                    baseOuverteCryptee = IsDatabaseCrypted(dbi.Item1);
                    if (dbi.Item2) resetCurrentSQLiteConnection();
                }
                return baseOuverteCryptee.Value;
            }
        }

        /// <summary>
        /// A crypted base stores its names as String_Utils.CompressString gives them (Base64 of a length and a GZip stream).
        /// </summary>
        public static bool IsDatabaseCrypted(SQLiteConnection conn)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT nom_equipe FROM DYN_equipe WHERE nom_equipe<>'' LIMIT 1", conn))
            {
                string nom = Convert.ToString(command.ExecuteScalar());
                // Plain team names aren't Base64, so such a base is taken as not crypted.
                if (!String_Utils.IsBase64String(nom)) return false;
                byte[] octets = Convert.FromBase64String(nom);
                // Four length bytes come first, then the GZip header bytes 1F 8B at offsets 4 and
                // 5.
                return octets.Length > 5 && octets[4] == 0x1f && octets[5] == 0x8b;
            }
        }
    }
}
