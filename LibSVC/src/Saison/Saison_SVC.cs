namespace LibSVC.Saison
{
    public static class Saison_SVC
    {
        // Nature de chaque id passé à SetImages (1 équipe, 2 compétition, comme dans les messages)
        public enum eTypeChargementPhotos { JOUEUR = 0, EQUIPE = 1, COMPETITION = 2 }
    }
}
