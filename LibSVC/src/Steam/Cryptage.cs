using System;

namespace LibSVC.Steam
{
    // Les noms de Steam_SVC sont cachés dans des paires de clés qui ne sont pas fournies ici (tableaux à zéro) : rien n'est décodé, la chaîne rendue est le texte hexadécimal des clés, qui ne correspond à aucun nom ni à la somme de contrôle
    internal static class Cryptage
    {
        internal static string ComputeChaineNecessaire(byte[] cle_privee, byte[] cle_publique)
        {
            return BitConverter.ToString(cle_privee).Replace("-", "") + BitConverter.ToString(cle_publique).Replace("-", "");
        }
    }
}
