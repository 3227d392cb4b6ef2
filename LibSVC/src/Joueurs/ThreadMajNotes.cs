/*
 * Writes players whose attributes are flagged modified from the in-memory list back to the
 * database. routineMajNotes is a polling loop guarded by a named, system-wide Mutex that repeats
 * until _isThreadFini is set, while routineBisMajNotes makes a single pass under a lock on the
 * list inside one transaction and also recomputes each changed player's average. LancerThread runs
 * only the single-pass routine, on a dedicated foreground thread.
 */
#region

using System;
using System.Data.SQLite;
using System.Threading;
using LibBDD;
using LibMETIER.Joueurs;
using LibMEMOIRE.Joueurs;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;

#endregion

namespace LibSVC.Joueurs {
    public class ThreadMajNotes {
        public static Thread _majNotesJoueurs;
        public static Thread _ThreadmajNotesJoueurs;
        public static Mutex _mutexMajNotes = new Mutex(false, "mutex maj notes");

        /// <summary>
        /// Set from outside to end the loop in routineMajNotes; it is checked only at the start of
        /// each pass.
        /// </summary>
        public static bool _isThreadFini = false;
        /// <summary>
        /// Cleared at the start of each pass and set once its writes and the connection reset are
        /// done, so it reads true during the 100 ms pause between passes.
        /// </summary>
        public static bool _isTravailFini = false;

        public static void routineMajNotes() {
            try {
                // Boucle tant qu'on ne ferme pas l'appli (on ferme l'appli
                // via un évent UI, exemple clique sur bouton retour)
                while (!_isThreadFini) {
                    _isTravailFini = false;

                    // The mutex is held for the whole pass including the sleep, and the finally
                    // block releases it even when an update throws.
                    _mutexMajNotes.WaitOne();
                    try {
                    // The count is read once, so players appended during the pass wait for the
                    // next one.
                    for (int i = 0, cpt = Joueurs_Memoire.ListeJoueurs.Count; i < cpt; i++) {
                        if (Joueurs_Memoire.ListeJoueurs[i] != null) {
                            if (Joueurs_Memoire.ListeJoueurs[i].Attributs.IsModified) {
                                Joueurs_SVC.UpdateTousLesAttributsDuJoueur(
                                    Joueurs_Memoire.ListeJoueurs[i].Attributs);
                            }
                        }
                    }

                    // on libère la connexion courante sinon mauvaises
                    // performances
                    Connexion_Bdd.resetCurrentSQLiteConnection();

                    _isTravailFini = true;

                    Thread.Sleep(100);

                    }
                    finally {
                    _mutexMajNotes.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex) {
                // Any exception stops the loop for good, and the mutex has been released by
                // then.
                Monitoring.Exception(ex, "ThreadMajNotes > routineMajNotes");
            }
        }


        public static void LancerThread() {
            try {
                _ThreadmajNotesJoueurs = new Thread(routineBisMajNotes);
                // As a foreground thread it keeps the process alive until its pass ends.
                _ThreadmajNotesJoueurs.IsBackground = false;
                _ThreadmajNotesJoueurs.Name = "thread maj notes joueurs";
                _ThreadmajNotesJoueurs.Priority = ThreadPriority.Highest;
                _ThreadmajNotesJoueurs.Start();
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, "threadmajNotes > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        public static void routineBisMajNotes() {
            try {
                if (Joueurs_Memoire.ListeJoueurs != null) {
                    // Locking the list holds off other code that locks the same object during the
                    // pass; the transaction groups all writes into one commit.
                    lock (Joueurs_Memoire.ListeJoueurs) {
                        SQLiteTransaction _transaction = Connexion_Bdd.CommencerTransaction();
                        try {
                        for (int i = 0, cpt = Joueurs_Memoire.ListeJoueurs.Count; i < cpt; i++) {
                            if (Joueurs_Memoire.ListeJoueurs[i] != null) {
                                if (Joueurs_Memoire.ListeJoueurs[i].Attributs.IsModified) {
                                    Joueurs_SVC.UpdateTousLesAttributsDuJoueur(Joueurs_Memoire.ListeJoueurs[i]
                                        .Attributs);
                                    // The average is recomputed right after the attributes are
                                    // written, for that player only.
                                    Joueurs_SVC.CalculerMoyenneDuJoueur(
                                        Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur);
                                }
                            }
                        }
                        // Reached when every update succeeds. If an exception is thrown, the catch
                        // below commits the players already written (their IsModified is already
                        // cleared) and passes the exception on.
                        Connexion_Bdd.CommiterTransaction(_transaction);
                        }
                        catch {
                            Connexion_Bdd.CommiterTransaction(_transaction);
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex) {
                Monitoring.Exception(ex, "ThreadMajNotes > routineMajNotes");
            }
        }
    }
}
