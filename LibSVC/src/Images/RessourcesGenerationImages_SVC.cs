/*
 * Thin pass-through to Ressources_Generation_Images_DAO for the image resources used in logo
 * generation: all resources of a given type such as shapes or symbols, the motifs linked to a
 * shape, and a shape's outline.
 */
using LibDAO.Images;
using LibMETIER.Images;
using System.Collections.Generic;

namespace LibSVC.Images
{
    public class RessourcesGenerationImages_SVC
    {
        public static List<RessourceGenerationImage> RechercherTouteLesRessourcesDunType(int typeRessource)
        {
            return Ressources_Generation_Images_DAO.RechercherTouteLesRessourcesDunType(typeRessource);
        }

        public static List<RessourceGenerationImage> RechercherTouteLesMotifsLiesAUneForme(int idForme)
        {
            return Ressources_Generation_Images_DAO.RechercherTouteLesMotifsLiesAUneForme(idForme);
        }

        public static RessourceGenerationImage RechercherOutlineLieAUneForme(int idForme)
        {
            return Ressources_Generation_Images_DAO.RechercherOutlineLieAUneForme(idForme);
        }
    }
}
