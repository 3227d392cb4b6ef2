/*
 * Generates a random club logo for each active team, renders it to an image file and records it
 * through Logos_Equipes_DAO. CreationLogoToutesEquipes loads the shape and symbol resources once,
 * deletes the stored logos, then calls CreerLogoAleatoireEquipe for each active team. That method
 * picks a shape, a motif and outline tied to the shape, and an optional symbol. It renders from
 * the resource folder and saves into the logo folder. Each method logs its failures to Monitoring
 * and swallows them, so one team's failure does not halt the batch.
 */
using LibDAO.Equipes;
using LibDAO.Equipes.Clubs;
using LibDAO.Images;
using LibMEMOIRE.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Images;
using LibSVC.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace LibSVC.Images
{
    public static class LogoEquipe_SVC
    {
        private const String nomClasse = "LogoEquipe_SVC";

        public static void CreationLogoToutesEquipes(String path_folder = "", String nom_bdd = "")
        {
            try
            {
                Stopwatch stopWatch = new Stopwatch();

                Console.WriteLine(" ");
                Console.WriteLine("===");
                Console.WriteLine("Starting logos' generation (" + nom_bdd + ")");
                Console.WriteLine("===");
                Console.WriteLine(" ");

                stopWatch.Start();

                List<RessourceGenerationImage> formes = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType((int)TypeRessourceImage.FORME);
                List<RessourceGenerationImage> symboles = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType((int)TypeRessourceImage.SYMBOLE);

                List<EquipeClub> equipes = EquipeClub_DAO.RechercherToutesLesEquipes();
                // Existing logos are cleared first; only active teams get a new one below.
                Logos_Equipes_DAO.SupprimerTousLesLogosEquipes();

                foreach (EquipeClub equipe in equipes)
                {
                    if (equipe.IsEquipeActive)
                        CreerLogoAleatoireEquipe(formes, symboles, equipe, path_folder, Path.Combine(path_folder, "images/logos/Clubs"));
                }

                stopWatch.Stop();

                Console.WriteLine("Logos' generation finished");
                Console.WriteLine("Execution time : " + stopWatch.Elapsed);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreationLogoToutesEquipes"));
            }
        }

        public static void CreerLogoAleatoireEquipe(List<RessourceGenerationImage> formes, List<RessourceGenerationImage> symboles, EquipeClub equipe, String path_folder_resources = "", String path_folder_save = "")
        {
            try
            {
                Random myrandom = new Random();

                LogoEquipe logo = new LogoEquipe(equipe.IdEquipe);
                // The logo's colours are the team's home and away colours, in that order.
                logo.Couleurs = new List<int>() { equipe.CouleurHome, equipe.CouleurAway };

                #region Forme
                RessourceGenerationImage forme = null;
                int it = 0;

                // Up to 30 draws. Shapes forme11 to forme14 are reserved for teams in the
                // ID_4_DIVISION_1 championship, so drawing one of them for any other team discards
                // it and retries.
                while (forme == null && it < 30)
                {
                    forme = formes[myrandom.Next(0, formes.Count)];

                    if (forme.NomImage == "forme11" || forme.NomImage == "forme12" || forme.NomImage == "forme13" || forme.NomImage == "forme14")
                    {
                        if (equipe.ChampionnatId != (int)CompetitionGlobalConstantes.ID_COMPETITION_NATIONALE.ID_4_DIVISION_1)
                        {
                            forme = null;
                        }
                        else
                        {
                            // For an eligible team the first character of the short name picks the
                            // shape, case-sensitively: 's' gives forme11, 'c' forme12, 'o'
                            // forme13, 'b' forme14. Any other start or an empty name gets a random
                            // non-reserved shape, shuffled by ordering on a new Guid. If the
                            // matching shape is absent, FirstOrDefault yields null and the loop
                            // draws again.
                            if (equipe.NomCourtEquipe.Length > 0 && equipe.NomCourtEquipe[0] == 's')
                                forme = formes.Where(u => u.NomImage == "forme11").FirstOrDefault();
                            else if (equipe.NomCourtEquipe.Length > 0 && equipe.NomCourtEquipe[0] == 'c')
                                forme = formes.Where(u => u.NomImage == "forme12").FirstOrDefault();
                            else if (equipe.NomCourtEquipe.Length > 0 && equipe.NomCourtEquipe[0] == 'o')
                                forme = formes.Where(u => u.NomImage == "forme13").FirstOrDefault();
                            else if (equipe.NomCourtEquipe.Length > 0 && equipe.NomCourtEquipe[0] == 'b')
                                forme = formes.Where(u => u.NomImage == "forme14").FirstOrDefault();
                            else
                                forme = (from u in formes where u.NomImage != "forme11" && u.NomImage != "forme12" && u.NomImage != "forme13" && u.NomImage != "forme14" orderby Guid.NewGuid() select u).FirstOrDefault();
                        }
                    }

                    it++;
                }

                // After 30 rejected draws the fallback is unrestricted, so a reserved shape can
                // still reach a team outside that championship.
                if (forme == null)
                    forme = formes[myrandom.Next(0, formes.Count)];

                logo.Forme = forme;
                logo.Forme.PathFolder = path_folder_resources;
                #endregion

                #region Motif sur forme
                List<RessourceGenerationImage> motifs_sur_forme = RessourcesGenerationImages_SVC.RechercherTouteLesMotifsLiesAUneForme(logo.Forme.Id);
                // The motif is drawn among those linked to the chosen shape id, and the outline is
                // the one linked to that same id.
                logo.Motif = motifs_sur_forme[myrandom.Next(0, motifs_sur_forme.Count)];
                logo.Motif.PathFolder = path_folder_resources;
                #endregion

                #region Contour de la forme
                logo.Outline = RessourcesGenerationImages_SVC.RechercherOutlineLieAUneForme(logo.Forme.Id);
                logo.Outline.PathFolder = path_folder_resources;
                #endregion

                #region Symbole sur motif
                // The symbol is optional: with no symbol resources the logo has none.
                logo.Symbole = symboles.Count > 0 ? symboles[myrandom.Next(0, symboles.Count)] : null;
                if (logo.Symbole != null)
                    logo.Symbole.PathFolder = path_folder_resources;
                #endregion
                logo.PathFolder = path_folder_resources;

                TruquerLesCouleursDuLogo(logo);
                // GetImage runs while PathFolder still points at the resource folder. Only
                // afterwards is PathFolder switched to the save folder for SaveImage, which names
                // the file by the team's AbrevLogo.
                logo.GetImage();
                logo.PathFolder = path_folder_save;
                logo.SaveImage(equipe.AbrevLogo);

                // Persistance
                Logos_Equipes_DAO.AjouterLogoEquipe(logo, DateTime.Now);
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerLogoAleatoireEquipe"));
            }
        }

        public static void TruquerLesCouleursDuLogo(LogoEquipe logo)
        {
            try
            {
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TruquerLesCouleursDuLogo"));
            }
        }

        public static void AjouterLogoEquipe(LogoEquipe logo, DateTime time)
        {
            Logos_Equipes_DAO.AjouterLogoEquipe(logo, time);
            // Unlike the generation path, this also writes the logo's colours back to the team.
            Equipe_DAO.ModifierLesCouleursEquipe(logo.IdEquipe, logo.Couleurs);
        }

        public static LogoEquipe RechercherLogoEquipe(int idEquipe)
        {
            return Logos_Equipes_DAO.RechercherLogoEquipe(idEquipe);
        }

        public static void SupprimerLogoEquipe(LogoEquipe logo)
        {
            Logos_Equipes_DAO.SupprimerLogoEquipe(logo);
        }
    }
}
