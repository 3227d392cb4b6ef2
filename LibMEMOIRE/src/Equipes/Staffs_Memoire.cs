using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using System.Collections.Generic;

using System.Windows;

namespace LibMEMOIRE.Equipes
{
    /// <summary>
    /// Contient les variables stockées en mémoire concernant les staffs (Scouts, Entraineurs adjoints, PPs et Kines)
    /// </summary>
    public class Staffs_Memoire
    {

        /// <summary>
        /// liste des scouts en mémoire au moment d'une recherche d'un nouveau
        /// </summary>
        public static List<Scout> ListeScoutsLibres;

        /// <summary>
        /// liste des entraineurs adjoints en mémoire au moment d'une recherche d'un nouveau
        /// </summary>
        public static List<EntraineurAdjoint> ListeEntraineursAdjointsLibres;

        /// <summary>
        /// liste des prep.phys en mémoire au moment d'une recherche d'un nouveau
        /// </summary>
        public static List<PreparateurPhysique> ListePreparateursPhysiqueLibres;
        /// <summary>
        /// liste des kines en mémoire au moment d'une recherche d'un nouveau
        /// </summary>
        public static List<Kine> ListeKinesLibres;

        /// <summary>
        /// These lists must be created before use; the add methods do not check for duplicates.
        /// </summary>
        public static void AjouterScoutLibre(Scout scout)
        {
            ListeScoutsLibres.Add(scout);
        }

        /// <summary>
        /// Removes by id, not by reference, so copies of the same scout are removed as well;
        /// nothing happens when the id is absent.
        /// </summary>
        public static void RetirerScoutLibre(Scout scout)
        {
            ListeScoutsLibres.RemoveAll(u => u.IdScout == scout.IdScout);
        }

        public static void AjouterEntraineurAdjointLibre(EntraineurAdjoint adjoint)
        {
            ListeEntraineursAdjointsLibres.Add(adjoint);
        }

        public static void RetirerEntraineurAdjointLibre(EntraineurAdjoint adjoint)
        {
            ListeEntraineursAdjointsLibres.RemoveAll(u => u.IdCoach == adjoint.IdCoach);
        }

        public static void AjouterPreparateurPhysiqueLibre(PreparateurPhysique preparateur)
        {
            ListePreparateursPhysiqueLibres.Add(preparateur);
        }

        public static void RetirerPreparateurPhysiqueLibre(PreparateurPhysique preparateur)
        {
            ListePreparateursPhysiqueLibres.RemoveAll(u => u.IdPreparateur == preparateur.IdPreparateur);
        }

        public static void AjouterKineLibre(Kine kine)
        {
            ListeKinesLibres.Add(kine);
        }

        public static void RetirerKineLibre(Kine kine)
        {
            ListeKinesLibres.RemoveAll(u => u.IdKine == kine.IdKine);
        }
    }
}
